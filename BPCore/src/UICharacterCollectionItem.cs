/*
 * Fills one row of a pooled scroll list with a character collection: a title, up to four character
 * cells, a reward icon and amount, and a claim button. Setup binds a CharacterCollectionData by
 * its position in the list. UpdateInfos recomputes the row from the cells' collected flags and the
 * client's record of claimed collections. OnClickGetRewrad sends the claim request to the server
 * and switches the row to its completed look once the server answers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPCore.Logic;
using BPProtocol;

public class UICharacterCollectionItem : PooledScrollRectElement<CharacterCollectionData>
{
    public UICharacterColletionCell[] m_uiCharacterCollectionCells;
    /// <summary>
    /// Number of character slots per row. Entries in characterList past this count are not shown.
    /// </summary>
    public const int m_kMaxCollectionCellCount = 4;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textTitle;
    [SerializeField]
    private GameObject m_rewardCompleteGo;

    [SerializeField]
    private GameObject m_EnableOkButton;

    [SerializeField]
    private GameObject m_DiableOkButton;

    [SerializeField]
    private GameObject m_rewardLayoutGroupGo;

    [SerializeField]
    private Image m_imageReward;


    [SerializeField]
    private TMPro.TextMeshProUGUI m_textRewardValue;

    CharacterCollectionData m_collectionData;

    public override void Setup(int placement, List<CharacterCollectionData> allData)
    {
        // An out-of-range placement leaves the row bound to its previous data.
        if (placement < 0 || placement >= allData.Count)
            return;

        m_collectionData = allData[placement];

        for (int i = 0; i < m_kMaxCollectionCellCount; ++i)
        {
            // A slot with no list entry, or with an id missing from the character table, gets null
            // and its cell hides itself.
            if (i < m_collectionData.characterList.Count && LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(m_collectionData.characterList[i], out CharacterData characterData))
            {
                m_uiCharacterCollectionCells[i].SetInfo(characterData);
            }
            else
            {
                m_uiCharacterCollectionCells[i].SetInfo(null);
            }
        }

        m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString(m_collectionData.title);
        m_textRewardValue.text = m_collectionData.rewardData.RewardAmount.ToString();
        // A cash reward is passed as crystal to the sprite lookup.
        bool isCrystal = m_collectionData.rewardData.RewardType == (int)RewardType.kCash;

        m_imageReward.sprite = SpriteManager.Instance.GetRewardSprite((RewardType)m_collectionData.rewardData.RewardType, m_collectionData.rewardData.RewardId, isCrystal);

        m_imageReward.SetNativeSize();

        // UpdateInfos refills the cells already set above. Its loop is needed here so that the
        // reward state is evaluated.
        UpdateInfos();
    }

    /// <summary>
    /// Public so the scroll list can refresh visible rows after collection or reward state changes.
    /// It repeats the cell fill so that each cell's m_isCollected reflects the current inventory.
    /// </summary>
    public void UpdateInfos()
    {
        for (int i = 0; i < m_kMaxCollectionCellCount; ++i)
        {
            if (i < m_collectionData.characterList.Count && LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(m_collectionData.characterList[i], out CharacterData characterData))
            {
                m_uiCharacterCollectionCells[i].SetInfo(characterData);
            }
            else
            {
                m_uiCharacterCollectionCells[i].SetInfo(null);
            }
        }

        // The reward becomes claimable only when every shown cell is collected. Hidden cells have
        // null data and do not block it.
        bool isCanReward = true;

        for (int i = 0; i < m_uiCharacterCollectionCells.Length; ++i)
        {
            if (m_uiCharacterCollectionCells[i].m_characterData != null && m_uiCharacterCollectionCells[i].m_isCollected == false)
            {
                isCanReward = false;
            }
        }

        m_rewardLayoutGroupGo.SetActive(true);
        m_EnableOkButton.gameObject.SetActive(isCanReward);
        m_DiableOkButton.gameObject.SetActive(!isCanReward);
        m_rewardCompleteGo.SetActive(false);


        // Once claimable, the client's completion record chooses between the reward layout with
        // the enabled button and the completed mark.
        if (isCanReward == true)
        {
            bool isRewardGot = ClientDataManager.Instance.IsCollectionComplete(m_collectionData.ID);
            m_rewardLayoutGroupGo.SetActive(!isRewardGot);
            m_rewardCompleteGo.SetActive(isRewardGot);
        }


    }

    public void OnClickGetRewrad()
    {
        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);

        CharacterCollectionCompleteRequest req = new CharacterCollectionCompleteRequest();
        req.CollectionID = m_collectionData.ID;
        // The loading overlay is shown for the round trip and turned off in both the success and
        // the error callback.
        TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);

        NetworkManager.Instance.RequestMessage<CharacterCollectionCompleteRequest, CharacterCollectionCompleteResult>(req, (characterCollectionCompleteResult) =>
        {
            m_rewardCompleteGo.SetActive(true);
            m_rewardLayoutGroupGo.SetActive(false);

            TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
            // The completion is recorded locally before the reward is granted, so a later
            // UpdateInfos shows this row as claimed.
            ClientDataManager.Instance.AddCollectionComplete(m_collectionData.ID);
            ClientDataManager.Instance.GiveReward(characterCollectionCompleteResult.RewardResult);
        }, (errorType) =>
        {
            TMonoSingleton<UIManager>.Instance.OpenErrorMessage("Fail!", errorType.ToString());
            // A server reply that the collection is already complete still switches the row to its
            // completed look, matching the server's state.
            if (errorType == RequestErrorType.kCharacterCollectionAlreadyComplete)
            {
                m_rewardCompleteGo.SetActive(true);
                m_rewardLayoutGroupGo.SetActive(false);

            }

            TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
        });
    }
}

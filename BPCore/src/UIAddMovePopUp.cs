/*
 * Popup that offers extra moves for a price that doubles with each continue. SetAddMovePopUp must
 * run before the buttons are used, because it stores the callbacks and the price and neither
 * callback is null-checked. Initialize must run before both, because it finds the buttons and
 * texts. Open plays the drop animation, moves the currency panel above the popup and shows an
 * in-game special offer. OnAddMoveClick has two paths. In the stage editor the moves are free.
 * Otherwise the player pays cash through a network request, or is sent to the shop if they cannot
 * afford it. Either path waits 1.87 seconds, then calls the add-move callback and hides the popup.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using TMPro;
using BPCore;
using BPProtocol;
using BPCore.Logic;
using PelbeLor.Library;

public class UIAddMovePopUp : UIPopupBase {
    Animator m_animator;
    Action m_onAddMove;
    Action m_onClose;

    Button m_addMoveButton;
    Button m_closeButton;

    TextMeshProUGUI m_movePlusFiveTextInButton;
    TextMeshProUGUI m_requireDiaText;

    bool m_alreadyUsed = false;

    /// <summary>
    /// Cash cost of this continue, as computed in SetAddMovePopUp.
    /// </summary>
    int m_continuePrice;
    /// <summary>
    /// Offer panel created by the last Open; it is destroyed before a new one is made so panels
    /// don't stack.
    /// </summary>
    GameObject m_currentSpecalOfferGo;
    [SerializeField]
    Transform m_specialOfferTrans;

    public override void Open() {
        base.Open();

        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

        ((UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).SetPanelInfo(UICurrency.alignType.kDouble, false);
        ((UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).SetLastSibling(transform, false);

        // Kept false while the popup is open, so the close animation's event cannot deactivate the
        // object while the delayed add-move coroutine still needs it active.
        m_disableWhenAnimationComplete = false;

        m_addMoveButton.interactable = true;
        m_closeButton.interactable = true;

       // Special offers are skipped while a StageEditorManager exists.
       if(TMonoSingleton<StageEditorManager>.Instance == null) SetSpecialOffer();

        PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIIngameContinuePopup);
    }

    public override void Close() {
        m_disableWhenAnimationComplete = true;
        m_addMoveButton.interactable = false;
        m_closeButton.interactable = false;

        // The close callback runs before the close animation starts.
        m_onClose();

        ClosePopUp(m_animator);
        ((UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).ReturnBaseSetting();
    }

    /// <summary>
    /// Once either path has disabled the buttons, a back press is consumed here so the popup cannot
    /// be closed a second time.
    /// </summary>
    public override bool OnBackPressed() {
        if(m_closeButton.interactable == false ) {
            return true;
        }

        m_closeButton.interactable = false;
        m_addMoveButton.interactable = false;
        return base.OnBackPressed();
    }

    public override void Dispose() {
    }

    public override UIType GetUIType() {
        return UIType.kAddMove;
    }

    public override void Initialize() {
        m_animator = GetComponent<Animator>();

        m_addMoveButton = transform.Find("AddMoveButton").GetComponent<Button>();
        m_closeButton = transform.Find("BtCancel").GetComponent<Button>();
        m_movePlusFiveTextInButton = transform.Find("AddMoveButton/TextMeshPro Text").GetComponent<TextMeshProUGUI>();

        m_disableWhenAnimationComplete = false;
        m_requireDiaText = transform.Find("AddMoveButton/TextCount").GetComponent<TextMeshProUGUI>();
    }

    public void OnAddMoveClick() {
        // Stage editor path: no price check, no request and no cash change.
        if(TMonoSingleton<StageEditorManager>.Instance != null) {
            
            PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIIngameContinue);

            m_addMoveButton.interactable = false;
            m_closeButton.interactable = false;

            var uiGame = (UIGame)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
            if( uiGame != null ) {
                uiGame.ShowMoveCountPlusEffect();
            }

            ClosePopUp(m_animator);
            ((UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).ReturnBaseSetting();
            // After the 1.87-second wait, the add-move callback runs, the flag is set to true, and
            // aniEventDisableObject is called directly to hide the popup.
            StartCoroutine(BPUtillity.SleepEndEvent(() => {
                m_onAddMove();
                m_disableWhenAnimationComplete = true;
                aniEventDisableObject();
            }, 1.87f));
        } else {
            // With too little cash the popup stays open with its buttons enabled, and the shop
            // opens on the cash tab.
            if (ClientDataManager.Instance.Cash < m_continuePrice) {
                // Store_Click
                UIShopPopup shopPopup = (UIShopPopup)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup);
                shopPopup.OpenOrderToggle(CurrencyType.kCash);
                return;
            }

            // Nothing is charged and nothing is closed until SendStageContinue invokes this
            // callback. Inside it, buttons are disabled, local cash is reduced by the price, and
            // the popup closes.
            PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendStageContinue(PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType, PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum, () => {
                m_addMoveButton.interactable = false;
                m_closeButton.interactable = false;

                var uiGame = (UIGame)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
                if( uiGame != null ) {
                    uiGame.ShowMoveCountPlusEffect();
                }
                PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIIngameContinue);

                ClosePopUp(m_animator);

                ((UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).UpdateCurrency(true);
                ClientDataManager.Instance.DecreaseCurrency(CurrencyType.kCash, m_continuePrice);

                // A loading overlay covers the 1.87-second wait and is removed just before the
                // add-move callback runs.
                TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);
                ((UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).ReturnBaseSetting();
                StartCoroutine(BPUtillity.SleepEndEvent(() => {
                    TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
                    m_onAddMove();
                    m_disableWhenAnimationComplete = true;
                    aniEventDisableObject();
                }, 1.87f));
            });
        }

    }

    public void SetAddMovePopUp(int continueCount, Action onAddMove, Action onClose) {
        m_onAddMove = onAddMove;
        m_onClose = onClose;
        // The price is the base continue price times 2 to the power of continueCount, truncated to
        // int. With a base of 10, counts 0, 1 and 2 give 10, 20 and 40.
        m_continuePrice = (int)(PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.StageContinuePrice * Mathf.Pow(2f, continueCount));
        m_requireDiaText.text = m_continuePrice.ToString();
    }

    /// <summary>
    /// The button label is read from the string table.
    /// </summary>
    public void SetDescriptionText(List<Tile> timeOverBomb, int remainMoves) {
        m_movePlusFiveTextInButton.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.addmovepopup.moveplustfive");
    }

    void SetSpecialOffer( )  {
        var offerData = PelbeLor.Library.TMonoSingleton<SpecialOfferManager>.Instance.GetCurrentShowOfferData(SpecialOfferData.OfferType.IngameOffer);

        if (m_currentSpecalOfferGo != null) {
            Destroy(m_currentSpecalOfferGo);
        }


        if (offerData != null) {
            // The prefab path is built from the offer's resource name, and SetParent with false
            // keeps the prefab's local layout under the offer anchor.
            m_currentSpecalOfferGo = Instantiate(PelbeLor.Library.TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(string.Format("Prefabs/UI/SpecialOffers/{0}", offerData.resource)));

            m_currentSpecalOfferGo.transform.SetParent(m_specialOfferTrans, false);

            m_currentSpecalOfferGo.GetComponent<UISpecialOfferPanel>().SetInfo(offerData, null);
        }
    }

}

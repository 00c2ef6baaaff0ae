/*
 * Keeps two sets of mail views under one content transform, one for friend mail and one for other
 * mail, and shows only the set asked for. UpdateMailItem sorts the incoming posts by expiry and
 * creates a view for each UID not yet in that set, so repeated calls add only new mail.
 * DeleteMailItem picks the set by post type, then removes and destroys the view with that UID.
 */
using BPProtocol;
using System;
using System.Collections.Generic;
using UnityEngine;

using Comparison = System.Comparison<BPProtocol.PostInfo>;
using Predicate = System.Predicate<UIMailItem>;

public class UIMailList : MonoBehaviour
{
    [SerializeField]
    private GameObject m_mailItemPrefab;
    [SerializeField]
    private Transform m_contents;

    private List<UIMailItem> m_messageMailList = new List<UIMailItem>();
    private List<UIMailItem> m_friendMailList = new List<UIMailItem>();

    public void UpdateMailItem(List<PostInfo> postInfo, bool isFriendsMail)
    {
        for (int i = 0; i < m_messageMailList.Count; i++)
        {
            m_messageMailList[i].gameObject.SetActive(!isFriendsMail);
        }
        for (int i = 0; i < m_friendMailList.Count; i++)
        {
            m_friendMailList[i].gameObject.SetActive(isFriendsMail);
        }

        // Visibility is switched before this check, so an empty list still hides the other set.
        if (postInfo == null || postInfo.Count == 0) return;

        // Sorts the caller's list in place, earliest expiry first. New views are appended to the
        // content in that order, while views from earlier calls keep their place.
        postInfo.Sort(new Comparison((a, b) => { return a.ExpiredTime.CompareTo(b.ExpiredTime); }));
        List<UIMailItem> mailList = isFriendsMail ? m_friendMailList : m_messageMailList;
        foreach (var post in postInfo)
        {
            // Matching is by UID only, so a post already shown is not set up again even if its
            // data changed.
            if (null == mailList.Find(new Predicate(x => x.PostInfo.UID == post.UID)))
            {
                GameObject mailItem = Instantiate(m_mailItemPrefab);
                mailItem.transform.SetParent(m_contents, false);

                UIMailItem uiMailItem = mailItem.GetComponent<UIMailItem>();
                mailList.Add(uiMailItem);
                uiMailItem.Setup(post);
                uiMailItem.gameObject.SetActive(true);
            }
        }
    }

    public void DeleteMailItem(PostInfo postinfo)
    {
        // The set is chosen by PostType, so friend posts must have been added with isFriendsMail
        // true. A view with this UID must exist, or item is null.
        if (postinfo.PostType == PostType.kFriend)
        {
            UIMailItem item = m_friendMailList.Find(new Predicate(x => x.PostInfo.UID == postinfo.UID));
            m_friendMailList.Remove(item);
            Destroy(item.gameObject);
        }
        else
        {
            UIMailItem item = m_messageMailList.Find(new Predicate(x => x.PostInfo.UID == postinfo.UID));
            m_messageMailList.Remove(item);
            Destroy(item.gameObject);
        }
    }
}

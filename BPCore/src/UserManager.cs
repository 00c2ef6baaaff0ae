/*
 * Keeps the device's login ID, password and read tutorial keys in memory and mirrors them to
 * PlayerPrefs. Initialize loads all three keys. SetAccount and AddReadTutorial change memory, then
 * rewrite every key through Save. ResetUserData deletes the keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// The account stored on the device and the tutorials already read, kept in PlayerPrefs.
    /// </summary>
    public class UserProperty
    {
        public string userID = string.Empty;
        public string userPW = string.Empty;
        /// <summary>
        /// Stored as one comma-joined string: tutorials 3 and 7 save as 3,7.
        /// </summary>
        public List<int> ReadTutorialList = new List<int>();
    }

    public class UserManager : TMonoSingleton<UserManager>
    {
        private const string kUserIDKey = "UserID";
        private const string kUserPWKey = "UserPW";
        private const string kReadTutorialKey = "ReadTutorial";

        private UserProperty m_userProperty = new UserProperty();

        public UserProperty UserProperty
        {
            get { return m_userProperty; }
        }

        public override void Initialize()
        {
            m_userProperty.userID = PlayerPrefs.GetString(kUserIDKey, string.Empty);
            m_userProperty.userPW = PlayerPrefs.GetString(kUserPWKey, string.Empty);
            m_userProperty.ReadTutorialList.Clear();

            // An unset key yields an empty string, whose only piece fails to parse, so the list
            // stays empty. Any piece that is not a number is skipped the same way.
            foreach (string key in PlayerPrefs.GetString(kReadTutorialKey, string.Empty).Split(','))
            {
                int tutorialKey;
                if (int.TryParse(key, out tutorialKey))
                    m_userProperty.ReadTutorialList.Add(tutorialKey);
            }
        }

        public void SetAccount(string userID, string userPW)
        {
            m_userProperty.userID = userID;
            m_userProperty.userPW = userPW;
            Save();
        }

        public void AddReadTutorial(int tutorialKey)
        {
            // A repeated key changes nothing and skips the write.
            if (m_userProperty.ReadTutorialList.Contains(tutorialKey))
                return;

            m_userProperty.ReadTutorialList.Add(tutorialKey);
            Save();
        }

        /// <summary>
        /// Forgets the account and the tutorials read, so the next start joins as a new user.
        /// </summary>
        public void ResetUserData()
        {
            // A new object replaces the old one, so a reference taken earlier from UserProperty
            // keeps the old values.
            m_userProperty = new UserProperty();
            PlayerPrefs.DeleteKey(kUserIDKey);
            PlayerPrefs.DeleteKey(kUserPWKey);
            PlayerPrefs.DeleteKey(kReadTutorialKey);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Writes all three keys and flushes them to disk at once, whichever one changed.
        /// </summary>
        private void Save()
        {
            PlayerPrefs.SetString(kUserIDKey, m_userProperty.userID);
            PlayerPrefs.SetString(kUserPWKey, m_userProperty.userPW);
            PlayerPrefs.SetString(kReadTutorialKey, string.Join(",", m_userProperty.ReadTutorialList));
            PlayerPrefs.Save();
        }
    }
}

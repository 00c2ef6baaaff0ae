using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// One instance per type, on its own GameObject named after the type and kept across scene
    /// loads. Create returns the existing instance when there is one.
    /// </summary>
    public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T m_instance;

        public static T Instance
        {
            get { return m_instance; }
        }

        public static T Create()
        {
            if (null == m_instance)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<T>();
                m_instance.Initialize();
            }

            return m_instance;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Destroy()
        {
        }

        private void OnDestroy()
        {
            if (this == m_instance)
            {
                Destroy();
                m_instance = null;
            }
        }
    }
}

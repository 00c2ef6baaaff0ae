using System.Collections.Generic;
using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// Loads assets from Resources and keeps them until the next scene change.
    /// </summary>
    public class ResourceManager : TMonoSingleton<ResourceManager>
    {
        private Dictionary<string, Object> m_resources;

        public override void Initialize()
        {
            m_resources = new Dictionary<string, Object>();
        }

        public override void Destroy()
        {
        }

        public T Load<T>(string path) where T : Object
        {
            Object resource;
            if (!m_resources.TryGetValue(path, out resource) || !(resource is T))
            {
                resource = Resources.Load<T>(path);
                // A missing asset is not cached, so a later call tries Resources again.
                if (null != resource)
                {
                    m_resources[path] = resource;
                }
            }

            return resource as T;
        }

        public void ChangeSceneClearResources(SceneType nextScene)
        {
            m_resources.Clear();
        }
    }
}

// Stand-in for Unity's UnityEngine.Object and GameObject: live objects kept by EngineHost, a real component list and hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		#region Instantiate
		public static Object Instantiate(Object original, Transform parent)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go)
				return go.Clone(parent);
			if (original is Component c)
				return c.gameObject.Clone(parent).m_components[c.gameObject.m_components.IndexOf(c)];
			var copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		#endregion

		#region Destroy and find
		/// <summary>
		/// Only a whole GameObject can be passed to Destroy in this stub; Unity's Destroy takes any
		/// Object, a single component included.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			if (!IsNull(obj))
				EngineHost.s_destroyQueue.Add(obj);
		}
		// No scene is ever unloaded here, so every object already outlives a load.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var active = EngineHost.s_objects.Where(g => g.activeInHierarchy).ToArray();
			return active.OfType<T>().Concat(active.SelectMany(g => g.m_components.OfType<T>().Where(c => !(c is Behaviour b && !b.enabled)))).ToArray();
		}
		#endregion
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		bool m_dying;

		public int layer { get; set; }
		/// <summary>
		/// Any string can be set as a tag in this stub, while Unity throws when a tag is assigned
		/// that is not defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && !m_dying && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_components.Add(new Transform { m_gameObject = this });
			EngineHost.s_objects.Add(this);
			foreach (var type in components)
				AddComponent(type);
		}

		#region Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1 })
					if (GetComponent(t) == null)
						AddComponent(t);
			if (componentType == typeof(RectTransform))
			{
				if (transform is RectTransform rt)
					return rt;
				var old = transform;
				var rect = new RectTransform { m_gameObject = this };
				rect.TakeOver(old);
				m_components[0] = rect;
				return rect;
			}
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.m_gameObject = this;
			m_components.Add(component);
			if (activeInHierarchy)
				EngineHost.Wake(component);
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return m_components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type); }
		public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found);
			return found.Cast<T>().ToArray();
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(GetComponents(type));
			foreach (var child in transform.m_children.ToArray())
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		#endregion

		#region Activation
		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_dying)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy)
				ActivationChanged(!was);
		}

		internal void ActivationChanged(bool active)
		{
			foreach (var c in m_components.ToArray())
			{
				if (active)
					EngineHost.Wake(c);
				else if (c is Behaviour b && b.m_awoken && b.enabled)
				{
					if (b is MonoBehaviour mb)
						mb.StopAllCoroutines();
					EngineHost.Message(b, "OnDisable");
				}
			}
			foreach (var child in transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf)
					child.gameObject.ActivationChanged(active);
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var c in m_components.OfType<MonoBehaviour>().ToArray())
					received |= EngineHost.Message(c, methodName, value);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		#endregion

		#region Find
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in EngineHost.s_objects.ToArray())
					if (root.transform.parent == null && root.name == parts[0] && root.activeInHierarchy)
					{
						var t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			return EngineHost.s_objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that no object carries gives null in this stub, while Unity throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return EngineHost.s_objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		#endregion

		#region Clone and destroy
		internal GameObject Clone(Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(map);
			copy.name = name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform))
					Remap(c, map);
			copy.transform.SetParent(parent, false);
			if (copy.activeInHierarchy)
				copy.ActivationChanged(true);
			return copy;
		}

		GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { m_activeSelf = false, layer = layer, tag = tag };
			if (transform is RectTransform)
				copy.AddComponent<RectTransform>();
			copy.transform.CopyLocal(transform);
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (var c in m_components.Skip(1))
			{
				var clone = c.CloneFor(copy);
				copy.m_components.Add(clone);
				map[c] = clone;
			}
			foreach (var child in transform.m_children)
			{
				var childCopy = child.gameObject.CloneTree(map);
				childCopy.transform.m_parent = copy.transform;
				copy.transform.m_children.Add(childCopy.transform);
			}
			copy.m_activeSelf = m_activeSelf;
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var type = c.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped))
						f.SetValue(c, mapped);
					else if (f.GetValue(c) is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me))
								copy.SetValue(me, i);
						f.SetValue(c, copy);
					}
				}
		}

		internal void DestroyNow()
		{
			if (m_dying)
				return;
			bool active = activeInHierarchy;
			m_dying = true;
			if (active)
				ActivationChanged(false);
			foreach (var child in transform.m_children.ToArray())
				child.gameObject.DestroyNow();
			foreach (var c in m_components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (mb.m_awoken)
						EngineHost.Message(mb, "OnDestroy");
				}
				c.m_destroyed = true;
			}
			m_destroyed = true;
			transform.SetParent(null);
			EngineHost.s_objects.Remove(this);
		}
		#endregion
	}
}

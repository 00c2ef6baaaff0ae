// Stand-in for DOTween's DG.Tweening.Core.DOTweenComponent: the hidden object whose Update advances every tween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public class DOTweenComponent : MonoBehaviour, IDOTweenInit
	{
		static DOTweenComponent s_instance;

		internal readonly List<Tween> m_tweens = new List<Tween>();

		internal static DOTweenComponent Instance
		{
			get
			{
				// A destroyed instance (the engine was reset) compares equal to null and is replaced.
				if (s_instance == null)
				{
					GameObject go = new GameObject("[DOTween]");
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<DOTweenComponent>();
				}
				return s_instance;
			}
		}

		public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
		{
			m_tweens.Capacity = System.Math.Max(m_tweens.Count, tweenersCapacity + sequencesCapacity);
			return this;
		}

		private void Update()
		{
			// Tweens added by a callback during this pass start on the next frame.
			int count = m_tweens.Count;
			for (int i = 0; i < count; i++)
			{
				Tween tween = m_tweens[i];
				// As in safe mode, a tween whose target was destroyed is killed.
				Object target = tween.m_target as Object;
				if ((object)target != null && target == null)
				{
					tween.m_active = false;
				}
				if (tween.m_active)
				{
					tween.Update(Time.deltaTime);
				}
			}
			m_tweens.RemoveAll(tween => !tween.m_active);
		}
	}
}

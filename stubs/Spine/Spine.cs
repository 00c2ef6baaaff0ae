// Stand-in for the Spine runtime (Spine, Spine.Unity): holders of the skeleton data and the animation settings the code sets.
using UnityEngine;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[0];

		public int Count;
	}

	public class Animation
	{
		public string name;
	}

	public class SkeletonData
	{
		public ExposedList<Animation> Animations = new ExposedList<Animation>();
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset
	{
		public SkeletonData skeletonData = new SkeletonData();

		public SkeletonData GetSkeletonData(bool quiet)
		{
			return skeletonData;
		}
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;

		public virtual void Initialize(bool overwrite)
		{
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public bool loop;

		public string AnimationName { get; set; }
	}
}

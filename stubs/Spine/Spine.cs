// Stand-in for the Spine runtime (a renderer): skeletons keep their skin and the animation that
// was set, and the skeleton data asset lists the animations that the host gives it. Nothing is
// drawn or animated. Written from the game's calls; Spine is not to be had here.
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Skeleton skeleton;

	public Skeleton Skeleton
	{
		get { return skeleton; }
	}

	protected virtual void Awake()
	{
		if (skeletonDataAsset != null)
		{
			skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(true));
		}
	}
}

/// <summary>The state exists after Awake, as the runtime's does.</summary>
public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state;

	protected override void Awake()
	{
		base.Awake();
		if (skeleton != null)
		{
			state = new Spine.AnimationState();
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset : Object
	{
		readonly SkeletonData mData = new SkeletonData();

		/// <summary>The animations, slots and skins of the skeleton, as the host gives them.</summary>
		public SkeletonDataAsset(Animation[] animations, string[] slots, string[] skins)
		{
			name = "SkeletonData";
			foreach (Animation a in animations)
			{
				mData.animations.Add(a);
			}
			mData.slots.AddRange(slots);
			mData.skins.AddRange(skins);
		}

		public SkeletonData GetSkeletonData(bool quiet)
		{
			return mData;
		}
	}
}

namespace Spine
{
	public class ExposedList<T>
	{
		readonly List<T> mItems = new List<T>();

		public int Count
		{
			get { return mItems.Count; }
		}

		public T this[int index]
		{
			get { return mItems[index]; }
		}

		internal void Add(T item)
		{
			mItems.Add(item);
		}
	}

	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; private set; }
		public float Duration { get; private set; }
	}

	public class SkeletonData
	{
		public ExposedList<Animation> animations = new ExposedList<Animation>();
		internal readonly List<string> slots = new List<string>();
		internal readonly List<string> skins = new List<string>();
	}

	public class Skin
	{
		public Skin(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class Skeleton
	{
		readonly SkeletonData mData;

		public Skeleton(SkeletonData data)
		{
			mData = data;
		}

		public Skin Skin { get; private set; }

		public void SetSkin(string skinName)
		{
			if (!mData.skins.Contains(skinName))
			{
				throw new System.ArgumentException("Skin not found: " + skinName, "skinName");
			}
			Skin = new Skin(skinName);
		}

		/// <summary>null when the skeleton has no such slot.</summary>
		public Slot FindSlot(string slotName)
		{
			return mData.slots.Contains(slotName) ? new Slot(new Bone()) : null;
		}
	}

	public class Slot
	{
		public Slot(Bone bone)
		{
			Bone = bone;
		}

		public Bone Bone { get; private set; }
	}

	/// <summary>Nothing animates here, so a bone stays where it is.</summary>
	public class Bone
	{
		public float WorldY
		{
			get { return 0f; }
		}
	}

	public class AnimationState
	{
		public string Current { get; private set; }

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Current = animationName;
		}
	}
}

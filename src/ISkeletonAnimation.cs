/*
 * Contract for skeleton animators: three bone-update events that receive the renderer, a
 * LateUpdate entry point and the skeleton.
 */
using UnityEngine;

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);

public interface ISkeletonAnimation
{
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;
	void LateUpdate();
	Spine.Skeleton Skeleton { get; }
}

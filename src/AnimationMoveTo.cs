/*
 * Moves the object in local space from StartPosition to EndPosition when the AnimationNode base
 * runs it. It snaps back to StartPosition on Awake, at the start of each run and on disable, so
 * every run begins from the same place.
 */
using UnityEngine;

using DG.Tweening;

public class AnimationMoveTo : AnimationNode {

	[SerializeField]
	private Vector3 StartPosition;
	
	[SerializeField]
	private Vector3 EndPosition;
	
	private void Awake( ) {
		transform.localPosition = StartPosition;
	}
	
	protected override void RunAction( ) {
		transform.localPosition = StartPosition;
		
		// The tween is stored in mTweener so the base Stop can kill it, and OnComplete hands the
		// finish back to the base completion handling.
		mTweener = transform.DOLocalMove( EndPosition, Duration ).SetDelay( Delay ).OnComplete( OnComplete ).SetEase( Ease0 );
	}
	
	protected override void OnDisableChild( ) {
		transform.localPosition = StartPosition;
	}
	
}

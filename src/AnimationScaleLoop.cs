/*
 * While enabled with AutoRun, pulses the object's scale forever between half of IntervalScale and
 * IntervalScale. It uses a yoyo tween keyed by this component's hash code, which disable and
 * destroy kill.
 */
using UnityEngine;

using DG.Tweening;

public class AnimationScaleLoop : MonoBehaviour {

	[SerializeField]
	private float Duration;
	
	[SerializeField]
	private Vector2 IntervalScale;
	
	[SerializeField]
	private Ease Ease;
	
	[SerializeField]
	private bool AutoRun;
	
	private void OnEnable() {

		if( AutoRun ) {
			int tweenId = GetHashCode( );
			DOTween.Kill( tweenId );

			// Z scale becomes 0, and the Vector2 target also converts with z = 0. For example,
			// IntervalScale (2, 1) starts at (1, 0.5, 0) and yoyos to (2, 1, 0).
			transform.localScale = new Vector3( IntervalScale.x / 2f, IntervalScale.y / 2f, 0f );
			transform.DOScale( IntervalScale, Duration ).SetLoops( -1, LoopType.Yoyo ).SetEase( Ease ).SetId( tweenId );
		}
	}
	
	private void OnDisable() {
		DOTween.Kill( GetHashCode( ) );
	}
		
	private void OnDestroy() {
		DOTween.Kill( GetHashCode( ) );
	}
}

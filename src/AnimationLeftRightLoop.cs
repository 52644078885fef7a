/*
 * Slides the object back and forth along local X forever while enabled. It uses a yoyo DOTween
 * tween tagged with this component's hash code, so that enable, disable and destroy can each kill
 * it by id.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationLeftRightLoop : MonoBehaviour {

	[SerializeField]
	private float Duration;

	[SerializeField]
	private float Interval;

	[SerializeField]
	private Ease Ease;

	[SerializeField]
	private bool AutoRun = true;

	private void OnEnable() {

		if( AutoRun ) {
			int tweenId = GetHashCode( );
			DOTween.Kill( tweenId );
		
			// The tween starts at -Interval / 2 and runs to +Interval, with y and z set to zero;
			// with Interval 4 the yoyo runs between x = -2 and x = 4.
			transform.localPosition = new Vector3( -Interval / 2, 0f, 0f );
			transform.DOLocalMoveX( Interval, Duration ).SetLoops( -1, LoopType.Yoyo ).SetEase( Ease ).SetId( tweenId );
		}
	}

	private void OnDisable() {
		DOTween.Kill( GetHashCode( ) );
	}

	private void OnDestroy() {
		DOTween.Kill( GetHashCode( ) );
	}

}

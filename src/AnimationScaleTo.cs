/*
 * Grows the object's uniform scale from StartScale to EndScale, optionally after a delay during
 * which it is held at zero scale. The delayed call and the scale tween share one id, this
 * component's hash code, so Run, Stop, disable and destroy each cancel whichever stage is pending.
 */
using UnityEngine;

using DG.Tweening;

public class AnimationScaleTo : MonoBehaviour {

	[SerializeField]
	private float Duration;
	
	[SerializeField]
	private float Delay;
	
	[SerializeField]
	private bool AutoRun;
	
	[SerializeField]
	private float StartScale = 0.3f;
	
	[SerializeField]
	private float EndScale = 1f;
	
	[SerializeField]
	private Ease Ease = Ease.OutBack;
		
	void Awake () {
	}
	
	void OnEnable() {
	
		if( AutoRun ) {
			Run( );
		}

	}

	private void OnDisable() {
		DOTween.Kill( GetHashCode( ) );
	}

	private void OnDestroy() {
		DOTween.Kill( GetHashCode( ) );
	}
	
	public void Stop( ) {
		DOTween.Kill( GetHashCode( ) );
	}
	
	public void Run( ) {
		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );

		if( Delay > 0f ) {
			transform.localScale = Vector3.zero;
			DOVirtual.DelayedCall( Delay, RunScaleTo ).SetId( tweenId );
		} else {
			RunScaleTo( );
		}
	}
	
	private void RunScaleTo( ) {

		// A zero Duration is replaced on the first run by a random value between 0.1 and 0.45.
		// That value is stored in the field, so later runs reuse it.
		if( Duration == 0 ) {
			Duration = Random.Range( 0.1f, 0.45f );
		}

		// Scale is set to StartScale here, after any delay, so the zero scale from Run holds only
		// while the delayed call waits.
		transform.localScale = new Vector3( StartScale, StartScale, StartScale );

		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );
		transform.DOScale( new Vector3( EndScale, EndScale, EndScale ), Duration ).SetEase( Ease ).SetId( tweenId );
	}
}

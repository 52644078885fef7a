/*
 * Pops the object in from zero scale to its Awake scale with an OutBack tween, optionally after a
 * delay that is shortened at random when IsRandomRotate is set. It may then start an endless
 * per-frame Z spin, and RunReverse shrinks the object to zero and deactivates it. Delayed calls
 * and tweens share this component's hash code as id, so each new run, Stop and disable cancel the
 * pending stage.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AnimationScaleUpRotate : MonoBehaviour {

	[SerializeField]
	private float Duration;
	
	[SerializeField]
	private float Delay;
	
	[SerializeField]
	private bool AutoRun;
	
	[SerializeField]
	private bool IsNotRotate;
	
	[SerializeField]
	private bool IsRandomRotate;
	
	[SerializeField]
	private float StartScale = 0.3f;

	/// <summary>
	/// Captured in Awake before any tween changes it; it is the scale-up target.
	/// </summary>
	private Vector3 mDefaultScale;
	
	/// <summary>
	/// Degrees added to the Z rotation each frame; this default stays unless StartRotate picks a
	/// random speed.
	/// </summary>
	private float mSpeed = -0.5f;

	void Awake( ) {
		mDefaultScale = transform.localScale;
	}

	void OnEnable() {
		
		transform.localRotation = Quaternion.Euler( Vector3.zero );
		
		if( AutoRun ) {
			Run( );
		}
	}

	/// <summary>
	/// Deactivating the object also ends the spin coroutine, since Unity stops coroutines on
	/// inactive objects.
	/// </summary>
	void OnDisable( ) {
		DOTween.Kill( GetHashCode( ) );
	}

	public void Run( ) {
	
		gameObject.SetActive( true );

		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );
		
		transform.localScale = Vector3.zero;
		if( IsRandomRotate ) {
			if( Delay > 0f ) {
				// The wait is 65 to 100 percent of Delay, so Delay 1 waits between 0.65 and 1
				// second.
				DOVirtual.DelayedCall( Delay * Random.Range( 0.65f, 1f ), RunScaleUp ).SetId( tweenId );
			} else {
				RunScaleUp( );
			}
		} else {
			if( Delay > 0f ) {
				DOVirtual.DelayedCall( Delay, RunScaleUp ).SetId( tweenId );
			} else {
				RunScaleUp( );
			}
		}
	
	}
	
	public void RunReverse( ) {
		gameObject.SetActive( true );
		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );
		if( IsRandomRotate ) {		
			// The shrink always goes through a delayed call, even when Delay is zero.
			DOVirtual.DelayedCall( Delay * Random.Range( 0.65f, 1f ), RunScaleDown ).SetId( tweenId );
		} else {
			DOVirtual.DelayedCall( Delay, RunScaleDown ).SetId( tweenId );
		}	
	}
	
	private void RunScaleDown( ) {
		
		if( Duration == 0 ) {
			// A zero Duration is replaced once and stored, so later scale-ups and scale-downs
			// reuse that value.
			Duration = IsRandomRotate ? Random.Range( 0.1f, 0.5f ) : 0.35f;
		}
		
		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );
		transform.DOScale( Vector3.zero, Duration ).SetEase( Ease.InBack ).OnComplete( delegate {
			gameObject.SetActive( false );
		} ).SetId( tweenId );
	}
	
	private void RunScaleUp( ) {

		// The tween starts from StartScale with Z at 1, not from the zero scale set in Run.
		transform.localScale = new Vector3( StartScale, StartScale, 1f );

		if( Duration == 0 ) {
			Duration = IsRandomRotate ? Random.Range( 0.1f, 0.45f ) : 0.45f;
		}
		
		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );
		transform.DOScale( mDefaultScale, Duration ).SetEase( Ease.OutBack ).OnComplete( StartRotate ).SetId( tweenId );
	}
	
	private void StartRotate( ) {
		
		// Stopped first, so repeated runs do not stack two spinning coroutines.
		StopCoroutine( "IStartRotate" );

		// The object spins at the current speed unless IsNotRotate is set. With IsNotRotate and
		// IsRandomRotate both set, Random.Range(0, 100) < 50 gives a 50 in 100 chance to spin at a
		// random speed between -0.33 and 0.33.
		if( !IsNotRotate ) {
			StartCoroutine( "IStartRotate" );
		} else {
			if( IsRandomRotate && Random.Range( 0, 100 ) < 50 ) {
				mSpeed = Random.Range( -0.33f, 0.33f );
				StartCoroutine( "IStartRotate" );
			}
		}
		
	}
	
	public void Stop( ) {
		DOTween.Kill( GetHashCode( ) );
		gameObject.SetActive( false );
	}

	IEnumerator IStartRotate( ) {
		// The rotation step is applied per frame, not per second, so the visible spin rate follows
		// the frame rate.
		Vector3 rotation = new Vector3( 0f, 0f, mSpeed );
		
		while( true ) {
			transform.Rotate( rotation );
			yield return null;
		}
	}
}

/*
 * Bobs the object up and down around the position recorded in Awake with an endless yoyo tween.
 * The amplitude is random, and so is the duration when IsRandom is set. The tween id is this
 * component's hash code; Stop kills the tween and returns the object to DefaultPos, while disable
 * and destroy only kill it.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationUpDownLoop : MonoBehaviour {
	
	[SerializeField]
	private float Duration;
	
	[SerializeField]
	private float Interval;
	
	[SerializeField]
	private Ease Ease;
	
	[SerializeField]
	private bool AutoRun = true;
	
	[SerializeField]
	private bool IsRandom = true;
	
	public Vector3 DefaultPos { get; set; }
	
	void Awake( ) {
		
		DefaultPos = transform.localPosition;
		
	}

	private void OnEnable() {
		
		if( AutoRun ) {
			Run( );
		}
	}
	
	public void Run( ) {
		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );
		
		// Amplitude is 80 to 100 percent of Interval, times the sign factor from Util.RandPolar.
		// If RandPolar yields 1, Interval 10 and a factor of 0.9 give rand 9, so y runs between
		// DefaultPos.y - 4.5 and DefaultPos.y + 9.
		float rand = Interval * Random.Range( 0.8f, 1f ) * Util.RandPolar( );
		// Z is set to 0 rather than kept from DefaultPos.
		transform.localPosition = new Vector3( DefaultPos.x, DefaultPos.y - rand / 2f, 0f );
		transform.DOLocalMoveY( DefaultPos.y + rand, IsRandom ? Duration * Random.Range( 0.75f, 1f ) : Duration ).SetLoops( -1, LoopType.Yoyo ).SetEase( Ease ).SetId( tweenId );


	}

	public void Stop( ) { 
		DOTween.Kill( GetHashCode( ) );
		transform.localPosition = DefaultPos;
	
	}
	
	private void OnDisable() {
		DOTween.Kill( GetHashCode( ) );
	}
	
	private void OnDestroy() {
		DOTween.Kill( GetHashCode( ) );
	}
}

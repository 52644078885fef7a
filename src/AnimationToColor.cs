/*
 * Fades a UIWidget's color linearly from FromColor to ToColor, then kills the tween and
 * deactivates the object. The tween id is this component's hash code, so a rerun, Stop, disable or
 * destroy cancels it. The From and To setters only change the stored colors, which take effect on
 * the next Run.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationToColor : MonoBehaviour {

	[SerializeField]
	private Color FromColor;
	
	[SerializeField]
	private Color ToColor;
	
	[SerializeField]
	private float Duration;
	
	[SerializeField]
	private bool IsLoop;
	
	[SerializeField]
	private bool AutoRun = true;
	
	public Color From {
		set {
			FromColor = value;
		}
	}
	
	public Color To {
		set {
			ToColor = value;
		}
	}

	private UIWidget mWidghet;
	private UISprite mSprite;
	/// <summary>
	/// The lookup is repeated on every access while no UISprite is found.
	/// </summary>
	public UISprite Sprite {
		get {
			if( mSprite == null ) {
				mSprite = GetComponent< UISprite >( );
			}
			return mSprite;
		}
	}
	
	void Awake ( ) {
		// Cached once, so with no UIWidget on the object, Run and SetFromColor do nothing.
		mWidghet = GetComponent< UIWidget >( );	
	}
	
	void OnEnable() {
		if( AutoRun ) {
			Run( );
		}
	}
	
	public void SetFromColor( ) {
		if( mWidghet == null ) {
			return;
		}
		
		mWidghet.color = FromColor;
		
	}
	
	public void Run( ) {
	
		if( mWidghet == null ) {
			return;
		}
	
		if( !gameObject.activeSelf ) {
			gameObject.SetActive( true );
		}
		
		int tweenId = GetHashCode( );
		DOTween.Kill( tweenId );

		mWidghet.color = FromColor;

		// DOTween reads the start value from this getter, so the fade always begins at FromColor
		// whatever the widget shows now.
		DOTween.To( delegate {
			return FromColor;
		}, delegate( Color col ) {
			mWidghet.color = col;
		} , ToColor, Duration ).SetEase( Ease.Linear ).SetId( tweenId ).OnComplete( Stop );
	}
	
	public void Stop( ) {
		
		DOTween.Kill( GetHashCode( ) );
		
		gameObject.SetActive( false );
		
	}
	
	void OnDisable() {
		DOTween.Kill( GetHashCode( ) );
	}
	
	private void OnDestroy() {
		DOTween.Kill( GetHashCode( ) );
	}
}

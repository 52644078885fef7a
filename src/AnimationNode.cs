/*
 * Base for one-shot animations. Run stops any previous tween, activates the object and calls the
 * subclass RunAction, which stores its tween in mTweener and routes completion to OnComplete.
 * OnComplete clears the tween, deactivates the object when IsDisableAtEnd is set, fires the
 * one-time OnActionComplete callback and then the subclass hook. Enabling with AutoRun starts the
 * animation, as an endless yoyo when IsLoop is set, and disabling stops it.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class AnimationNode : MonoBehaviour {

	[SerializeField]
	protected float Duration = 0.23f;

	[SerializeField]
	protected float Delay;

	[SerializeField]
	protected bool AutoRun;

	[SerializeField]
	protected bool IsLoop;

	[SerializeField]
	protected bool IsDisableAtEnd;

	[SerializeField]
	protected Ease Ease0 = Ease.OutCirc;

	[SerializeField]
	protected Ease Ease1;

	protected Tween mTweener;

	public System.Action OnActionComplete{ get; set; }

	private UIWidget mWidget;

	/// <summary>
	/// Records that the lookup was tried, so a missing UIWidget is searched for only once and the
	/// property then keeps returning null.
	/// </summary>
	private bool isLoadWidget = false;
	protected UIWidget Widget {
		get {
			
			if( mWidget == null && !isLoadWidget ) {
				isLoadWidget = true;
				mWidget = gameObject.GetComponent< UIWidget >( );
			}
			
			return mWidget;
		}
	}

	private int TweenId {
		get {
			return GetHashCode( );
		}
	}

	/// <summary>
	/// Looping is applied after Run, so it takes effect only if RunAction left a tween in mTweener.
	/// </summary>
	public void RunForever( ) {
		Run( );
		if( mTweener != null ) {
			mTweener.SetLoops( -1, LoopType.Yoyo );
		}
	}

	public void Run( ) {
		Stop( );

		if( !gameObject.activeSelf ) {
			gameObject.SetActive( true );
		}
		
		RunAction( );
		
	}

	public void Stop( ) {
		if( mTweener != null ) {
			mTweener.Kill( );
			mTweener = null;
		}
	}

	protected virtual void RunAction( ) {
		
	}

	protected virtual void OnComplete( ) {

		// Cleared first, so a callback that runs this node again keeps its new tween.
		mTweener = null;

		gameObject.SetActive( !IsDisableAtEnd );
		
		if( OnActionComplete != null ) {
			OnActionComplete( );
			// The callback is cleared after it runs, so each assignment fires at most once.
			OnActionComplete = null;
		}
	
		OnCompleteChild( );

	}
	
	protected virtual void OnCompleteChild( ) {

	}
	
	private void OnEnable( ) {

		if( AutoRun ) {
			if( IsLoop ) {
				RunForever( );
			} else {
				Run( );
			}
		}

		OnEnableChild( );

	}

	protected virtual void OnEnableChild( ) { }

	private void OnDisable( ) {
		Stop( );
		OnDisableChild( );
	}

	protected virtual void OnDisableChild( ) { }
	

	/// <summary>
	/// This needs a UIWidget on the same object, because without one Widget is null.
	/// </summary>
	protected void UpdateAlpha( float a ) {
		Widget.alpha = a;
	}
}

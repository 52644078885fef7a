/*
 * Base class for popups with DOTween show and close animations, a dimming block background and
 * lifecycle hooks for subclasses. RunAnimation_Show fades the background in and calls
 * RunAnimation_Show_Start, which slides the content up from y -45 while fading the UIPanel in.
 * RunAnimation_Close slides the content up to y 25 while fading it out. Both lock all buttons
 * through ControllObj until their sequence ends in OnCompleteShow or OnCompleteDisappear, which
 * unlock them and call the hooks. Tweens are tagged with the hash code of the object they move, so
 * a new animation kills the previous one on that object.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class UIPopNode : MonoBehaviour
{
	// Variables _______________________________________________________________
	#region Variables
	/// <summary>
	/// Animation States 
	/// </summary>
	public enum ShowState {
		Stable		= 0,
		RunAnimation = 1,
		Complete	= 2,
	}
	
	[SerializeField]
	protected	UILabel			CCLabelPopTitle;
	
	/// <summary>
	/// The popup this one was opened over by UIPopController.ShowUpper; the link is cleared on
	/// close.
	/// </summary>
	private UIPopNode		mParentPopup;

	protected Transform		mAnimationTransform;
	private UISprite		mSpriteBlockBG;
	
	public Action			OnEventDisappear;
	/// <summary>
	/// Static, so one handler is shared by every popup and runs after any popup finishes showing.
	/// </summary>
	public static Action	OnCompleteShowCallBack;

	private ShowState		mState;

	[SerializeField]
	protected	float				SpriteBlockBG_Alpha = 0.39215687f;
	#endregion

	#region Property
	public	UIPopNode		Parent
	{
		get	{
			return mParentPopup;
		}
		set	{
			mParentPopup	= value;
		}
	}
	#endregion

	#region Initialize
	public virtual void Init()
	{
		
	}

	public virtual void UpdateData()
	{
		
	}

	public virtual void OnError()
	{

	}

	public virtual void OnButtonPress_Close ()
	{
		UIPopController.Close( this );
		SoundManager.Play("eff_button_02");
	}

	public virtual void OnButtonPress_Close_Upper ()
	{
		UIPopController.CloseUpper ( this );
		SoundManager.Play("eff_button_02");
	}
	#endregion
	#region Animation Properties
	protected Transform AnimationTarget
	{
		get	{
			if ( mAnimationTransform == null )
			{
				// Subclasses can set mAnimationTransform to animate a child; otherwise the whole
				// popup moves.
				mAnimationTransform		= transform;
			}
			return mAnimationTransform;
		}
	}
	
	public readonly static float	DELAY_SHOW		= 0f;
	public readonly static float	DURATION_SHOW	= 0.25f;
	public readonly static float	DURATION_HIDE	= 0.15f;
	public readonly static Ease		EASE_SHOW		= Ease.OutBack;
	public readonly static Ease		EASE_HIDE		= Ease.InBack;

	public readonly static Vector3	SCALE_SHOW		= new Vector3( 1.1f, 1.1f, 1f );
	public readonly static Vector3	SCALE_HIDE		= new Vector3( 1.05f, 1.05f, 1f );
	
	protected virtual void OnWillAppear()
	{
		
	}
	
	protected virtual void OnAppear()
	{
		
	}
	
	protected virtual void OnWillDisappear()
	{
		
	}
	
	protected virtual void OnDisappear()
	{
		
	}
	
	protected UISprite SpriteBlockBG
	{
		get	{
			if ( mSpriteBlockBG == null )
			{
				// When first found, the background is made fully transparent so the show fade
				// starts from zero. A missing child is searched for again on each access.
				mSpriteBlockBG      = FindComponent<UISprite>( "SpriteBlockBG" );
				if ( mSpriteBlockBG != null )
					mSpriteBlockBG.alpha	= 0;
			}
			return mSpriteBlockBG;
		}
	}
	protected void DisableTemplate( MonoBehaviour templateObject )
	{
		// Moves a template to 5000,5000 under this popup and hides it, keeping it out of view.
		templateObject.transform.parent = transform;
		templateObject.transform.localPosition = new Vector3( 5000, 5000, 0 );
		templateObject.gameObject.SetActive( false );
	}
	
	public virtual void RunAnimation_BlockBG_Show( float duration = 0.05f, TweenCallback OnComplete = null )
	{
		if ( SpriteBlockBG != null )
		{
			int id = SpriteBlockBG.GetHashCode();
			DOTween.Kill( id );
			SpriteBlockBG.gameObject.SetActive(true);

			// The fade takes 1.2 times the given duration, e.g. 0.05 gives 0.06 s up to
			// SpriteBlockBG_Alpha. A duration of zero or less sets the alpha at once.
			if ( duration > 0 )
			{
				DOVirtual.Float( SpriteBlockBG.alpha, SpriteBlockBG_Alpha, duration * 1.2f, (float a) => { SpriteBlockBG.alpha = a; } )  
					.SetId( id )
						.SetEase( Ease.OutQuad )
						.OnComplete( OnComplete );
			}
			else
			{
				SpriteBlockBG.alpha = SpriteBlockBG_Alpha;
				if ( OnComplete != null )
					OnComplete();
			}
		}
	}
	public virtual void RunAnimation_BlockBG_Close( float duration, TweenCallback OnComplete = null )
	{
		if ( SpriteBlockBG != null )
		{
			int id = SpriteBlockBG.GetHashCode();
			DOTween.Kill( id );

			// Only an exact zero hides the background at once. Any other duration fades the alpha
			// to zero over 1.2 times that duration and leaves the background GameObject active.
			if ( duration == 0f )
			{
				SpriteBlockBG.gameObject.SetActive( false );
				if ( OnComplete != null )
					OnComplete();
			}
			else
			{
				SpriteBlockBG.gameObject.SetActive( true );
				DOVirtual.Float( SpriteBlockBG.alpha, 0f, duration * 1.2f, (float a) => { SpriteBlockBG.alpha = a; } )
					.SetId( id )
						.SetEase( Ease.InCirc )
							.OnComplete( OnComplete );
			}
		}
	}

	public virtual void RunAnimation_Show()
	{
		Transform mainTransform			= AnimationTarget;
		
		int id							= mainTransform.GetHashCode();
		DOTween.Kill( id );
		
		ControllObj.IsLockAllButtons	= true;
		
		RunAnimation_BlockBG_Show( 0.05f );
		
		this.gameObject.SetActive( false );
		mainTransform.gameObject.SetActive( false );
		// Set before the start step, which sets RunAnimation.
		mState							= ShowState.Stable;
		// DELAY_SHOW is 0, so the start step runs at once; with a positive delay it runs through a
		// delayed call that ignores time scale.
		if ( DELAY_SHOW > 0f )
		{
			DOVirtual.DelayedCall( DELAY_SHOW, RunAnimation_Show_Start, true );
		}
		else
		{
			RunAnimation_Show_Start ();
		}
	}
	
	public virtual void RunAnimation_Show_Start ()
	{
		ControllObj.IsLockAllButtons	= true;
		gameObject.SetActive( true );
		UpdateData();
		
		Transform mainTransform			= AnimationTarget;
		
		mainTransform.gameObject.SetActive( true );
		
		int id							= mainTransform.GetHashCode();
		DOTween.Kill( id );
		
		// The start pose is reset on every show: 45 units below rest, normal scale and a
		// transparent panel.
		mainTransform.localPosition		= new Vector3( 0, -45, 0 );
		mainTransform.localScale		= Vector3.one;
		Panel.alpha						= 0;

		// The move takes DURATION_SHOW, 0.25 s, with an overshooting ease. The joined fade takes
		// 0.75 of that, 0.1875 s, so the panel is opaque before the move settles.
		Tween mtween					= mainTransform.DOLocalMoveY( 0, DURATION_SHOW ).SetEase( EASE_SHOW );
		Tween ftween					= DOVirtual.Float( 0, 1, DURATION_SHOW * 0.75f, (float a) => { Panel.alpha = a; } );

		Sequence seq					= DOTween.Sequence().OnComplete( OnCompleteShow );
		seq.SetId( id ).SetDelay( DELAY_SHOW );
		
		seq.Append( mtween );
		seq.Join( ftween );
		
		OnWillAppear();

		// State stays RunAnimation until OnCompleteShow sets Complete at the end of the sequence.
		mState							= ShowState.RunAnimation;
	}

	public ShowState				State
	{
		get	{
			return mState;
		}
	}
	
	protected void OnCompleteShow()
	{
		ControllObj.IsLockAllButtons = false;
		AnimationTarget.localScale = Vector3.one;
		OnAppear();

		if ( OnCompleteShowCallBack != null )
		{
			OnCompleteShowCallBack();
		}

		mState							= ShowState.Complete;
	}
	
	UIPanel mPanel;
	private UIPanel Panel
	{
		get	{
			if ( mPanel == null )
			{
				mPanel	= GetComponent<UIPanel>();
			}
			
			return mPanel;
		}
	}
	public virtual void RunAnimation_Close()
	{
		Transform mainTransform		= AnimationTarget;

		ControllObj.IsLockAllButtons= true;
		
		RunAnimation_BlockBG_Close ( DURATION_HIDE );

		int id						= mainTransform.GetHashCode();

		DOTween.Kill( id );
		
		// The move takes 0.15 s, and the fade starts 0.1125 s in and lasts 0.15 s. The sequence
		// therefore ends about 0.2625 s after the call, when OnCompleteDisappear hides the popup.
		Tween mtween				= mainTransform.DOLocalMoveY( 25, DURATION_HIDE ).SetEase( EASE_HIDE );
		Tween ftween				= DOVirtual.Float( Panel.alpha, 0, DURATION_HIDE, (float a) => { Panel.alpha = a; } ).SetDelay( DURATION_HIDE * 0.75f );

		Sequence seq				= DOTween.Sequence().OnComplete( OnCompleteDisappear ).SetId( id );
		
		seq.Append( mtween );
		seq.Join( ftween );
		
		OnWillDisappear();

		mState						= ShowState.RunAnimation;
	}
	
	protected void OnCompleteDisappear()
	{
		// The popup is deactivated before the hooks and OnEventDisappear run, and State returns to
		// Stable last.
		gameObject.SetActive( false );
		ControllObj.IsLockAllButtons	= false;
		OnDisappear();

		if ( OnEventDisappear != null )
		{
			OnEventDisappear();
		}

		mState						= ShowState.Stable;
	}


	public void DirectClose()
	{
		// The background fades over 0.09 s (0.075 × 1.2), while the popup itself is hidden at once
		// with no tween.
		RunAnimation_BlockBG_Close ( DURATION_HIDE * 0.5f );

		Transform mainTransform		= AnimationTarget;
		
		ControllObj.IsLockAllButtons= true;
		
		int id						= mainTransform.GetHashCode();
		DOTween.Kill( id );

		// The disappear hooks run in the same order as in an animated close, but synchronously,
		// and the controller's list is updated right after.
		OnWillDisappear();
		OnCompleteDisappear ();

		UIPopController.Remove ( this );
	}

	public void RunAnimation_Backward()
	{
		// Zero scale hides a parent popup while a child opened with ShowUpper is on top;
		// RunAnimation_Forward brings it back.
		AnimationTarget.localScale		= Vector3.zero;
	}
	
	public void RunAnimation_Forward()
	{
		AnimationTarget.localScale		= Vector3.one;
	}

	public void RunAnimation_Close_Upper()
	{
		gameObject.SetActive( false );
	}

	public void RunAnimation_Show_Upper()
	{
		// The popup opens with no tween: the background goes straight to full alpha, both appear
		// hooks run at once, buttons are not locked and State is not changed.
		RunAnimation_BlockBG_Show( 0 );
		gameObject.transform.localScale		= Vector3.one;
		UpdateData();
		gameObject.SetActive( true );

		OnWillAppear();
		OnAppear();
	}

	void RunAnimation_Rise()
	{
		// Rise and Fall call each other on completion, bobbing the transform between random
		// heights above and below zero with no end of their own. Each leg has a random duration
		// and a start delay of up to 0.25 s.
		transform.DOLocalMoveY( UnityEngine.Random.Range( 4.5f, 6.5f ), UnityEngine.Random.Range( 3.5f, 5f ) ).SetEase( Ease.InOutQuad ).OnComplete( RunAnimation_Fall ).SetDelay( UnityEngine.Random.Range( 0f, 0.25f ) );
	}

	void RunAnimation_Fall()
	{
		transform.DOLocalMoveY( -UnityEngine.Random.Range( 4.5f, 6.5f ), UnityEngine.Random.Range( 4.5f, 6.5f ) ).SetEase( Ease.InOutQuad ).OnComplete( RunAnimation_Rise ).SetDelay( UnityEngine.Random.Range( 0f, 0.25f ) );
	}
	#endregion

	#region Private method
	protected T FindComponent<T>( string childName )
	{
		return Util.FindComponent<T>( gameObject, childName );
	}
	#endregion
}

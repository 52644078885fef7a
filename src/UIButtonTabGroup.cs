/*
 * Keeps at most one tab of a set of UIButtonTab buttons in the selected look and reports which tab
 * was chosen. Awake resets every tab to the unselected look and routes each tab's click to
 * SelectButton, and each enable then selects the first tab. Selecting a tab unselects the previous
 * one through the shared mNowSelectedButton, and DOTween ids taken from each button's hash code
 * let a new selection cancel a slide still running.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class UIButtonTabGroup : MonoBehaviour
{
	[SerializeField]	private UIButtonTab[]	CCListButton;						// Tab Button List
	[SerializeField]	private int				DepthSelected;
	[SerializeField]	private int				DepthUnSelected;
	[SerializeField]	private float			PosYSelected = 7.6f;
	[SerializeField]	private float			PosYUnSelected = 3.7f;
	[SerializeField]	private Color			LabelColorSelected = new Color32(170, 239, 37, 255); 
	[SerializeField]	private Color			LabelColorUnSelected = Color.white;
	[SerializeField]	private string			NormalSpriteNameSelected = "ui_common_btn_tab01nor";
	[SerializeField]	private string			NormalSpriteNameUnSelected = "ui_common_btn_tab01sel";

	// callback
	private UIButtonTab		mNowSelectedButton;
	public	Action<int>		OnSelectButton;
	
	void Awake()
	{
		if ( CCListButton.Length > 0 )
		{
			for ( int i = 0, max = CCListButton.Length; i < max; ++i )
			{
				// Running select and then unselect leaves every tab in the unselected look, even
				// one already marked selected, since SelectButton skips that tab and
				// UnSelectButton still clears it. mNowSelectedButton ends on the last tab, but
				// that tab is unselected, so the next unselect of it returns early.
				SelectButton( CCListButton[i] );
				UnSelectButton( CCListButton[i] );
				CCListButton[i].OnClick = SelectButton;
			}
		}
	}

	void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		SelectButton( CCListButton[ 0 ] );
	}

	private void SelectButton( UIButtonTab button )
	{
		// Clicking the current tab again does nothing, so OnSelectButton fires only on a change.
		if ( button == null || button.IsSelected )
			return;

		button.IsSelected			= true;
		UnSelectButton( mNowSelectedButton );
			
		button.LabelColor			= LabelColorSelected;
		button.Sprite.spriteName	= NormalSpriteNameSelected;
		button.Sprite.depth			= DepthSelected;

		// Stops an unselect slide still running on this tab so it cannot pull the tab back down
		// after the snap to PosYSelected.
		DOTween.Kill( button.GetHashCode() );

		Vector3 temp				= button.transform.localPosition;
		temp.y						= PosYSelected;
		button.transform.localPosition = temp;

		if ( OnSelectButton != null )
			OnSelectButton( button.GetTag );
		
		mNowSelectedButton = button;
	}

	private void UnSelectButton( UIButtonTab button )
	{
		if ( button == null || !button.IsSelected )
			return;

		button.IsSelected			= false;
		
		button.LabelColor			= LabelColorUnSelected;
		button.Sprite.spriteName	= NormalSpriteNameUnSelected;
		button.Sprite.depth			= DepthUnSelected;

		Vector3 temp				= button.transform.localPosition;
		// The tab snaps to the selected height and then slides down over 0.1 s, e.g. from 7.6 to
		// 3.7 with the defaults.
		temp.y						= PosYSelected;
		button.transform.localPosition = temp;

		
		int id						= button.GetHashCode();
		DOTween.Kill( id );
		
		button.transform.DOLocalMoveY(PosYUnSelected, 0.1f).SetId( id );
		
	}
}

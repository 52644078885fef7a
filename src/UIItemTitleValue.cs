/*
 * Fills one row of NGUI labels and sprites with a title and a value, and hides the whole row when
 * the value is empty or zero. Get looks up named child components through Util.FindComponent and
 * caches them by type and name, and SetPlus writes an optional second value label.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIItemTitleValue : MonoBehaviour
{
	[SerializeField]	private UILabel			CCLabelTitle;
	[SerializeField]	private UILabel			CCLabelValue;
	[SerializeField]	private UILabel			CCLabelValuePlus;
	[SerializeField]	private UISprite		CCSprite;
	[SerializeField]	private UISprite		CCSprite2;
	
	private Dictionary<string, MonoBehaviour>	mDicSpriteList = new Dictionary<string, MonoBehaviour>();
	public T Get<T>( string objectName ) where T : MonoBehaviour
	{
		// The key joins the type name and the child name, e.g. "UILabel/Count", so one child name
		// under different component types gets separate entries. Only found components are cached,
		// and a miss is searched for again on the next call.
		string key	= string.Format( "{0}/{1}", typeof( T ).ToString(), objectName );
		MonoBehaviour mono;

		if ( mDicSpriteList.TryGetValue( key, out mono ) == false )
		{
			mono	= Util.FindComponent<T>( this.gameObject, objectName );
			if ( mono != null )
				mDicSpriteList.Add( key, mono );
		}

		if ( mono == null )
			return null;

		return mono as T;
	}
	
	public string Title
	{
		set	{
			if ( CCLabelTitle != null )
				CCLabelTitle.text = string.IsNullOrEmpty( value ) ? string.Empty : value;
		}
	}
	public string Value
	{
		set	{
			CCLabelValue.text = value;
		}
	}
	public UISprite Sprite
	{
		get	{
			return CCSprite;
		}
	}

	public string SpriteName2
	{
		set	{
			// Switches the row to the second sprite: CCSprite2 is shown with the new name and
			// CCSprite is hidden.
			if ( CCSprite2 != null )
			{
				CCSprite2.gameObject.SetActive( true );
				CCSprite2.spriteName	= value;
			}
			if ( CCSprite != null )
				CCSprite.gameObject.SetActive( false );
		}
	}

	public void Set( string title, string value, bool isCehckZero = true )
	{
		// With isCehckZero true, a null or empty value deactivates this GameObject. The labels are
		// still written, so a later Set with a value only has to reactivate it.
		bool active				= string.IsNullOrEmpty( value ) && isCehckZero ? false : true;

		this.gameObject.SetActive( active );
		Title		= title;
		CCLabelValue.text		= value;
	}
	public void Set( string title, int value, bool isCehckZero = true )
	{
		// For example, Set("Atk", 0) hides the row, while Set("Atk", 0, false) shows "0".
		this.gameObject.SetActive( ( value == 0 && isCehckZero ) ? false : true );
		Title		= title;
		CCLabelValue.text		= value.ToString();
	}

	public void Set( string title, float value, bool isCehckZero = true )
	{
		this.gameObject.SetActive( ( value == 0f && isCehckZero ) ? false : true );
		Title		= title;
		CCLabelValue.text		= value.ToString();
	}
	
	public void SetPlus( string value )
	{
		if ( CCLabelValuePlus != null )
			CCLabelValuePlus.text	= value;
	}
	public void SetPlus( int value )
	{
		if ( CCLabelValuePlus != null )
			CCLabelValuePlus.text	= value.ToString();
	}
	public void SetPlus( float value )
	{
		if ( CCLabelValuePlus != null )
			CCLabelValuePlus.text	= value.ToString();
	}
	#region MonoBehaviour
	void Start ()
	{
	}
	#endregion
}

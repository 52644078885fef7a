/*
 * Pools prefab instances loaded from Resources. The static Play overloads get an instance through
 * GetCachedObjectWithPath, which pops a pooled one or instantiates a new one, then activates and
 * parents it. Play then positions the instance and calls Init and the virtual Play. When the work
 * is done, OnComplete parks the object under a hidden folder for its group, fires the one-shot
 * callback, deactivates it and pushes it back. Pools are keyed by group name, which is the
 * resource path with an optional tag appended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class RecycleObject : MonoBehaviour {

	/// <summary>
	/// Set only when an instance is first created, so OnComplete always returns the object to the
	/// pool it came from.
	/// </summary>
	private string GroupName;
	private RecycleOnComplete mOnCompleteDelegate;
	private object mSendData;
	
	[HideInInspector]
	public Transform FollowTarget;

	protected bool mIsRunning;
	
	public virtual void Play( ) {
		
	}
	
	protected virtual void Init( ) {
		FollowTarget = null;
		mIsRunning = false;
	}
	
	protected virtual void OnComplete( ) {
		var stack = Util.GetPoolInstanceStack( GroupName );

		Transform folder;
		// The folder for a group is created on the first return, kept inactive so parked objects
		// stay hidden, and registered with the manager so later returns reuse it.
		if( !RecyleObjectManager.GroupObjectFolder.TryGetValue( GroupName, out folder ) ) {
			GameObject o = new GameObject( GroupName );
			o.SetActive( false );
			folder = o.transform;
			folder.parent = RecyleObjectManager.UIRoot;
			folder.localScale = Vector3.one;
			RecyleObjectManager.GroupObjectFolder.Add( GroupName, folder );
		}
		
		transform.parent = folder;
		
		if( mOnCompleteDelegate != null ) {
			// The object is pushed only after the callback, so a Play call inside the callback
			// cannot get this same instance back.
			mOnCompleteDelegate( mSendData );
			mOnCompleteDelegate = null;
			mSendData = null;
		}
		gameObject.SetActive( false );
		// Pushed last; the stack order means the most recently returned object is handed out
		// first.
		stack.Push( this );
		
	}
	
	/// <summary>
	/// Returns this so the call can be chained onto a Play result; OnComplete clears the callback
	/// and data after one use.
	/// </summary>
	public RecycleObject SetOnComplete( RecycleOnComplete onComplete, object sendData = null ) {
		mOnCompleteDelegate = onComplete;
		mSendData = sendData;
		return this;
	}

	protected virtual void SetPosition( Vector3 pos ) {
		transform.position = pos;
	}
	
	protected static RecycleObject Play ( Vector3 pos, string path, Transform parent, string tag ) {

		RecycleObject obj = GetCachedObjectWithPath( path, parent, tag );
		
		obj.SetPosition( pos );
		// Init runs for both new and reused instances, so FollowTarget and mIsRunning are reset
		// each time.
		obj.Init( );
		obj.Play( );
		return obj;
		
	}


	protected static RecycleObject Play( Vector3 pos, string path, Transform parent = null ) {
		return Play( pos, path, parent, null );
	}
	

	protected static RecycleObject Play ( Vector3 pos, string path, string tag ) {
		return Play( pos, path, null, tag );
	}

	protected static RecycleObject GetCachedObjectWithPath( string resourcePath, Transform parent = null, string tag = null ) {
		
		RecycleObject obj;
		Stack stack;
		string groupName;
		// A tag gives a separate pool for the same prefab; path "fx" with tag "t" gives group
		// "fx/t", distinct from untagged "fx".
		if( tag != null ) {
			groupName = string.Format( "{0}/{1}", resourcePath, tag );
		} else {
			groupName = resourcePath;
		}
		stack = Util.GetPoolInstanceStack( groupName );
		if( stack.Count == 0 ) {
			// This is reached only for an empty stack; a prefab without a RecycleObject component
			// leaves obj null.
			GameObject o = Instantiate( Resources.Load( resourcePath ) ) as GameObject;
			obj = o.GetComponent< RecycleObject >( );
			obj.GroupName = groupName;
		} else {
			obj = stack.Pop( ) as RecycleObject;
		}
		
		obj.gameObject.SetActive( true );
		// Without a given parent the object goes under the manager's UIRoot, which needs a
		// RecyleObjectManager that has run Awake.
		if( parent == null ) {
			parent = RecyleObjectManager.UIRoot;
		}
		obj.transform.parent = parent;
		
		// The parent's layer is copied to the whole hierarchy only when it differs.
		if( obj.gameObject.layer != parent.gameObject.layer ) {
			obj.gameObject.layer = parent.gameObject.layer;
			NGUITools.SetChildLayer( obj.transform, parent.gameObject.layer );
		}
		
		// Assigning parent keeps the world scale, so the local scale is reset to one afterwards.
		obj.transform.localScale = Vector3.one;
		return obj;
		
	}

	/// <summary>
	/// Maps an ease name to the DOTween Ease; an unknown or null name gives Ease.Unset.
	/// </summary>
	protected Ease GetEase( string name ) {
		
		switch( name ) {
			case "Linear" : return Ease.Linear;
			case "InSine" : return Ease.InSine;
			case "OutSine" : return Ease.OutSine;
			case "InOutSine" : return Ease.InOutSine;

			case "InQuad" : return Ease.InQuad;
			case "OutQuad" : return Ease.OutQuad;
			case "InOutQuad" : return Ease.InOutQuad;
				
			case "InCubic" : return Ease.InCubic;
			case "OutCubic" : return Ease.OutCubic;
			case "InOutCubic" : return Ease.InOutCubic;
				
			case "InQuart" : return Ease.InQuart;
			case "OutQuart" : return Ease.OutQuart;
			case "InOutQuart" : return Ease.InOutQuart;
				
			case "InQuint" : return Ease.InQuint;
			case "OutQuint" : return Ease.OutQuint;
			case "InOutQuint" : return Ease.InOutQuint;
				
			case "InExpo" : return Ease.InExpo;
			case "OutExpo" : return Ease.OutExpo;
			case "InOutExpo" : return Ease.InOutExpo;
				
			case "InCirc" : return Ease.InCirc;
			case "OutCirc" : return Ease.OutCirc;
			case "InOutCirc" : return Ease.InOutCirc;
				
			case "InElastic" : return Ease.InElastic;
			case "OutElastic" : return Ease.OutElastic;
			case "InOutElastic" : return Ease.InOutElastic;
				
			case "InBack" : return Ease.InBack;
			case "OutBack" : return Ease.OutBack;
			case "InOutBack" : return Ease.InOutBack;
				
			case "InBounce" : return Ease.InBounce;
			case "OutBounce" : return Ease.OutBounce;
			case "InOutBounce" : return Ease.InOutBounce;
		}
		return Ease.Unset;
	}
	
	/// <summary>
	/// Reads a float stored as a string in PlayerPrefs. A missing or empty key returns 0, and text
	/// that is not a number makes float.Parse throw.
	/// </summary>
	protected float GetFloat( string key ) {
		
		var value = PlayerPrefs.GetString( key );
		
		if( !string.IsNullOrEmpty( value ) ) {
			return float.Parse( value );
		}
		
		return 0;
	}
}

/*
 * Keeps one scene instance whose UI root transform and dictionaries are exposed through static
 * properties. RecycleObject uses UIRoot and GroupObjectFolder to parent pooled objects. A second
 * instance destroys its own GameObject in Awake, and disabling the kept instance calls Util.Clear.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class RecyleObjectManager : MonoBehaviour {

	[SerializeField]
	private Transform UIRootTransform;
	private static RecyleObjectManager instance;
	private Dictionary<string, GameObject> mCachedData = new Dictionary<string, GameObject>( );
	private Dictionary<string, Transform> mGroupObjectFolder = new Dictionary<string, Transform>( );

	void Awake( ) {
		
		// The first instance to wake is kept. Until some instance has woken, instance is null and
		// the static accessors throw a NullReferenceException.
		if( RecyleObjectManager.instance != null ) {
			Destroy( gameObject );
			return;
		}
		
		RecyleObjectManager.instance = this;
		
	}

	public static Transform UIRoot {
		get {
			return instance.UIRootTransform;
		}
	}
	
	public static Dictionary<string, Transform> GroupObjectFolder {
		get {
			return instance.mGroupObjectFolder;
		}
	}

	public static Dictionary<string, GameObject> CachedData {
		get {
			return instance.mCachedData;
		}
	}

	private void OnDisable() {
		Util.Clear( );
	}
	
}

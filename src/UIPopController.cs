/*
 * Singleton that finds every UIPopNode under it, opens and closes them by type, and tracks which
 * of them are on screen. Awake registers the child popups by GameObject name, and GetPop then
 * finds a popup by the full name of its type and caches the component. Show starts a named
 * coroutine that initialises the popup, waits a frame and runs its show animation, and adds the
 * popup to nowShowPopList. Close, DirectClose and Remove take popups off that list, and UpdateData
 * and OnError forward to each listed popup. ShowUpper shrinks a parent popup to zero scale while a
 * child shows over it, and CloseUpper restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopController : MonoBehaviour
{
	#region Variables
	// Singleton
	private static UIPopController		instance;
	
	// Dictionary
	private Dictionary<string, Transform>	popTrans	= new Dictionary<string, Transform>();
	/// <summary>
	/// Component cache keyed the same way as popTrans, filled on the first GetPop for each type.
	/// </summary>
	private Dictionary<string, UIPopNode>	popNodes	= new Dictionary<string, UIPopNode>();
	/// <summary>
	/// Popups opened through Show and not yet closed, in the order they were opened.
	/// </summary>
	private List<UIPopNode>					nowShowPopList	= new List<UIPopNode>();
	[SerializeField] GameObject BlockAllButtonLayer;
	#endregion

	#region instance
	public static bool IsActive
	{
		set	{
			if ( instance != null )
				instance.gameObject.SetActive( value );
		}
	}
	#endregion

	#region MonoBehaviour
	void Awake()
	{
		// A second controller destroys itself, so the first one keeps the static instance and its
		// popup registry.
		if ( instance != null ) 
		{
			Destroy(this.gameObject );
			return;
		} 
		else 
		{
			instance = this;
			ControllObj.BlockAllButtonLayer = BlockAllButtonLayer;
		}

		// This includes inactive children. On duplicate GameObject names the first one found is
		// kept, and every registered popup starts hidden.
		UIPopNode[] allpops = transform.GetComponentsInChildren<UIPopNode>(true);
		for ( int i = 0, max = allpops.Length; i < max; i++ )
		{
			if ( popTrans.ContainsKey( allpops[i].name ) == false )
			{
				allpops[i].gameObject.SetActive( false );
				popTrans.Add( allpops[i].name, allpops[i].transform );
			}
		}
	}
	#endregion

	#region Public static method
	public static void Init()
	{
		if ( instance != null )
		{
			foreach ( var pop in instance.nowShowPopList )
			{
				pop.gameObject.SetActive ( false );
			}
			instance.nowShowPopList.Clear();
		}
		UIPopUpMessage.InitValue();
	}
	#region Coroutine
	IEnumerator IAnimationShow ( UIPopNode pop  )
	{
		pop.Init ();
		yield return null;
		// A popup that is still inactive gets the full show, which also fades in the block
		// background. A popup that is already active only replays the background and the entry
		// tween.
		if ( !pop.gameObject.activeSelf )
		{
			pop.RunAnimation_Show ();
		}
		else{
			pop.RunAnimation_BlockBG_Show ();
			pop.RunAnimation_Show_Start ();
		}
	}
	IEnumerator IAnimationShowUpper ( UIPopNode pop  )
	{
		// The popup is hidden for one frame, then the parent is shrunk to zero scale and the child
		// appears without a tween.
		pop.gameObject.SetActive ( false );
		yield return null;
		pop.Parent.RunAnimation_Backward ();
		pop.RunAnimation_Show_Upper ();
	}
	#endregion
	
	#region Pop-Up Agreement
	public static void Show ( UIPopNode pop )
	{
		if ( instance == null )
			return;

		// The controller GameObject must be active for StartCoroutine to run, so it is switched on
		// first.
		IsActive	= true;
		
		instance.ShowPop( "IAnimationShow", pop );
	}
	public static T Show<T> () where T : UIPopNode
	{
		if ( instance == null )
			return null;

		IsActive	= true;

		return instance.ShowPop<T> ( "IAnimationShow" );
	}
	public static void Show<T> ( T popNode ) where T : UIPopNode
	{
		if ( instance == null )
			return;

		IsActive	= true;

		// The popup shown is the registered one found by T, looked up by type.
		instance.ShowPop<T> ( "IAnimationShow" );
	} 
	public static T Close<T> () where T : UIPopNode
	{
		if ( instance == null )
			return null;

		return instance.ClosePop<T> (); 
	} 
	public static void Close( UIPopNode popNode )
	{
		if ( instance == null )
			return;
		
		popNode.RunAnimation_Close ();
		
		instance.nowShowPopList.Remove ( popNode );
		// A parent, if any, also leaves the list and is unlinked, so a stacked pair closes out of
		// the list together.
		if ( popNode.Parent != null )
		{
			instance.nowShowPopList.Remove ( popNode.Parent );
			popNode.Parent = null;
		}
	}
	public static void Remove( UIPopNode popNode )
	{
		if ( instance == null )
			return;

		instance.nowShowPopList.Remove( popNode );
	}
	public static T Get<T> () where T : UIPopNode
	{
		return instance.GetPop<T> ();
	}
	public static T ShowUpper<T> ( UIPopNode parent ) where T : UIPopNode
	{
		if ( instance == null )
			return null;

		T temp = instance.GetPop<T> ();
		temp.Parent = parent;
		// The child is not added to nowShowPopList, so UpdateData and OnError do not reach it.
		instance.StartCoroutine ( "IAnimationShowUpper", temp );
		return temp;
	}
	public static void CloseUpper ( UIPopNode popNode )
	{
		popNode.RunAnimation_Close_Upper ();
		popNode.Parent.RunAnimation_Forward ();
		popNode.Parent = null;
	}
	public static void DirectClose<T> () where T : UIPopNode
	{
		if ( instance == null )
			return;

		T popNode = instance.GetPop<T> ();
		// Only an active popup is closed, and the close finishes at once without a tween.
		if ( popNode != null && popNode.gameObject.activeSelf == true )
		{
			popNode.DirectClose ();
			instance.nowShowPopList.Remove ( popNode );
		}
	}

	public static void UpdateData()
	{
		instance.UpdateNowPopList();
	}

	public static void OnError()
	{
		instance.OnErrorPopList();
	}
	#endregion
	#endregion
	#region Private method
	private void UpdateNowPopList()
	{
		for ( int i = 0, max = nowShowPopList.Count; i < max; i++ )
		{
			nowShowPopList[i].UpdateData();
		}
	}
	
	private void OnErrorPopList()
	{
		for ( int i = 0, max = nowShowPopList.Count; i < max; i++ )
		{
			nowShowPopList[i].OnError();
		}
	}
	
	private T GetPop<T>() where T : UIPopNode
	{
		// The lookup needs the popup's GameObject name to equal the type's full name, e.g. a class
		// Foo in no namespace needs a GameObject named "Foo".
		string key		= typeof(T).ToString();
		UIPopNode pop	= null;
		Transform trans	= null;
		
		if ( popNodes.TryGetValue( key, out pop ) == true )
		{
			return pop as T;
		}

		if ( popTrans.TryGetValue( key, out trans ) == true )
		{
			pop	= trans.GetComponent<T>();
			popNodes.Add( key, pop );
		}
		
		return pop as T;
	}
	
	private T ShowPop<T> ( string coroutineName = "IAnimationShow" ) where T : UIPopNode
	{
		T pop			= this.GetPop<T>();
		if ( pop != null )
		{
			this.ShowPop( coroutineName, pop );
		}
		else
		{
			Debug.Log( string.Format( "<{0}> 팝업창 없습니다", base.name ) );
		}
		return pop;
	}
	
	private void ShowPop( string coroutineName, UIPopNode pop )
	{
		// A popup already on the list is only refreshed with UpdateData, and its animation is not
		// replayed.
		if ( !nowShowPopList.Contains( pop ) )
		{
			StartCoroutine( coroutineName, pop );
			nowShowPopList.Add( pop ); 
		}
		else
		{
			pop.UpdateData();
		}
	}
	
	private T ClosePop<T>() where T : UIPopNode
	{
		T pop			= this.GetPop<T>();
		// On an inactive popup this does nothing but still returns the popup.
		if ( pop != null && pop.gameObject.activeSelf == true )
		{
			pop.RunAnimation_Close();
			nowShowPopList.Remove( pop );
		}
		
		return pop;
	}
	#endregion
}

/*
 * Plays the UI tweens of a named prefab as a recyclable effect placed under a given parent. The
 * static Play gets an instance from RecycleObject.Play and stores the tween name. The coroutine
 * started by the instance Play waits a frame and creates the prefab under this object through
 * TweenObject. It then collects every UITweener beneath the prefab and starts each one from its
 * beginning. Each finished tweener lowers a shared running count; the last one clears mIsRunning
 * and calls OnComplete, which hides the tween object. If the object is disabled while tweens run,
 * the run ends through the base OnComplete instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TweenHelper : RecycleObject
{
    private string mTweenName;
    private Transform mTweenObject;
    private List<UITweener> mTweenList;
	
    /// <summary>
    /// Number of tweeners still to report finishing in the current run.
    /// </summary>
    private int mRunningCount = 0;
	
    /// <summary>
    /// Caches components found on the tween object, keyed by the component's type name.
    /// </summary>
    private Dictionary<string, MonoBehaviour> mComponents = new Dictionary<string, MonoBehaviour>();
	
    static readonly string RESOURCE_PATH = "Tween/TweenHelper";

    //------------------------------------------------------------------
    // Use this for initialization
    //------------------------------------------------------------------
    void Start()
    {
    }

    /// <summary>
    /// Looks for T on the tween object first and then on its children, and caches a hit by type
    /// name. A miss is not cached, so later calls search again.
    /// </summary>
    public T GetComponentFromTween<T>()
		where T : MonoBehaviour
    {
        MonoBehaviour ret = null;

    	string typeName = typeof(T).ToString();
    	if(!mComponents.TryGetValue(typeName, out ret))
    	{
    		if(null != TweenObject)
    		{
			    ret = TweenObject.gameObject.GetComponent<T>();
                if (null == ret)
                {
                    ret = TweenObject.gameObject.GetComponentInChildren<T>();
                }
			}

			if(null != ret)
			{
				mComponents.Add(typeName, ret);
			}
    	}
    	
		return ret as T;
    }

    private Transform TweenObject
    {
        get
        {
            if (null == mTweenObject)
            {
                if (null == mTweenName)
                {
                    return null;
                }

                Object prefab = Resources.Load(string.Format("Tween/{0}", mTweenName));
                if (null == prefab)
                {
                    // Clearing the name after a failed load makes later reads return null without
                    // loading again.
                    mTweenName = null;
                }
                else
                {
                    mTweenObject = (Instantiate(prefab) as GameObject).transform;
                    mTweenObject.parent = transform;
                    mTweenObject.localPosition = Vector3.zero;
                    // The scale is reset to one after reparenting. The layer is copied to the
                    // whole hierarchy only when the root's layer differs.
                    mTweenObject.localScale = Vector3.one;
                    if (gameObject.layer != mTweenObject.gameObject.layer)
                    {
                        NGUITools.SetChildLayer(mTweenObject.transform, gameObject.layer);
                    }
                }
            }
            return mTweenObject;
        }
    }
	private List<UITweener> TweenList
	{
		get
		{
			// Built once on first read. If no tween object is available, the list stays empty and
			// is not rebuilt later, so TweenList is never null.
			if(null == mTweenList)
			{
				mTweenList = new List<UITweener>();
				if(null != TweenObject)
				{
					UITweener[] list = TweenObject.GetComponentsInChildren<UITweener>();
					foreach(var item in list)
					{
						mTweenList.Add(item);
					}
				}
			}

			return mTweenList;
		}
	}

	public T GetTweener<T>()
		where T : UITweener
	{
		if(null != TweenList)
		{
			System.Type type = typeof(T);
			// Matches the exact runtime type, so a subclass of T is not found. The result is null
			// when no tweener matches.
			UITweener tweener = TweenList.Find(x => (x.GetType() == type));
			return (T)tweener;
		}

		return null;
	}
	
	//------------------------------------------------------------------
    // Call when tween ended
    //------------------------------------------------------------------
    private void OnEndTween()
    {
        // Pre-decrement: with three tweeners the count goes 3, 2, 1, 0, and only the third
        // callback completes the run.
        if(0 == --mRunningCount)
        {
            mIsRunning = false;
            OnComplete();
        }
    }

    protected override void OnComplete()
    {
        base.OnComplete();

        // No tween object when its prefab failed to load.
        if (null != mTweenObject)
        {
            mTweenObject.gameObject.SetActive(false);
        }
    }

    //------------------------------------------------------------------
    // IPlay
    //------------------------------------------------------------------
    private IEnumerator IPlay()
    {
        yield return null;
        // Reading TweenList here creates the prefab on first use, and the number of tweeners found
        // is how many OnEndTween calls the run waits for.
        mRunningCount = TweenList.Count;
		// With no tween name or no tweeners, the run completes at once without setting mIsRunning.
		if((null == mTweenName) || (0 == mRunningCount))
		{
			OnComplete();
			yield break;
		}

		mIsRunning = true;
        TweenObject.gameObject.SetActive(true);
		for (int i = 0, max = TweenList.Count; i < max; ++i)
		{
            // Resetting before PlayForward makes a reused tweener start from its start values.
            // NGUI's SetOnFinished replaces the previous finished callbacks, so repeated plays do
            // not stack OnEndTween calls.
            TweenList[i].ResetToBeginning();
			TweenList[i].PlayForward();
			TweenList[i].SetOnFinished(OnEndTween);
		}
    }

	private void OnDisable()
	{
		if(mIsRunning)
		{
			// comment:TweenHelper의 IPlay()함수에서 ResetToBeginning()을 하고 나서
			// Update함수가 불리기전에 OnDisable()함수가 불려 버그가 나는 경우가 있습니다.
			mIsRunning = false;
			// Calls the base OnComplete directly, skipping this class's override that deactivates
			// the tween object.
			base.OnComplete();
		}
	}

	//------------------------------------------------------------------
	// Play
	//------------------------------------------------------------------
	public override void Play()
	{
		// Coroutines cannot start on an object that is inactive in the hierarchy, so Play does
		// nothing in that state.
		if(gameObject.activeInHierarchy)
		{
			StopCoroutine("IPlay");
			StartCoroutine("IPlay");
		}
	}

	protected override void SetPosition(Vector3 pos)
	{
		// Uses local space, because the static Play places the helper under the parent it is
		// given.
		transform.localPosition = pos;
	}

	public static TweenHelper Play(Vector3 pos, string tweenName, Transform parent)
	{
		// The parent and tween name go to RecycleObject.Play. mTweenName is assigned on the
		// returned instance afterward, and IPlay reads it only after its one-frame wait.
		TweenHelper ret = (TweenHelper)RecycleObject.Play(pos, RESOURCE_PATH, parent, tweenName);
		ret.mTweenName = tweenName;

		return ret;
	}
}

/*
 * Plays a named Spine animation as a recyclable effect at a position. The static Play gets an
 * instance from RecycleObject.Play and stores the Spine and animation names on it. The instance
 * Play restarts a coroutine that waits a frame and reads the SpineHelper property, which loads the
 * Spine prefab and parents it under this object the first time. The coroutine then starts the
 * animation with OnComplete as its end callback, or calls OnComplete at once when the Spine object
 * or the animation name is missing.
 */
using UnityEngine;
using System.Collections;

public class EffectSpineHelper : RecycleObject
{
    private SpineHelper mSpineHelper;
    private string mSpineName;
    private string mAnimationName;
	
    static readonly string RESOURCE_PATH = "Effect/EffectSpineHelper";
	private IEnumerator IPlay()
	{
		// Waits one frame before reading mSpineName and mAnimationName, so values assigned in the
		// same frame as Play are seen.
		yield return null;
		if(null == SpineHelper || null == mAnimationName) 
		{
			OnComplete();
			yield break;
		}
		
		SpineHelper.SetAnimation(mAnimationName, OnComplete);
	}
	public override void Play()
	{
		// Stopping by name first means a repeated Play restarts the sequence instead of running
		// two coroutines side by side.
		StopCoroutine("IPlay");
		StartCoroutine("IPlay");
	}

	public static EffectSpineHelper Play(Vector3 pos, string spineName, string animationName)
	{
        EffectSpineHelper ret = (EffectSpineHelper)RecycleObject.Play(pos, RESOURCE_PATH, spineName);
        ret.mSpineName = spineName;
        ret.mAnimationName = animationName;

        return ret;
	}

    public SpineHelper SpineHelper
    {
        get
        {
            if (null == mSpineHelper)
            {
                if (null == mSpineName)
                {
                    return null;
                }

                Object prefab = Resources.Load(string.Format("Effect/EffectSpine{0}", mSpineName));
                if (null == prefab)
                {
                    // Clearing the name after a failed load makes later reads return null at once
                    // instead of calling Resources.Load again.
                    mSpineName = null;
                    return null;
                }

                mSpineHelper = (Instantiate(prefab) as GameObject).GetComponent<SpineHelper>();

                // Assigning transform.parent keeps the world scale, which changes localScale, so
                // the prefab's own local scale is saved here and restored after reparenting.
                var size = mSpineHelper.transform.localScale;
                mSpineHelper.transform.parent = transform;
                mSpineHelper.transform.localPosition = Vector3.zero;
                mSpineHelper.transform.localScale = size;
                mSpineHelper.gameObject.layer = gameObject.layer;
                NGUITools.SetChildLayer(mSpineHelper.transform, gameObject.layer);
            }

            return mSpineHelper;
        }
	}
}

/*
 * Wraps a Spine SkeletonAnimation to play named animations on track 0, with optional looping. It
 * can also call a callback once the animation's length has elapsed. Durations are read from the
 * skeleton data on first use and cached by name. With IsCheckAnimation set, a request for the
 * animation already recorded as playing is ignored. Callbacks are DOTween delayed calls tagged
 * with this component's hash code, so each new callback request cancels the previous one.
 */
using UnityEngine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine;

public class SpineHelper : MonoBehaviour 
{
    [SerializeField] private SkeletonAnimation CCAnimation;    
    public string NowAnimation { get; private set; }
    public bool IsCheckAnimation;
    [SerializeField] private string DefaultAnimation;

    /// <summary>
    /// Falls back to the component on this object when the field was not assigned.
    /// </summary>
    public SkeletonAnimation Animation
    {
        get
        {
            if (CCAnimation == null)
            {
                CCAnimation = GetComponent<SkeletonAnimation>();
            }
            return CCAnimation;
        }
    }

    /// <summary>
    /// The default animation starts looping.
    /// </summary>
    void Start()
    {
        if (!string.IsNullOrEmpty(DefaultAnimation))
        {
            SetAnimation(DefaultAnimation, true);
        }
    }

    Dictionary<string, float> mListDuration;

    Dictionary<string, float> ListDuration
    {
        get
        {
            if (mListDuration == null)
            {
                mListDuration = new Dictionary<string, float>();
                // Built once from every animation in the skeleton data. Later changes to the data
                // are not picked up.
                ExposedList<Spine.Animation> list = CCAnimation.skeletonDataAsset.GetSkeletonData(true).animations;
                for (int i = 0, max = list.Count; i < max; ++i)
                {
                    mListDuration[list[i].Name] = list[i].Duration;
                }
            }
            return mListDuration;
        }
    }

    public void SetSkin(string skinName)
    {
        CCAnimation.skeleton.SetSkin(skinName);
    }

    public void SetAnimation(string name, bool isLoop = false)
    {
        SetAnimation(name, null, isLoop);
    }

    public void SetAnimation(string name, Action onCallback)
    {
        SetAnimation(name, onCallback, false);
    }

    public void SetAnimation(string name, Action onCallback, bool isLoop)
    {
        // With the check on, asking twice for "idle" plays it once. The second call's callback is
        // dropped as well.
        if (IsCheckAnimation && NowAnimation == name) {
            return;
        }

        NowAnimation = name;
        if (Animation.state != null) { //메모리 생성전에 동적 참조하려고 하는 겨우. 
            Animation.state.SetAnimation(0, name, isLoop);
        }

        if (onCallback != null)
        {            
            int id = GetHashCode();
            DOTween.Kill(id);
            // The wait is one full length of the animation, even when it loops. A name missing
            // from the skeleton data makes the lookup throw.
            float duration = ListDuration[name];
            DOVirtual.DelayedCall(duration, delegate()
            {
                onCallback();
            }).SetId(id);
        }
    }
}

/*
 * Tweens a UIWidget's alpha from StartAlpha to EndAlpha, either once or as an endless
 * back-and-forth loop. With AutoRun set, it starts by itself when enabled, after Delay seconds if
 * Delay is positive. Every tween is tagged with this component's hash code, so a new run, Stop or
 * disabling kills the one before it. A single run ends by setting the object's active state to
 * IsLive and firing OnActionComplete.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class AnimationFadeOut : MonoBehaviour
{
    /// <summary>
    /// Cleared right after it fires, so a handler assigned once runs at most once.
    /// </summary>
    public Action OnActionComplete { get; set; }

    private UIWidget mWidget;
    [SerializeField] private bool AutoRun;
    [SerializeField] private bool IsLoop;
    [SerializeField] private bool IsLive;

    public float Delay;
    public float Duration = 0.23f;
    public float StartAlpha = 1;
    public float EndAlpha;


    void Awake()
    {
    }

    /// <summary>
    /// Looked up lazily. It stays null when there is no UIWidget, and then Run and RunForever
    /// return without doing anything.
    /// </summary>
    private UIWidget Widget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = gameObject.GetComponent<UIWidget>();
            }
            return mWidget;
        }
    }

    public void RunForever()
    {
        if (Widget == null)
        {
            return;
        }
        gameObject.SetActive(true);
        // Kills any earlier tween on this id first, so two tweens never write alpha at the same
        // time.
        DOTween.Kill(GetHashCode());
        DOVirtual.Float(StartAlpha, EndAlpha, Duration, UpdateAlpha).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetId(GetHashCode());
    }


    public void Run()
    {
        if (Widget == null)
        {
            return;
        }
        gameObject.SetActive(true);
        DOTween.Kill(GetHashCode());
        DOVirtual.Float(StartAlpha, EndAlpha, Duration, UpdateAlpha).SetEase(Ease.InCubic).SetId(GetHashCode()).OnComplete(OnComplete);
    }

    void OnComplete()
    {
        // With IsLive false, the object hides itself once the fade ends.
        gameObject.SetActive(IsLive);

        if (OnActionComplete != null)
        {
            OnActionComplete();
            OnActionComplete = null;
        }
    }

    void OnEnable()
    {
        if (Delay > 0.0f)
        {
            // Drops a Play still pending from an earlier enable, so only one delayed start
            // remains.
            CancelInvoke();
            Invoke("Play", Delay);
        }
        else
        {
            Play();
        }
    }

    void Play()
    {
        Widget.alpha = StartAlpha;

        if (AutoRun)
        {
            if (IsLoop)
            {
                RunForever();
            }
            else
            {
                Run();
            }
        }
    }


    void OnDisable()
    {
        // Disabling cancels the running tween and any Play still waiting on Invoke.
        Stop();
    }

    void UpdateAlpha(float a)
    {
        Widget.alpha = a;
    }

    public void Stop()
    {
        DOTween.Kill(GetHashCode());
        CancelInvoke();
    }
}

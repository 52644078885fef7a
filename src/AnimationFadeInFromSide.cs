/*
 * Puts the widget at StartPosition with StartAlpha, then eases local X back to zero with an
 * overshoot while alpha tweens to EndAlpha over the same Duration.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationFadeInFromSide : AnimationNode
{
    [SerializeField] Vector3 StartPosition;
    [SerializeField] float StartAlpha;
    [SerializeField] float EndAlpha = 1.0f;

    void Start()
    {
    }

    protected override void RunAction()
    {
        Widget.alpha = StartAlpha;
        Widget.transform.localPosition = StartPosition;

        Sequence seq = DOTween.Sequence().OnComplete(OnComplete);
        seq.SetDelay(Delay);
        // Only X is animated, so Y and Z keep the values taken from StartPosition.
        seq.Append(Widget.transform.DOLocalMoveX(0, Duration).SetEase(Ease.OutBack));
        seq.Join(DOVirtual.Float(StartAlpha, EndAlpha, Duration, (float a)=> {
            Widget.alpha = a;
        }).SetEase(Ease0));
        mTweener = seq;
    }
}

/*
 * Board handlers share a stage and one Action entry point; RunTween calls the callback when the
 * tween completes, or at once if there is none.
 */
using DG.Tweening;

public abstract class EvenFloBaseHandler
{
    protected StageInfo mStage;

    public abstract object Action(params object[] args);

    protected void RunTween(Tweener tween, TweenCallback callback)
    {
        if (tween != null) {
            tween.OnComplete(callback);
        }
        else {
            callback();
        }
    }
}

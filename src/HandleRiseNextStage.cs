/*
 * Advances the stage and, when MaxStageRow is positive, moves each play block by that many rows
 * with an OutBack ease. The callback rides on the last block's tween, or runs at once when nothing
 * moves.
 */
using UnityEngine;

public class HandleRiseNextStage : EvenFloBaseHandler
{

	public HandleRiseNextStage (StageInfo stage) {
		mStage = stage;
	}

	public override object Action (params object[] args)
	{
		DG.Tweening.Tweener tween = null;
		var callback = args [0] as DG.Tweening.TweenCallback;

		mStage.NextStage ();

		if (mStage.MaxStageRow > 0) {
			tween = null;
			for(int i = 0, imax = mStage.PlayBlockList.Count; i < imax; i++){
				var unit = mStage.PlayBlockList [i];
				tween = unit.MoveBy (0, mStage.MaxStageRow, null, 600.0f);
				DG.Tweening.TweenSettingsExtensions.SetEase (tween, DG.Tweening.Ease.OutBack);
			}
		}

		RunTween (tween, callback);

		return tween;
	}
}

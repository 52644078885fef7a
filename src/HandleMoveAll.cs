/*
 * Moves every block from a start row upward through the board by a row offset, giving each column
 * its own growing random delay so the columns fall unevenly. The per-column delay array is
 * allocated once at board width and zeroed at the start of each call.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class HandleMoveAll : EvenFloBaseHandler
{
    private float[] mColDelay;

    public HandleMoveAll (StageInfo stage) {
		mStage = stage;
	}

    /// <summary>
    /// args[0] is the row offset to move by and args[1] the first row to move; returns the tween
    /// with the largest delay, or null when no block moves.
    /// </summary>
    public override object Action(params object[] args)
    {
		int moveCount = (int)args [0];
		int startRow = (int)args [1];

		Tweener tLast = null;
		float fLastTime = 0.0f;
        float fIntervalTime = 0.0f;

        // Sized from MaxCol on the first call only; a wider board later would index past its end.
        if (mColDelay == null) {
            mColDelay = new float[UIBackground.MaxCol];
        }

        for (int i = 0, imax = mColDelay.Length; i < imax; i++) {
            mColDelay[i] = 0.0f;
        }

        for (int row = startRow, rmax = UIBackground.MaxRow; row < rmax; row++) {
            bool existBlock = false;
            for (int col = 0, cmax = UIBackground.MaxCol; col < cmax; col++) {
                var nodes = CoordinateHelper.GetNodes(col, row);

                if (nodes != null && nodes.Count > 0) {
                    foreach (var pair in nodes) {
                        var block = pair.Key.data as BlockUnit;
                        if (block != null) {
                            float fDelay = fIntervalTime + mColDelay[col];
                            // Each block adds 0.01 to 0.08 s to its column's next delay, so three
                            // blocks in one column start at 0 s, then roughly 0.05 s, then roughly
                            // 0.1 s.
                            mColDelay[col] += UnityEngine.Random.Range(0.01f, 0.08f);

                            var tTween = block.MoveBy(0, moveCount, null, 1000.0f).SetDelay(fDelay).SetEase(Ease.InQuad);
                            // Ties keep the earlier tween, since only a strictly larger delay
                            // replaces it.
                            if (tLast == null || fLastTime < fDelay) {
                                fLastTime = fDelay;
                                tLast = tTween;
                            }
                        }
                        // Only the first node pair of a cell is considered.
                        break;
                    }
                }
            }

            if (existBlock) {
                fIntervalTime += 0.25f;
            }
        }
        return tLast;
    }
}

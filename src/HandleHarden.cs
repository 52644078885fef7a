/*
 * Recolors the grouped blocks of each column by parity, and in even columns can drop the first
 * block found into place as Equip while the others move by -1 row. Each column is scanned from the
 * stage's first row until an empty cell. An odd count turns all its blocks Odd; an even count
 * either runs the drop branch or turns them Even. Each tween is compared by its estimated end
 * time, and the latest one gets the callback through RunTween and is also returned.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class HandleHarden : EvenFloBaseHandler
{
    public HandleHarden(StageInfo stage) { mStage = stage; }

    public override object Action(params object[] args)
    {
        // args[0] is the completion callback; an optional bool in args[1] turns on check-all mode,
        // which skips the drop branch so even columns are only recolored Even.
        var callback = args[0] as TweenCallback;
        bool isCheckAll = false;
        if (args.Length == 2) {
            isCheckAll = (bool)args[1];
        }

        int maxCol = UIBackground.MaxCol;
        int maxRow = UIBackground.MaxRow;

        Tweener tTween = null;
        // When tTween ends, the latest of the whole board, so the callback waits for every column.
        var fTweenTime = 0.0f;

        var aList = new List<BlockUnit>();
        for (int col = 0; col < maxCol; col++) {
            aList.Clear();

            // The first empty cell ends the column, so blocks above a gap are not counted; a cell
            // whose block has GroupId 0 is skipped without ending the scan.
            for (int row = mStage.MaxStageRow; row < maxRow; row++) {
                var nodes = CoordinateHelper.GetNodes(col, row);
                if (nodes != null && nodes.Count > 0) {
                    foreach (var pair in nodes) {
                        var block = pair.Key.data as BlockUnit;
                        if (block.Info.GroupId > 0) {
                            aList.Add(block);
                        }
                    }
                }
                else {
                    break;
                }
            }

            // Parity picks the new type: 3 grouped blocks give Odd, 4 give Even or the drop
            // branch, and 0 leave the column unchanged.
            BlockType nextType = BlockType.Even;
                                                                    
            int findBlockCount = aList.Count;
            if (findBlockCount > 0) {
                if (findBlockCount % 2 != 0) {
                    nextType = BlockType.Odd;
                }
                else {
                    if (isCheckAll == false) {
                        {
                            var first = aList[0];

                            // A drop count of zero leaves nextType Even, so the recolor loop below
                            // handles the column instead.
                            int dropRowCount = first.DropAbleRowCount(MoveType.Harden);
                            if (dropRowCount != 0) {
                                var first_delay = 0.05f;
                                var second_delay = 0.0f;
                                // None marks the column as already handled here, which skips the
                                // recolor loop below.
                                nextType = BlockType.None;

                                var firstTween = first.MoveBy(0, dropRowCount, null, 200.0f).SetEase(Ease.InQuad);
                                first.SetType(BlockType.Equip, true, false, 0.35f);
                                mStage.PlayBlockInSocketList.Add(first);
                                if (fTweenTime < firstTween.Duration(true)) {
                                    fTweenTime = firstTween.Duration(true);
                                    tTween = firstTween;
                                }
                                mStage.ScanCompleteLine(first.coorCenter.row);

                                for(int i = 1; i < findBlockCount; i++)
                                {
                                    var block = aList[i];
                                    // Moves are staggered from 0.05 s, adding 0.025 s per block,
                                    // so three remaining blocks start at 0.05, 0.075 and 0.1 s.
                                    var secondTween = block.MoveBy(0, -1, null, 450.0f).SetDelay(first_delay).SetEase(Ease.InQuad);
                                    first_delay += 0.025f;
                                    
                                    if (fTweenTime < secondTween.Duration(true) + first_delay) {
                                        fTweenTime = secondTween.Duration(true) + first_delay;
                                        tTween = secondTween;
                                    }

                                    // The change to Even has its own stagger of 0, 0.022, 0.044 s;
                                    // SetType can return null, hence the check that follows.
                                    secondTween = block.SetType(BlockType.Even, true, false, 0.35f).SetDelay(second_delay);
                                    second_delay += 0.022f;
                                    if (secondTween != null && fTweenTime < secondTween.Duration(true)) {
                                        fTweenTime = secondTween.Duration(true);
                                        tTween = secondTween;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (nextType != BlockType.None) {
                float fDelay = 0.0f;
                for (int i = 0; i < findBlockCount; i++) {
                    var block = aList[i];
                    var t = block.SetType(nextType, true, false, 0.35f);
                    if (t != null) {
                        // The column's last tween carries its longest delay; it gets the callback
                        // only if it ends after every tween before it on the board.
                        if (fTweenTime < t.Duration(true) + fDelay) {
                            fTweenTime = t.Duration(true) + fDelay;
                            tTween = t;
                        }
                        // The delay grows only for blocks that returned a tween, so null results
                        // leave no gaps in the 0.022 s steps.
                        t.SetDelay(fDelay);
                        fDelay += 0.022f;
                    }
                }
            }
        }
        // With no grouped blocks anywhere on the board, tTween stays null and the callback runs
        // immediately.
        RunTween(tTween, callback);

        return tTween;
    }
}

/*
 * Clears the blocks in a range of rows: each block's node is emptied, the block goes back to the
 * pool and leaves the stage's play list. Every row that held at least one block counts once, and
 * the total is stored in RemoveCount and returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class HandleRemoveLine : EvenFloBaseHandler
{
    public int RemoveCount { get; private set; }

    public HandleRemoveLine (StageInfo stage) { mStage = stage; }

    public override object Action(params object[] args)
    {
		// args[0] is the exclusive upper row and args[1] the inclusive lower row; for example 2
		// and 0 clear rows 0 and 1.
		int maxStageRow = (int)args [0];
		int minStageRow = (int)args [1];

        int lineCount = 0;

        for (int row = minStageRow; row < maxStageRow; row++) {
            bool hasLine = false;
            /// 같은 행
            for (int col = 0, colMax = UIBackground.MaxCol; col < colMax; col++) {
                var nodes= CoordinateHelper.GetNodes(col, row);
                /// Node가 null이 아니거나 count가 0보다 클때
                if(nodes != null && nodes.Count > 0) {
                    /// foreach를 사용해서 블럭 공간을 값 전달
                    foreach(var pair in nodes) {
                        var node = pair.Key;
                        if(node.data != null) {
                            var unit = (BlockUnit)node.data;								// 블럭 공간
                            // The node is emptied before pooling so later lookups of this cell see
                            // no block.
                            node.data = null;
                            BlockPool.Instance.Push(unit);
                            mStage.PlayBlockList.Remove(unit);
                            // A row counts once however many blocks it held, and empty rows add
                            // nothing, so the result is rows cleared, not blocks.
                            if(!hasLine)
                            {
                                hasLine = true;					// 줄 삭제 변수 참
                                lineCount++;					// 줄 삭제 카운드 +
                            }
                        }
                        break;
                    }
                }
            }
        }
        RemoveCount = lineCount;
        return lineCount;
    }
}

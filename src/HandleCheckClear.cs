/*
 * Counts the socket-type blocks whose center coordinate maps to exactly one node and returns that
 * count as a boxed int; the socket list is only read.
 */
using UnityEngine;

public class HandleCheckClear : EvenFloBaseHandler
{
    public HandleCheckClear(StageInfo stage) { mStage = stage; }

    public override object Action(params object[] args)
    {
        int bonusScoreCount = 0;
        var sockets = mStage.SocketBlockList;
        for (int i = 0, imax = sockets.Count; i < imax; i++)
        {
            if (sockets[i].Info.Type == BlockType.Socket)
            {
                var nodes = CoordinateHelper.GetNodes(sockets[i].coorCenter);
                // A center that maps to several nodes adds nothing to the count.
                if (nodes.Count == 1)
                {
                    bonusScoreCount++;
                }
            }
        }


        return bonusScoreCount;
    }
}

/*
 * Holds the board state shared by the game's handlers: socket units forming the current stage's
 * shape, background fillers, the player's block groups and their units, and units sitting in
 * sockets. SetStage loads a layout from BlockManager and shifts it sideways at random. It then
 * places socket units in a column-by-row grid and fills the other cells up to the stage height
 * with background units. ScanCompleteLine and ActionCompleteLine find and act on a complete row.
 * The clear methods return units to BlockPool, and Pause and Resume reach every tracked unit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class StageInfo 
{
	/// <summary>
	/// One more than the highest socket row, so it equals the number of rows the stage spans.
	/// ClearAll sets it to 0, but ClearStage leaves it alone.
	/// </summary>
	int mMaxStageRow;
	/// <summary>
	/// Indexed [col, row]. It is allocated once at full board size and reused, and it holds socket
	/// units only.
	/// </summary>
	BlockUnit[,] mSocketBlockGrid;
	List<BlockUnit> mSocketBlockList = new List<BlockUnit> ();
	List<BlockUnit> mSocketBlockBgList = new List<BlockUnit>();
	List<BlockGroup> mPlayBlockGroupList = new List<BlockGroup>();
	List<BlockUnit> mPlayBlockList = new List<BlockUnit>();
	List<BlockUnit> mPlayBlockInSocketList = new List<BlockUnit> ();
    int mNowStageSub = 1;

	#region "Get List"

	public int MaxStageRow
	{
		get
		{
			return mMaxStageRow;
		}
	}

	public List<BlockUnit> SocketBlockList
	{
		get
		{
			return mSocketBlockList;
		}
	}

	public List<BlockUnit> PlayBlockList
	{
		get
		{
			return mPlayBlockList;
		}
	}

    public int NowStage{ get; private set;}
    public List<BlockUnit> PlayBlockInSocketList { get { return mPlayBlockInSocketList; } }

    public void RenewStage()
    {
        SetStage(NowStage);
    }

    public void NextStage()
    {
        NowStage++;
        SetStage(NowStage);
    }

    /// <summary>
    /// Sockets are added to the existing lists, so the previous stage must be cleared first, as
    /// GameStart does through ClearAll.
    /// </summary>
    public void SetStage(int stageNum)
    {
        BlockListInfo stage = null;
        while (true)
        {
            stage = BlockManager.GetStage(stageNum);
            if (stage == null)
            {
                // A missing stage steps back by 10 until one exists. For example, 23 tries 13 and
                // then 3, while 5 goes to -5 and is then set to 1.
                stageNum -= 10;
                if (stageNum < 0)
                {
                    stageNum = 1;
                }
            }
            else
            {
                break;
            }
        }

        // Storing the number actually found lets NextStage continue from it.
        NowStage = stageNum;

		List<BlockInfo> stageInfoList = stage.List;
		// An empty layout leaves the grid, the lists and mMaxStageRow unchanged.
		if (stageInfoList.Count > 0)
		{

            if (mSocketBlockGrid == null)
            {
                mSocketBlockGrid = new BlockUnit[UIBackground.MaxCol, UIBackground.MaxRow];
            }

            // Integer Random.Range excludes the upper bound. With a board of 10 columns, MinCol 2
            // and MaxCol 7, left falls in -2..2, so the shifted columns stay within 0..9.
            int left = UnityEngine.Random.Range(-stage.MinCol, UIBackground.MaxCol - stage.MaxCol);
			mMaxStageRow = 0;

            //socket 만들기
			foreach (BlockInfo info in stageInfoList)
            {
                int col = info.Col + left;
                int row = info.Row;
				BlockUnit block = BlockPool.Instance.Pop (col, row);
                BlockInfo blockInfo = new BlockInfo(col, row, 0, BlockType.Socket);
                block.Info = blockInfo;

				if (mMaxStageRow < row)
				{
					mMaxStageRow = row;
				}
				block.UpdateMapping ();
				mSocketBlockList.Add (block);
				mSocketBlockGrid [col, row] = block;
			}

			// Turns the highest index into a count: rows 0 to 3 give 4.
			mMaxStageRow++;

            //비어있는 소켓은 채워준다.
			for (int c = 0, maxC = UIBackground.MaxCol; c < maxC; ++c)
			{
				for (int r = 0, maxR = mMaxStageRow; r < maxR; ++r)
				{
					// Cells with no socket get a SocketBg unit. These are not put in the grid, so
					// ScanCompleteLine only sees sockets.
					if (mSocketBlockList.Find(x=>x.Info.Col == c && x.Info.Row == r) == null)
					{
						BlockUnit block = BlockPool.Instance.Pop (c, r);
						block.Info = new BlockInfo (c, r, 0, BlockType.SocketBg);
						mSocketBlockBgList.Add (block);
					}
				}
			}
		}

	}

    public List<BlockUnit> CompleteLineBlockList { get; private set; }

    public void ResetCompleteLine()
    {
        if (CompleteLineBlockList == null)
        {
            CompleteLineBlockList = new List<BlockUnit>();
        }
        CompleteLineBlockList.Clear();
    }

    /// <summary>
    /// Needs CompleteLineBlockList to exist, which ResetCompleteLine makes sure of. It returns
    /// early while a line is still pending.
    /// </summary>
    public void ScanCompleteLine(int r)
	{
		if (CompleteLineBlockList.Count > 0)
		{
			return;
		}

		int continueCount = 0;
		for (int c = 0, max = UIBackground.MaxCol; c < max; ++c)
		{
			BlockUnit unit = mSocketBlockGrid [c, r];
            if (unit != null)
            {
                continueCount++;
                // For each socket, it collects the units at its coordinate that are not the socket
                // itself.
                Dictionary<CoordinateNode, int> list = CoordinateHelper.GetNodes(c, r);
                if (list != null)
                {
                    foreach (KeyValuePair<CoordinateNode, int> pair in list)
                    {
                        BlockUnit other = pair.Key.data as BlockUnit;
                        if (other != unit)
                        {
                            CompleteLineBlockList.Add(other);
                        }
                    }
                }
            }
		}

		// The row counts as complete only when the collected count equals the socket count: 5
		// sockets need 5 other units. Otherwise the list is emptied.
		if (CompleteLineBlockList.Count != continueCount)
		{
			CompleteLineBlockList.Clear();
		}
	}

    /// <summary>
    /// Applies the action to every unit and returns the last non-null tween, so a caller can wait
    /// on it. It returns null when the list is empty or every action returns null.
    /// </summary>
    public Tweener ActionCompleteLine(Func<BlockUnit, Tweener> action)
    {
        Tweener retTween = null;
        for (int i = 0; i < CompleteLineBlockList.Count; ++i)
        {
            Tweener tween = action(CompleteLineBlockList[i]);
            if (tween != null)
            {
                retTween = tween;
            }
        }
        return retTween;
    }

    public void ClearAll()
    {
        mMaxStageRow = 0;
        // Also creates the list on first use, before any scan can read it.
        ResetCompleteLine();
        ClearStage();
        for (int i = 0, max = mPlayBlockList.Count; i < max; ++i)
        {
            BlockUnit unit = mPlayBlockList[i];
            BlockPool.Instance.Push(unit);
        }
        mPlayBlockList.Clear();
        mPlayBlockGroupList.Clear();
        mPlayBlockInSocketList.Clear();
    }

    public void ClearStage()
    {
        for (int i = 0, max = mSocketBlockList.Count; i < max; ++i)
        {
            BlockUnit unit = mSocketBlockList[i];
            BlockPool.Instance.Push(unit);
        }
        mSocketBlockList.Clear();
        for(int i = 0, max = mSocketBlockBgList.Count; i < max; ++i)
        {
            BlockUnit unit = mSocketBlockBgList[i];
            BlockPool.Instance.Push(unit);
        }
        mSocketBlockBgList.Clear();

        // The whole board is cleared, not just the rows of the last stage.
        if (mSocketBlockGrid != null)
        {
            for (int c = 0; c < UIBackground.MaxCol; ++c)
            {
                for (int r = 0; r < UIBackground.MaxRow; ++r)
                {
                    mSocketBlockGrid[c, r] = null;
                }
            }
        }
    }

    public void ClearEvenBlocks()
    {
        for (int i = 0, max = mPlayBlockInSocketList.Count; i < max; ++i)
        {
            BlockUnit block = mPlayBlockInSocketList[i];
            BlockPool.Instance.Push(block);
            // Also removed from the play list, so ClearAll will not return these units to the pool
            // a second time.
            mPlayBlockList.Remove(block);
        }
        mPlayBlockInSocketList.Clear();
    }

    /// <summary>
    /// The group's units are appended to the flat play list in order, and the group itself is kept
    /// in its own list.
    /// </summary>
    public void AddBlockGroup(BlockGroup blockGroup)
    {
        mPlayBlockGroupList.Add(blockGroup);
        for (int i = 0, max = blockGroup.List.Count; i < max; ++i)
        {
            mPlayBlockList.Add(blockGroup.List[i]);
        }
    }

    /// <summary>
    /// Reaches units in sockets, play units and socket units. Background fillers are not paused.
    /// </summary>
    public void Pause()
    {
        for (int i = 0, max = mPlayBlockInSocketList.Count; i < max; ++i)
        {
            mPlayBlockInSocketList[i].Pause();
        }

        for (int i = 0, max = mPlayBlockList.Count; i < max; ++i)
        {
            mPlayBlockList[i].Pause();
        }

        for (int i = 0, max = mSocketBlockList.Count; i < max; ++i)
        {
            mSocketBlockList[i].Pause();
        }
    }

    public void Resume()
    {
        for (int i = 0, max = mPlayBlockInSocketList.Count; i < max; ++i)
        {
            mPlayBlockInSocketList[i].Resume();
        }

        for (int i = 0, max = mPlayBlockList.Count; i < max; ++i)
        {
            mPlayBlockList[i].Resume();
        }

        for (int i = 0, max = mSocketBlockList.Count; i < max; ++i)
        {
            mSocketBlockList[i].Resume();
        }
    }

	#endregion
}

using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 떨어지는 블럭 그룹: falls a row every FALL_INTERVAL seconds, moves left and right while it
/// falls, and lands when it can fall no further; on landing each unit drops on its own.
/// </summary>
public class BlockGroup
{
	private List<BlockUnit> mList = new List<BlockUnit>();
	/// <summary>Each unit's cell in the shape, relative to the group's anchor.</summary>
	private List<BlockInfo> mShape = new List<BlockInfo>();
	private int mGroupId;
	private bool mIsFalling;
	private int mDropCount;

	public Action OnActionCompleteDrop;

	readonly float FALL_INTERVAL = 0.5f;
	readonly float DROP_SPEED = 1200f;

	public BlockGroup(int groupId)
	{
		mGroupId = groupId;
	}

	public List<BlockUnit> List
	{
		get { return mList; }
	}

	public void Add(BlockUnit unit, BlockInfo shapeCell)
	{
		mList.Add(unit);
		mShape.Add(shapeCell);
	}

	/// <summary>
	/// 미리보기 위치: lays the units out from that world position at that scale.
	/// </summary>
	public void SetPosition(Vector3 worldPos, float scale)
	{
		for (int i = 0; i < mList.Count; ++i)
		{
			Transform trans = mList[i].transform;
			trans.localScale = Vector3.one * scale;
			trans.position = worldPos + new Vector3(mShape[i].Col * UIBackground.CellWidth, mShape[i].Row * UIBackground.CellHeight, 0f) * scale;
		}
	}

	public void IncreaseDepth(int amount)
	{
		foreach (BlockUnit unit in mList)
		{
			unit.IncreaseDepth(amount);
		}
	}

	public void RemoveAtMap()
	{
		foreach (BlockUnit unit in mList)
		{
			unit.RemoveAtMap();
		}
	}

	/// <summary>
	/// Puts the group's anchor on that cell. With isCheck, returns true when one of its cells
	/// already holds a block of another group.
	/// </summary>
	public bool ForceMove(int col, int row, bool isCheck)
	{
		bool isCollide = false;
		for (int i = 0; i < mList.Count; ++i)
		{
			int c = col + mShape[i].Col;
			int r = row + mShape[i].Row;
			Dictionary<CoordinateNode, int> nodes = CoordinateHelper.GetNodes(c, r);
			if (nodes != null)
			{
				foreach (KeyValuePair<CoordinateNode, int> pair in nodes)
				{
					BlockUnit other = pair.Key.data as BlockUnit;
					if (other != null && other.Info != null && other.Info.GroupId != mGroupId)
					{
						isCollide = true;
					}
				}
			}

			BlockUnit unit = mList[i];
			unit.transform.localScale = Vector3.one;
			unit.transform.localPosition = UIBackground.LocalPos(c, r);
			unit.UpdateMapping();
		}
		return isCheck && isCollide;
	}

	public void Fall()
	{
		mIsFalling = true;
		DOVirtual.DelayedCall(FALL_INTERVAL, FallStep).SetId(GetHashCode());
	}

	void FallStep()
	{
		if (IsMoveAble(0, -1))
		{
			MoveBy(0, -1);
			DOVirtual.DelayedCall(FALL_INTERVAL, FallStep).SetId(GetHashCode());
		}
		else
		{
			Land();
		}
	}

	bool IsMoveAble(int dc, int dr)
	{
		foreach (BlockUnit unit in mList)
		{
			if (!unit.IsMoveAble(dc, dr, MoveType.Fall))
			{
				return false;
			}
		}
		return true;
	}

	void MoveBy(int dc, int dr)
	{
		foreach (BlockUnit unit in mList)
		{
			unit.MoveBy(dc, dr);
		}
	}

	public void Control_Left()
	{
		Control(-1);
	}

	public void Control_Right()
	{
		Control(1);
	}

	void Control(int dc)
	{
		if (mIsFalling && IsMoveAble(dc, 0))
		{
			MoveBy(dc, 0);
		}
	}

	public void Control_Drop()
	{
		if (mIsFalling)
		{
			Land();
		}
	}

	/// <summary>
	/// From the bottom row up each unit drops as far as it can; OnActionCompleteDrop follows the
	/// last drop, or comes at once when none moved.
	/// </summary>
	void Land()
	{
		mIsFalling = false;
		DOTween.Kill(GetHashCode());

		List<BlockUnit> units = new List<BlockUnit>(mList);
		units.Sort((a, b) => a.coorCenter.row.CompareTo(b.coorCenter.row));
		mDropCount = 0;
		foreach (BlockUnit unit in units)
		{
			int rowCount = unit.DropAbleRowCount(MoveType.Drop);
			if (rowCount != 0)
			{
				mDropCount++;
				unit.MoveBy(0, rowCount, OnCompleteUnitDrop, DROP_SPEED);
			}
		}

		if (mDropCount == 0)
		{
			CompleteDrop();
		}
	}

	void OnCompleteUnitDrop()
	{
		if (--mDropCount == 0)
		{
			CompleteDrop();
		}
	}

	void CompleteDrop()
	{
		Action action = OnActionCompleteDrop;
		OnActionCompleteDrop = null;
		if (action != null)
		{
			action();
		}
	}

	public void Pause()
	{
		DOTween.Pause(GetHashCode());
	}

	public void Resume()
	{
		DOTween.Play(GetHashCode());
	}

	/// <summary>Stops the fall and gives the units back to the pool.</summary>
	public void Clear()
	{
		mIsFalling = false;
		DOTween.Kill(GetHashCode());
		foreach (BlockUnit unit in mList)
		{
			BlockPool.Instance.Push(unit);
		}
	}
}

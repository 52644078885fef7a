using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 블럭 풀: hands out BlockUnits made from the scene's template and takes them back for reuse.
/// </summary>
public class BlockPool : MonoBehaviour
{
	[SerializeField]
	private BlockUnit CCTemplate;

	public static BlockPool Instance;

	private List<BlockUnit> mPool = new List<BlockUnit>();
	private int mLastGroupId;

	public void Init()
	{
		Instance = this;
	}

	/// <summary>
	/// Places a unit on the board at that cell, shown and mapped on the cell grid.
	/// </summary>
	public BlockUnit Pop(int col, int row)
	{
		BlockUnit unit = null;
		if (mPool.Count > 0)
		{
			unit = mPool[mPool.Count - 1];
			mPool.RemoveAt(mPool.Count - 1);
		}
		else
		{
			unit = Instantiate(CCTemplate);
		}

		UIBackground.Instance.AddBlock(unit);
		unit.transform.localPosition = UIBackground.LocalPos(col, row);
		unit.gameObject.SetActive(true);
		unit.UpdateMapping();
		return unit;
	}

	/// <summary>
	/// Unmaps, resets and hides the unit; a unit already in the pool is left alone.
	/// </summary>
	public void Push(BlockUnit unit)
	{
		if (mPool.Contains(unit))
		{
			return;
		}
		unit.RemoveAtMap();
		unit.Init();
		unit.gameObject.SetActive(false);
		mPool.Add(unit);
	}

	/// <summary>
	/// Builds a group of kind 1 to 9; its units share one new group id.
	/// </summary>
	public BlockGroup CreateBlock(int kind)
	{
		BlockListInfo shape = BlockManager.GetBlock(kind);
		BlockGroup group = new BlockGroup(++mLastGroupId);
		foreach (BlockInfo info in shape.List)
		{
			BlockUnit unit = Pop(info.Col, info.Row);
			unit.Info = new BlockInfo(info.Col, info.Row, mLastGroupId, BlockType.Even);
			group.Add(unit, info);
		}
		return group;
	}
}

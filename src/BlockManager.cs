using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 블럭 목록 정보: a stage's socket cells or a falling group's shape, read from the game data.
/// </summary>
public class BlockListInfo
{
	public List<BlockInfo> List = new List<BlockInfo>();
	/// <summary>The smallest and largest col among the cells.</summary>
	public int MinCol;
	public int MaxCol;
}

/// <summary>
/// Reads the stages (sheet "stage") and the nine falling group shapes (sheet "block") from
/// StdManager. Each row's "blocks" is "c,r/c,r/..." with row 0 at the board's bottom.
/// </summary>
public class BlockManager
{
	/// <summary>null where the data has no such stage.</summary>
	public static BlockListInfo GetStage(int stageNum)
	{
		return Parse("stage", stageNum);
	}

	/// <summary>The shape of group kind 1 to 9.</summary>
	public static BlockListInfo GetBlock(int kind)
	{
		return Parse("block", kind);
	}

	static BlockListInfo Parse(string sheetName, int rowId)
	{
		string blocks = StdManager.Value<string>(sheetName, rowId, "blocks");
		if (string.IsNullOrEmpty(blocks))
		{
			return null;
		}

		BlockListInfo ret = new BlockListInfo();
		foreach (string cell in Util.Explode(blocks))
		{
			List<string> cr = Util.Explode(cell, ',');
			BlockInfo info = new BlockInfo(int.Parse(cr[0]), int.Parse(cr[1]));
			if (ret.List.Count == 0 || info.Col < ret.MinCol)
			{
				ret.MinCol = info.Col;
			}
			if (ret.List.Count == 0 || info.Col > ret.MaxCol)
			{
				ret.MaxCol = info.Col;
			}
			ret.List.Add(info);
		}
		return ret;
	}
}

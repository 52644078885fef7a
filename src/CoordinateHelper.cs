using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 그리드 헬퍼만들어서 위치 탐색 조정 체크등을 관리 하는곳 
/// </summary>
public class CoordinateHelper
{
	/// <summary>
    /// 그리드별로 안에 들어가 있는 블럭 리스트를 관리 
	/// </summary>	
	private static Dictionary<CoordinateNode, int> [,] coord;

	/// <summary>
	/// UI프리팹에 그리드 true/false 시각화 하는 프리팹에 해당 
	/// </summary>	
	public static GameObject TestTilePrefab;
	static UISprite [,] TestTile;

	public static int CellWidth { get; private set; }
	public static int CellHeight { get; private set; }
	public static int MaxCol { get; private set; }
	public static int MaxRow { get; private set; }

	public static void SetTile(int c, int r, UISprite sprite)
	{
		TestTile[c, r] = sprite;
	}

	/// <summary>
	/// Remove also takes null entries.
	/// </summary>
	public static void RemoveArr(CoordinateNode [] coors)
	{
		for ( var i = 0 ; i < coors.Length ; i ++)
		{
			Remove(coors[i]);
		}
	}

	/// <summary>
	/// Both axes are doubled: 6 × 12 gives a 12 × 24 grid, with the given cell size used as is.
	/// </summary>
	public static void SetBound(int maxCol, int maxRow, int cellWidth, int cellHeight)
	{
		MaxCol = maxCol * 2;
		MaxRow = maxRow * 2;
		CellWidth = cellWidth;
		CellHeight = cellHeight;
		coord = new Dictionary<CoordinateNode, int> [MaxCol, MaxRow];

		TestTile = new UISprite [MaxCol, MaxRow];

	}
	
	/// <summary>
	/// 그리드에서 제거
	/// </summary>	
	public static void Remove(CoordinateNode coor)
	{
		// A node with col or row -1 is skipped. It is reset in any case, so a later Mapping treats
		// it as new.
		if(null != coor && -1 != coor.col && -1 != coor.row)
		{
			var c = coor.col;
			var r = coor.row;
			if(null != coord[c, r] && coord[c, r].ContainsKey(coor))
			{
				coord[c, r].Remove(coor);
				if ( 0 == coord[coor.col, coor.row].Count )
				{
					if ( null != TestTile[coor.col, coor.row] )
					{
						TestTile[coor.col, coor.row].color = Color.black;
					}
				}

			}
		}
		if (null != coor)
		{
			coor.Init();
		}
	}
	
	/// <summary>
	/// 그리드에서 노드리스트를 뽑아냄
	/// </summary>	
	public static Dictionary<CoordinateNode, int> GetNodes(CoordinateNode coor)
	{
		return GetNodes(coor.col, coor.row);
	}
	
	/// <summary>
	/// 그리드에서 노드리스트를 뽑아냄
	/// </summary>	
	public static Dictionary<CoordinateNode, int> GetNodes(int col, int row)
	{
		if ( col > -1 && row > -1 && col < MaxCol && row < MaxRow )
		{
			// The cell list is created on demand, so inside the grid the result is never null.
			if ( null == coord[col, row] )
			{
				coord[col, row] = new Dictionary<CoordinateNode, int>();
			}
			return coord[col, row];
		}
		// 바깥에 있는 것임 
		return null;
	}
	
	/// <summary>
	/// 그리드에 매칭 
	/// </summary>	
	public static void Mapping(CoordinateNode coor)
	{
		Vector2 coordinateInWorld = coor.position;
		// A coordinate outside the grid maps to -1, and the rest is truncated: x = 130 with
		// CellWidth 60 gives col 2.
		int nextCol = (coordinateInWorld.x < 0 || coordinateInWorld.x >= MaxCol * CellWidth) ? -1 : ((int)coordinateInWorld.x / CellWidth);
		int nextRow = (coordinateInWorld.y < 0 || coordinateInWorld.y >= MaxRow * CellHeight) ? -1 : ((int)coordinateInWorld.y / CellHeight);
		UISprite tile = null;
		// The grid is only touched when the cell changes.
		if(coor.col != nextCol || coor.row != nextRow)
		{
			if ( coor.col > -1 && coor.row > -1 )
			{
				if(null == coord[coor.col, coor.row])
				{
					coord[coor.col, coor.row] = new Dictionary<CoordinateNode, int>();
				}
				coord[coor.col, coor.row].Remove(coor);
				
				// Debug tiles turn black when a cell empties and blue when it is entered.
				if ( 0 == coord[coor.col, coor.row].Count )
				{
					tile = TestTile[coor.col, coor.row];
					if ( null != tile )
					{
						tile.color = Color.black;
					}
				}
			}
			
			if ( nextCol > -1 && nextRow > -1 )
			{
				if(null == coord[nextCol, nextRow])
				{
					coord[nextCol, nextRow] = new Dictionary<CoordinateNode, int>();
				}
				if(!coord[nextCol, nextRow].ContainsKey(coor))
				{
					// The dictionary works as a set. The value 1 is never read.
					coord[nextCol, nextRow].Add(coor, 1);
				}


				tile = TestTile[nextCol, nextRow];
				if ( null != tile )
				{
					tile.color = Color.blue;
				}
			}

			coor.col = nextCol;
			coor.row = nextRow;
		}
	}
	
}

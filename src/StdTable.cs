/*
 * Maps row ids to StdRow objects for one sheet. AddRow replaces a row with the same id, Row
 * returns null and Value returns default(T) for a missing id, and GetEnumerator lets foreach walk
 * all pairs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// key가 value인 테이블 구조 
/// </summary>
public class StdTable
{
	private Dictionary <System.Object, StdRow> mTable = new Dictionary<System.Object, StdRow> ();
	
	public StdRow Row(System.Object rowId)
	{
		StdRow value = null;
		mTable.TryGetValue (rowId, out value);
		return value;
	}
	
	public T Value<T>(System.Object rowId, string key)
	{
		StdRow row = Row(rowId);
		if(null != row)
		{
			return row.Get<T>(key);
		}
		return default(T);
	}
	
	public void AddRow(System.Object rowId, StdRow row)
	{
		mTable [rowId] = row;
	}
	
	public Dictionary<System.Object, StdRow>.Enumerator GetEnumerator()
	{
		return mTable.GetEnumerator ();
	}
}

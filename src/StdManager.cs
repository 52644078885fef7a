/*
 * Keeps one lazily created instance holding sheet tables filled cell by cell through Push. Push
 * creates the sheet's table and the row on first use, then sets one key. Clear empties every
 * sheet. Lookups return null or default(T) when the sheet, row or key is missing, and the
 * two-argument Value reads the key "value".
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 기획 데이터 받는 것
/// </summary>
public class StdManager
{	
	[SerializeField]
	private bool UseLocal;
	
	/// <summary>
	/// 인스턴스 
	/// </summary>
	static StdManager _sInstance = null;
	public static StdManager Instance
	{
		get
		{
			if ( null == _sInstance )
			{
				_sInstance = new StdManager();
			}
			return _sInstance;
		}
	}	
	
	Dictionary<string, StdTable> mDataList = new Dictionary<string, StdTable>();

	void _Clear()
	{
		mDataList.Clear();
	}
	
	void _Push(string sheetName, System.Object rowId, string key, System.Object value)
	{
		StdTable table = null;
		if (false == mDataList.TryGetValue (sheetName, out table)) 
		{
			table = new StdTable();
			mDataList.Add(sheetName, table);
		}
		
		// Row ids are object keys compared with Equals, so a boxed 1 and the string "1" name
		// different rows.
		StdRow row = table.Row(rowId);
		
		if ( null == row )
		{
			row = new StdRow();	
			table.AddRow(rowId, row);
		}
		
		row.Set(key, value);
	}
	
	public static void Clear()
	{
		Instance._Clear();
	}
	
	public static void Push(string sheetName, System.Object rowId, string key, System.Object value)
	{
		Instance._Push(sheetName, rowId, key, value);	
	}	

	public static StdTable Table(string sheetName)
	{
		StdTable table = null;
		Instance.mDataList.TryGetValue(sheetName, out table);
		return table;
	}
	
	public static StdRow Row(string sheetName, System.Object rowId)
	{
		StdRow row = null;
		if(Instance.UseLocal)
		{

		}
		else
		{
			StdTable table = Table(sheetName);
			if(null != table)
			{
				row = table.Row(rowId);
			}			
		}
		return row;
	}
	
	/// <summary>
	/// Returns default(T) when the sheet or row is missing; StdRow.Get also returns default for a
	/// missing key.
	/// </summary>
	public static T Value<T>(string sheetName, System.Object rowId, string key)
	{
		T ret = default(T);

		StdRow row = Row(sheetName, rowId);
		if(null != row)
		{
			ret = row.Get<T>(key);
		}
		return ret;
	}

	/// <summary>
	/// key가 value인거 받아오기 
	/// </summary>	
	public static T Value<T>(string sheetName, System.Object rowId)
	{
		T ret = default(T);
		
		StdRow row = Row(sheetName, rowId);
		if(null != row)
		{
			ret = row.Get<T>("value");
		}
		return ret;
	}
}

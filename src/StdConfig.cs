/*
 * Holds fixed configuration rows built once in a static constructor; each row stores key, value
 * and description as strings through StdRow, and Get returns null for an unknown id. For example,
 * Get("min_ms").Get<int>("value") parses "300" to 300, while the value property returns the string
 * "300".
 */
using UnityEngine;
using System.Collections.Generic;

public class StdConfig : StdRow
{
	static Dictionary <string, StdConfig> mRows;
	
	public StdConfig(string key, object value, string desc)
	{
		Set("key"	, key);
		Set("value"	, value);
		Set("desc"	, desc);	
	}
	
	static StdConfig()
	{
		var rows = new Dictionary<string, StdConfig>();
		rows.Add("min_ms"				, new StdConfig("min_ms"				, 300 	, "최소 길이, 너무 얇게 만들면 안됨 "));
		rows.Add("min_grade_for_combo"	, new StdConfig("min_grade_for_combo"	, 8 	, "콤보를 위한 최소 등급, 1~x등급 "));
		rows.Add("blind_time_plus_speed"	, new StdConfig("blind_time_plus_speed"	, 10 	, "불꺼졌을때 x% 씩 빨라진다"));
		mRows = rows;
	}
	
	public string key
	{
		get
		{
			return Get<string>("key");
		}
	}

	public object value
	{
		get
		{
			return Get<object>("value");
		}
	}

	public string desc
	{
		get
		{
			return Get<string>("desc");
		}
	}
	

	public static StdConfig Get(string rowId)
	{
		StdConfig v = null;
		mRows.TryGetValue(rowId, out v);
		return v;
	}
}

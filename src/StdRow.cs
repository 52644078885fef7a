/*
 * Stores a row as key-to-StdValue pairs, each holding its value's string form; StdValue converts
 * on read and caches the result per requested type.
 */
using UnityEngine;
using System.Collections.Generic;

public class StdRow
{
	protected Dictionary <string, StdValue> mListValue = new Dictionary<string, StdValue> ();
	
	public T Get<T>(string key)
	{
		StdValue value = null;
		mListValue.TryGetValue (key, out value);
		
		if(null != value)
		{
			return value.Value<T>();
		}
		
		return default(T);
	}
	
	public void Set(string key, object value)
	{
		// A new StdValue replaces the old one, which drops any conversions cached for the previous
		// value.
		StdValue sv = new StdValue();
		sv.SetValue(value);

		mListValue[key] = sv;
	}

	public ICollection<string> Keys
	{
		get { return mListValue.Keys; }
	}
}

public class StdValue 
{
	protected Dictionary <string, object> mValueByType = new Dictionary<string, object> ();
	string mValue;
	
	public void SetValue(object value)
	{
		mValue = null == value ? null : value.ToString();
	}
	
	public T Value<T>()
	{
		string type = typeof(T).ToString();
		
		if ( false == mValueByType.ContainsKey(type) )
		{
			object value;
			if ( type == typeof(int).ToString() )
			{
				// Null or empty text reads as 0; other text goes through int.Parse, so "300"
				// becomes 300.
				value = string.IsNullOrEmpty(mValue) ? 0 : (object)int.Parse(mValue);
			}
			else if ( type == typeof(float).ToString() )
			{
				value = string.IsNullOrEmpty(mValue) ? 0f : (object)float.Parse(mValue);
			}
			else
			{
				// Any other T gets the raw string, so T must be string or object for the cast to
				// hold.
				value = mValue;
			}
			
			mValueByType[type] = value;
		}
		
		return (T)mValueByType[type];
	}
	
}

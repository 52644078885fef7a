using UnityEngine;
using LitJson;

/// <summary>
/// 기획 데이터 로딩: pushes every sheet, row and key of Resources/std into StdManager. A row id
/// that is a whole number is pushed as an int, since callers look rows up by int.
/// </summary>
public class StdLoader : MonoBehaviour
{
	void Awake()
	{
		TextAsset asset = Resources.Load("std") as TextAsset;
		JsonData sheets = JsonMapper.ToObject(asset.text);
		foreach (string sheetName in sheets.Keys)
		{
			JsonData rows = sheets[sheetName];
			foreach (string rowKey in rows.Keys)
			{
				int intId;
				object rowId = int.TryParse(rowKey, out intId) ? (object)intId : rowKey;
				JsonData row = rows[rowKey];
				foreach (string key in row.Keys)
				{
					StdManager.Push(sheetName, rowId, key, Util.JsonToObjectByType(row[key]));
				}
			}
		}
	}
}

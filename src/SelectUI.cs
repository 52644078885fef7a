/*
 * Declares an empty SelectedObj class and ControllObj, whose IsLockAllButtons setter toggles an
 * assigned blocking layer.
 */
using UnityEngine;

public class SelectedObj {}

public class ControllObj
{
	// 모든 버튼을 차단한다.
	public static GameObject BlockAllButtonLayer;
	public static bool IsLockAllButtons
	{
		set
		{
			if(null != BlockAllButtonLayer)
			{
				BlockAllButtonLayer.SetActive(value);
			}
		}
	}

	public static void Init() {}
}

/*
 * Pressing OK runs OnActionOk and then closes the popup. If no action is assigned, the press does
 * nothing.
 */
using System;
using UnityEngine;

public class UIPopStater : UIPopNode 
{
	public Action OnActionOk;

	void Start () 
	{
	}

	public void OnButtonPressOk()
	{
		if(OnActionOk != null)
		{
			OnActionOk();
			OnButtonPress_Close();
		}
	}
	
}

/*
 * Start invokes OnActionStart if it is set and then closes the popup; the stage-change button only
 * invokes its handler.
 */
using UnityEngine;

public class UIPopStarter : UIPopNode {

	public System.Action OnActionStart;
	public System.Action OnActionChangeStageForTest;

	public void OnButtonPress_Start()
	{
		if (OnActionStart != null) {
			OnActionStart ();
		}
		DirectClose ();
	}

	public void OnButtonPress_ChangeStageForTest()
	{
		if (OnActionChangeStageForTest != null) {
			OnActionChangeStageForTest ();
		}
	}
}

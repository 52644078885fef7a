/*
 * Drives a Spine lantern: it starts on a random idle loop, and cut, on and off each play once and
 * then return to a random idle.
 */
using UnityEngine;

public class UILantern : MonoBehaviour {

	float mChangeTimeIdle;

	[SerializeField]
	SpineHelper CCSpineLantern;

	void Start () { 
		CCSpineLantern.IsCheckAnimation = true;
		PlayIdle ();
	}

	void PlayIdle()
	{
		CCSpineLantern.SetAnimation (Util.RandBool () ? "idle01" : "idle02", true);
	}

	public void PlayCut()
	{
		// A cut is ignored while light_on or light_off is playing, so it cannot interrupt them.
		if (CCSpineLantern.NowAnimation == "light_on" ||
			CCSpineLantern.NowAnimation == "light_off") {
			return;
		}
		CCSpineLantern.SetAnimation("change", PlayIdle);
	}


	public void PlayOn()
	{	
		CCSpineLantern.SetAnimation("light_on", PlayIdle);
	}

	public void PlayOff()
	{
		CCSpineLantern.SetAnimation("light_off", PlayIdle);
	}

}

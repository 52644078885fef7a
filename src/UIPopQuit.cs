/*
 * Quit popup: its buttons stay hidden until the enter animation ends and idle starts looping. Ok
 * quits the application, and Cancel hides the buttons and closes after the disapper animation.
 */
using UnityEngine;

public class UIPopQuit : UIPopNode {

	[SerializeField]
	SpineHelper CCSpineHelper;
	[SerializeField]
	Transform CCButtonGroup;

	// Use this for initialization
	void Start () {
		
	}

	public void Ok()
	{
		Application.Quit ();
	}

	public void Cancel()
	{
		SoundManager.Play("ui_UIbutton_click");
		CCButtonGroup.gameObject.SetActive (false);
		CCSpineHelper.SetAnimation ("disapper", () => {
			OnButtonPress_Close ();
		});
	}

	protected override void OnWillAppear ()
	{
		CCButtonGroup.gameObject.SetActive (false);
		CCSpineHelper.SetAnimation ("enter", () => {
			CCButtonGroup.gameObject.SetActive (true);
			CCSpineHelper.SetAnimation("idle", true);
		});
	}
}

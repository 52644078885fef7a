/*
 * Pause popup animated through a Spine helper. On appearing, it refreshes the sound label, hides
 * the buttons, plays "enter" and then shows the buttons with a looping "idle". Resume and Retry
 * both hide the buttons and play the exit animation before closing. Retry then invokes
 * OnActionRetry.
 */
using System;
using UnityEngine;

public class UIPopPause : UIPopNode 
{
	[SerializeField]
	private SpineHelper CCSpineHelper;
	[SerializeField]
	private Transform CCButtonGroup;
	[SerializeField]
	private UILabel CCLabelSoundOnOff;

	public Action OnActionRetry;

	void Start () 
	{
	}

	private void UpdateSoundOnOff()
	{
		CCLabelSoundOnOff.text = SoundManager.IsMute ? "Sound Off" : "Sound On";
	}

	protected override void OnWillAppear()
	{
		UpdateSoundOnOff();

		// The buttons stay hidden until the enter animation completes, so they cannot be pressed
		// while it is playing.
		CCButtonGroup.gameObject.SetActive(false);

		CCSpineHelper.SetAnimation("enter", delegate()
		{
			CCButtonGroup.gameObject.SetActive(true);

			CCSpineHelper.SetAnimation("idle", true);
		});
	}

	public void OnButton_SoundOnOff()
	{
		// The mute flag flips before the label refresh so the label shows the new state, and the
		// click sound follows the toggle.
		SoundManager.IsMute = !SoundManager.IsMute;
		UpdateSoundOnOff();
		SoundManager.Play("ui_UIbutton_click", 1f);
	}

	public void OnButtonPress_Resume()
	{
		SoundManager.Play("ui_UIbutton_click", 1f);
		CCButtonGroup.gameObject.SetActive(false);

		CCSpineHelper.SetAnimation("disapper", delegate()
		{
			OnButtonPress_Close();
		});
	}

	public void OnButtonPress_Retry()
	{
		SoundManager.Play("ui_UIbutton_click", 1f);
		CCButtonGroup.gameObject.SetActive(false);

		CCSpineHelper.SetAnimation("disapper", delegate()
		{
			OnButtonPress_Close();

			OnActionRetry();
		});
	}
}

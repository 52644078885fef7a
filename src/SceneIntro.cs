/*
 * Intro scene: Play shows the guide popup the first time and opens the main game when it
 * disappears, later plays open the game directly, and the guide button marks it seen. The scene
 * logs in before it appears and turns on CCAD once it appears.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[ExecuteInEditMode]
public class SceneIntro : SceneNode
{
	[SerializeField] Transform CCAD;
    [SerializeField] TestGooglePlayGame CCGooglePlayGame;

    protected void Awake()
	{
	}

	public void OnPress_Play()
	{
		SoundManager.Play ("ui_UIbutton_click");
		// A missing IsShowGuide key reads as 0, so only the first play goes through the guide.
		if (PlayerPrefs.GetInt ("IsShowGuide") == 0) {
			PlayerPrefs.SetInt ("IsShowGuide", 1);
			UIPopController.Show<UIPopGuide>().OnEventDisappear = () => {
				SceneManager.Show("maingame");
			};
		}
		else {
			SceneManager.Show ("maingame");
			UIPopController.Get<UIPopGuide> ().RemoveTexture ();
		}
	}

	public void OnButtonPress_Guide()
	{
		PlayerPrefs.SetInt ("IsShowGuide", 1);
		SoundManager.Play("ui_UIbutton_click");
		UIPopController.Show<UIPopGuide> ();
	}

	protected void OnWillAppear()
	{
        CCGooglePlayGame.Login(null, null);
	}

	void OnAppear()
	{
        OnLogin();
    }

	void OnLogin()
	{
		CCAD.gameObject.SetActive (true);
	}
}

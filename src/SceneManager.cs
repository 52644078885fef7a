/*
 * Keeps one active scene among the child SceneNode objects and switches between them behind a
 * full-screen blinder panel. Awake registers each child under a key made from its name, hides them
 * all and shows the default scene. A switch fades the blinder in, sends OnWillDisappear and
 * OnDisappear to the old scene, then activates the new one with OnWillAppear. It then fades the
 * blinder out and sends OnAppear. The static Show routes through the single instance. On Android
 * the back key toggles the quit popup, which pauses and resumes the current scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;


public class SceneManager : MonoBehaviour 
{
	[SerializeField] private UIPanel CCSceneBlinder;
	[SerializeField] private string DeaultScene;
	[SerializeField] private float FadeOutDuration = 0.5f;
	[SerializeField] private float FadeInDuration = 0.5f;

	string mNowScene;
	static SceneManager instance;
    Dictionary<string, Transform> mSceneList = new Dictionary<string, Transform>();
	string mNextScene;

	void Awake()
	{

		instance = this;
		Application.targetFrameRate = 60;

		// Passing true includes inactive children. Keys are lowercased with "scene" removed, so
		// "SceneMainGame" becomes "maingame". When names repeat, only the first is registered and
		// hidden.
		SceneNode[] list = transform.GetComponentsInChildren<SceneNode> (true);
		for (int i = 0, max = list.Length; i < max; ++i)
		{
			string name = list [i].name.ToLower().Replace ("scene", string.Empty);
			if (mSceneList.ContainsKey (name) == false)
			{
				list [i].gameObject.SetActive (false);
				mSceneList.Add (name, list[i].transform);
			}
		}



		Show (DeaultScene);
	}

	/// <summary>
	/// Does nothing until Awake has set the instance.
	/// </summary>
	public static void Show(string sceneName)
	{
		if (instance != null)
		{
			instance._Show (sceneName);
		}
	}

	void _Show(string nextName)
	{
		// Lowercasing lets "MainGame" and "maingame" find the same entry. A name with no entry
		// makes the dictionary indexer throw.
		nextName = nextName.ToLower ();

		if (mNowScene != nextName)
		{
			// On the first show there is no fade-in: the blinder starts fully opaque and only
			// fades out.
			if (mNowScene == null)
			{
				mNowScene = nextName;
				CCSceneBlinder.gameObject.SetActive (true);
				CCSceneBlinder.alpha = 1;
				mSceneList [nextName].gameObject.SetActive (true);
				mSceneList [nextName].gameObject.SendMessage ("OnWillAppear");
				RunFadeOut (delegate() {
					mSceneList [nextName].gameObject.SendMessage ("OnAppear");
				});
			}
			else
			{
				// mNowScene changes only inside the fade-in callback. A second call during the
				// fade therefore still sees the old scene as current.
				mSceneList [mNowScene].gameObject.SendMessage ("OnWillDisappear");
				RunFadeIn (delegate
				{
					mSceneList [mNowScene].gameObject.SendMessage ("OnDisappear");
					mSceneList [mNowScene].gameObject.SetActive (false);

					mSceneList [nextName].gameObject.SetActive (true);
					mSceneList [nextName].gameObject.SendMessage ("OnWillAppear");

					mNowScene = nextName;
					RunFadeOut (delegate() {
						mSceneList [nextName].gameObject.SendMessage ("OnAppear");
					});
				});
			}
		}
	}

	/// <summary>
	/// Fades from whatever alpha the blinder has to 0. It then deactivates the blinder so it stops
	/// covering the screen, and calls the callback last.
	/// </summary>
	void RunFadeOut(TweenCallback callback = null)
	{
		CCSceneBlinder.gameObject.SetActive (true);
		DOVirtual.Float (CCSceneBlinder.alpha, 0, FadeOutDuration, (float a) => {
			CCSceneBlinder.alpha = a;
		}).SetEase (Ease.InQuad).OnComplete(delegate() {
			CCSceneBlinder.gameObject.SetActive (false);
			if (callback != null)
			{
				callback ();
			}
		});		
	}

	/// <summary>
	/// The blinder is left active and opaque, so the RunFadeOut that follows starts from alpha 1.
	/// </summary>
	void RunFadeIn(TweenCallback callback = null)
	{
		CCSceneBlinder.gameObject.SetActive (true);
		DOVirtual.Float (CCSceneBlinder.alpha, 1, FadeInDuration, (float a) => {
			CCSceneBlinder.alpha = a;
		}).SetEase (Ease.OutQuad).OnComplete(callback);		
	}

    void Update()
    {
        // GetKeyDown fires once a press, so a held key does not toggle the popup again. Only the
        // Stable and Complete states act, which keeps the popup from toggling while it animates.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnOffPopQuit();
        }
    }

    /// <summary>
    /// In the Stable state it pauses the current scene through SendMessage and opens the quit
    /// popup, resuming the scene when the popup disappears. In the Complete state it closes the
    /// popup.
    /// </summary>
    public void OnOffPopQuit()
    {
        UIPopNode popUI = UIPopController.Get<UIPopQuit>();
        if (popUI != null)
        {
            // An open pause popup is closed first, so the two popups never stack.
            if (UIPopController.Get<UIPopPause>().gameObject.activeSelf)
            {
                UIPopController.DirectClose<UIPopPause>();
            }

            if (popUI.State == UIPopNode.ShowState.Stable)
            {
                mSceneList[mNowScene].gameObject.SendMessage("Pause");
                UIPopQuit popQuit = UIPopController.Show<UIPopQuit>();
                popQuit.OnEventDisappear = delegate()
                {
                    mSceneList[mNowScene].gameObject.SendMessage("Resume");
                };
            }
            else if (popUI.State == UIPopNode.ShowState.Complete)
            {
                popUI.OnButtonPress_Close();
            }
        }
    }
}

/*
 * Result popup that slides a Spine character in, shows the score labels and buttons once it
 * arrives, and makes the label group follow the character's "eye" bone every frame. Setting
 * BestScore also reports the score to the leaderboard wrapper. Restart slides the character out,
 * and every third restart shows a full-screen ad before the restart action runs and the popup
 * closes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UIPopResult : UIPopNode
{
	[SerializeField]
	private UILabel CCLabelBestScore;
	[SerializeField]
	private UILabel CCLabelScore;
	[SerializeField]
	private SkeletonAnimation CCSkeletonAnimation;
	[SerializeField]
	private UIWidget CCLabelGroup;
	[SerializeField]
	private UIWidget CCButtonGroup;
	[SerializeField]
	private Transform CCStartPosition;
	[SerializeField]
	private Transform CCEndPosition;
	[SerializeField]
	private AdmobAdsHelper CCAdsHelper;
	[SerializeField]
	private TestGooglePlayGame CCGooglePlayGame;

	private Spine.Bone mEyeBone;
	private float mOldWorldY;
	private int mPlayCount;


	public Action OnActionRestart;

	void Start()
	{
		Spine.Slot slot = CCSkeletonAnimation.skeleton.FindSlot("eye");
		mEyeBone = slot.Bone;
	}

	void Update()
	{
		// A stored value of exactly 0 counts as no previous sample, so that frame only records the
		// bone position. For example, if the bone moves from 10 to 12, the labels rise by 2.
		if(mOldWorldY != 0.0f)
		{
			float dy = mEyeBone.WorldY - mOldWorldY;

			Vector3 pos = CCLabelGroup.cachedTransform.localPosition;
			pos.y += dy;

			CCLabelGroup.cachedTransform.localPosition = pos;
		}

		mOldWorldY = mEyeBone.WorldY;
	}

	protected override void OnWillAppear()
	{
		// The labels and buttons stay hidden until the one-second slide to x = 0 finishes.
		CCLabelGroup.gameObject.SetActive(false);
		CCButtonGroup.gameObject.SetActive(false);

		// 설정
		CCSkeletonAnimation.transform.localPosition = CCStartPosition.localPosition;

		// 연출
		CCSkeletonAnimation.transform
			.DOLocalMoveX(0.0f, 1.0f)
			.OnComplete(delegate{
				CCLabelGroup.gameObject.SetActive(true);
				CCButtonGroup.gameObject.SetActive(true);
			});
	}

	public int Score
	{
		set
		{
			CCLabelScore.text = value.ToString();
		}
	}

	public bool IsRenewBestScore
	{
		set
		{
			// Uses the "best" skin for a new record and "normal" otherwise. Nothing happens if the
			// skeleton is not built yet.
			if(CCSkeletonAnimation.skeleton != null && CCSkeletonAnimation.Skeleton != null)
				CCSkeletonAnimation.skeleton.SetSkin(value ? "best" : "normal");
		}
	}

	public int BestScore
	{
		set
		{
			CCLabelBestScore.text = value.ToString();

			CCGooglePlayGame.SetScore(value);
		}
	}

	void OnDisable()
	{
		Init();
	}

	public void OnButtonPress_Restart()
	{
		// Inactive labels mean the popup is still entering or already leaving, so extra presses
		// are ignored.
		if(!CCLabelGroup.gameObject.activeSelf) return;

		CCLabelGroup.gameObject.SetActive(false);
		DOVirtual
			.DelayedCall(0.25f, () => CCButtonGroup.gameObject.SetActive(false));

		CCSkeletonAnimation.transform
			.DOLocalMoveX(CCEndPosition.localPosition.x, 0.8f)
			.OnComplete(CheckAds);

		SoundManager.Play("ui_UIbutton_click", 1f);
	}

	private void CheckAds()
	{
		// Because the counter is pre-incremented, the third restart shows the ad, passes OnRestart
		// as the ad's completion callback, and resets the counter.
		if(++mPlayCount >= 3)
		{
			CCAdsHelper.ShowFullScreen(OnRestart);
			mPlayCount = 0;
		}
		else
		{
			OnRestart();
		}
	}

	private void OnRestart()
	{
		// The action is cleared after it is called, so it fires only once per assignment.
		if(OnActionRestart != null)
		{
			OnActionRestart();
			OnActionRestart = null;
		}

		base.OnButtonPress_Close();
	}
}

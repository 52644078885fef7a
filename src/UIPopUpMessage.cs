using UnityEngine;
using DG.Tweening;
using System.Collections;

/// <summary>
/// Stacking toast message. Each new message pushes the older ones up. sLastPopMessage is always the
/// newest, and neighbours are linked both ways through UpperMessage and LowerMessage.
/// </summary>
public class UIPopUpMessage : RecycleObject
{
	/// <summary>UI 깊이 값</summary>
	private static int sMaxDepth = 0;

	private UIPanel mPanel;

	public UILabel Label = null;

	private float HalfSize = 0.0f;

	private Vector3 mToMove = Vector3.zero;

	private UIPopUpMessage mUpperMessage = null;
	/// <summary>
	/// Setting the older neighbour also sets that message's LowerMessage back to this one. A
	/// self-link is ignored.
	/// </summary>
	private UIPopUpMessage UpperMessage
	{
		set
		{
			if(value==this) return;

			mUpperMessage = value;
			if(value!=null) value.LowerMessage = this;
		}
	}

	private UIPopUpMessage mLowerMessage;
	private UIPopUpMessage LowerMessage
	{
		set
		{
			if(value!=this) mLowerMessage = value;
		}
	}

	private static readonly string RESOURCE_PATH = "PopUp/UIPopUpMessage";
	private static readonly Vector3 SCALE_START = new Vector3(0.6f, 0.6f, 1.0f);
	private static readonly Vector3 SCALE_HIDE = new Vector3(0.9f, 0.9f, 1.0f);
	private static readonly float DURATION_SHOW = 0.18f;
	private static readonly float DURATION_HIDE = 0.2f;
	private static readonly Ease EASE_SHOW = Ease.OutBack;
	private static readonly Ease EASE_HIDE = Ease.InBack;

	private static readonly float DURATION_STAY = 0.3f;

	// 메시지 창이 뜰 때마다 UI 깊이를 무한히 증가할 수는 없으므로
	// 증가된 깊이 값을 리셋해줄 필요가 있다
	public static void InitValue()
	{
		sMaxDepth = 0;
		sLastPopMessage = null;
	}

	protected override void Init()
	{
		mUpperMessage = null;
		mLowerMessage = null;

		HalfSize = 0.0f;
		mToMove = Vector3.zero;

		Label.alpha = 1;
		Label.text = string.Empty;
	}

	void Awake()
	{
		mPanel = GetComponent<UIPanel>();
	}

	IEnumerator IPlay()
	{
		transform.localScale = SCALE_START;

		Label.transform.localScale = Vector3.one;
		Label.transform.localPosition = mToMove;

		yield return null; // 한 프레임 대기해야 height 값을 정확히 알 수 있다

		Label.gameObject.SetActive(true);
		Label.gameObject.SetActive(true);


		// Example: a printed height of 40 gives height 60 and HalfSize 35. Stacked messages are
		// spaced by the sum of the two HalfSizes.
		Vector2 labelSize = Label.printedSize;
		int height = (int)(labelSize.y + 20);
		HalfSize = (float)height * 0.5f + 5;

		// 이전에 생성된 메시지 창(들)을 들어올림
		if(mUpperMessage != null) mUpperMessage.MoveMessage(HalfSize + mUpperMessage.HalfSize);

		Label.alpha = 1;

		// Tagging the sequence with RESOURCE_PATH lets Pause and Resume reach every message
		// sequence at once.
		Sequence sequence = DOTween.Sequence().OnComplete(OnComplete).SetId(RESOURCE_PATH);
		sequence.Append(transform.DOScale(Vector3.one, DURATION_SHOW).SetEase(EASE_SHOW));
		// 사라지는 것 표현
		sequence.Append(Label.transform.DOScale(SCALE_HIDE, DURATION_HIDE).SetEase(EASE_HIDE).SetDelay(DURATION_STAY));

		sequence.Join(DOVirtual
			.Float(1.0f, 0.0f, DURATION_HIDE, (a) => { Label.alpha = a; })
			.SetDelay(0.05f));
	}

	/// <summary>
	/// Unlinks from both neighbours first, so a recycled message is never moved by a newer one.
	/// </summary>
	protected override void OnComplete()
	{
		if(mLowerMessage != null)
		{
			mLowerMessage.UpperMessage = null;
			mLowerMessage = null;
		}

		UpperMessage = null;

		DOTween.Kill(GetHashCode(), false);
		DOTween.Kill(Label.GetHashCode(), false);

		// Only the message holding the highest depth resets the counter. The others leave it
		// counting up.
		if(mPanel.depth == sMaxDepth)
		{
			sMaxDepth = 0;
		}

		if(sLastPopMessage == this)
		{
			sLastPopMessage = null;
		}

		base.OnComplete();
	}

	/// <summary>아래에 있는 메시지 창(=먼저 생성된 것)을 들어올림</summary>
	/// <param name="amount">들어올릴 양</param>
	private void MoveMessage(float amount)
	{
		mToMove.y += amount;

		// 현재 레이블의 해시코드를 이용해 DOTween 태그를 설정한다
		// 이유는 이번 메시지 창의 등장 연출이 완료되기 전에 연출이 끝나는 시점이 다른 메시지 창이 생겨
		// 또는 다른 이유로 움직이라는 명령을 받았다면 지금 창은 무시해야 하기 때문
		int hashCode = Label.GetHashCode();
		DOTween.Kill(hashCode, false);
		Label.transform.DOLocalMove(mToMove, 0.5f, false).SetId(hashCode).SetEase(Ease.OutCubic);

		MoveUpperMessage(amount);
	}

	private void MoveUpperMessage(float amount)
	{
		// Inactive or unlinked upper messages stop the chain, so the push never reaches recycled
		// objects.
		if(mUpperMessage != null && mUpperMessage.gameObject.activeInHierarchy)
		{
			int hashCode = this.GetHashCode();
			DOTween.Kill(hashCode, false);
			
			DOVirtual.DelayedCall(0.035f, delegate()
			{
				// Checked again because the upper message may finish and be recycled during the
				// delay.
				if(mUpperMessage != null && mUpperMessage.gameObject.activeInHierarchy)
				{
					mUpperMessage.MoveMessage(amount);
				}
			}).SetId(hashCode); // 윗 메시지의 위치 보정을 0.035초 후에 함
		}
	}

	public override void Play()
	{
		// Depths restart at 31 after a reset, so the first message gets 31, the next 32, and so
		// on.
		if(sMaxDepth == 0) sMaxDepth = 30;
		++sMaxDepth;
		mPanel.depth = sMaxDepth;

		// The label stays hidden until IPlay has waited a frame and measured it.
		Label.gameObject.SetActive(false);
		Label.gameObject.SetActive(false);

		StartCoroutine("IPlay");
	}

	private static UIPopUpMessage sLastPopMessage = null;

	public static UIPopUpMessage Show(string message)
	{
		return Show(message, Vector3.one);
	}

	public static UIPopUpMessage Show(string message, Vector3 pos)
	{
		UIPopController.IsActive = true;

		UIPopUpMessage newMessage = Play(pos, RESOURCE_PATH) as UIPopUpMessage;
		newMessage.Label.text = message;

		if(sLastPopMessage != null) // 생성해야하는 나보다 위에 창이 뜬 상태면
		{
			newMessage.UpperMessage = sLastPopMessage;
		}
		else // 새 창이므로 위에 창은 없음
		{
			newMessage.UpperMessage = null;
		}

		// The next Show links to this one as its upper neighbour.
		sLastPopMessage = newMessage;

		return newMessage;
	}

	public static void Pause()
	{
		DOTween.Pause(RESOURCE_PATH);
	}

	public static void Resume()
	{
		DOTween.Play(RESOURCE_PATH);
	}
}

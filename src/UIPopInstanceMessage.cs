/*
 * Popup that slides its message from the left anchor through two local X stops to the right
 * anchor's X and then closes itself. UpdateData runs on each enable and on show, and it kills any
 * earlier sequence first.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class UIPopInstanceMessage : UIPopNode {

	public float DURATION_1 = 0.5f;
	public float DURATION_2 = 1.5f;
	public float DURATION_3 = 1.5f;

	public Ease EASE_1 = Ease.OutCirc;
	public Ease EASE_2;
	public Ease EASE_3 = Ease.OutCirc;

	public float MOVE_0 = 0f;
	public float MOVE_1 = 25f;

	[SerializeField]
	Transform PositionLeft;
	[SerializeField]
	Transform PositionRight;
	[SerializeField]
	UILabel CCLabelMent;

	// Use this for initialization
	void Start () {
	}

	public string Text 
	{
		set {
			CCLabelMent.text = value;
		}
	}

	public override void UpdateData ()
	{
		// The start is set in world space, while the three moves target local X.
		CCLabelMent.transform.position = PositionLeft.position;

		var first = CCLabelMent.transform.DOLocalMoveX(MOVE_0, DURATION_1).SetEase(EASE_1);
		var second = CCLabelMent.transform.DOLocalMoveX(MOVE_1, DURATION_2).SetEase(EASE_2);
		var third = CCLabelMent.transform.DOLocalMoveX(PositionRight.localPosition.x, DURATION_3).SetEase(EASE_3);

        // Killing by this popup's hash id stops an earlier sequence from closing the popup partway
        // through a restarted slide.
        DOTween.Kill(this.GetHashCode(), false);
		DOTween.Sequence ().OnComplete (new TweenCallback (DirectClose)).SetId(this.GetHashCode())
		          .Append (first)
		.Append (second)
		.Append (third);
	}

	void OnEnable()
	{
		UpdateData ();
	}

	public override void RunAnimation_Show ()
	{
		gameObject.SetActive (true);
		UpdateData ();
	}

}

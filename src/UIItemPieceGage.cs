/*
 * Display item with setters only: Ratio fills the progress bar, Value sets the count label, and
 * Grade picks the sprite named grade plus the number, so 3 selects grade3.
 */
using UnityEngine;
using DG.Tweening;

public class UIItemPieceGage : MonoBehaviour {

	[SerializeField]
	UILabel CCLabelCount;
	[SerializeField]
	UISprite CCSpriteGrade;
	[SerializeField]
	UISprite CCSpriteGage;
	[SerializeField]
	UIProgressBar CCProgressBar;

	// Use this for initialization
	void Start () {
	}

	public float Ratio {
		set { CCProgressBar.value = value; }
	}

	public string Value {
		set { CCLabelCount.text = value; }
	}

	public int Grade {
		set { CCSpriteGrade.spriteName = string.Format ("grade{0}", value); }
	}

	public void RunAnimation()
	{
	}
}

/*
 * Setting Width resizes the sprite and labels it at 0.045 cm per unit, so 200 shows 9.00cm.
 */
using UnityEngine;

public class UIItemSlicedRiceCake : MonoBehaviour {


	[SerializeField]
	UILabel CCDebugLabel;
	[SerializeField]
	UISprite CCSprite;

	public int Width {
		set { 
			CCSprite.width = value; 
			CCDebugLabel.text = string.Format ("{0:f2}cm", value * 0.045f);
		}
	}

	public int Time {
		set { 
		}
	}

	// Use this for initialization
	void Start () {
	
	}
}

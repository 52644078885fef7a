/*
 * A tab button that exposes its serialized tag and sprite and lets callers set its label color. A
 * click, received through the NGUI listener set in Awake, plays a button sound and passes the tab
 * to OnClick when a handler is set.
 */
using UnityEngine;

public class UIButtonTab : MonoBehaviour
{
	[SerializeField]
	private UISprite CCSprite;
	[SerializeField]
	private UILabel CCLabel;
	[SerializeField]
	private int Tag;
	
	public System.Action<UIButtonTab> OnClick;

	public int GetTag
	{
		get
		{
			return Tag;
		}
	}

	public UISprite Sprite
	{
		get
		{
			return CCSprite;
		}
	}

	public Color LabelColor
	{
		set
		{
			CCLabel.color = value;
		}
	}

	public bool IsSelected { get; set; }

	void Awake()
	{
		UIEventListener listener = UIEventListener.Get(gameObject);
		// Plain assignment replaces any onClick handler already on this GameObject's listener.
		listener.onClick = OnButton_Click;
	}

	void OnButton_Click(GameObject go)
	{
        SoundManager.Play("eff_button_02", 1f);
        if (null != OnClick)
		{
			OnClick(this);
		}
	}
}

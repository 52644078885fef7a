// Replaces NGUI: grid layout, scroll view, buttons, event delegates, the click listener and the
// tweener base. Written from the game's calls; NGUI itself is not to be had here.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the active children out in sibling order, maxPerLine to a row, rows going up from the
/// origin, so every position is non-negative.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in GetComponentsInChildren<Transform>(true))
		{
			if (child.parent == transform && child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		return list;
	}

	public void AddChild(Transform trans)
	{
		trans.parent = transform;
		Reposition();
	}

	public bool RemoveChild(Transform t)
	{
		return t.parent == transform;
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int col = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(col * cellWidth, row * cellHeight, list[i].localPosition.z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

public class UIButton : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	bool mIsOver;

	public virtual void SetState(State state, bool immediate)
	{
	}

	protected void OnHover(bool isOver)
	{
		mIsOver = isOver;
		SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected void OnPress(bool isPressed)
	{
		SetState(isPressed ? State.Pressed : (mIsOver ? State.Hover : State.Normal), false);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null && del.mCallback != null)
			{
				del.mCallback();
			}
		}
	}
}

/// <summary>Turns the OnClick message into its onClick delegate.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

/// <summary>Runs for its duration once played forward, then calls what SetOnFinished gave it.</summary>
public class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mElapsed;
	bool mIsPlaying;
	EventDelegate.Callback mOnFinished;

	public void ResetToBeginning()
	{
		mElapsed = 0f;
	}

	public void PlayForward()
	{
		mIsPlaying = true;
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		mOnFinished = del;
	}

	void Update()
	{
		if (!mIsPlaying)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		if (mElapsed >= duration)
		{
			mIsPlaying = false;
			if (mOnFinished != null)
			{
				mOnFinished();
			}
		}
	}
}

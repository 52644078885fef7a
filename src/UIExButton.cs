using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button usually modifies the color of the widget it's on when something happens.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Ex Button")]
public class UIExButton : UIButton
{
	/// <summary>
	/// Called when the button returns to the normal state.
	/// </summary>
	public List<EventDelegate> onNormal = new List<EventDelegate>();

	/// <summary>
	/// List of delegates to call when the mouse hovers over the button.
	/// </summary>

	public List<EventDelegate> onHover = new List<EventDelegate>();

	/// <summary>
	/// List of delegates to call when the button gets pressed.
	/// </summary>

	public List<EventDelegate> onPressed = new List<EventDelegate>();

	/// <summary>
	/// List of delegates to call when the button gets disabled.
	/// </summary>

	public List<EventDelegate> onDisabled = new List<EventDelegate>();

	/// <summary>
	/// Update the button's visuals.
	/// </summary>

	public override void SetState(State state, bool immediate)
	{
		// Base visuals are applied before the matching delegate list runs, so handlers see the new
		// state. States outside the four listed run no list.
		base.SetState(state, immediate);
		switch(state)
		{
		case State.Normal: EventDelegate.Execute(onNormal); break;
		case State.Hover: EventDelegate.Execute(onHover); break;
		case State.Pressed: EventDelegate.Execute(onPressed); break;
		case State.Disabled: EventDelegate.Execute(onDisabled); break;
		}
	}
}

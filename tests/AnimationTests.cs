/*
 * Each test builds one animation component inactive through Components.Animation, passing field
 * names and values in pairs. It then lets time pass with Wait and checks position, scale, alpha,
 * colour, active flag and callbacks against the Duration and Delay that it set.
 */
using UnityEngine;
using Xunit;

/// <summary>The animation components, built by the library example's builder.</summary>
public class AnimationTests : SceneTest
{
	Components Library
	{
		get { return new Components(Scene); }
	}

	[Fact]
	public void AnimationNodeRunsOnceDisablesAtTheEndAndCallsBackOnce()
	{
		AnimationMoveTo move = Library.Animation<AnimationMoveTo, UIWidget>("EndPosition", new Vector3(100f, 0f, 0f), "Duration", 0.2f, "IsDisableAtEnd", true);
		GameObject go = move.gameObject;
		int calls = 0;
		move.OnActionComplete = () => calls++;

		move.Run();
		Assert.True(go.activeSelf);
		// Halfway through the 0.2 s run, x lies strictly between its ends. At 0.25 s one callback
		// has come, the object is off and its position is back at zero.
		Wait(0.1f);
		Assert.InRange(go.transform.localPosition.x, 1f, 99f);
		Wait(0.15f);
		Assert.Equal(1, calls);
		Assert.False(go.activeSelf);
		Assert.Equal(Vector3.zero, go.transform.localPosition);

		// RunForever must neither call back nor disable the object, though 0.3 s outlasts one
		// pass.
		move.RunForever();
		Wait(0.3f);
		Assert.Equal(1, calls);
		Assert.True(go.activeSelf);
		move.Stop();
	}

	[Fact]
	public void FadeInFromSideSlidesToTheMiddleWhileItFadesInThenCallsBack()
	{
		AnimationFadeInFromSide fade = Library.Animation<AnimationFadeInFromSide, UIWidget>("StartPosition", new Vector3(-200f, 10f, 0f), "Duration", 0.3f, "AutoRun", true, "IsDisableAtEnd", true);
		GameObject go = fade.gameObject;
		UIWidget widget = go.GetComponent<UIWidget>();
		bool done = false;
		fade.OnActionComplete = () => done = true;
		// AutoRun starts the animation on activation, with alpha 0 and x −200 in place at once; by
		// 0.35 s x is 0 and y keeps the start's 10.
		go.SetActive(true);
		Assert.Equal(0f, widget.alpha);
		Assert.Equal(-200f, go.transform.localPosition.x);
		Wait(0.25f);
		Assert.False(done);
		Wait(0.1f);
		Assert.Equal(1f, widget.alpha);
		Assert.Equal(0f, go.transform.localPosition.x, 3);
		Assert.Equal(10f, go.transform.localPosition.y);
		Assert.True(done);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void FadeOutFadesAfterItsDelayAndHidesUnlessLive()
	{
		AnimationFadeOut fade = Library.Animation<AnimationFadeOut, UIWidget>("Delay", 0.2f, "Duration", 0.2f, "AutoRun", true);
		GameObject go = fade.gameObject;
		UIWidget widget = go.GetComponent<UIWidget>();
		bool done = false;
		fade.OnActionComplete = () => done = true;
		widget.alpha = 0.3f;
		go.SetActive(true);
		Wait(0.1f);
		Assert.Equal(0.3f, widget.alpha);
		Wait(0.15f);
		// This is 0.05 s into the 0.2 s fade. The expected alpha lies above the 0.3 set before, so
		// the fade does not start from that 0.3.
		Assert.InRange(widget.alpha, 0.5f, 1f);
		Wait(0.2f);
		Assert.Equal(0f, widget.alpha);
		Assert.False(go.activeSelf);
		Assert.True(done);

		// With IsLive set by name, a run leaves the object active; after that, RunForever is
		// caught with alpha strictly between 0 and 1.
		GameScene.Set(fade, "IsLive", true);
		fade.Delay = 0f;
		fade.Run();
		Wait(0.25f);
		Assert.True(go.activeSelf);
		fade.RunForever();
		Wait(0.3f);
		Assert.InRange(widget.alpha, 0.01f, 0.99f);
	}

	[Fact]
	public void LoopsSwingBackAndForthUntilStopped()
	{
		GameObject leftRight = Library.Animation<AnimationLeftRightLoop, UIWidget>("Interval", 20f, "Duration", 0.5f, "Ease", DG.Tweening.Ease.Linear).gameObject;
		AnimationUpDownLoop ud = Library.Animation<AnimationUpDownLoop, UIWidget>("Interval", 10f, "Duration", 0.5f);
		GameObject upDown = ud.gameObject;
		upDown.transform.localPosition = new Vector3(5f, 50f, 0f);
		GameObject scale = Library.Animation<AnimationScaleLoop, UIWidget>("IntervalScale", new Vector2(2f, 2f), "Duration", 0.5f, "AutoRun", true).gameObject;

		leftRight.SetActive(true);
		upDown.SetActive(true);
		scale.SetActive(true);
		// Worked: Interval 20 with linear ease puts x at −10 on activation, at 20 after 0.5 s and
		// at −10 again after 1 s; the scale loop goes 1, 2, 1 on the same beats.
		Assert.Equal(-10f, leftRight.transform.localPosition.x);
		Assert.Equal(1f, scale.transform.localScale.x);
		Assert.NotEqual(50f, upDown.transform.localPosition.y);
		Wait(0.5f);
		Assert.Equal(20f, leftRight.transform.localPosition.x, 2);
		Assert.Equal(2f, scale.transform.localScale.x, 2);
		Wait(0.5f);
		Assert.Equal(-10f, leftRight.transform.localPosition.x, 2);
		Assert.Equal(1f, scale.transform.localScale.x, 2);

		// Stop puts the up-down loop back at the pose set before activation.
		ud.Stop();
		Wait(0.2f);
		Assert.Equal(new Vector3(5f, 50f, 0f), upDown.transform.localPosition);
	}

	[Fact]
	public void ScaleToWaitsItsDelayAtZeroThenScalesUp()
	{
		AnimationScaleTo scale = Library.Animation<AnimationScaleTo, UIWidget>("Delay", 0.2f, "Duration", 0.3f, "AutoRun", true);
		GameObject go = scale.gameObject;
		go.SetActive(true);
		Assert.Equal(Vector3.zero, go.transform.localScale);
		Wait(0.25f);
		// This is 0.05 s into the 0.3 s growth; a linear growth to 1 would give about 0.17, below
		// the expected range.
		Assert.InRange(go.transform.localScale.x, 0.3f, 1.2f);
		Wait(0.3f);
		Assert.Equal(1f, go.transform.localScale.x, 3);

		// Run followed at once by Stop leaves the scale at zero.
		scale.Run();
		scale.Stop();
		Wait(0.6f);
		Assert.Equal(Vector3.zero, go.transform.localScale);
	}

	[Fact]
	public void ScaleUpRotateGrowsToItsOwnScaleThenSpinsAndShrinksAway()
	{
		AnimationScaleUpRotate spin = Library.Animation<AnimationScaleUpRotate, UIWidget>("Duration", 0.2f, "AutoRun", true);
		GameObject go = spin.gameObject;
		go.transform.localScale = new Vector3(2f, 2f, 1f);
		go.SetActive(true);
		// Activation starts the scale at 0.3, and the growth ends at the 2 set before activation.
		Assert.Equal(0.3f, go.transform.localScale.x);
		Wait(0.25f);
		Assert.Equal(2f, go.transform.localScale.x, 3);
		Quaternion turned = go.transform.localRotation;
		Wait(0.1f);
		Assert.NotEqual(turned.z, go.transform.localRotation.z);

		// Reversed, the object shrinks to zero and ends inactive within 0.3 s.
		spin.RunReverse();
		Wait(0.3f);
		Assert.False(go.activeSelf);
		Assert.Equal(0f, go.transform.localScale.x, 3);
	}

	[Fact]
	public void ToColorTurnsTheWidgetToItsColourThenHides()
	{
		AnimationToColor color = Library.Animation<AnimationToColor, UIWidget>("Duration", 0.2f);
		GameObject go = color.gameObject;
		UIWidget widget = go.GetComponent<UIWidget>();
		// No AutoRun is passed, yet activation alone starts the change from From to To.
		color.From = Color.red;
		color.To = Color.blue;
		go.SetActive(true);
		Assert.Equal(Color.red, widget.color);
		Wait(0.1f);
		Assert.InRange(widget.color.b, 0.3f, 0.7f);
		Wait(0.15f);
		Assert.Equal(Color.blue, widget.color);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void UnitSpeechCyclesItsDots()
	{
		GameObject go = Library.Animation<AnimationUnitSpeech, UILabel>().gameObject;
		UILabel label = go.GetComponent<UILabel>();
		label.text = "hello";
		go.SetActive(true);
		// Activation clears the text; after 8.1 s it is one to four dots, and 8.1 s later a
		// different string.
		Assert.Equal(string.Empty, label.text);
		Wait(8.1f);
		string first = label.text;
		Assert.Matches("^[.]{1,4}$", first);
		Wait(8.1f);
		Assert.NotEqual(first, label.text);
	}
}

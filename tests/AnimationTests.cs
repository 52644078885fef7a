using UnityEngine;
using Xunit;

/// <summary>The animation components, on objects made as the host makes them.</summary>
public class AnimationTests : SceneTest
{
	GameObject Make(string name, bool active = false)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = Scene.UIRoot.transform;
		return go;
	}

	[Fact]
	public void AnimationNodeRunsOnceDisablesAtTheEndAndCallsBackOnce()
	{
		GameObject go = Make("MoveTo");
		AnimationMoveTo move = go.AddComponent<AnimationMoveTo>();
		GameScene.Set(move, "EndPosition", new Vector3(100f, 0f, 0f));
		GameScene.Set(move, "Duration", 0.2f);
		GameScene.Set(move, "IsDisableAtEnd", true);
		int calls = 0;
		move.OnActionComplete = () => calls++;

		move.Run();
		Assert.True(go.activeSelf);
		Wait(0.1f);
		Assert.InRange(go.transform.localPosition.x, 1f, 99f);
		Wait(0.15f);
		Assert.Equal(1, calls);
		Assert.False(go.activeSelf);
		Assert.Equal(Vector3.zero, go.transform.localPosition);

		move.RunForever();
		Wait(0.3f);
		Assert.Equal(1, calls);
		Assert.True(go.activeSelf);
		move.Stop();
	}

	[Fact]
	public void FadeInFromSideSlidesToTheMiddleWhileItFadesIn()
	{
		GameObject go = Make("FadeIn");
		UIWidget widget = go.AddComponent<UIWidget>();
		AnimationFadeInFromSide fade = go.AddComponent<AnimationFadeInFromSide>();
		GameScene.Set(fade, "StartPosition", new Vector3(-200f, 10f, 0f));
		GameScene.Set(fade, "Duration", 0.3f);
		GameScene.Set(fade, "AutoRun", true);
		go.SetActive(true);
		Assert.Equal(0f, widget.alpha);
		Assert.Equal(-200f, go.transform.localPosition.x);
		Wait(0.35f);
		Assert.Equal(1f, widget.alpha);
		Assert.Equal(0f, go.transform.localPosition.x, 3);
		Assert.Equal(10f, go.transform.localPosition.y);
	}

	[Fact]
	public void FadeOutFadesAfterItsDelayAndHidesUnlessLive()
	{
		GameObject go = Make("FadeOut");
		UIWidget widget = go.AddComponent<UIWidget>();
		AnimationFadeOut fade = go.AddComponent<AnimationFadeOut>();
		fade.Delay = 0.2f;
		fade.Duration = 0.2f;
		GameScene.Set(fade, "AutoRun", true);
		bool done = false;
		fade.OnActionComplete = () => done = true;
		widget.alpha = 0.3f;
		go.SetActive(true);
		Wait(0.1f);
		Assert.Equal(0.3f, widget.alpha);
		Wait(0.15f);
		Assert.InRange(widget.alpha, 0.5f, 1f);
		Wait(0.2f);
		Assert.Equal(0f, widget.alpha);
		Assert.False(go.activeSelf);
		Assert.True(done);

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
		GameObject leftRight = Make("LeftRight");
		AnimationLeftRightLoop lr = leftRight.AddComponent<AnimationLeftRightLoop>();
		GameScene.Set(lr, "Interval", 20f);
		GameScene.Set(lr, "Duration", 0.5f);
		GameScene.Set(lr, "Ease", DG.Tweening.Ease.Linear);

		GameObject upDown = Make("UpDown");
		upDown.transform.localPosition = new Vector3(5f, 50f, 0f);
		AnimationUpDownLoop ud = upDown.AddComponent<AnimationUpDownLoop>();
		GameScene.Set(ud, "Interval", 10f);
		GameScene.Set(ud, "Duration", 0.5f);

		GameObject scale = Make("Scale");
		AnimationScaleLoop sl = scale.AddComponent<AnimationScaleLoop>();
		GameScene.Set(sl, "IntervalScale", new Vector2(2f, 2f));
		GameScene.Set(sl, "Duration", 0.5f);
		GameScene.Set(sl, "AutoRun", true);

		leftRight.SetActive(true);
		upDown.SetActive(true);
		scale.SetActive(true);
		Assert.Equal(-10f, leftRight.transform.localPosition.x);
		Assert.Equal(1f, scale.transform.localScale.x);
		Assert.NotEqual(50f, upDown.transform.localPosition.y);
		Wait(0.5f);
		Assert.Equal(20f, leftRight.transform.localPosition.x, 2);
		Assert.Equal(2f, scale.transform.localScale.x, 2);
		Wait(0.5f);
		Assert.Equal(-10f, leftRight.transform.localPosition.x, 2);
		Assert.Equal(1f, scale.transform.localScale.x, 2);

		ud.Stop();
		Wait(0.2f);
		Assert.Equal(new Vector3(5f, 50f, 0f), upDown.transform.localPosition);
	}

	[Fact]
	public void ScaleToWaitsItsDelayAtZeroThenScalesUp()
	{
		GameObject go = Make("ScaleTo");
		AnimationScaleTo scale = go.AddComponent<AnimationScaleTo>();
		GameScene.Set(scale, "Delay", 0.2f);
		GameScene.Set(scale, "Duration", 0.3f);
		GameScene.Set(scale, "AutoRun", true);
		go.SetActive(true);
		Assert.Equal(Vector3.zero, go.transform.localScale);
		Wait(0.25f);
		Assert.InRange(go.transform.localScale.x, 0.3f, 1.2f);
		Wait(0.3f);
		Assert.Equal(1f, go.transform.localScale.x, 3);

		scale.Run();
		scale.Stop();
		Wait(0.6f);
		Assert.Equal(Vector3.zero, go.transform.localScale);
	}

	[Fact]
	public void ScaleUpRotateGrowsToItsOwnScaleThenSpinsAndShrinksAway()
	{
		GameObject go = Make("ScaleUpRotate");
		go.transform.localScale = new Vector3(2f, 2f, 1f);
		AnimationScaleUpRotate spin = go.AddComponent<AnimationScaleUpRotate>();
		GameScene.Set(spin, "Duration", 0.2f);
		GameScene.Set(spin, "AutoRun", true);
		go.SetActive(true);
		Assert.Equal(0.3f, go.transform.localScale.x);
		Wait(0.25f);
		Assert.Equal(2f, go.transform.localScale.x, 3);
		Quaternion turned = go.transform.localRotation;
		Wait(0.1f);
		Assert.NotEqual(turned.z, go.transform.localRotation.z);

		spin.RunReverse();
		Wait(0.3f);
		Assert.False(go.activeSelf);
		Assert.Equal(0f, go.transform.localScale.x, 3);
	}

	[Fact]
	public void ToColorTurnsTheWidgetToItsColourThenHides()
	{
		GameObject go = Make("ToColor");
		UIWidget widget = go.AddComponent<UIWidget>();
		AnimationToColor color = go.AddComponent<AnimationToColor>();
		color.From = Color.red;
		color.To = Color.blue;
		GameScene.Set(color, "Duration", 0.2f);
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
		GameObject go = Make("Speech");
		UILabel label = go.AddComponent<UILabel>();
		label.text = "hello";
		go.AddComponent<AnimationUnitSpeech>();
		go.SetActive(true);
		Assert.Equal(string.Empty, label.text);
		Wait(8.1f);
		string first = label.text;
		Assert.Matches("^[.]{1,4}$", first);
		Wait(8.1f);
		Assert.NotEqual(first, label.text);
	}
}

/*
 * Each test builds one UI component with the Components builder, drives it through its public
 * calls or SendMessage, lets time pass with Wait, and checks what shows: positions, alphas, texts,
 * sprite names, active flags and callback counts. Pooled pieces such as toasts, tweened and Spine
 * effects, and grid items are also checked for reuse once they have finished and been hidden.
 * Timings are bracketed by one check before an animation's end and one after it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The reusable UI components, built by the library example's builders: fields set while inactive,
/// then activated under the scene's UI root.
/// </summary>
public class ComponentTests : SceneTest
{
	Components Library
	{
		get { return new Components(Scene); }
	}

	[Fact]
	public void ToastsStackPushOlderOnesUpFadeAndGoBackToThePool()
	{
		UIPopUpMessage first = UIPopUpMessage.Show("first");
		Wait(0.1f);
		UIPopUpMessage second = UIPopUpMessage.Show("second");
		// Shown 0.1 s apart, the two toasts are separate objects and the newer panel sits one
		// depth higher. By 0.5 s the older label is pushed up to between 20 and 51, while the
		// newer stays at 0.
		Assert.NotSame(first, second);
		Assert.Equal(first.GetComponent<UIPanel>().depth + 1, second.GetComponent<UIPanel>().depth);
		Wait(0.4f);
		Assert.InRange(first.Label.transform.localPosition.y, 20f, 51f);
		Assert.Equal(0f, second.Label.transform.localPosition.y);
		Assert.Equal("second", second.Label.text);

		Wait(1f);
		// After another second both toasts are hidden, and the next Show reuses one of them at
		// depth 31.
		Assert.False(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		Assert.Equal(0f, second.Label.alpha);
		UIPopUpMessage third = UIPopUpMessage.Show("third");
		Assert.True(third == first || third == second);
		Assert.Equal(31, third.GetComponent<UIPanel>().depth);
	}

	[Fact]
	public void InstanceMessageSlidesItsTextAcrossAndCloses()
	{
		UIPopInstanceMessage message = Library.InstanceMessage();
		GameObject go = message.gameObject;
		UILabel label = Util.FindComponent<UILabel>(go, "Label");
		bool closed = false;
		message.OnEventDisappear = () => closed = true;

		message.Text = "Stage 2";
		message.RunAnimation_Show();
		// The text enters at x −400, reaches the middle by 0.5 s and drifts to about 24.5 by 1.9
		// s. By 3.6 s it is at 400, the popup is hidden and OnEventDisappear has been called.
		Assert.Equal(-400f, label.transform.localPosition.x);
		Wait(0.5f);
		Assert.InRange(label.transform.localPosition.x, -1f, 1f);
		Wait(1.4f);
		Assert.InRange(label.transform.localPosition.x, 24f, 25f);
		Wait(1.7f);
		Assert.Equal(400f, label.transform.localPosition.x, 3);
		Assert.False(go.activeSelf);
		Assert.True(closed);
		Assert.Equal("Stage 2", label.text);
	}

	[Fact]
	public void StarterAndStaterRunTheirActionsAndClose()
	{
		UIPopStarter starter = Library.Popup<UIPopStarter>();
		GameObject starterObject = starter.gameObject;
		starterObject.SetActive(true);
		int started = 0, changed = 0;
		starter.OnActionChangeStageForTest = () => changed++;
		// The test-stage action leaves the starter open; Start calls its delegate once and closes
		// the starter at once.
		starter.OnButtonPress_ChangeStageForTest();
		Assert.Equal(1, changed);
		Assert.True(starterObject.activeSelf);
		starter.OnActionStart = () => started++;
		starter.OnButtonPress_Start();
		Assert.Equal(1, started);
		Assert.False(starterObject.activeSelf);

		UIPopStater stater = Library.Popup<UIPopStater>();
		GameObject staterObject = stater.gameObject;
		staterObject.SetActive(true);
		// Ok with no OnActionOk set leaves the stater open. Once the delegate is set, Ok calls it
		// once and hides the stater within 0.5 s.
		stater.OnButtonPressOk();
		Wait(0.5f);
		Assert.True(staterObject.activeSelf);
		int ok = 0;
		stater.OnActionOk = () => ok++;
		stater.OnButtonPressOk();
		Assert.Equal(1, ok);
		Wait(0.5f);
		Assert.False(staterObject.activeSelf);
	}

	[Fact]
	public void PooledEffectsCallBackOnCompletionAndAreReused()
	{
		object received = null;
		TweenHelper tween = TweenHelper.Play(new Vector3(5f, 6f, 0f), "FX_Number", Scene.UIRoot.transform);
		// SetOnComplete hands back its data, "done", only between 0.5 and 1 s.
		tween.SetOnComplete(data => received = data, "done");
		UILabel label = tween.GetComponentFromTween<UILabel>();
		Assert.NotNull(label);
		Assert.Equal(new Vector3(5f, 6f, 0f), tween.transform.localPosition);
		Wait(0.5f);
		Assert.Null(received);
		Assert.True(label.gameObject.activeInHierarchy);
		Wait(0.5f);
		Assert.Equal("done", received);
		Assert.False(tween.gameObject.activeSelf);
		// The finished effect is reused by the next Play; a further Play while that one is in use
		// gets a new object.
		Assert.Same(tween, TweenHelper.Play(Vector3.zero, "FX_Number", Scene.UIRoot.transform));
		Assert.NotSame(tween, TweenHelper.Play(Vector3.zero, "FX_Number", Scene.UIRoot.transform));

		// With an unknown name, the wait logs nothing, yet the effect still calls back with its
		// data within 0.05 s and hides.
		TweenHelper none = TweenHelper.Play(Vector3.zero, "Nothing", Scene.UIRoot.transform);
		none.SetOnComplete(data => received = data, "none");
		Assert.Equal(string.Empty, Log(() => Wait(0.05f)));
		Assert.Equal("none", received);
		Assert.False(none.gameObject.activeSelf);

		// The 0.3 s "hit" animation calls back between 0.25 and 0.4 s, and the effect is then
		// reused; an unregistered effect hides itself within 0.05 s.
		Library.RegisterEffect("Hit", new Spine.Animation("hit", 0.3f));
		bool done = false;
		EffectSpineHelper effect = EffectSpineHelper.Play(Vector3.zero, "Hit", "hit");
		effect.SetOnComplete(data => done = true);
		Wait(0.25f);
		Assert.Equal("hit", effect.SpineHelper.NowAnimation);
		Assert.False(done);
		Wait(0.15f);
		Assert.True(done);
		Assert.Same(effect, EffectSpineHelper.Play(Vector3.zero, "Hit", "hit"));

		EffectSpineHelper missing = EffectSpineHelper.Play(Vector3.zero, "Nothing", "hit");
		Wait(0.05f);
		Assert.False(missing.gameObject.activeSelf);
	}

	[Fact]
	public void TabGroupKeepsOneTabSelectedAndReportsItsTag()
	{
		UIButtonTabGroup group = Library.TabGroup(10, 20, 30);
		GameObject groupObject = group.gameObject;
		UIButtonTab[] tabs = group.GetComponentsInChildren<UIButtonTab>();
		List<int> reported = new List<int>();
		group.OnSelectButton = tag => reported.Add(tag);
		// The selected tab shows tab01nor; the tab that loses the selection shows tab01sel.
		Assert.True(tabs[0].IsSelected);
		Assert.Equal("ui_common_btn_tab01nor", tabs[0].Sprite.spriteName);

		// The click plays eff_button_02, and clicking the already selected tab again reports
		// nothing. The new tab jumps to y 7.6, while the old one settles at 3.7 within 0.2 s.
		string log = Log(() => tabs[1].gameObject.SendMessage("OnClick"));
		Assert.Contains("sound: eff_button_02", log);
		tabs[1].gameObject.SendMessage("OnClick");
		Assert.Equal(new List<int> { 20 }, reported);
		Assert.False(tabs[0].IsSelected);
		Assert.Equal("ui_common_btn_tab01sel", tabs[0].Sprite.spriteName);
		Assert.Equal(7.6f, tabs[1].transform.localPosition.y);
		Wait(0.2f);
		Assert.Equal(3.7f, tabs[0].transform.localPosition.y, 3);
		Assert.Equal(1, tabs.Count(t => t.IsSelected));

		// Re-enabling the group reports the first tag, 10.
		groupObject.SetActive(false);
		groupObject.SetActive(true);
		Assert.Equal(new List<int> { 20, 10 }, reported);
	}

	[Fact]
	public void ExButtonRunsTheDelegatesOfTheStateItEnters()
	{
		UIExButton button = Library.ExButton();
		GameObject go = button.gameObject;
		List<string> calls = new List<string>();
		button.onNormal.Add(new EventDelegate(() => calls.Add("normal")));
		button.onHover.Add(new EventDelegate(() => calls.Add("hover")));
		button.onPressed.Add(new EventDelegate(() => calls.Add("pressed")));
		button.onDisabled.Add(new EventDelegate(() => calls.Add("disabled")));

		// Each state entered runs its list once; releasing while still hovered goes back to hover,
		// not to normal.
		go.SendMessage("OnHover", true);
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnHover", false);
		button.SetState(UIButton.State.Disabled, true);
		Assert.Equal(new List<string> { "hover", "pressed", "hover", "normal", "disabled" }, calls);
	}

	[Fact]
	public void GridItemListBuildsCachesAndReusesItemsFromTheTemplate()
	{
		UIGridItemList list = Library.GridList();
		UIGrid grid = list.Grid;
		list.Capacity = 5;
		Assert.Equal(5, list.List.Count);
		// Worked: the positions fit two columns 50 apart and rows 40 apart. Item 3 is column 1,
		// row 1, giving (50, 40); item 4 is column 0, row 2, giving (0, 80).
		Assert.Equal(new Vector3(0f, 80f, 0f), list.List[4].transform.localPosition);
		Assert.Equal(new Vector3(50f, 40f, 0f), list.List[3].transform.localPosition);
		// Parse gives each item its index; GetItem past the end gives null.
		list.Parse<UIItemTitleValue>((i, item) => item.Value = "#" + i);
		Assert.Equal("#4", Util.FindComponent<UILabel>(list.GetItem<UIItemTitleValue>(4).gameObject, "Value").text);
		Assert.Null(list.GetItem<UIItemTitleValue>(5));

		List<GameObject> made = list.List.ToList();
		// Shrinking to 2 hides three items. Growing back to 5 reuses the same five objects, which
		// are compared as sets by ordering both on hash code.
		list.Capacity = 2;
		Assert.Equal(2, grid.GetChildList().Count);
		Assert.Equal(3, made.Count(item => !item.activeSelf));
		list.Capacity = 5;
		Assert.Equal(made.OrderBy(x => x.GetHashCode()), list.List.OrderBy(x => x.GetHashCode()));
		Assert.Equal(5, list.GetComponentsInChildren<UIItemTitleValue>(true).Length);
	}

	[Fact]
	public void TitleValueRowHidesOnEmptyOrZeroAndFindsChildrenByName()
	{
		UIItemTitleValue row = Library.Row();
		GameObject go = row.gameObject;
		UILabel title = Util.FindComponent<UILabel>(go, "Title");
		UILabel value = Util.FindComponent<UILabel>(go, "Value");
		UILabel plus = Util.FindComponent<UILabel>(go, "Plus");
		UISprite sprite = Util.FindComponent<UISprite>(go, "Sprite");
		UISprite sprite2 = Util.FindComponent<UISprite>(go, "Sprite2");

		// Empty text, int 0 and float 0 each hide the row; false as the third argument keeps the
		// row shown at 0.
		row.Set("Gold", "");
		Assert.False(go.activeSelf);
		row.Set("Gold", "12");
		Assert.True(go.activeSelf);
		Assert.Equal("Gold", title.text);
		Assert.Equal("12", value.text);
		row.Set("Gold", 0);
		Assert.False(go.activeSelf);
		row.Set("Gold", 0, false);
		Assert.True(go.activeSelf);
		row.Set("Rate", 0f);
		Assert.False(go.activeSelf);
		row.Set("Rate", 0.5f);
		Assert.Equal("0.5", value.text);

		row.SetPlus(3);
		Assert.Equal("3", plus.text);
		// SpriteName2 shows Sprite2 and hides Sprite. Get needs both the name and the type to
		// match, or it gives null.
		row.SpriteName2 = "star";
		Assert.Equal("star", sprite2.spriteName);
		Assert.True(sprite2.gameObject.activeSelf);
		Assert.False(sprite.gameObject.activeSelf);
		Assert.Same(sprite2, row.Get<UISprite>("Sprite2"));
		Assert.Null(row.Get<UILabel>("Sprite2"));
		Assert.Null(row.Get<UISprite>("Nothing"));
	}

	[Fact]
	public void ComboCountsGradesUnderTheThresholdWithTheComboTablesMultiplier()
	{
		UICombo combo = Library.Combo();
		UISprite bg = Util.FindComponent<UISprite>(combo.gameObject, "Bg");
		UILabel count = Util.FindComponent<UILabel>(combo.gameObject, "Count");
		UILabel multi = Util.FindComponent<UILabel>(combo.gameObject, "Multi");
		Wait(0.02f);
		combo.Init();

		// Sets of 3, 8 and 8 return 1.5, 1.5 and 2 and leave Value at 3. A 9 breaks the run,
		// returning 1 with Value at 0.
		Assert.Equal(1.5f, combo.Set(3, 1.234f));
		Assert.Equal("[b]1", count.text);
		Assert.Equal("[b]x1.5", multi.text);
		Assert.Equal(1.5f, combo.Set(8, 0f));
		Assert.Equal(2f, combo.Set(8, 0f));
		Assert.Equal(3, combo.Value);
		Assert.Equal(1f, combo.Set(9, 0f));
		Assert.Equal(0, combo.Value);
		// MultiScore gives 3 for 20 and 0 for 0.
		Assert.Equal(3f, combo.MultiScore(20));
		Assert.Equal(0f, combo.MultiScore(0));

		// The multiplier label hides by 0.4 s, and the background hides between 0.4 and 1.6 s.
		Wait(0.4f);
		Assert.False(multi.gameObject.activeSelf);
		Assert.True(bg.gameObject.activeSelf);
		Wait(1.2f);
		Assert.False(bg.gameObject.activeSelf);
	}

	[Fact]
	public void HpGaugeClampsTweensTheGaugeAndItsColourAndFloatsTheNumber()
	{
		UIHpGage gage = Library.HpGage();
		GameObject go = gage.gameObject;
		UISprite bar = Util.FindComponent<UISprite>(go, "Gage");
		UILabel label = Util.FindComponent<UILabel>(go, "Label");
		// Full HP of 100 fills the 400-high bar in green.
		Wait(1f);
		Assert.Equal(100, gage.CurHp);
		Assert.Equal(400, bar.height);
		Assert.Equal(1f, bar.color.g);

		// Worked: −30 leaves 70 HP and floats a red "−30". After 1 s the bar is 400 × 70 / 100 =
		// 280 high, red is 0.3 and the label reads 70.
		gage.TakeHp(-30);
		Assert.Equal(70, gage.CurHp);
		UILabel number = go.GetComponentsInChildren<UILabel>().Single(l => l.name == "FX_Number(Clone)");
		Assert.Equal("-30", number.text);
		Assert.Equal(Color.red, number.color);
		Wait(1f);
		Assert.Equal(280, bar.height);
		Assert.Equal("70", label.text);
		Assert.Equal(0.3f, bar.color.r, 3);

		// HP clamps to 0 and to 100; healing at full HP floats no new number.
		gage.TakeHp(-500);
		Assert.Equal(0, gage.CurHp);
		gage.TakeHp(500);
		Assert.Equal(100, gage.CurHp);
		Wait(1f);
		int numbers = go.GetComponentsInChildren<UILabel>().Count(l => l.name == "FX_Number(Clone)");
		gage.TakeHp(10);
		Assert.Equal(numbers, go.GetComponentsInChildren<UILabel>().Count(l => l.name == "FX_Number(Clone)"));
	}

	[Fact]
	public void RiceCakeGrowsWhileRunningTakesDamageWhenIdleAndCutReturnsTheGrowth()
	{
		UIMainRiceCake cake = Library.RiceCake();
		UISprite sprite = Util.FindComponent<UISprite>(cake.gameObject, "Sprite");
		int damage = 0;
		cake.OnActionTakeDamage = () => damage++;
		cake.Init();
		Assert.Equal(631, sprite.width);

		// Running widens the sprite from 631 by about 240 a second, and the damage delegate runs
		// three times between 2.9 and 3.5 s.
		cake.Run();
		Wait(1f);
		Assert.InRange(sprite.width, 631 + 230, 631 + 250);
		Wait(1.9f);
		Assert.Equal(0, damage);
		Wait(0.6f);
		Assert.Equal(3, damage);

		// Worked: Cut returns about 240 × 3.5 ≈ 840 and resets the width to 631. Growth then
		// resumes with no new damage within a second, and Stop ends the damage.
		Assert.InRange(cake.Cut(), 836, 846);
		Assert.Equal(631, sprite.width);
		Wait(1f);
		Assert.Equal(3, damage);
		Assert.InRange(sprite.width, 631 + 230, 631 + 250);

		cake.Stop();
		Wait(0.5f);
		Assert.Equal(3, damage);
	}

	[Fact]
	public void LanternIdlesPlaysCutOnAndOffAndGoesBackToIdle()
	{
		UILantern lantern = Library.Lantern();
		SpineHelper spine = lantern.GetComponentsInChildren<SpineHelper>()[0];
		Wait(0.05f);
		Assert.StartsWith("idle0", spine.NowAnimation);

		// Cut plays change, or light_on after PlayOn, then returns to an idle0 animation; PlayOff
		// is read from the Spine state's current entry.
		lantern.PlayCut();
		Assert.Equal("change", spine.NowAnimation);
		Wait(0.55f);
		Assert.StartsWith("idle0", spine.NowAnimation);

		lantern.PlayOn();
		lantern.PlayCut();
		Assert.Equal("light_on", spine.NowAnimation);
		Wait(0.65f);
		Assert.StartsWith("idle0", spine.NowAnimation);
		lantern.PlayOff();
		Assert.Equal("light_off", spine.Animation.state.Current);
	}

	[Fact]
	public void PieceGaugeAndSlicedRiceCakeShowTheirValues()
	{
		UIItemPieceGage gage = Library.PieceGage();
		UIProgressBar bar = Util.FindComponent<UIProgressBar>(gage.gameObject, "Bar");
		UILabel count = Util.FindComponent<UILabel>(gage.gameObject, "Count");
		UISprite grade = Util.FindComponent<UISprite>(gage.gameObject, "Grade");
		// Ratio, Value and Grade 4 go to the bar's value, the count text and the sprite name
		// grade4.
		gage.Ratio = 0.25f;
		gage.Value = "3/12";
		gage.Grade = 4;
		Assert.Equal(0.25f, bar.value);
		Assert.Equal("3/12", count.text);
		Assert.Equal("grade4", grade.spriteName);

		UIItemSlicedRiceCake slice = Library.SlicedRiceCake();
		UISprite sprite = Util.FindComponent<UISprite>(slice.gameObject, "Sprite");
		UILabel label = Util.FindComponent<UILabel>(slice.gameObject, "Label");
		// Width 100 sets the sprite's width and shows as 4.50cm.
		slice.Width = 100;
		Assert.Equal(100, sprite.width);
		Assert.Equal("4.50cm", label.text);
	}
}

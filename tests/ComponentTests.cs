using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The reusable UI components, on objects made as the host makes them: fields set while inactive,
/// then activated under the scene's UI root.
/// </summary>
public class ComponentTests : SceneTest
{
	GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(parent != null);
		go.transform.parent = (parent ?? Scene.UIRoot).transform;
		return go;
	}

	T Add<T>(GameObject parent, string name) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static SpineHelper Skeleton(GameObject go, params Spine.Animation[] animations)
	{
		SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
		skeleton.skeletonDataAsset = new Spine.Unity.SkeletonDataAsset(animations, new string[0], new string[0]);
		SpineHelper helper = go.AddComponent<SpineHelper>();
		GameScene.Set(helper, "CCAnimation", skeleton);
		return helper;
	}

	[Fact]
	public void ToastsStackPushOlderOnesUpFadeAndGoBackToThePool()
	{
		UIPopUpMessage first = UIPopUpMessage.Show("first");
		Wait(0.1f);
		UIPopUpMessage second = UIPopUpMessage.Show("second");
		Assert.NotSame(first, second);
		Assert.Equal(first.GetComponent<UIPanel>().depth + 1, second.GetComponent<UIPanel>().depth);
		Wait(0.4f);
		Assert.InRange(first.Label.transform.localPosition.y, 20f, 51f);
		Assert.Equal(0f, second.Label.transform.localPosition.y);
		Assert.Equal("second", second.Label.text);

		Wait(1f);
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
		GameObject go = Make("UIPopInstanceMessage");
		go.AddComponent<UIPanel>();
		UIPopInstanceMessage message = go.AddComponent<UIPopInstanceMessage>();
		UILabel label = Add<UILabel>(go, "Label");
		Transform left = Make("Left", go).transform;
		Transform right = Make("Right", go).transform;
		left.localPosition = new Vector3(-400f, 0f, 0f);
		right.localPosition = new Vector3(400f, 0f, 0f);
		GameScene.Set(message, "CCLabelMent", label);
		GameScene.Set(message, "PositionLeft", left);
		GameScene.Set(message, "PositionRight", right);
		bool closed = false;
		message.OnEventDisappear = () => closed = true;

		message.Text = "Stage 2";
		message.RunAnimation_Show();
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
		GameObject starterObject = Make("UIPopStarter");
		starterObject.AddComponent<UIPanel>();
		UIPopStarter starter = starterObject.AddComponent<UIPopStarter>();
		starterObject.SetActive(true);
		int started = 0, changed = 0;
		starter.OnActionChangeStageForTest = () => changed++;
		starter.OnButtonPress_ChangeStageForTest();
		Assert.Equal(1, changed);
		Assert.True(starterObject.activeSelf);
		starter.OnActionStart = () => started++;
		starter.OnButtonPress_Start();
		Assert.Equal(1, started);
		Assert.False(starterObject.activeSelf);

		GameObject staterObject = Make("UIPopStater");
		staterObject.AddComponent<UIPanel>();
		UIPopStater stater = staterObject.AddComponent<UIPopStater>();
		staterObject.SetActive(true);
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
		Assert.Same(tween, TweenHelper.Play(Vector3.zero, "FX_Number", Scene.UIRoot.transform));
		Assert.NotSame(tween, TweenHelper.Play(Vector3.zero, "FX_Number", Scene.UIRoot.transform));

		GameObject holder = Make("Holder");
		Skeleton(Make("EffectSpineHit", holder), new Spine.Animation("hit", 0.3f));
		Resources.Register("Effect/EffectSpineHit", holder.transform.GetComponentsInChildren<SpineHelper>(true)[0].gameObject);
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
		GameObject groupObject = Make("Tabs");
		UIButtonTabGroup group = groupObject.AddComponent<UIButtonTabGroup>();
		List<UIButtonTab> tabs = new List<UIButtonTab>();
		for (int i = 1; i <= 3; i++)
		{
			UIButtonTab tab = Add<UIButtonTab>(groupObject, "Tab" + i);
			GameScene.Set(tab, "CCSprite", Add<UISprite>(tab.gameObject, "Sprite"));
			GameScene.Set(tab, "CCLabel", Add<UILabel>(tab.gameObject, "Label"));
			GameScene.Set(tab, "Tag", i * 10);
			tabs.Add(tab);
		}
		GameScene.Set(group, "CCListButton", tabs.ToArray());
		List<int> reported = new List<int>();
		groupObject.SetActive(true);
		group.OnSelectButton = tag => reported.Add(tag);
		Assert.True(tabs[0].IsSelected);
		Assert.Equal("ui_common_btn_tab01nor", tabs[0].Sprite.spriteName);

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

		groupObject.SetActive(false);
		groupObject.SetActive(true);
		Assert.Equal(new List<int> { 20, 10 }, reported);
	}

	[Fact]
	public void ExButtonRunsTheDelegatesOfTheStateItEnters()
	{
		GameObject go = Make("Button");
		UIExButton button = go.AddComponent<UIExButton>();
		List<string> calls = new List<string>();
		button.onNormal.Add(new EventDelegate(() => calls.Add("normal")));
		button.onHover.Add(new EventDelegate(() => calls.Add("hover")));
		button.onPressed.Add(new EventDelegate(() => calls.Add("pressed")));
		button.onDisabled.Add(new EventDelegate(() => calls.Add("disabled")));
		go.SetActive(true);

		go.SendMessage("OnHover", true);
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnHover", false);
		button.SetState(UIButton.State.Disabled, true);
		Assert.Equal(new List<string> { "hover", "pressed", "hover", "normal", "disabled" }, calls);
	}

	UIGridItemList GridList(out UIGrid grid)
	{
		GameObject go = Make("List");
		UIGridItemList list = go.AddComponent<UIGridItemList>();
		grid = Add<UIGrid>(go, "Grid");
		grid.cellWidth = 50f;
		grid.cellHeight = 40f;
		grid.maxPerLine = 2;
		UIItemTitleValue template = Add<UIItemTitleValue>(go, "Item");
		GameScene.Set(template, "CCLabelValue", Add<UILabel>(template.gameObject, "Value"));
		GameScene.Set(list, "CCGrid", grid);
		GameScene.Set(list, "CCTemplate", template.transform);
		go.SetActive(true);
		return list;
	}

	[Fact]
	public void GridItemListBuildsCachesAndReusesItemsFromTheTemplate()
	{
		UIGrid grid;
		UIGridItemList list = GridList(out grid);
		list.Capacity = 5;
		Assert.Equal(5, list.List.Count);
		Assert.Equal(new Vector3(0f, 80f, 0f), list.List[4].transform.localPosition);
		Assert.Equal(new Vector3(50f, 40f, 0f), list.List[3].transform.localPosition);
		list.Parse<UIItemTitleValue>((i, item) => item.Value = "#" + i);
		Assert.Equal("#4", list.GetItem<UIItemTitleValue>(4).GetComponentsInChildren<UILabel>()[0].text);
		Assert.Null(list.GetItem<UIItemTitleValue>(5));

		List<GameObject> made = list.List.ToList();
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
		GameObject go = Make("Row");
		UIItemTitleValue row = go.AddComponent<UIItemTitleValue>();
		UILabel title = Add<UILabel>(go, "Title");
		UILabel value = Add<UILabel>(go, "Value");
		UILabel plus = Add<UILabel>(go, "Plus");
		UISprite sprite = Add<UISprite>(go, "Sprite");
		UISprite sprite2 = Add<UISprite>(go, "Sprite2");
		GameScene.Set(row, "CCLabelTitle", title);
		GameScene.Set(row, "CCLabelValue", value);
		GameScene.Set(row, "CCLabelValuePlus", plus);
		GameScene.Set(row, "CCSprite", sprite);
		GameScene.Set(row, "CCSprite2", sprite2);
		go.SetActive(true);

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
		GameObject go = Make("Combo");
		UICombo combo = go.AddComponent<UICombo>();
		UISprite bg = Add<UISprite>(go, "Bg");
		UILabel count = Add<UILabel>(go, "Count");
		UILabel multi = Add<UILabel>(go, "Multi");
		GameScene.Set(combo, "CCSpriteBg", bg);
		GameScene.Set(combo, "CCLabelCombo", count);
		GameScene.Set(combo, "CCLabelSize", Add<UILabel>(go, "Size"));
		GameScene.Set(combo, "CCLabelMultiScore", multi);
		go.SetActive(true);
		Wait(0.02f);
		combo.Init();

		Assert.Equal(1.5f, combo.Set(3, 1.234f));
		Assert.Equal("[b]1", count.text);
		Assert.Equal("[b]x1.5", multi.text);
		Assert.Equal(1.5f, combo.Set(8, 0f));
		Assert.Equal(2f, combo.Set(8, 0f));
		Assert.Equal(3, combo.Value);
		Assert.Equal(1f, combo.Set(9, 0f));
		Assert.Equal(0, combo.Value);
		Assert.Equal(3f, combo.MultiScore(20));
		Assert.Equal(0f, combo.MultiScore(0));

		Wait(0.4f);
		Assert.False(multi.gameObject.activeSelf);
		Assert.True(bg.gameObject.activeSelf);
		Wait(1.2f);
		Assert.False(bg.gameObject.activeSelf);
	}

	[Fact]
	public void HpGaugeClampsTweensTheGaugeAndItsColourAndFloatsTheNumber()
	{
		GameObject go = Make("Hp");
		UIHpGage gage = go.AddComponent<UIHpGage>();
		UISprite bar = Add<UISprite>(go, "Gage");
		bar.height = 0;
		UILabel label = Add<UILabel>(go, "Label");
		GameScene.Set(gage, "CCSpriteGage", bar);
		GameScene.Set(gage, "CCLabelGage", label);
		GameScene.Set(gage, "MaxHeightGage", 400);
		GameScene.Set(gage, "CCPositionNumber", Make("Number", go).transform);
		go.SetActive(true);
		Wait(1f);
		Assert.Equal(100, gage.CurHp);
		Assert.Equal(400, bar.height);
		Assert.Equal(1f, bar.color.g);

		gage.TakeHp(-30);
		Assert.Equal(70, gage.CurHp);
		UILabel number = go.GetComponentsInChildren<UILabel>().Single(l => l.name == "FX_Number(Clone)");
		Assert.Equal("-30", number.text);
		Assert.Equal(Color.red, number.color);
		Wait(1f);
		Assert.Equal(280, bar.height);
		Assert.Equal("70", label.text);
		Assert.Equal(0.3f, bar.color.r, 3);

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
		GameObject go = Make("RiceCake");
		UIMainRiceCake cake = go.AddComponent<UIMainRiceCake>();
		UISprite sprite = Add<UISprite>(go, "Sprite");
		GameScene.Set(cake, "CCSprite", sprite);
		go.SetActive(true);
		int damage = 0;
		cake.OnActionTakeDamage = () => damage++;
		cake.Init();
		Assert.Equal(631, sprite.width);

		cake.Run();
		Wait(1f);
		Assert.InRange(sprite.width, 631 + 230, 631 + 250);
		Wait(1.9f);
		Assert.Equal(0, damage);
		Wait(0.6f);
		Assert.Equal(3, damage);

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
		GameObject go = Make("Lantern");
		UILantern lantern = go.AddComponent<UILantern>();
		SpineHelper spine = Skeleton(Make("Spine", go), new Spine.Animation("idle01", 1f), new Spine.Animation("idle02", 1f),
			new Spine.Animation("change", 0.5f), new Spine.Animation("light_on", 0.6f), new Spine.Animation("light_off", 0.6f));
		GameScene.Set(lantern, "CCSpineLantern", spine);
		go.SetActive(true);
		Wait(0.05f);
		Assert.StartsWith("idle0", spine.NowAnimation);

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
		GameObject gageObject = Make("Piece");
		UIItemPieceGage gage = gageObject.AddComponent<UIItemPieceGage>();
		UIProgressBar bar = Add<UIProgressBar>(gageObject, "Bar");
		UILabel count = Add<UILabel>(gageObject, "Count");
		UISprite grade = Add<UISprite>(gageObject, "Grade");
		GameScene.Set(gage, "CCProgressBar", bar);
		GameScene.Set(gage, "CCLabelCount", count);
		GameScene.Set(gage, "CCSpriteGrade", grade);
		gage.Ratio = 0.25f;
		gage.Value = "3/12";
		gage.Grade = 4;
		Assert.Equal(0.25f, bar.value);
		Assert.Equal("3/12", count.text);
		Assert.Equal("grade4", grade.spriteName);

		GameObject sliceObject = Make("Slice");
		UIItemSlicedRiceCake slice = sliceObject.AddComponent<UIItemSlicedRiceCake>();
		UISprite sprite = Add<UISprite>(sliceObject, "Sprite");
		UILabel label = Add<UILabel>(sliceObject, "Label");
		GameScene.Set(slice, "CCSprite", sprite);
		GameScene.Set(slice, "CCDebugLabel", label);
		slice.Width = 100;
		Assert.Equal(100, sprite.width);
		Assert.Equal("4.50cm", label.text);
	}
}

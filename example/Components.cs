// The library example: the reusable components that the game's scene does not hold, wired as a
// scene would wire them (fields set on inactive objects, then shown under the UI root, with the
// prefabs that GameScene registers). Run() calls their public calls, runs frames of 1/60 s and
// prints what each shows. The tests build these components through the builders here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Components
{
	readonly GameObject mRoot;

	public Components(GameScene scene)
	{
		mRoot = scene.UIRoot;
	}

	/// <summary>An object under the UI root, inactive while its fields are set.</summary>
	GameObject Make(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = mRoot.transform;
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return GameScene.Child(parent, name).AddComponent<T>();
	}

	/// <summary>A popup with its panel, hidden until it is shown.</summary>
	public T Popup<T>() where T : UIPopNode
	{
		GameObject go = Make(typeof(T).Name);
		go.AddComponent<UIPanel>();
		return go.AddComponent<T>();
	}

	/// <summary>Slides its label from the left anchor to the right one.</summary>
	public UIPopInstanceMessage InstanceMessage()
	{
		UIPopInstanceMessage message = Popup<UIPopInstanceMessage>();
		Transform left = GameScene.Child(message.gameObject, "Left").transform;
		Transform right = GameScene.Child(message.gameObject, "Right").transform;
		left.localPosition = new Vector3(-400f, 0f, 0f);
		right.localPosition = new Vector3(400f, 0f, 0f);
		GameScene.Set(message, "CCLabelMent", Add<UILabel>(message.gameObject, "Label"));
		GameScene.Set(message, "PositionLeft", left);
		GameScene.Set(message, "PositionRight", right);
		return message;
	}

	/// <summary>Registers the skeleton that EffectSpineHelper.Play(pos, name, ...) loads.</summary>
	public void RegisterEffect(string name, params Spine.Animation[] animations)
	{
		SpineHelper spine = GameScene.Spine(Make("Effects"), new string[0], new string[0], animations);
		Resources.Register("Effect/EffectSpine" + name, spine.gameObject);
	}

	public UIButtonTabGroup TabGroup(params int[] tags)
	{
		GameObject go = Make("Tabs");
		UIButtonTabGroup group = go.AddComponent<UIButtonTabGroup>();
		GameScene.Set(group, "CCListButton", tags.Select(tag =>
		{
			UIButtonTab tab = Add<UIButtonTab>(go, "Tab" + tag);
			GameScene.Set(tab, "CCSprite", Add<UISprite>(tab.gameObject, "Sprite"));
			GameScene.Set(tab, "CCLabel", GameScene.Label(tab.gameObject, "Label", "Tab " + tag));
			GameScene.Set(tab, "Tag", tag);
			return tab;
		}).ToArray());
		go.SetActive(true);
		return group;
	}

	public UIExButton ExButton()
	{
		GameObject go = Make("ExButton");
		UIExButton button = go.AddComponent<UIExButton>();
		go.SetActive(true);
		return button;
	}

	/// <summary>Two cells of 50 x 40 a line; its template is a title and value row.</summary>
	public UIGridItemList GridList()
	{
		GameObject go = Make("GridItemList");
		UIGridItemList list = go.AddComponent<UIGridItemList>();
		UIGrid grid = Add<UIGrid>(go, "Grid");
		grid.cellWidth = 50f;
		grid.cellHeight = 40f;
		grid.maxPerLine = 2;
		GameScene.Set(list, "CCGrid", grid);
		GameScene.Set(list, "CCTemplate", Row(GameScene.Child(go, "Item")).transform);
		go.SetActive(true);
		return list;
	}

	public UIItemTitleValue Row()
	{
		UIItemTitleValue row = Row(Make("Row"));
		row.gameObject.SetActive(true);
		return row;
	}

	static UIItemTitleValue Row(GameObject go)
	{
		UIItemTitleValue row = go.AddComponent<UIItemTitleValue>();
		GameScene.Set(row, "CCLabelTitle", Add<UILabel>(go, "Title"));
		GameScene.Set(row, "CCLabelValue", Add<UILabel>(go, "Value"));
		GameScene.Set(row, "CCLabelValuePlus", Add<UILabel>(go, "Plus"));
		GameScene.Set(row, "CCSprite", Add<UISprite>(go, "Sprite"));
		GameScene.Set(row, "CCSprite2", Add<UISprite>(go, "Sprite2"));
		return row;
	}

	public UICombo Combo()
	{
		GameObject go = Make("Combo");
		UICombo combo = go.AddComponent<UICombo>();
		GameScene.Set(combo, "CCSpriteBg", Add<UISprite>(go, "Bg"));
		GameScene.Set(combo, "CCLabelCombo", Add<UILabel>(go, "Count"));
		GameScene.Set(combo, "CCLabelSize", Add<UILabel>(go, "Size"));
		GameScene.Set(combo, "CCLabelMultiScore", Add<UILabel>(go, "Multi"));
		go.SetActive(true);
		return combo;
	}

	/// <summary>A gauge of 400 pixels at full HP, empty until its Start fills it.</summary>
	public UIHpGage HpGage()
	{
		GameObject go = Make("HpGage");
		UIHpGage gage = go.AddComponent<UIHpGage>();
		UISprite bar = Add<UISprite>(go, "Gage");
		bar.height = 0;
		GameScene.Set(gage, "CCSpriteGage", bar);
		GameScene.Set(gage, "CCLabelGage", Add<UILabel>(go, "Label"));
		GameScene.Set(gage, "MaxHeightGage", 400);
		GameScene.Set(gage, "CCPositionNumber", GameScene.Child(go, "Number").transform);
		go.SetActive(true);
		return gage;
	}

	public UIMainRiceCake RiceCake()
	{
		GameObject go = Make("RiceCake");
		UIMainRiceCake cake = go.AddComponent<UIMainRiceCake>();
		GameScene.Set(cake, "CCSprite", Add<UISprite>(go, "Sprite"));
		go.SetActive(true);
		return cake;
	}

	public UILantern Lantern()
	{
		GameObject go = Make("Lantern");
		UILantern lantern = go.AddComponent<UILantern>();
		GameScene.Set(lantern, "CCSpineLantern", GameScene.Spine(go, new string[0], new string[0],
			new Spine.Animation("idle01", 1f), new Spine.Animation("idle02", 1f), new Spine.Animation("change", 0.5f),
			new Spine.Animation("light_on", 0.6f), new Spine.Animation("light_off", 0.6f)));
		go.SetActive(true);
		return lantern;
	}

	public UIItemPieceGage PieceGage()
	{
		GameObject go = Make("PieceGage");
		UIItemPieceGage gage = go.AddComponent<UIItemPieceGage>();
		GameScene.Set(gage, "CCProgressBar", Add<UIProgressBar>(go, "Bar"));
		GameScene.Set(gage, "CCLabelCount", Add<UILabel>(go, "Count"));
		GameScene.Set(gage, "CCSpriteGrade", Add<UISprite>(go, "Grade"));
		go.SetActive(true);
		return gage;
	}

	public UIItemSlicedRiceCake SlicedRiceCake()
	{
		GameObject go = Make("SlicedRiceCake");
		UIItemSlicedRiceCake slice = go.AddComponent<UIItemSlicedRiceCake>();
		GameScene.Set(slice, "CCSprite", Add<UISprite>(go, "Sprite"));
		GameScene.Set(slice, "CCDebugLabel", Add<UILabel>(go, "Label"));
		go.SetActive(true);
		return slice;
	}

	/// <summary>
	/// An animation component on a widget of type W, its serialized fields given as name, value
	/// pairs; hidden until it runs or is shown.
	/// </summary>
	public T Animation<T, W>(params object[] fields) where T : Component where W : UIWidget
	{
		GameObject go = Make(typeof(T).Name);
		go.AddComponent<W>();
		T animation = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			GameScene.Set(animation, (string)fields[i], fields[i + 1]);
		}
		return animation;
	}

	static void Wait(float seconds)
	{
		GameScene.Wait(seconds);
	}

	static void Print(string format, params object[] args)
	{
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
	}

	static string Text(Component parent, string child)
	{
		return Util.FindComponent<UILabel>(parent.gameObject, child).text;
	}

	public static void Run()
	{
		Components c = new Components(GameScene.Build());
		Wait(1f);

		// Toasts: two at once, the older pushed up; both fade and go back to the pool.
		UIPopUpMessage first = UIPopUpMessage.Show("Saved");
		Wait(0.1f);
		UIPopUpMessage second = UIPopUpMessage.Show("Level up");
		Wait(0.4f);
		Print("UIPopUpMessage: '{0}' at y {1:0}, '{2}' at y {3:0}, depths {4} and {5}", first.Label.text,
			first.Label.transform.localPosition.y, second.Label.text, second.Label.transform.localPosition.y,
			first.GetComponent<UIPanel>().depth, second.GetComponent<UIPanel>().depth);
		Wait(1f);
		bool faded = !first.gameObject.activeSelf && !second.gameObject.activeSelf;
		UIPopUpMessage third = UIPopUpMessage.Show("Again");
		Print("UIPopUpMessage: 1.5 s later both closed ({0}); '{1}' reuses a pooled one ({2})", faded, third.Label.text, third == first || third == second);

		// Instance message: slides in, stays, slides out and closes.
		UIPopInstanceMessage message = c.InstanceMessage();
		string closed = "no";
		message.OnEventDisappear = () => closed = "yes";
		message.Text = "Stage 2";
		message.RunAnimation_Show();
		Wait(0.5f);
		float middle = Util.FindComponent<UILabel>(message.gameObject, "Label").transform.localPosition.x;
		Wait(3.1f);
		Print("UIPopInstanceMessage: '{0}' slid in to x {1:0}, out to x {2:0}; closed: {3}", Text(message, "Label"), middle,
			Util.FindComponent<UILabel>(message.gameObject, "Label").transform.localPosition.x, closed);

		// Starter and stater popups.
		List<string> calls = new List<string>();
		UIPopStarter starter = c.Popup<UIPopStarter>();
		starter.gameObject.SetActive(true);
		starter.OnActionChangeStageForTest = () => calls.Add("change stage");
		starter.OnActionStart = () => calls.Add("start");
		starter.OnButtonPress_ChangeStageForTest();
		starter.OnButtonPress_Start();
		Print("UIPopStarter: called {0}; open: {1}", string.Join(", ", calls), starter.gameObject.activeSelf);
		UIPopStater stater = c.Popup<UIPopStater>();
		stater.gameObject.SetActive(true);
		stater.OnButtonPressOk();
		Wait(0.5f);
		bool openWithoutAction = stater.gameObject.activeSelf;
		stater.OnActionOk = () => calls.Add("ok");
		stater.OnButtonPressOk();
		Wait(0.5f);
		Print("UIPopStater: ok without an action leaves it open ({0}); with one it calls {1} and closes ({2})",
			openWithoutAction, calls.Last(), !stater.gameObject.activeSelf);

		// Pooled effects and their completion callbacks.
		TweenHelper tween = TweenHelper.Play(new Vector3(5f, 6f, 0f), "FX_Number", c.mRoot.transform);
		tween.GetComponentFromTween<UILabel>().text = "+10";
		object tweenDone = null;
		tween.SetOnComplete(data => tweenDone = data, "done");
		c.RegisterEffect("Hit", new Spine.Animation("hit", 0.3f));
		EffectSpineHelper effect = EffectSpineHelper.Play(Vector3.zero, "Hit", "hit");
		bool effectDone = false;
		effect.SetOnComplete(data => effectDone = true);
		EffectSpineHelper missing = EffectSpineHelper.Play(Vector3.zero, "Nothing", "hit");
		Wait(0.1f);
		string playing = effect.SpineHelper.NowAnimation;
		Wait(0.9f);
		Print("TweenHelper: FX_Number '{0}' at ({1}, {2}) called back '{3}' and went back to the pool ({4})",
			tween.GetComponentFromTween<UILabel>().text, tween.transform.localPosition.x, tween.transform.localPosition.y,
			tweenDone, !tween.gameObject.activeSelf);
		Print("EffectSpineHelper: played '{0}', called back ({1}), pooled ({2}); an unknown skeleton ends at once ({3})",
			playing, effectDone, !effect.gameObject.activeSelf, !missing.gameObject.activeSelf);

		// Tabs: clicks reach the group, one tab stays selected.
		UIButtonTabGroup group = c.TabGroup(10, 20, 30);
		List<int> reported = new List<int>();
		group.OnSelectButton = tag => reported.Add(tag);
		UIButtonTab[] tabs = group.GetComponentsInChildren<UIButtonTab>();
		foreach (int i in new[] { 1, 2 })
		{
			tabs[i].gameObject.SendMessage("OnClick");
			Wait(0.2f);
			Print("UIButtonTabGroup: clicked {0}: reported {1}; sprites {2}; y {3}", tabs[i].name, reported.Last(),
				string.Join(", ", tabs.Select(t => t.Sprite.spriteName)), string.Join(", ", tabs.Select(t => t.transform.localPosition.y)));
		}

		// Ex button: each state it enters runs its delegates.
		UIExButton button = c.ExButton();
		calls.Clear();
		button.onNormal.Add(new EventDelegate(() => calls.Add("normal")));
		button.onHover.Add(new EventDelegate(() => calls.Add("hover")));
		button.onPressed.Add(new EventDelegate(() => calls.Add("pressed")));
		button.onDisabled.Add(new EventDelegate(() => calls.Add("disabled")));
		button.gameObject.SendMessage("OnHover", true);
		button.gameObject.SendMessage("OnPress", true);
		button.gameObject.SendMessage("OnPress", false);
		button.gameObject.SendMessage("OnHover", false);
		button.SetState(UIButton.State.Disabled, true);
		Print("UIExButton: hover, press, release, leave, disable ran {0}", string.Join(", ", calls));

		// Grid item list of title and value rows.
		UIGridItemList list = c.GridList();
		list.Capacity = 5;
		list.Parse<UIItemTitleValue>((i, item) => item.Set("Item", "#" + i));
		Print("UIGridItemList: capacity 5 at {0}; item 4 shows '{1}'; item 5: {2}", string.Join(" ", list.List.Select(item =>
			string.Format("({0},{1})", item.transform.localPosition.x, item.transform.localPosition.y))),
			Text(list.GetItem<UIItemTitleValue>(4), "Value"), list.GetItem<UIItemTitleValue>(5) == null ? "none" : "some");
		List<GameObject> made = list.List.ToList();
		list.Capacity = 2;
		int shown = list.Grid.GetChildList().Count;
		list.Capacity = 5;
		Print("UIGridItemList: capacity 2 shows {0}; back to 5 reuses the cached rows ({1})", shown, made.All(list.List.Contains));
		UIItemTitleValue row = list.GetItem<UIItemTitleValue>(0);
		row.Set("Gold", "");
		bool hidden = !row.gameObject.activeSelf;
		row.Set("Gold", 12);
		row.SetPlus(3);
		row.SpriteName2 = "star";
		Print("UIItemTitleValue: an empty value hides the row ({0}); then '{1}' '{2}' plus '{3}', sprite {4}", hidden,
			Text(row, "Title"), Text(row, "Value"), Text(row, "Plus"), row.Get<UISprite>("Sprite2").spriteName);

		// Combo: grades under the threshold count, a worse one breaks it.
		UICombo combo = c.Combo();
		Wait(0.02f);
		combo.Init();
		foreach (int grade in new[] { 3, 8, 9 })
		{
			float multi = combo.Set(grade, 1.5f);
			Print("UICombo: grade {0}: combo {1}, multiplier {2}, shows '{3}' '{4}'", grade, combo.Value, multi,
				Text(combo, "Count"), Text(combo, "Multi"));
		}

		// HP gauge: a hit, then one past zero, which is clamped.
		UIHpGage hp = c.HpGage();
		Wait(1f);
		foreach (int hit in new[] { -30, -500 })
		{
			hp.TakeHp(hit);
			string floating = hp.GetComponentsInChildren<UILabel>(true).Last(l => l.name == "FX_Number(Clone)").text;
			Wait(1f);
			UISprite bar = Util.FindComponent<UISprite>(hp.gameObject, "Gage");
			Print("UIHpGage: hit {0}: HP {1}, gauge height {2}, colour r {3:0.##} g {4:0.##}, floating '{5}'", hit, hp.CurHp,
				bar.height, bar.color.r, bar.color.g, floating);
		}

		// Rice cake: grows while it runs, damage ticks once it is left idle, Cut returns the growth.
		UIMainRiceCake cake = c.RiceCake();
		int damage = 0;
		cake.OnActionTakeDamage = () => damage++;
		cake.Init();
		cake.Run();
		Wait(1f);
		int width = Util.FindComponent<UISprite>(cake.gameObject, "Sprite").width;
		Wait(2.5f);
		int cut = cake.Cut();
		cake.Stop();
		Print("UIMainRiceCake: width {0} after 1 s, {1} damage ticks after 3.5 s idle, Cut returned {2}, width back to {3}",
			width, damage, cut, Util.FindComponent<UISprite>(cake.gameObject, "Sprite").width);

		// Lantern: cut, on (a cut meanwhile is refused) and off, each back to idle.
		UILantern lantern = c.Lantern();
		SpineHelper spine = lantern.GetComponentsInChildren<SpineHelper>()[0];
		Wait(0.05f);
		string idle = spine.NowAnimation;
		lantern.PlayCut();
		string cutting = spine.NowAnimation;
		Wait(0.55f);
		string after = spine.NowAnimation;
		lantern.PlayOn();
		lantern.PlayCut();
		string on = spine.NowAnimation;
		Wait(0.65f);
		lantern.PlayOff();
		Print("UILantern: {0}, cut plays {1} then {2}; on plays {3} through a cut; off plays {4}", idle, cutting, after, on, spine.NowAnimation);

		// Piece gauge and sliced rice cake.
		UIItemPieceGage piece = c.PieceGage();
		piece.Ratio = 0.25f;
		piece.Value = "3/12";
		piece.Grade = 4;
		Print("UIItemPieceGage: bar {0}, count '{1}', grade sprite {2}", Util.FindComponent<UIProgressBar>(piece.gameObject, "Bar").value,
			Text(piece, "Count"), Util.FindComponent<UISprite>(piece.gameObject, "Grade").spriteName);
		UIItemSlicedRiceCake slice = c.SlicedRiceCake();
		foreach (int w in new[] { 100, 250 })
		{
			slice.Width = w;
			Print("UIItemSlicedRiceCake: width {0} shows '{1}'", Util.FindComponent<UISprite>(slice.gameObject, "Sprite").width, Text(slice, "Label"));
		}

		// The animation components.
		AnimationMoveTo move = c.Animation<AnimationMoveTo, UIWidget>("EndPosition", new Vector3(100f, 0f, 0f), "Duration", 0.2f, "IsDisableAtEnd", true);
		bool moved = false;
		move.OnActionComplete = () => moved = true;
		move.Run();
		Wait(0.1f);
		float halfway = move.transform.localPosition.x;
		Wait(0.15f);
		Print("AnimationMoveTo: x {0:0} halfway; at the end called back ({1}) and hid ({2})", halfway, moved, !move.gameObject.activeSelf);

		AnimationFadeInFromSide fadeIn = c.Animation<AnimationFadeInFromSide, UIWidget>("StartPosition", new Vector3(-200f, 10f, 0f), "Duration", 0.3f, "AutoRun", true);
		fadeIn.gameObject.SetActive(true);
		string start = string.Format(CultureInfo.InvariantCulture, "alpha {0} at x {1}", fadeIn.GetComponent<UIWidget>().alpha, fadeIn.transform.localPosition.x);
		Wait(0.35f);
		Print("AnimationFadeInFromSide: {0}, then alpha {1} at x {2:0}", start, fadeIn.GetComponent<UIWidget>().alpha, fadeIn.transform.localPosition.x);

		AnimationFadeOut fadeOut = c.Animation<AnimationFadeOut, UIWidget>("Delay", 0.2f, "Duration", 0.2f, "AutoRun", true);
		fadeOut.gameObject.SetActive(true);
		Wait(0.3f);
		float fading = fadeOut.GetComponent<UIWidget>().alpha;
		Wait(0.15f);
		Print("AnimationFadeOut: alpha {0:0.##} after 0.3 s, {1} at the end, hidden ({2})", fading, fadeOut.GetComponent<UIWidget>().alpha, !fadeOut.gameObject.activeSelf);

		AnimationLeftRightLoop leftRight = c.Animation<AnimationLeftRightLoop, UIWidget>("Interval", 20f, "Duration", 0.5f, "Ease", DG.Tweening.Ease.Linear);
		AnimationUpDownLoop upDown = c.Animation<AnimationUpDownLoop, UIWidget>("Interval", 10f, "Duration", 0.5f, "IsRandom", false, "Ease", DG.Tweening.Ease.Linear);
		AnimationScaleLoop scaleLoop = c.Animation<AnimationScaleLoop, UIWidget>("IntervalScale", new Vector2(2f, 2f), "Duration", 0.5f, "AutoRun", true);
		List<string> swings = new List<string>();
		leftRight.gameObject.SetActive(true);
		upDown.gameObject.SetActive(true);
		scaleLoop.gameObject.SetActive(true);
		for (int i = 0; i < 3; i++)
		{
			swings.Add(string.Format(CultureInfo.InvariantCulture, "x {0:0} y {1:0} scale {2:0.#}", leftRight.transform.localPosition.x,
				upDown.transform.localPosition.y, scaleLoop.transform.localScale.x));
			Wait(0.5f);
		}
		upDown.Stop();
		Wait(0.2f);
		Print("Loops (left-right, up-down, scale) every 0.5 s: {0}; up-down stopped at y {1}", string.Join("; ", swings), upDown.transform.localPosition.y);

		AnimationScaleTo scaleTo = c.Animation<AnimationScaleTo, UIWidget>("Delay", 0.2f, "Duration", 0.3f, "AutoRun", true);
		scaleTo.gameObject.SetActive(true);
		float delayed = scaleTo.transform.localScale.x;
		Wait(0.55f);
		Print("AnimationScaleTo: scale {0} during its delay, {1:0.##} at the end", delayed, scaleTo.transform.localScale.x);

		AnimationScaleUpRotate spin = c.Animation<AnimationScaleUpRotate, UIWidget>("Duration", 0.2f, "AutoRun", true);
		spin.transform.localScale = new Vector3(2f, 2f, 1f);
		spin.gameObject.SetActive(true);
		float from = spin.transform.localScale.x;
		Wait(0.25f);
		float grown = spin.transform.localScale.x;
		Quaternion turned = spin.transform.localRotation;
		Wait(0.1f);
		bool spinning = turned.z != spin.transform.localRotation.z;
		spin.RunReverse();
		Wait(0.3f);
		Print("AnimationScaleUpRotate: scale {0} to {1:0.##}, spinning ({2}); reversed it hides ({3})", from, grown, spinning, !spin.gameObject.activeSelf);

		AnimationToColor toColor = c.Animation<AnimationToColor, UIWidget>("Duration", 0.2f);
		toColor.From = Color.red;
		toColor.To = Color.blue;
		toColor.gameObject.SetActive(true);
		Wait(0.1f);
		Color mid = toColor.GetComponent<UIWidget>().color;
		Wait(0.15f);
		Print("AnimationToColor: red to blue, halfway r {0:0.##} b {1:0.##}; at the end hidden ({2})", mid.r, mid.b, !toColor.gameObject.activeSelf);

		AnimationUnitSpeech speech = c.Animation<AnimationUnitSpeech, UILabel>();
		speech.gameObject.SetActive(true);
		List<string> dots = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			Wait(8.1f);
			dots.Add("'" + speech.GetComponent<UILabel>().text + "'");
		}
		Print("AnimationUnitSpeech: every 8 s {0}", string.Join(", ", dots));

		// Runtime instance, config and the Util helpers that the game doesn't call.
		RuntimeInstance.Init();
		Print("RuntimeInstance.MainCamera: {0}", RuntimeInstance.MainCamera.name);
		Print("StdConfig: min_ms = {0}; nothing = {1}", StdConfig.Get("min_ms").value, StdConfig.Get("nothing") == null ? "null" : "set");
		Print("Util.HmsWithSec: 90061 s = {0}, 3725 s = {1}, 125 s without seconds = {2}", Util.HmsWithSec(90061), Util.HmsWithSec(3725), Util.HmsWithSec(125, false));
		Print("Util.Implode: {0}; Explode<int>(\"1/x/3\"): {1}", Util.Implode(Util.Explode("a/b/c"), ','), string.Join(", ", Util.Explode<int>("1/x/3").Keys));
		Print("Util.TokenizePostString(\"id=7&name=kim\"): name = {0}", Util.TokenizePostString("id=7&name=kim")["name"]);
		Color orange = new Color(1f, 0.5f, 0f);
		Print("Util.HexColor: {0}; Util.GroupCount: 7 in 3s = {1}, 6 in 3s = {2}", Util.HexColor(ref orange), Util.GroupCount(7, 3), Util.GroupCount(6, 3));
		Dictionary<string, int> dic = new Dictionary<string, int>();
		Print("Util.DicAdd: new key {0}, same key {1}, empty key {2}", Util.DicAdd(dic, "a", 1), Util.DicAdd(dic, "a", 2), Util.DicAdd(dic, "", 3));
	}
}

/*
 * Exercises the shared helpers on the game data and on a fresh scene built by SceneTest: table
 * lookups through StdManager, StdRow and StdConfig; Util's file, time, text, JSON, pooling and
 * component helpers; the CoordinateHelper grid; the cached main camera; the FPS label; and popup
 * stacking in UIPopController. Time moves only through Wait, so each timing assert depends on
 * simulated frames rather than on the wall clock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>Game data, Util, CoordinateHelper, RuntimeInstance, the FPS counter and UIPopController.</summary>
public class CoreTests : SceneTest
{
	[Fact]
	public void GameDataIsLoadedAndGivesValuesByType()
	{
		// One stored value is converted to whichever type is asked for, so 10 comes back as an
		// int, as 10f and as "10".
		Assert.Equal(10, StdManager.Value<int>("config", "score_line"));
		Assert.Equal(10f, StdManager.Value<float>("config", "score_line"));
		Assert.Equal("10", StdManager.Value<string>("config", "score_line"));
		Assert.Equal(150, StdManager.Row("combo", 1).Get<int>("multi_score"));
		// Row keys are matched by type: the int key 1 finds a row, but the string "1" does not.
		Assert.Null(StdManager.Row("combo", "1"));
		// A missing column gives the type's default, 0, rather than throwing.
		Assert.Equal(0, StdManager.Value<int>("config", "missing"));
		Assert.Equal("2,0/3,0/4,0/5,0/6,0", StdManager.Table("stage").Value<string>(1, "blocks"));
		Assert.Contains("need_count", StdManager.Row("combo", 2).Keys);

		StdRow row = new StdRow();
		row.Set("n", 300);
		row.Set("f", 1.5f);
		row.Set("e", null);
		Assert.Equal(300, row.Get<int>("n"));
		// Values are kept as text, so the int 300 set above comes back as the string "300" when
		// object is asked for.
		Assert.Equal("300", row.Get<object>("n"));
		Assert.Equal(1.5f, row.Get<float>("f"));
		Assert.Equal(0, row.Get<int>("e"));
		// "1.5" cannot be parsed as an int, so the conversion throws instead of truncating.
		Assert.Throws<FormatException>(() => row.Get<int>("f"));

		StdConfig config = StdConfig.Get("min_ms");
		Assert.Equal("min_ms", config.key);
		Assert.Equal("300", config.value);
		Assert.Equal(300, config.Get<int>("value"));
		Assert.Null(StdConfig.Get("nothing"));
	}

	[Fact]
	public void UtilFilesTimeAndText()
	{
		string name = Guid.NewGuid().ToString("N") + ".txt";
		// A file that does not exist reads as null, and an empty string is refused on write.
		Assert.Null(Util.ReadFile(name));
		Assert.False(Util.WriteFile(name, string.Empty));
		Assert.True(Util.WriteFile(name, "saved"));
		// ReadFile returns each line with a newline, so one saved line comes back with a trailing
		// newline.
		Assert.Equal("saved" + Environment.NewLine, Util.ReadFile(name));
		Assert.True(Util.DeleteFile(name));
		Assert.False(Util.DeleteFile(name));

		// The expected timestamp counts seconds from 1970-01-01 09:00 local time, with two seconds
		// of slack for the call.
		long expected = (long)(DateTime.Now - DateTime.Parse("1970-01-01 09:00:00")).TotalSeconds;
		Assert.InRange(Util.TimeStamp, expected - 2, expected + 2);
		// 90061 is one day, one hour, one minute and one second, and only the two largest units
		// are shown, with the second one padded to two digits.
		Assert.Equal("1일01시간", Util.HmsWithSec(90061));
		// A zero second unit is dropped, so exactly 86400 shows only the day.
		Assert.Equal("1일", Util.HmsWithSec(86400));
		Assert.Equal("1시간02분", Util.HmsWithSec(3725));
		Assert.Equal("1시간", Util.HmsWithSec(3600));
		Assert.Equal("2분05초", Util.HmsWithSec(125));
		// Passing false drops the seconds, leaving 125 as minutes only.
		Assert.Equal("2분", Util.HmsWithSec(125, false));
		Assert.Equal("45초", Util.HmsWithSec(45));

		List<string> parts = Util.Explode("a/b/c");
		Assert.Equal(new List<string> { "a", "b", "c" }, parts);
		Assert.Equal("a,b,c", Util.Implode(parts, ','));
		// Explode<T> returns keyed parts, and a part that does not parse, here "x", becomes 0.
		Assert.Equal(new[] { 1, 0, 3 }, new List<int>(Util.Explode<int>("1/x/3").Keys));
		Assert.Equal(new[] { "a", "b" }, new List<string>(Util.Explode<string>("a/b").Keys));

		Dictionary<string, string> post = Util.TokenizePostString("id=7&name=kim");
		Assert.Equal("kim", post["name"]);
		// A field without '=' has no value part, so the indexing throws.
		Assert.Throws<IndexOutOfRangeException>(() => Util.TokenizePostString("id"));
		Assert.NotNull(Util.Form("id", "", "name", "kim"));
		// Form takes name and value pairs, and an odd count gives null.
		Assert.Null(Util.Form("id"));

		Color color = new Color(1f, 0.5f, 0f);
		// 0.5 × 255 = 127.5 is truncated to 127, which is 7F.
		Assert.Equal("[FF7F00]", Util.HexColor(ref color));
		// GroupCount rounds up: 7 items in groups of 3 need 3 groups, while 6 need 2.
		Assert.Equal(3, Util.GroupCount(7, 3));
		Assert.Equal(2, Util.GroupCount(6, 3));
	}

	[Fact]
	public void UtilJsonValuesDictionariesPoolsAndComponents()
	{
		JsonData json = JsonMapper.ToObject("[1, 2.5, \"s\", true, 3000000000, {}]");
		Assert.Equal(1, Util.JsonToObjectByType(json[0]));
		Assert.Equal(2.5f, Util.JsonToObjectByType(json[1]));
		Assert.Equal("s", Util.JsonToObjectByType(json[2]));
		Assert.Equal(true, Util.JsonToObjectByType(json[3]));
		// 3000000000 is too large for an int, so it comes back as a long.
		Assert.Equal(3000000000L, Util.JsonToObjectByType(json[4]));
		// A JSON object has no scalar value and maps to null.
		Assert.Null(Util.JsonToObjectByType(json[5]));
		Assert.Equal("〃s〃", Util.ValueStringByType("s"));
		Assert.Equal("1.5f", Util.ValueStringByType(1.5f));
		Assert.Equal("true", Util.ValueStringByType(true));
		Assert.Equal("3", Util.ValueStringByType(3));

		Dictionary<string, int> dic = new Dictionary<string, int>();
		Assert.True(Util.DicAdd(dic, "a", 1));
		// Adding an existing key replaces the value but returns false.
		Assert.False(Util.DicAdd(dic, "a", 2));
		Assert.Equal(2, dic["a"]);
		Assert.False(Util.DicAdd(dic, "", 3));
		Assert.False(Util.DicAdd<int>(null, "b", 3));

		StringBuilder sb = Util.Instance<StringBuilder>();
		Util.Return(sb);
		// An object given back with Return is the one handed out by the next Instance call of the
		// same type.
		Assert.Same(sb, Util.Instance<StringBuilder>());

		GameObject parent = new GameObject("Parent");
		GameObject child = new GameObject("Child");
		child.transform.parent = parent.transform;
		// The child is made inactive to show that the search still finds inactive children by
		// name.
		child.SetActive(false);
		UILabel label = child.AddComponent<UILabel>();
		Assert.Same(label, Util.FindComponent<UILabel>(parent, "Child"));
		Assert.Same(child, Util.FindComponent<GameObject>(parent, "Child"));
		Assert.Null(Util.FindComponent<UILabel>(parent, "Nobody"));
		// AddComponent returns a component already present instead of adding a second one.
		Assert.Same(label, Util.AddComponent<UILabel>(parent, "Child"));
		Assert.NotNull(Util.AddComponent<UISprite>(parent, "Child"));
		// Without a path, the component goes on the given object itself, and an unknown path gives
		// null.
		UIPanel panel = Util.AddComponent<UIPanel>(parent);
		Assert.Same(panel, Util.AddComponent<UIPanel>(parent));
		Assert.Null(Util.AddComponent<UIPanel>(parent, "Nobody"));
	}

	[Fact]
	public void CoordinateHelperMapsNodesToCellsByPosition()
	{
		// The bounds 3 and 2 give a grid of 6 columns by 4 rows, with 10 by 10 cells.
		CoordinateHelper.SetBound(3, 2, 10, 10);
		Assert.Equal(6, CoordinateHelper.MaxCol);
		Assert.Equal(4, CoordinateHelper.MaxRow);

		GameObject go = new GameObject("Node");
		CoordinateNode node = new CoordinateNode { transform = go.transform };
		go.transform.localPosition = new Vector3(25f, 15f, 0f);
		// (25, 15) over 10-unit cells gives column 2, row 1.
		CoordinateHelper.Mapping(node);
		Assert.Equal(2, node.col);
		Assert.Equal(1, node.row);
		Assert.True(CoordinateHelper.GetNodes(2, 1).ContainsKey(node));

		node.addPos = new Vector2(10f, 0f);
		// addPos moves the node to x 35, column 3, and Mapping removes it from its old cell.
		// addPos stays set for the rest of this test.
		CoordinateHelper.Mapping(node);
		Assert.Equal(3, node.col);
		Assert.Empty(CoordinateHelper.GetNodes(2, 1));

		go.transform.localPosition = new Vector3(-30f, 15f, 0f);
		CoordinateHelper.Mapping(node);
		// x −30 + 10 is left of the grid, so the column becomes −1, and out-of-range cells give
		// null.
		Assert.Equal(-1, node.col);
		Assert.Empty(CoordinateHelper.GetNodes(3, 1));
		Assert.Null(CoordinateHelper.GetNodes(6, 0));
		Assert.Null(CoordinateHelper.GetNodes(0, -1));

		go.transform.localPosition = new Vector3(55f, 15f, 0f);
		// 55 + 10 = 65 gives column 6, one past the last column, so it maps to −1.
		CoordinateHelper.Mapping(node);
		Assert.Equal(-1, node.col);
		go.transform.localPosition = new Vector3(5f, -5f, 0f);
		CoordinateHelper.Mapping(node);
		// x 5 + 10 gives column 1, and y −5 is below row 0.
		Assert.Equal(1, node.col);
		Assert.Equal(-1, node.row);
		CoordinateHelper.Remove(node);

		go.transform.localPosition = new Vector3(5f, 5f, 0f);
		CoordinateHelper.Mapping(node);
		// Remove clears the node's cell and sets its row back to −1.
		CoordinateHelper.Remove(node);
		Assert.Equal(-1, node.row);
		Assert.Empty(CoordinateHelper.GetNodes(1, 0));
	}

	[Fact]
	public void MainCameraIsTheCameraTaggedMainCamera()
	{
		RuntimeInstance.Init();
		Camera camera = RuntimeInstance.MainCamera;
		Assert.Equal("Main Camera", camera.name);
		// The camera is looked up once and then cached.
		Assert.Same(camera, RuntimeInstance.MainCamera);
	}

	[Fact]
	public void FpsCounterShowsTheFramesOfTheLastSecond()
	{
		// Just over a second lets the first one-second count finish, and the second wait checks
		// that the next second counts afresh.
		Wait(1.05f);
		Assert.Contains("FPS 60", GUI.labels);
		Wait(1f);
		Assert.Contains("FPS 60", GUI.labels);
	}

	[Fact]
	public void PopControllerStacksUpperPopupsAndShowsAListedPopupOnce()
	{
		UIPopPause pause = UIPopController.Show<UIPopPause>();
		Wait(0.6f);
		Assert.Equal(UIPopNode.ShowState.Complete, pause.State);
		// Showing a popup type that is already up returns the same instance without replaying its
		// opening.
		Assert.Same(pause, UIPopController.Show<UIPopPause>());
		Wait(0.1f);
		Assert.Equal(UIPopNode.ShowState.Complete, pause.State);

		UIPopQuit quit = UIPopController.ShowUpper<UIPopQuit>(pause);
		Wait(0.1f);
		Assert.True(quit.gameObject.activeSelf);
		// An upper popup hides its parent by scaling it to zero, and closing it restores the scale
		// and clears the link.
		Assert.Equal(Vector3.zero, pause.transform.localScale);
		UIPopController.CloseUpper(quit);
		Assert.False(quit.gameObject.activeSelf);
		Assert.Equal(Vector3.one, pause.transform.localScale);
		Assert.Null(quit.Parent);

		// Init hides every open popup, and closing a guide that was never opened still returns a
		// node.
		UIPopController.Init();
		Assert.False(pause.gameObject.activeSelf);
		Assert.Null(UIPopController.Close<UIPopGuide>().Parent);
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, played through the example's scene and its commands.</summary>
public class GameTests : SceneTest
{
	const string PAIR = "0,0/0,1";
	const string TWO_SOCKETS = "0,0/8,0";

	string FallingRow
	{
		get { return Board.Single(row => row.Contains('B')); }
	}

	[Fact]
	public void StartFadesInTheIntroSignsInAndTurnsTheAdOnAfterTheFade()
	{
		UIPanel blinder = Scene.UIRoot.transform.GetComponentsInChildren<UIPanel>(true).First(p => p.name == "SceneBlinder");
		Assert.True(Scene.Intro.gameObject.activeInHierarchy);
		Assert.True(blinder.gameObject.activeSelf);
		Assert.False(Scene.AD.activeSelf);

		Wait(0.2f);
		Assert.True(Social.localUser.authenticated);
		Assert.InRange(blinder.alpha, 0.01f, 0.99f);
		Assert.False(Scene.AD.activeSelf);

		Wait(0.4f);
		Assert.False(blinder.gameObject.activeSelf);
		Assert.True(Scene.AD.activeSelf);
	}

	[Fact]
	public void PlayShowsTheGuideOnceAndItsFourthPageTapOpensTheGame()
	{
		Wait(0.6f);
		Do("play");
		Wait(0.5f);
		Assert.NotNull(Popup<UIPopGuide>());
		Assert.Equal("'play' is not on screen", Scene.Command("play"));
		Do("next", "next", "next");
		Assert.NotNull(Popup<UIPopGuide>());
		Do("next");
		Wait(0.3f);
		Assert.Null(Popup<UIPopGuide>());
		Wait(1.2f);
		Assert.True(Scene.Game.gameObject.activeInHierarchy);
		Assert.False(Scene.Intro.gameObject.activeInHierarchy);

		Scene = GameScene.Build(DataPath);
		Wait(0.6f);
		Do("play");
		Wait(1.2f);
		Assert.Null(Popup<UIPopGuide>());
		Assert.True(Scene.Game.gameObject.activeInHierarchy);
	}

	[Fact]
	public void GuideButtonPagesThroughTheGuideAndClosesIt()
	{
		UITexture texture = Scene.Guide.GetComponentsInChildren<UITexture>(true)[0];
		Wait(0.6f);
		Do("guide");
		Wait(0.5f);
		Assert.Equal("t01(Clone)", texture.mainTexture.name);
		Do("next");
		Assert.Equal("t02(Clone)", texture.mainTexture.name);
		Do("next", "next");
		Assert.Equal("t04(Clone)", texture.mainTexture.name);
		Do("next");
		Wait(0.3f);
		Assert.Null(Popup<UIPopGuide>());
		Assert.True(Scene.Intro.gameObject.activeInHierarchy);
		Assert.Equal(1, PlayerPrefs.GetInt("IsShowGuide"));
	}

	[Fact]
	public void GameStartLaysOutStageOneTheLineTheScoresThePreviewAndAFallingGroup()
	{
		PlayerPrefs.SetInt("BESTSCORE_KEY_010", 120);
		StartGame(shape: PAIR);

		Assert.Equal(5, Board[13].Count(c => c == 'o'));
		Assert.Equal(5, CountOnBoard('o'));
		Assert.Equal(70f, Scene.Board.GetComponentInChildren<BoundraryLine>().transform.localPosition.y);
		Assert.Equal("0", Scene.Score.text);
		Assert.Equal("120", Scene.BestScore.text);
		Assert.Equal(2, Scene.Board.GetComponentsInChildren<BlockUnit>().Count(u => u.transform.localScale.x < 0.5f));
		Assert.Equal('B', Cell(4, 10));
		Assert.Equal('B', Cell(4, 11));

		Wait(1.05f);
		Assert.Equal('B', Cell(4, 8));
		Assert.Equal('B', Cell(4, 9));
		Assert.Equal('.', Cell(4, 11));
	}

	[Fact]
	public void LeftAndRightMoveAColumnATapAndEveryIntervalWhileHeld()
	{
		StartGame(shape: "0,0/1,0");
		Do("left");
		Assert.Equal("...BB....", FallingRow);
		Do("right", "right");
		Assert.Equal(".....BB..", FallingRow);

		Do("hold left");
		Wait(0.32f);
		Do("release");
		Assert.Equal("...BB....", FallingRow);
		Wait(0.15f);
		Assert.Equal("...BB....", FallingRow);

		Do("left", "left", "left", "left");
		Assert.Equal("BB.......", FallingRow);
	}

	[Fact]
	public void DropLandsTheGroupAtOnceAndLeftAndRightNoLongerMoveIt()
	{
		StartGame(TWO_SOCKETS, "0,0/1,0/0,1");
		Do("drop");
		Wait(0.05f);
		Assert.Equal('.', Cell(4, 10));
		Assert.Equal('B', Cell(4, 1));
		Assert.Equal('B', Cell(5, 1));
		Assert.Equal('B', Cell(4, 2));
		Do("left");
		Assert.Equal('B', Cell(4, 1));
		Assert.Equal('.', Cell(3, 1));
	}

	[Fact]
	public void LandingHardensTheLowestBlockOfAnEvenStackAndTurnsOddStacksRed()
	{
		StartGame(TWO_SOCKETS, PAIR);
		Do("left", "left", "left", "left", "drop");
		Wait(1f);
		Assert.Equal('E', Cell(0, 0));
		Assert.Equal('R', Cell(0, 1));
		Assert.Equal('.', Cell(0, 2));
		Assert.Equal('o', Cell(8, 0));

		Do("drop");
		Wait(1f);
		Assert.Equal('B', Cell(4, 1));
		Assert.Equal('B', Cell(4, 2));
	}

	[Fact]
	public void CompleteLineScoresBlinksAndTakesTheTopTwoRowsAway()
	{
		StartGame("0,0/8,0/0,1/8,1", PAIR);
		Do("left", "left", "left", "left", "drop");
		Wait(1.5f);
		Do("right", "right", "right", "right");
		string log = Log(() => Scene.Command("drop"));
		log += Log(() => Wait(0.95f));

		Assert.Equal('C', Cell(0, 0));
		Assert.Equal('C', Cell(8, 0));
		Assert.Equal("10", Scene.Score.text);
		Assert.Contains("sound: ui_line_clear", log);
		UILabel number = Scene.Board.GetComponentsInChildren<UILabel>().Single(l => l.name == "FX_Number(Clone)");
		Assert.Equal("[b]10", number.text);
		Assert.Equal('R', Cell(0, 2));

		Wait(0.5f);
		Assert.Equal('.', Cell(0, 2));
		Assert.Equal('.', Cell(8, 2));
		Assert.Equal('o', Cell(0, 1));
		Assert.Equal('C', Cell(0, 0));
	}
}

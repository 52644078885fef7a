/*
 * Plays the game end to end through on-screen commands and reads the board as rows of letters,
 * where B marks the falling group, o a stage block, E a hardened block, R a red block and C a
 * cleared line. Shape and stage strings list "col,row" cells separated by slashes, and
 * SceneTest.StartGame pushes them into the data tables before play begins. Tests that rebuild the
 * scene keep the same DataPath, so saved flags, the best score and the reported ranking carry over
 * into the next run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, played through the example's scene and its commands.</summary>
public class GameTests : SceneTest
{
	/// <summary>
	/// PAIR is a vertical two-block group, and TWO_SOCKETS puts one stage block at each end of the
	/// bottom row.
	/// </summary>
	const string PAIR = "0,0/0,1";
	const string TWO_SOCKETS = "0,0/8,0";

	string FallingRow
	{
		// Single throws unless exactly one row holds B, so this is used only with flat, one-row
		// groups.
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
		bool signedIn = false;
		// The callback reports true only once sign-in has finished, which it has within 0.2
		// seconds.
		Social.ReportScore(0, "check", ok => signedIn = ok);
		Assert.True(signedIn);
		// Partway through the fade the blinder is neither clear nor opaque, and the ad stays off
		// until the fade ends.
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
		// While the guide covers the intro, the play button cannot be pressed, and Command returns
		// a message instead of null.
		Assert.Equal("'play' is not on screen", Scene.Command("play"));
		Do("next", "next", "next");
		Assert.NotNull(Popup<UIPopGuide>());
		// The fourth "next" closes the guide and goes on into the game.
		Do("next");
		Wait(0.3f);
		Assert.Null(Popup<UIPopGuide>());
		Wait(1.2f);
		Assert.True(Scene.Game.gameObject.activeInHierarchy);
		Assert.False(Scene.Intro.gameObject.activeInHierarchy);

		// The rebuilt scene reads the saved guide flag, so play skips the guide this time.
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
		// Closing the guide saves the flag that marks it as seen.
		Assert.Equal(1, PlayerPrefs.GetInt("IsShowGuide"));
	}

	[Fact]
	public void GameStartLaysOutStageOneTheLineTheScoresThePreviewAndAFallingGroup()
	{
		PlayerPrefs.SetInt("BESTSCORE_KEY_010", 120);
		StartGame(shape: PAIR);

		// The default stage 1 puts five blocks in the bottom row, and those are the only stage
		// blocks.
		Assert.Equal(5, Board[13].Count(c => c == 'o'));
		Assert.Equal(5, CountOnBoard('o'));
		Assert.Equal(70f, Scene.Board.GetComponentsInChildren<BoundraryLine>()[0].transform.localPosition.y);
		Assert.Equal("0", Scene.Score.text);
		Assert.Equal("120", Scene.BestScore.text);
		Assert.Equal(new[] { "B", "B" }, Scene.NextRows());
		// A new group appears at column 4, here filling rows 10 and 11.
		Assert.Equal('B', Cell(4, 10));
		Assert.Equal('B', Cell(4, 11));

		Wait(1.05f);
		// After about a second the pair has fallen two rows, from rows 10–11 to rows 8–9.
		Assert.Equal('B', Cell(4, 8));
		Assert.Equal('B', Cell(4, 9));
		Assert.Equal('.', Cell(4, 11));
	}

	[Fact]
	public void ThePreviewGroupIsTheOneThatFallsAtTheNextSpawn()
	{
		// No shape is pushed, so the shapes come from the default data, and the preview is
		// compared with the group that falls next.
		StartGame(TWO_SOCKETS);
		string[] next = Scene.NextRows();
		Do("drop");
		Wait(1.5f);
		// The top ten rows hold only the new group. The bounding box of its B cells is cut out and
		// compared with the preview rows.
		string[] falling = Board.Take(10).Where(row => row.Contains('B')).ToArray();
		int left = falling.Min(row => row.IndexOf('B'));
		int right = falling.Max(row => row.LastIndexOf('B'));
		Assert.Equal(next, falling.Select(row => row.Substring(left, right - left + 1)));
	}

	[Fact]
	public void LeftAndRightMoveAColumnATapAndEveryIntervalWhileHeld()
	{
		StartGame(shape: "0,0/1,0");
		Do("left");
		// The flat pair starts in columns 4–5, so one tap to the left puts it in columns 3–4.
		Assert.Equal("...BB....", FallingRow);
		Do("right", "right");
		Assert.Equal(".....BB..", FallingRow);

		Do("hold left");
		// Holding for 0.32 s moves it two columns, from 5–6 to 3–4, and after release it stops.
		Wait(0.32f);
		Do("release");
		Assert.Equal("...BB....", FallingRow);
		Wait(0.15f);
		Assert.Equal("...BB....", FallingRow);

		Do("left", "left", "left", "left");
		// Taps past the left wall are ignored, and the group stays in columns 0–1.
		Assert.Equal("BB.......", FallingRow);
	}

	[Fact]
	public void DropLandsTheGroupAtOnceAndLeftAndRightNoLongerMoveIt()
	{
		StartGame(TWO_SOCKETS, "0,0/1,0/0,1");
		Do("drop");
		Wait(0.05f);
		Assert.Equal('.', Cell(4, 10));
		// The L-shaped group comes to rest with its foot in row 1, and once it has landed, left no
		// longer moves it.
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
		Wait(1.4f);
		// The pair lands on the socket in column 0. Once settled, that column reads E then R with
		// row 2 empty, while the untouched socket in column 8 stays o.
		Assert.Equal('E', Cell(0, 0));
		Assert.Equal('R', Cell(0, 1));
		Assert.Equal('.', Cell(0, 2));
		Assert.Equal('o', Cell(8, 0));

		Do("drop");
		Wait(1f);
		// With no socket beneath it, a pair dropped in column 4 stays as plain B blocks.
		Assert.Equal('B', Cell(4, 1));
		Assert.Equal('B', Cell(4, 2));
	}

	[Fact]
	public void CompleteLineScoresBlinksAndTakesTheTopTwoRowsAway()
	{
		// Two-high stacks at both ends, plus pairs dropped beside them, fill the bottom rows.
		StartGame("0,0/8,0/0,1/8,1", PAIR);
		Do("left", "left", "left", "left", "drop");
		Wait(2f);
		Do("right", "right", "right", "right");
		// Log captures the sound lines written during the drop and the wait that follows.
		string log = Log(() => Scene.Command("drop"));
		log += Log(() => Wait(1.7f));

		Assert.Equal('C', Cell(0, 0));
		Assert.Equal('C', Cell(8, 0));
		// One line scores 10, and the floating number shows the same 10 with a bold tag.
		Assert.Equal("10", Scene.Score.text);
		Assert.Contains("sound: ui_line_clear", log);
		UILabel number = Scene.Board.GetComponentsInChildren<UILabel>().Single(l => l.name == "FX_Number(Clone)");
		Assert.Equal("[b]10", number.text);
		Assert.Equal('R', Cell(0, 2));

		Wait(0.5f);
		// After the blink, rows 2 and above are cleared and the block in row 1 becomes a stage
		// block.
		Assert.Equal('.', Cell(0, 2));
		Assert.Equal('.', Cell(8, 2));
		Assert.Equal('o', Cell(0, 1));
		Assert.Equal('C', Cell(0, 0));
	}

	/// <summary>
	/// TALL is a vertical group four blocks high, used to fill the column quickly.
	/// </summary>
	const string TALL = "0,0/0,1/0,2/0,3";

	/// <summary>Scores a line with two pairs at the sides, then fills column 4 until no group fits.</summary>
	void ScoreALineThenFillUp()
	{
		StartGame("0,0/8,0/0,1/8,1", PAIR);
		Do("left", "left", "left", "left", "drop");
		Wait(2f);
		Do("right", "right", "right", "right", "drop");
		Wait(3f);
		FillUp();
	}

	void FillUp()
	{
		for (int kind = 1; kind <= 9; kind++)
		{
			StdManager.Push("block", kind, "blocks", TALL);
		}
		// At most four drops are made, stopping early once the result popup appears.
		for (int i = 0; i < 4 && Popup<UIPopResult>() == null; i++)
		{
			Do("drop");
			Wait(2f);
		}
		Wait(1.2f);
	}

	[Fact]
	public void StageClearScoresMovesDownAndTheNextStageRisesWithTheLine()
	{
		StartGame(TWO_SOCKETS, PAIR);
		// Three centre drops stack in column 4, and then the sides are filled to finish the stage.
		for (int i = 0; i < 3; i++)
		{
			Do("drop");
			Wait(1.5f);
		}
		Do("left", "left", "left", "left", "drop");
		Wait(1.5f);
		Do("right", "right", "right", "right");
		string log = Log(() =>
		{
			Scene.Command("drop");
			Wait(2.2f);
		});

		Assert.Contains("sound: ui_line_clear", log);
		Assert.Contains("sound: ui_stage_clear", log);
		// The line and the stage clear together bring the score to 60.
		Assert.Equal("60", Scene.Score.text);
		Wait(1.5f);
		// The boundary line rises from 70 to 140, and the next stage brings ten blocks, with an E
		// at the foot of column 4 under three R blocks.
		Assert.Equal(140f, Scene.Board.GetComponentsInChildren<BoundraryLine>()[0].transform.localPosition.y);
		Assert.Equal(10, CountOnBoard('o') + CountOnBoard('E'));
		Assert.Equal('E', Cell(4, 0));
		Assert.Equal("RRR", new string(new[] { Cell(4, 2), Cell(4, 3), Cell(4, 4) }));
	}

	[Fact]
	public void GameOverShowsTheResultAndTheBestScoreIsKeptAcrossRuns()
	{
		string log = Log(ScoreALineThenFillUp);
		UIPopResult result = Popup<UIPopResult>();
		Assert.NotNull(result);
		Assert.Contains("sound: ui_gameover", log);
		UILabel[] labels = result.GetComponentsInChildren<UILabel>();
		Assert.Equal("10", labels.Single(l => l.name == "ResultScore").text);
		Assert.Equal("10", labels.Single(l => l.name == "ResultBestScore").text);

		// The rebuilt scene shares the DataPath, so the best score of 10 survives the run.
		Scene = GameScene.Build(DataPath);
		StartGame();
		Assert.Equal("10", Scene.BestScore.text);
	}

	[Fact]
	public void RankingOnTheNextRunsIntroShowsTheReportedScore()
	{
		ScoreALineThenFillUp();
		Scene = GameScene.Build(DataPath);
		Wait(1f);
		string log = Log(() => Do("ranking"));
		// The score reported in the earlier run shows up when the ranking opens in the next one.
		Assert.Contains("Leaderboard LEADERBOARD_RANK_ID_PLACEHOLDER: 10", log);
	}

	[Fact]
	public void RestartStartsANewGameAndEveryThirdRestartShowsTheAdFirst()
	{
		StartGame(TWO_SOCKETS, TALL);
		// The skeleton is fetched again after each restart, and its skin is checked after the
		// third.
		Spine.Skeleton skeleton = Scene.Result.GetComponentsInChildren<SkeletonAnimation>(true)[0].skeleton;
		for (int restart = 1; restart <= 3; restart++)
		{
			FillUp();
			Assert.NotNull(Popup<UIPopResult>());
			string log = Log(() =>
			{
				Do("restart");
				Wait(1.2f);
			});
			Assert.Null(Popup<UIPopResult>());
			// The interstitial ad is logged only on the third restart.
			Assert.Equal(restart == 3, log.Contains("ad: interstitial"));
			// A fresh game shows a single four-block TALL group at column 4.
			Assert.Equal(4, Board.Sum(row => row.Count(c => c == 'B')));
			Assert.Equal('B', Cell(4, 10));
			skeleton = Scene.Result.GetComponentsInChildren<SkeletonAnimation>(true)[0].skeleton;
		}
		Assert.Equal("normal", skeleton.Skin.Name);
	}

	[Fact]
	public void PauseStopsTheFallTogglesSoundAndResumesOrRetries()
	{
		StartGame(shape: PAIR);
		Do("pause");
		Wait(0.6f);
		Assert.NotNull(Popup<UIPopPause>());
		// A snapshot of the board shows that nothing falls while paused.
		string before = string.Join("\n", Board);
		Wait(2f);
		Assert.Equal(before, string.Join("\n", Board));
		// The pause popup covers the game buttons, so "left" is refused.
		Assert.Equal("'left' is not on screen", Scene.Command("left"));

		Do("sound");
		// The mute flag is static on SoundManager, and the label switches to "Sound Off".
		Assert.True(SoundManager.IsMute);
		Assert.Contains(Scene.Pause.GetComponentsInChildren<UILabel>(), l => l.text == "Sound Off");

		Do("resume");
		Wait(0.8f);
		Assert.Null(Popup<UIPopPause>());
		Wait(1f);
		Assert.NotEqual(before, string.Join("\n", Board));

		Do("pause");
		Wait(0.6f);
		// Retry starts a new game whose only falling blocks are one fresh pair.
		Do("retry");
		Wait(0.7f);
		Assert.Null(Popup<UIPopPause>());
		Assert.Equal('B', Cell(4, 10));
		Assert.Equal('B', Cell(4, 11));
		Assert.Equal(2, CountOnBoard('B'));
	}

	[Fact]
	public void BackKeyOpensTheQuitPopupOverThePausedGameCancelResumesAndOkQuits()
	{
		bool quit = false;
		// The handler is removed in the finally block so later tests do not see this quit.
		System.Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		try
		{
			StartGame(shape: PAIR);
			Do("pause");
			Wait(0.6f);
			Do("back");
			Wait(0.6f);
			Assert.Null(Popup<UIPopPause>());
			Assert.NotNull(Popup<UIPopQuit>());
			string before = string.Join("\n", Board);
			Wait(1f);
			Assert.Equal(before, string.Join("\n", Board));

			Do("cancel");
			Wait(0.8f);
			Assert.Null(Popup<UIPopQuit>());
			Wait(1f);
			Assert.NotEqual(before, string.Join("\n", Board));

			for (int frame = 0; frame < 60; frame++)
			{
				// The Escape key is added again before every frame, 60 frames at 1/60 s each, so
				// it stays held for one simulated second.
				Input.heldKeys.Add(KeyCode.Escape);
				Wait(1f / 60f);
			}
			Assert.Equal(UIPopNode.ShowState.Complete, Popup<UIPopQuit>().State);
			Assert.False(quit);
			Do("ok");
			// Pressing OK in the quit popup raises Application.quitting.
			Assert.True(quit);
		}
		finally
		{
			Application.quitting -= onQuit;
		}
	}

	[Fact]
	public void EachEventPlaysItsNamedSoundUnlessMuted()
	{
		StartGame(shape: PAIR);
		string log = Log(() => Do("left", "right", "drop"));
		// Each button logs its own sound name, one per line.
		Assert.Equal(new[] { "sound: ui_btn_click_left", "sound: ui_btn_click_right", "sound: ui_btn_click_down" },
			log.Split('\n', System.StringSplitOptions.RemoveEmptyEntries));

		SoundManager.IsMute = true;
		// The wait lets the dropped pair land, so that the next "left" and "drop" act on a new
		// group and, while muted, log nothing.
		Wait(1.5f);
		Assert.Equal(string.Empty, Log(() => Do("left", "drop")));
	}
}

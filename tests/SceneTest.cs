using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new scene from the example's builder, with its saved data in a folder of its
/// own, and runs it in simulated frames.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "falling-block-tests", Guid.NewGuid().ToString("N"));
	protected GameScene Scene;

	protected SceneTest()
	{
		SoundManager.IsMute = false;
		Scene = GameScene.Build(DataPath);
	}

	public void Dispose()
	{
		Engine.Reset();
		SoundManager.IsMute = false;
		if (Directory.Exists(DataPath))
		{
			Directory.Delete(DataPath, true);
		}
	}

	protected static void Wait(float seconds)
	{
		GameScene.Wait(seconds);
	}

	/// <summary>Applies commands that must all be on screen.</summary>
	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Assert.Null(Scene.Command(command));
		}
	}

	/// <summary>What the game logged (sounds, ads, leaderboard, errors) while the action ran.</summary>
	protected static string Log(Action action)
	{
		TextWriter old = Console.Out;
		TextWriter oldError = Console.Error;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		Console.SetError(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
			Console.SetError(oldError);
		}
		return writer.ToString();
	}

	/// <summary>
	/// Plays on from the intro, the guide already seen, until the first group falls. The stage
	/// given spans columns 0 to 8, so it is never shifted; every falling group takes one shape.
	/// </summary>
	protected void StartGame(string stage1 = null, string shape = null)
	{
		if (stage1 != null)
		{
			StdManager.Push("stage", 1, "blocks", stage1);
		}
		if (shape != null)
		{
			for (int kind = 1; kind <= 9; kind++)
			{
				StdManager.Push("block", kind, "blocks", shape);
			}
		}
		PlayerPrefs.SetInt("IsShowGuide", 1);
		Do("play");
		Wait(1.2f);
	}

	protected string[] Board
	{
		get { return Scene.BoardRows(); }
	}

	/// <summary>The letter at a cell, row 0 at the bottom.</summary>
	protected char Cell(int col, int row)
	{
		string[] rows = Board;
		return rows[rows.Length - 1 - row][col];
	}

	protected int CountOnBoard(char letter)
	{
		return Board.Sum(row => row.Count(c => c == letter));
	}

	protected T Popup<T>() where T : UIPopNode
	{
		return Scene.UIRoot.GetComponentsInChildren<T>().FirstOrDefault();
	}
}

/*
 * The constructor loads stage 1 into a fresh StageInfo; its four sockets are columns 0 and 8 of
 * rows 0 and 1, written as col,row pairs. Put places a pooled block with a group id and type and
 * adds it to PlayBlockList, and RowOf reads its row after UpdateMapping. The tests check moves
 * under each MoveType, drop depth, the harden, move-all, line, clear and remove jobs, stage choice
 * and scoring.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>
/// The board rules that the game's jobs rest on, on the scene's board set up as the game sets it
/// up (SceneMainGame's Awake), with no game running on it.
/// </summary>
public class BoardRuleTests : SceneTest
{
	readonly StageInfo mStage = new StageInfo();

	public BoardRuleTests()
	{
		Scene.Game.gameObject.SetActive(true);
		StdManager.Push("stage", 1, "blocks", "0,0/8,0/0,1/8,1");
		mStage.ClearAll();
		mStage.SetStage(1);
	}

	BlockUnit Put(int col, int row, int groupId, BlockType type = BlockType.Even)
	{
		BlockUnit unit = BlockPool.Instance.Pop(col, row);
		unit.Info = new BlockInfo(col, row, groupId, type);
		mStage.PlayBlockList.Add(unit);
		return unit;
	}

	static int RowOf(BlockUnit unit)
	{
		unit.UpdateMapping();
		return unit.coorCenter.row;
	}

	[Fact]
	public void IsMoveAbleFollowsTheRuleOfEachMoveType()
	{
		BlockUnit a = Put(4, 5, 1);
		Put(4, 6, 1);
		Put(5, 5, 2);
		Put(3, 5, -1);

		// Fall accepts a cell of a's own group but refuses group 2, the group −1 block, and cells
		// off the board at column or row −1. Drop refuses (0,1) yet accepts the group −1 cell.
		Assert.True(a.IsMoveAble(0, 1, MoveType.Fall));
		Assert.False(a.IsMoveAble(1, 0, MoveType.Fall));
		Assert.False(a.IsMoveAble(-1, 0, MoveType.Fall));
		Assert.False(a.IsMoveAble(-5, 0, MoveType.Fall));
		Assert.False(a.IsMoveAble(0, -6, MoveType.Fall));

		Assert.False(a.IsMoveAble(0, 1, MoveType.Drop));
		Assert.True(a.IsMoveAble(0, 0, MoveType.Drop));
		Assert.True(a.IsMoveAble(-1, 0, MoveType.Drop));

		// Harden, unlike Fall, enters the socket rows of column 0. It does not enter column 1,
		// which has no socket, nor a socket already filled.
		BlockUnit corner = Put(0, 2, 3);
		Assert.True(corner.IsMoveAble(0, -1, MoveType.Harden));
		Assert.True(corner.IsMoveAble(0, -2, MoveType.Harden));
		Assert.False(corner.IsMoveAble(1, -1, MoveType.Harden));
		Assert.False(corner.IsMoveAble(0, -1, MoveType.Fall));
		Put(0, 1, 4);
		Assert.False(corner.IsMoveAble(0, -1, MoveType.Harden));
	}

	[Fact]
	public void DropAbleRowCountCountsTheFreeRowsBelow()
	{
		// Worked: in column 4, which has no socket, (4,5) can drop three rows to row 2 and (4,2)
		// none; (0,2) hardens two rows down to socket row 0.
		Assert.Equal(-3, Put(4, 5, 1).DropAbleRowCount(MoveType.Drop));
		Assert.Equal(-2, Put(0, 2, 2).DropAbleRowCount(MoveType.Harden));
		Assert.Equal(0, Put(4, 2, 3).DropAbleRowCount(MoveType.Harden));
	}

	[Fact]
	public void HardenSendsTheLowestBlockOfAnEvenStackIntoTheSocketsAndReddensAnOddStack()
	{
		BlockUnit low = Put(0, 2, 1);
		BlockUnit high = Put(0, 3, 1);
		BlockUnit[] odd = { Put(8, 2, 2), Put(8, 3, 2), Put(8, 4, 2) };
		BlockUnit[] stuck = { Put(4, 2, 3), Put(4, 3, 3) };
		bool called = false;

		new HandleHarden(mStage).Action(new TweenCallback(() => called = true));
		// These are read right after Action: low is already an Equip in socket row 0 and high is
		// at row 2. The three-block stack in column 8 is Odd, and the pair in column 4, which has
		// no socket, is unchanged. The callback waits for the 1 s.
		Assert.Equal(0, RowOf(low));
		Assert.Equal(2, RowOf(high));
		Assert.Equal(BlockType.Equip, low.Info.Type);
		Assert.Equal(new List<BlockUnit> { low }, mStage.PlayBlockInSocketList);
		Assert.All(odd, u => Assert.Equal(BlockType.Odd, u.Info.Type));
		Assert.All(stuck, u => Assert.Equal(BlockType.Even, u.Info.Type));
		Assert.Equal(2, RowOf(stuck[0]));
		Assert.False(called);
		Wait(1f);
		Assert.True(called);

		called = false;
		// With true, high keeps row 2 and turns Odd.
		new HandleHarden(mStage).Action(new TweenCallback(() => called = true), true);
		Assert.Equal(2, RowOf(high));
		Assert.Equal(BlockType.Odd, high.Info.Type);
		Wait(1f);
		Assert.True(called);
	}

	[Fact]
	public void HardenCallsBackOnlyWhenTheSlowestColumnHasLanded()
	{
		Put(0, 2, 1);
		Put(0, 3, 1);
		Put(8, 2, 2);
		bool called = false;
		new HandleHarden(mStage).Action(new TweenCallback(() => called = true));
		// The callback comes between 0.5 and 0.8 s.
		Wait(0.5f);
		Assert.False(called);
		Wait(0.3f);
		Assert.True(called);
	}

	[Fact]
	public void MoveAllReturnsAMoveEvenWithOneBlockAColumn()
	{
		mStage.ClearStage();
		BlockUnit a = Put(4, 5, 1);
		Put(5, 6, 2);
		// Action(−2, 0) lowers a by two rows, from 5 to 3.
		Tweener move = new HandleMoveAll(mStage).Action(-2, 0) as Tweener;
		Assert.NotNull(move);
		Assert.Equal(3, RowOf(a));
	}

	[Fact]
	public void ScanCompleteLineTakesARowOnlyWhenEverySocketInItIsFilled()
	{
		BlockUnit left = Put(0, 0, 1, BlockType.Equip);
		// One filled socket of row 0 is not enough, and a scan of row 1 takes nothing. With both
		// sockets filled, ActionCompleteLine applies the step, turning left into Equip_Complete,
		// and returns a tween.
		mStage.ScanCompleteLine(0);
		Assert.Empty(mStage.CompleteLineBlockList);

		BlockUnit right = Put(8, 0, 2, BlockType.Equip);
		mStage.ScanCompleteLine(1);
		Assert.Empty(mStage.CompleteLineBlockList);
		mStage.ScanCompleteLine(0);
		Assert.Equal(new List<BlockUnit> { left, right }, mStage.CompleteLineBlockList);

		Tweener last = mStage.ActionCompleteLine(u => u.SetType(BlockType.Equip_Complete, 0.35f));
		Assert.NotNull(last);
		Assert.Equal(BlockType.Equip_Complete, left.Info.Type);
	}

	[Fact]
	public void CheckClearCountsTheSocketsStillOpen()
	{
		HandleCheckClear check = new HandleCheckClear(mStage);
		// The open sockets counted go 4, then 2, then 0.
		Assert.Equal(4, (int)check.Action());
		Put(0, 0, 1, BlockType.Equip);
		Put(8, 1, 2, BlockType.Equip);
		Assert.Equal(2, (int)check.Action());
		Put(0, 1, 3, BlockType.Equip);
		Put(8, 0, 4, BlockType.Equip);
		Assert.Equal(0, (int)check.Action());
	}

	[Fact]
	public void RemoveLineTakesTheBlocksOfTheRowsBetweenItsBoundsAndCountsTheRows()
	{
		BlockUnit kept = Put(4, 2, 1);
		BlockUnit a = Put(4, 3, 1);
		BlockUnit b = Put(5, 3, 2);
		BlockUnit c = Put(4, 5, 3);
		HandleRemoveLine remove = new HandleRemoveLine(mStage);

		// Bounds 6 and 3 take a, b and c, but not the block in row 2, and they empty map cell
		// (4,3). The 2 equals the rows, 3 and 5, that held blocks.
		Assert.Equal(2, (int)remove.Action(6, 3));
		Assert.Equal(2, remove.RemoveCount);
		Assert.Equal(new List<BlockUnit> { kept }, mStage.PlayBlockList);
		Assert.False(a.gameObject.activeSelf);
		Assert.False(b.gameObject.activeSelf);
		Assert.False(c.gameObject.activeSelf);
		Assert.Empty(CoordinateHelper.GetNodes(4, 3));
	}

	[Fact]
	public void SetStageFallsBackTenStagesAtATimeAndNeverBelowOne()
	{
		mStage.ClearAll();
		// 12 − 10 gives stage 2; 99 ends at stage 1.
		mStage.SetStage(12);
		Assert.Equal(2, mStage.NowStage);
		Assert.Equal(2, mStage.MaxStageRow);
		mStage.ClearAll();
		mStage.SetStage(99);
		Assert.Equal(1, mStage.NowStage);
		mStage.NextStage();
		Assert.Equal(2, mStage.NowStage);
	}

	[Fact]
	public void ScoreAddsCombosStageScoresAndKeepsOnlyAHigherBest()
	{
		UIScore score = Scene.Game.GetComponentsInChildren<UIScore>()[0];
		PlayerPrefs.SetInt("BESTSCORE_KEY_010", 70);
		score.Reset();
		// Worked: line scores 10, 20 and 40 double with the combo, and after ResetCombo the score
		// is 10 again. Stage clear 2 adds 100 and stage clear 7 adds 0, for a total of 180, which
		// beats the stored 70 only once.
		Assert.Equal(10, score.AddScoreLineComplete());
		Assert.Equal(0, score.ComboCount);
		Assert.Equal(20, score.AddScoreLineComplete());
		Assert.Equal(1, score.ComboCount);
		Assert.Equal(40, score.AddScoreLineComplete());
		score.ResetCombo();
		Assert.Equal(10, score.AddScoreLineComplete());
		Assert.Equal(100, score.AddScoreStageClear(2));
		Assert.Equal(0, score.AddScoreStageClear(7));
		Assert.Equal(180, score.Score);
		Assert.Equal("180", Scene.Score.text);

		Assert.True(score.RenewBestScore());
		Assert.False(score.RenewBestScore());
		Assert.Equal(180, PlayerPrefs.GetInt("BESTSCORE_KEY_010"));
		// Reset zeroes the score, but the BestScore label keeps 180.
		score.Reset();
		Assert.Equal(0, score.Score);
		Assert.Equal("180", Scene.BestScore.text);
		Assert.False(score.RenewBestScore());
	}
}

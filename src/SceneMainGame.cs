/*
 * Runs one session of a falling-block game. Awake builds a single StageInfo and hands it to the
 * harden, clear-check, move-all, remove-line and rise handlers, and blocks then spawn one group at
 * a time. Each landing starts a callback chain: StartHandle, Hanle_BlockType,
 * Handle_CheckCompleteLine, then Handle_RemoveBonusLines, which either removes blocks and restarts
 * the chain or goes to Handle_CheckClear. That step spawns the next group, or clears the stage and
 * raises the next one. When a spawned group collides at its start point, a result popup appears
 * whose restart calls GameStart, and GameStart tears down all pending work before it begins again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;


public class SceneMainGame : SceneNode 
{

    [SerializeField] private UIBackground CCUIBg;
    [SerializeField] private UIScore CCUIScore;
    [SerializeField] private BlockPool CCBLockPool;
    [SerializeField] private BoundraryLine CCBoundraryLine;
    [SerializeField] private Transform CCNextBlockPosition;
    [SerializeField] private LineRemoveArea CCPlayBlockRemoveArea;
    [SerializeField] private LineRemoveArea CCStageBlockRemoveArea;

	/// <summary>
	/// Shared by reference with every handler. It is never reassigned, and ClearAll resets it in
	/// place.
	/// </summary>
	StageInfo mStageInfo = new StageInfo ();

    HandleHarden mHandleHarden;
    HandleCheckClear mHandleCheckClear;
    HandleMoveAll mHandleMoveAll;
    HandleRemoveLine mHandleRemove;
    HandleRiseNextStage HandleRiseNextStage;

    BlockGroup mNowBlocks;
    BlockGroup mNextBlocks;

    /// <summary>
    /// Set by Pause. While it is true, INextBlock waits before spawning.
    /// </summary>
    bool mIsPause;

    int mWillRemoveBlockCount;

	void Awake()
	{
        CCUIBg.Init();
        CCUIScore.Reset();
        CCBLockPool.Init();

        // Seeding from the timestamp gives a different block sequence on each launch.
        UnityEngine.Random.seed = (int)Util.TimeStamp;

		mHandleHarden = new HandleHarden (mStageInfo);
		mHandleCheckClear = new HandleCheckClear (mStageInfo);
		mHandleMoveAll = new HandleMoveAll (mStageInfo); 
		mHandleRemove = new HandleRemoveLine (mStageInfo);
        HandleRiseNextStage = new HandleRiseNextStage(mStageInfo);
	}

    public void OnCompleteDownloadData()
    {
        GameStart();
    }

	protected override void OnAppear ()
	{
        GameStart();
	}

    /// <summary>
    /// Stops everything left from a previous round before touching state: tweens on this id, the
    /// spawn coroutine, a pending StartHandle Invoke and button repeats. Without this, a late
    /// callback could act on the fresh stage.
    /// </summary>
    private void GameStart()
    {
        DOTween.Kill(GetHashCode());
        StopCoroutine("INextBlock");
        CancelInvoke();
        OnButtonRelease();

        if (mNowBlocks != null)
        {
            mNowBlocks.Clear();
            mNowBlocks = null;
        }
        if (mNextBlocks != null)
        {
            mNextBlocks.Clear();
            mNextBlocks = null;
        }

        // ClearAll returns the old units to the pool. SetStage(1) then builds the first layout, so
        // MaxStageRow is ready for the boundary line.
        mStageInfo.ClearAll();

        mStageInfo.SetStage(1);

        CCBoundraryLine.SetPosition(mStageInfo.MaxStageRow, 400);
        
        CCUIScore.Reset();       

        NextBlock();
    }

	/// <summary>
	/// Promotes the previewed group to play and makes a new preview. On the first call there is no
	/// preview, so two groups are created. Random.Range(1, 10) on ints yields 1 to 9.
	/// </summary>
	BlockGroup GetNextBlock()
	{
        BlockGroup ret;
        if (mNextBlocks != null)
        {
            ret = mNextBlocks;
            mNextBlocks.IncreaseDepth(1);
        }
        else
        {
            ret = CCBLockPool.CreateBlock(UnityEngine.Random.Range(1, 10));
        }

        // Taken off the map and lowered one depth step while it only serves as the preview.
        // IncreaseDepth(1) restores that step when the group is promoted.
        mNextBlocks = CCBLockPool.CreateBlock(UnityEngine.Random.Range(1, 10));
        mNextBlocks.SetPosition(CCNextBlockPosition.position, 0.33f);
        mNextBlocks.RemoveAtMap();
        mNextBlocks.IncreaseDepth(-1);

		return ret;
	}


	/// <summary>
	/// The combo resets before every spawn.
	/// </summary>
	void NextBlock()
	{
        CCUIScore.ResetCombo();
        // Started by name, so the StopCoroutine("INextBlock") call in GameStart can stop it.
        StartCoroutine("INextBlock");
	}

    IEnumerator INextBlock()
    {
        // Waits frame by frame, so a spawn requested during a pause happens only after Resume.
        while (mIsPause)
        {
            yield return null;
        }
        BlockGroup block = GetNextBlock();
        mStageInfo.AddBlockGroup(block);
        // Spawns at column MaxCol / 2 and row MaxRow - 4. A true result ends the game: the group
        // does not fall and mNowBlocks stays unset.
        if (block.ForceMove(UIBackground.MaxCol / 2, UIBackground.MaxRow - 4, true))
        {
            UIPopResult ui = UIPopController.Show<UIPopResult>();
            ui.Score = CCUIScore.Score;
            ui.IsRenewBestScore = CCUIScore.RenewBestScore();
            ui.BestScore = CCUIScore.BestScore;
            ui.OnActionRestart = GameStart;

            SoundManager.Play("ui_gameover");
        }
        else
        {
            // Set before Fall, so the landing feeds into the handler chain.
            block.OnActionCompleteDrop = OnCompleteDrop;
            block.Fall();
            mNowBlocks = block;
        }
    }

	void OnCompleteDrop()
	{
        // Delayed through Invoke, so the CancelInvoke call in GameStart can drop it.
        Invoke("StartHandle", 0.075f);
	}

    void StartHandle()
    {
        mHandleHarden.Action(new TweenCallback(Hanle_BlockType));
    }

    /// <summary>
    /// Runs the harden handler a second time, now with the true flag, before lines are checked.
    /// </summary>
    void Hanle_BlockType()
    {
        mHandleHarden.Action(new TweenCallback(Handle_CheckCompleteLine), true);
    }

    /// <summary>
    /// If a line is complete, its units are switched to Equip_Complete first. Removal then waits
    /// for the tween ActionCompleteLine returns, which is the last non-null one.
    /// </summary>
    void Handle_CheckCompleteLine()
    {
        Tweener tween = null;
        if (mStageInfo.CompleteLineBlockList.Count > 0)
        {
            Tweener blinkTween = mStageInfo.ActionCompleteLine(Delegate_SetType);
            if (blinkTween != null)
            {
                tween = blinkTween;
            }
        }

        if (tween != null)
        {
            tween.OnComplete(Handle_RemoveBonusLines);
        }
        else
        {
            Handle_RemoveBonusLines();
        }
    }

    /// <summary>
    /// A positive combo shows the number in red at size 35, otherwise in green at size 25. The
    /// stage-clear score passes no combo, so it is always green.
    /// </summary>
    void ShowScore(Vector3 pos, int score, int comboCount = 0)
    {
        TweenHelper tween = TweenHelper.Play(pos, "FX_Number", CCUIBg.RootTransfrom());

        UILabel label = tween.GetComponentFromTween<UILabel>();
        label.text = string.Format("[b]{0}", score);
        if (comboCount > 0)
        {
            label.color = Color.red;
            label.fontSize = 35;
        }
        else
        {
            label.color = Color.green;
            label.fontSize = 25;
        }
    }

    /// <summary>
    /// Scores the complete line, blinks it away, then removes the Odd and Even play blocks in the
    /// two highest occupied rows.
    /// </summary>
    void Handle_RemoveBonusLines()
    {
        int maxRow = -1; 
        List<BlockUnit> originAliveBlocks = null;
        if (mStageInfo.CompleteLineBlockList.Count > 0)
        {
            // This is the same list object as StageInfo's, not a copy. Removing units below edits
            // the stage's own play list.
            originAliveBlocks = mStageInfo.PlayBlockList;
            foreach (BlockUnit unit in originAliveBlocks)
            {
                if (maxRow < unit.coorCenter.row)
                {
                    maxRow = unit.coorCenter.row;
                }
            }

            ShowScore(mStageInfo.CompleteLineBlockList[0].transform.localPosition, CCUIScore.AddScoreLineComplete(), CCUIScore.ComboCount);
            SoundManager.Play("ui_line_clear");

            // The list is cleared after the blink starts. ScanCompleteLine skips while the list is
            // non-empty, so clearing it lets the next scan run.
            mStageInfo.ActionCompleteLine(Delegate_Blink);
            mStageInfo.ResetCompleteLine();
        }

        // maxRow stays -1 when no line was complete or no play blocks exist, and the flow moves on
        // to the stage-clear check.
        if (maxRow > -1)
        {
            // Example: a highest row of 6 selects the Odd and Even units in rows 6 and 5.
            List<BlockUnit> list = originAliveBlocks.FindAll(x => (x.coorCenter.row == maxRow || x.coorCenter.row == (maxRow - 1)) && (x.Info.Type == BlockType.Odd || x.Info.Type == BlockType.Even));
            // Counted down in OnCompleteRemove, and the chain restarts only after the last blink
            // ends. With nothing to remove it restarts at once, as OnCompleteRemove would.
            mWillRemoveBlockCount = list.Count;
            if (mWillRemoveBlockCount == 0)
            {
                mHandleHarden.Action(new TweenCallback(StartHandle));
            }
            foreach (BlockUnit unit in list)
            {
                originAliveBlocks.Remove(unit);
                unit.Blink(OnCompleteRemove);
            }

            // The removal area marker is moved to the top removed row.
            CCPlayBlockRemoveArea.SetPosition(maxRow, 2);
        }
        else
        {
            Handle_CheckClear();
        }
    }  

    Tweener Delegate_Blink(BlockUnit blockUnit)
    {
        return blockUnit.Blink(null, 0.07f);
    }


    Tweener Delegate_SetType(BlockUnit blockUnit)
    {
        return blockUnit.SetType(BlockType.Equip_Complete);
    }

    /// <summary>
    /// Runs once per blinked unit and returns it to the pool. After the last one, the chain
    /// restarts from hardening, so the remaining blocks settle and are scanned again.
    /// </summary>
    void OnCompleteRemove(BlockUnit block)
    {
        BlockPool.Instance.Push(block);
        mWillRemoveBlockCount--;
        if (mWillRemoveBlockCount == 0)
        {
            mHandleHarden.Action(new TweenCallback(StartHandle));
        }
    }

    /// <summary>
    /// A result of zero or less counts as a stage clear. Otherwise the next group spawns.
    /// </summary>
    void Handle_CheckClear()
    {
        int rm = (int)mHandleCheckClear.Action();
        if (rm <= 0)
        {
            int stageScore = CCUIScore.AddScoreStageClear(mStageInfo.MaxStageRow);
            Vector3 pos = UIBackground.LocalPos(UIBackground.MaxCol / 2, (mStageInfo.MaxStageRow / 2));
            ShowScore(pos, stageScore);

            // ClearStage keeps mMaxStageRow, so the move-down below still uses the cleared stage's
            // height.
            mStageInfo.ClearStage();
            mStageInfo.ClearEvenBlocks();

            Tweener tw = CCBoundraryLine.SetPosition(0, 800);
            // Everything shifts down by the stage height. If no Tweener comes back, the rise waits
            // for the boundary line tween's duration instead.
            Tweener mv = mHandleMoveAll.Action(-mStageInfo.MaxStageRow, 0) as Tweener;
            if (mv != null)
            {
                mv.OnComplete(Handle_RiseNextStage);
            }
            else
            {
                DOVirtual.DelayedCall(tw.Duration(), Handle_RiseNextStage);
            }       
        }
        else
        {
            NextBlock();
        }
    }

    /// <summary>
    /// Because the rise finishes with OnCompleteDrop, the new stage's blocks go through the same
    /// StartHandle chain after the 0.075 s delay.
    /// </summary>
    void Handle_RiseNextStage()
    {
        SoundManager.Play("ui_stage_clear");
        HandleRiseNextStage.Action(new TweenCallback(OnCompleteDrop)); //OnCompleteDrop는 인터페이스 맞추기용...
        CCBoundraryLine.SetPosition(mStageInfo.MaxStageRow, 800);
    }

    /// <summary>
    /// Freezes the stage's units and the active group. mIsPause also holds back a spawn that has
    /// not started yet.
    /// </summary>
    public void Pause()
    {
        mIsPause = true;
        mStageInfo.Pause();
        if (mNowBlocks != null)
        {
            mNowBlocks.Pause();
        }     
    }

    public void Resume()
    {
        mIsPause = false;
        mStageInfo.Resume();
        if (mNowBlocks != null)
        {
            mNowBlocks.Resume();
        }
    }

    public void OnButtonClick_Left()
	{
        if (mNowBlocks != null)
        {
            mNowBlocks.Control_Left();
        }

        SoundManager.Play("ui_btn_click_left");
	}

    /// <summary>
    /// Repeats the move every PRESS_INTERVAL (0.15 s) until released. The first repeat comes only
    /// after a full interval, so a short tap moves just once through the click handler.
    /// </summary>
    IEnumerator IOnButtonPress(bool isLeft)
	{
        while (true)
        {
            yield return new WaitForSeconds(PRESS_INTERVAL);

            if (isLeft)
            {
                OnButtonClick_Left();
            }
            else
            {
                OnButtonClick_Right();
            }
        }
	}

	public void OnButtonPress_Left()
	{
        // Started by name, so the single StopCoroutine("IOnButtonPress") call in OnButtonRelease
        // stops both the left and right repeats.
        StartCoroutine("IOnButtonPress", true);
	}

	public void OnButtonPress_Right()
	{
        StartCoroutine("IOnButtonPress", false);
	}

    public void OnButtonRelease()
    {
        StopCoroutine("IOnButtonPress");
    }

	public void OnButtonClick_Right()
	{
        if (mNowBlocks != null)
        {
            mNowBlocks.Control_Right();
        }
        SoundManager.Play("ui_btn_click_right");
	}

    readonly float PRESS_INTERVAL = 0.15f;

	public void OnButtonPress_Drop()
	{
        if (mNowBlocks != null)
        {
            mNowBlocks.Control_Drop();
            // Once a group is dropped it no longer takes left or right input. Pause and Resume
            // also stop reaching it through mNowBlocks.
            mNowBlocks = null;
        }
        SoundManager.Play("ui_btn_click_down");
	}


    public void OnButtonPress_Pause()
    {
        Pause();
        
        UIPopPause popPause = UIPopController.Show<UIPopPause>();
        popPause.OnEventDisappear = Resume;
        // Resume runs before GameStart, so mIsPause is false when the new spawn coroutine checks
        // it.
        popPause.OnActionRetry = delegate()
        {
            Resume();
            GameStart();
        };

        SoundManager.Play("ui_UIbutton_click");
    }
}

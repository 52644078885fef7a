/*
 * Represents one grid block. BlockInfo holds its column, row, group and type. BlockUnit draws that
 * type with two crossfading sprites, registers its center node in CoordinateHelper's grid, and
 * animates moves and blinks with DOTween. A move jumps the root transform to the destination and
 * maps it there at once, while a child transform slides back to zero so the picture catches up.
 * IsMoveAble and DropAbleRowCount check the grid cell at an offset and decide from group id and
 * move type whether the nodes there block. Info must be set before SetType or IsMoveAble run,
 * since both read mInfo.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 블럭 정보
/// </summary>
public class BlockInfo
{
	public int Col;
	public int Row;
	/// <summary>
	/// IsMoveAble compares this value: in Fall mode a cell holding another group blocks, and in
	/// Drop mode only negative ids let a block pass.
	/// </summary>
	public int GroupId;
	public BlockType Type = BlockType.None;
	
	public BlockInfo(int c, int r, int id = 0, BlockType type = global::BlockType.None)
	{
		Col = c;
		Row = r;
		GroupId = id;
		Type = type;
	}

	public BlockInfo(BlockInfo info)
	{
		Col = info.Col;
		Row = info.Row;
		GroupId = info.GroupId;
		Type = info.Type;
	}

	/// <summary>
	/// Compares position only; GroupId and Type are ignored.
	/// </summary>
	public bool IsEqualPos(BlockInfo info)
	{
		return Col == info.Col && Row == info.Row;
	}

}

/// <summary>
/// 블럭
/// </summary>
public class BlockUnit : CachedBehaviourCoor
{	
	// 바텀 ( 블럭이 찼는지 안찼는지 체크 되어 보임 
	[SerializeField]
	private UISprite CCSpriteBg;

	/// <summary>
	/// Child moved by vertical MoveBy calls; MoveTo places it at the old position and slides it
	/// back to zero.
	/// </summary>
	[SerializeField]
	private Transform CCTransUpDown;

	/// <summary>
	/// Same role for horizontal moves; Init resets both children to zero.
	/// </summary>
	[SerializeField]
	private Transform CCTransLeftRight;
	/// <summary>
	/// Blink animates this widget's alpha.
	/// </summary>
	[SerializeField]
	private UIWidget CCWidgetLeftRight;
	
	// \ 블럭 - Blue (even)
	// ☆ 블럭 - Red (odd)
	// 두개가 전체적으로 투명도 partial 애니메이션 되어 보임
	[SerializeField]
	private UISprite CCSpriteVisual_1;
	[SerializeField]
	private UISprite CCSpriteVisual_2;

	// 디버깅용
	[SerializeField]
	private UILabel CCLabelDebug;
	
	/// <summary>
	/// 비주얼 번갈아 가며 로딩 되기 때문에 그걸 체크
	/// </summary>
	private bool mIsSwapSprite;
	
	/// <summary>
	/// 다른것들과 그룹화 관련 설정하는곳
	/// </summary>
	private BlockInfo mInfo;

	private void Start()
	{
	}

	public BlockInfo Info
	{
		get { return mInfo; }
		set {
			mInfo = value;
			// mInfo already holds value.Type here, so SetType would return early without
			// isForceSet; forcing it draws the sprite with no fade.
			SetType(value.Type, false, true, 0.35f);
			name = string.Format("Block [{0},{1}] ({2})", mInfo.Col, mInfo.Row, value.Type.ToString());
			// Ties the grid node back to this unit so IsMoveAble can read its Info through the
			// node's data.
			coorCenter.data = this;
			if (null != CCLabelDebug)
			{
				CCLabelDebug.text = string.Format("{0}"
				                                  , Info.GroupId);
			}
			IsUse = true;
		}
	}
	
	/// <summary>
	/// 아래로 아직 정렬되지 않은 블럭중에 몇개개인가 
	/// </summary>
	public int DropAbleRowCount(MoveType moveType = MoveType.Fall)
	{
		// Steps one row further down while the cell stays passable, then undoes the last failed
		// step: if offsets -1 and -2 pass and -3 fails, the result is -2; if -1 fails, it is 0.
		int rowAmount = -1;
		while (IsMoveAble(0, rowAmount, moveType))
		{
			rowAmount--;
		}
		rowAmount++;
		return rowAmount;
	}
	
	/// <summary>
	/// 보더라인과 비주얼이 바뀌었을때 해줘야 야가 깨지지 않는다.
	/// </summary>
	public void IncreaseDepth(int amount)
	{
		CCSpriteBg.depth += amount;
		CCSpriteVisual_1.depth += amount;
		CCSpriteVisual_2.depth += amount;
	}
	
	public DG.Tweening.Tweener SetType(BlockType type, float duration)
	{
		return SetType(type, true, false, duration);
	}

	/// <summary>
	/// 블럭 만들때 이 함수로 이미지 그려줌
	/// </summary>
	public DG.Tweening.Tweener SetType(BlockType type, bool isAnimation = false, bool isForceSet = false, float duration = 0.35f)
	{
		DG.Tweening.Tweener ret = null;
		
		// 동일한 타입의 지형인데 강제 세팅이 아닐경우 무시 
		if (mInfo.Type == type)
		{
			if (false == isForceSet)
			{
				return ret;
			}
		}

		mInfo.Type = type;
		
		UISprite spriteAppear = null;
		UISprite spriteDisappear = null;

		// 스왑 값을 기준으로 체크
		if (mIsSwapSprite)
		{
			spriteAppear = CCSpriteVisual_2;
			spriteDisappear = CCSpriteVisual_1;
		}
		else
		{
			spriteAppear = CCSpriteVisual_1;
			spriteDisappear = CCSpriteVisual_2;
		}
		// The flag flips on each call that gets this far, so the two sprites take turns and the
		// one shown last becomes the fading one.
		mIsSwapSprite = !mIsSwapSprite;
		
		int depth = 10;
		string spriteName = null;
		
		/// type 별로 비주얼 변경 
		switch (type)
		{
		case BlockType.None:
			spriteName = string.Empty;
			break;
		case BlockType.Even:
			spriteName = "blue_block";
			break;
		case BlockType.Odd:
			spriteName = "red_block";
			break;

		case BlockType.Equip:
			spriteName = "block_stage_normal";
			break;
		case BlockType.Equip_Complete:
			spriteName = "block_stage_complete";
			break;

		case BlockType.Socket:

			spriteName = "guide_block";
			depth = 5;
			break;
		case BlockType.SocketBg:
			depth = 5;			
			spriteName = string.Empty;
			break;

		}
		
		spriteAppear.spriteName = spriteName;
		spriteAppear.depth = depth;
		// The outgoing sprite sits one depth above the incoming one, so it stays on top while it
		// fades.
		spriteDisappear.depth = depth + 1;
		
		if (isAnimation)
		{
			// The tween id is CCSpriteVisual_1's hash whichever sprite appears, so a new type
			// change kills the previous crossfade.
			var hashCode = CCSpriteVisual_1.GetHashCode();
			DG.Tweening.DOTween.Kill(hashCode);

			// Fades from the incoming sprite's current alpha up to 1 while the outgoing one gets
			// the complement; starting from 0, the pair goes from 0/1 to 1/0.
			ret = DG.Tweening.DOVirtual.Float(spriteAppear.alpha, 1f, duration
			                                  , (a) =>
			{
				spriteAppear.alpha = a;
				spriteDisappear.alpha = 1f - a;
			}).SetId(hashCode);
		}
		else
		{
			spriteAppear.alpha = 1f;
			spriteDisappear.alpha = 0f;
		}
		return ret;
	}
	
	/// <summary>
	/// 사이즈 조절
	/// </summary>
	public void SetSize(int width, int height)
	{
		// Visuals are one pixel smaller than the requested size, e.g. 60 by 60 gives 59 by 59. The
		// widget copies this size, and CachedBehaviourCoor's corner nodes take their half-size
		// offsets from the widget when first read.
		CCSpriteVisual_1.width = width - 1;
		CCSpriteVisual_1.height = height - 1;

		CCSpriteVisual_2.width = CCSpriteVisual_1.width;
		CCSpriteVisual_2.height = CCSpriteVisual_1.height;
		
		Widget.width = CCSpriteVisual_1.width;
		Widget.height = CCSpriteVisual_1.height;
	}

	public bool IsUse { get; private set; }


	/// <summary>
	/// 초기화 
	/// </summary>
	public void Init()
	{
		// Resets the unit for reuse; mInfo becomes null, so Info must be set again before SetType
		// or IsMoveAble.
		IsUse = false;
		mInfo = null;
		mIsSwapSprite = false;
		
		CCWidgetLeftRight.alpha = 1f;
		CCSpriteVisual_1.alpha = 1f;
		CCSpriteVisual_2.alpha = 1f;
		
		// Kills tweens under the same six ids that Pause and Resume use.
		DG.Tweening.DOTween.Kill(GetHashCode());
		DG.Tweening.DOTween.Kill(CCSpriteBg.GetHashCode());
		DG.Tweening.DOTween.Kill(CCTransUpDown.GetHashCode());
		DG.Tweening.DOTween.Kill(CCTransLeftRight.GetHashCode());
		DG.Tweening.DOTween.Kill(CCSpriteVisual_1.GetHashCode());
		DG.Tweening.DOTween.Kill(CCSpriteVisual_2.GetHashCode());

		CCTransLeftRight.localPosition = Vector3.zero;
		CCTransUpDown.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// 트윈에니메이션 멈춤 
	/// </summary>
	public void Pause()
	{
		// These ids match how tweens are created here: visual 1 for crossfades, visual 2 for
		// Blink, and each move child's hash for moves.
		DG.Tweening.DOTween.Pause(GetHashCode());
		DG.Tweening.DOTween.Pause(CCSpriteBg.GetHashCode());
		DG.Tweening.DOTween.Pause(CCTransUpDown.GetHashCode());
		DG.Tweening.DOTween.Pause(CCTransLeftRight.GetHashCode());
		DG.Tweening.DOTween.Pause(CCSpriteVisual_1.GetHashCode());
		DG.Tweening.DOTween.Pause(CCSpriteVisual_2.GetHashCode());
		
	}

	/// <summary>
	/// 트윈에니메이션 재개함
	/// </summary>
	public void Resume()
	{
		DG.Tweening.DOTween.Play(GetHashCode());
		DG.Tweening.DOTween.Play(CCSpriteBg.GetHashCode());
		DG.Tweening.DOTween.Play(CCTransUpDown.GetHashCode());
		DG.Tweening.DOTween.Play(CCTransLeftRight.GetHashCode());
		DG.Tweening.DOTween.Play(CCSpriteVisual_1.GetHashCode());
		DG.Tweening.DOTween.Play(CCSpriteVisual_2.GetHashCode());
	}
	
	/// <summary>
	/// 그리드위치상에 현재 위치를 등록한다.
	/// </summary>
	public void UpdateMapping()
	{
		// Recomputes the center node's cell from the current local position and moves it between
		// grid cells if the cell changed.
		CoordinateHelper.Mapping(coorCenter);
	}
	
	/// <summary>
	/// 그리드 위치상에서 현재 위치를 삭제한다. 
	/// </summary>
	public void RemoveAtMap()
	{
		// Takes the node out of its cell and resets its column and row to -1, so IsOut then
		// reports true.
		CoordinateHelper.Remove(coorCenter);
	}
	
	public bool IsOut
	{
		get 
		{
			// Uses the last mapped cell, not the current position; outside the grid, or after
			// RemoveAtMap, the lookup gives null.
			return null == CoordinateHelper.GetNodes(coorCenter.col, coorCenter.row);
		}
	}
	
	/// <summary>
	/// 깜박거림
	/// </summary>
	public DG.Tweening.Tweener Blink(System.Action<BlockUnit> callback, float duration = 0.07f)
	{
		DG.Tweening.Tweener ret = null;
		
		// Uses CCSpriteVisual_2's hash as the id, separate from the crossfade id, so blinking and
		// a type change don't cancel each other.
		var hashCode = CCSpriteVisual_2.GetHashCode();
		DG.Tweening.DOTween.Kill(hashCode);

		// Four yoyo loops go 1, 0.5, 1, 0.5, 1, so the widget ends opaque after four times the
		// duration (0.28 seconds by default). The callback then receives this unit.
		ret = DG.Tweening.DOVirtual.Float(1f, 0.5f, duration
		                                  , (a) =>
		{
			CCWidgetLeftRight.alpha = a;
		}).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                                                 {
            if (null != callback)
            {
                callback(this);
            }
        }).SetId(hashCode);
		
		return ret;
	}

	public DG.Tweening.Tweener MoveBy(int dc, int dr, DG.Tweening.TweenCallback onComplete = null, float speed = 450f)
	{
		int col = coorCenter.col;
		int row = coorCenter.row;
		
		DG.Tweening.Tweener ret = null;
		
		// Any column change uses the horizontal child at twice the speed with linear ease, even if
		// dr is also set. A pure vertical move uses the other child at the given speed, 450 by
		// default.
		if (0 != dc)
		{
			ret = MoveTo(UIBackground.LocalPos(col + dc, row + dr), CCTransLeftRight, onComplete, speed * 2f);
			ret.SetEase(DG.Tweening.Ease.Linear);			
		}
		else
		{
			ret = MoveTo(UIBackground.LocalPos(col + dc, row + dr), CCTransUpDown, onComplete, speed);
		}
		return ret;
	}
	
	public DG.Tweening.Tweener MoveTo(Vector3 nextPos, Transform targetTrans, DG.Tweening.TweenCallback onComplete, float speed = 250f)
	{
		float distance = Util.DistanceXY(transform.localPosition, nextPos);
		// Duration is distance over speed: 90 units at 450 take 0.2 seconds.
		float duration = distance / speed;
		
		// The root jumps to the target at once. The child is put back at its old world position,
		// then tweened to local zero, so the grid sees the final cell while the picture slides.
		Vector3 worldPos = transform.position;
		transform.localPosition = nextPos;
		

		var code = targetTrans.GetHashCode();
		// Killing first stops an earlier tween on this child from fighting the new one.
		DG.Tweening.DOTween.Kill(code);

		targetTrans.position = worldPos;
		var tweener = targetTrans.DOLocalMove(Vector3.zero, duration).SetId(code).OnComplete(onComplete);
		// Registers the destination cell while the tween still runs.
		UpdateMapping ();
		
		return tweener;
	}

	/// <summary>
	/// 움직일 수 있는지 체크 
	/// </summary>
	public bool IsMoveAble(int dc, int dr, MoveType moveType = MoveType.Fall)
	{
		// Refreshes the center cell first so the offset starts from the current position.
		UpdateMapping();
		int col = coorCenter.col + dc;
		int row = coorCenter.row + dr;
		
		// 왼쪽, 오른쪽 체크
		if (col < 0 || col >= UIBackground.MaxCol)
		{
			return false;
		}
		
		// A null list means the target is outside the grid, which also blocks.
		var list = CoordinateHelper.GetNodes(col, row);
		// 그리드 리스트 안에서 
		if (list != null)
		{
			var e = list.GetEnumerator();
			// 내 그리드 내에 들어와있는 
			while (e.MoveNext())
			{
				var coordinateNode = e.Current.Key;
				// Assumes every node mapped in the grid carries a BlockUnit as its data.
				var unit = coordinateNode.data as BlockUnit;
				
				switch (moveType)
				{
				case MoveType.Fall :
					// Nodes of the same group, this block's own included, never block a fall, so
					// an empty cell or one held by its own group passes.
					if (unit.Info.GroupId != Info.GroupId)
					{
						return false;
					}
					break;
				case MoveType.Drop :
					// Any other node blocks unless its group id is negative.
					if ((coordinateNode != coorCenter)
					    && unit.Info.GroupId >= 0)
					{
						return false;
					}
					break;
				case MoveType.Harden :
					if ((coordinateNode != coorCenter))
					{
						// Another node lets the block pass only if its group is negative, or if it
						// is in group 0 with type Socket.
						if (unit.Info.GroupId == 0 && unit.Info.Type != BlockType.Socket)
						{
							return false;
						}
						else if (unit.Info.GroupId > 0)
						{
							return false;
						}
					}
					break;
				}
			}
			
			// 갈 수 있음 
			return true;
		}

		return false;
	}

}

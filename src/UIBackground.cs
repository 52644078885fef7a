using DG.Tweening;
using UnityEngine;

/// <summary>
/// Builds the cached cell grid for a ColNum x RowNum board; cell size comes from slicing the
/// background sprite into SliceColNum x SliceRowNum pieces.
/// </summary>
public class UIBackground : MonoBehaviour
{
	[SerializeField]
	int ColNum = 9;																			/// 3. 블럭 같이 비주얼은 9*14 배경판 위에서
	[SerializeField]
	int RowNum = 14;

	[SerializeField]
	int SliceColNum = 9;																		/// 1. 배경 스프라이트의 컬럼 갯수
	[SerializeField]
	int SliceRowNum = 12;																		/// 2. 배경 스프라이트의 로우 갯수

	[SerializeField]
	UISprite CCBg;
	[SerializeField]
	UIGridItemList CCGrid;

	static Vector3[,] mLocalPositionList;													/// 4. 블럭에 포지션값 넣어주기 위한 캐싱리스트
	static Vector3[,] mWorldPositionList;

	public static UIBackground Instance;
	int mCellWidth;
	int mCellHeight;

	void Awake()
	{
	}

	public static int MaxCol { get { return Instance.ColNum; } }							/// 6. 블럭보드 컬럼갯수, 로우갯수 반환
	public static int MaxRow { get { return Instance.RowNum; } }

	public static int CellWidth { get { return Instance.mCellWidth; } }						/// 7. 블럭보드 셀 너비, 높이 반환
	public static int CellHeight { get { return Instance.mCellHeight; } }

	public void Init()
	{
		Instance = this;																	/// 2. 블럭보드 매니저 자기자신 할당

		// Cell setup runs only once; a later Init call only re-registers Instance and keeps the
		// cached positions.
		if (mCellWidth == 0)																/// 3. 엌스프라이트, 그리드에 너비, 높이 할당 방식
		{
			UIItemTitleValue templateRiceCake = CCGrid.Template.GetComponent<UIItemTitleValue>();

			// Integer truncation: a 630-wide sprite over 9 columns gives 70, a 635-wide one also
			// gives 70, so the grid can be a few pixels narrower than the sprite.
			mCellWidth = (int)((float)CCBg.width / (float)SliceColNum);						/// 1. 엌스프라이트로 너비 높이 셀을 구함
			mCellHeight = (int)((float)CCBg.height / (float)SliceRowNum);

			// The template must be sized before the grid spawns its copies, or every copy keeps
			// the template's old size.
			templateRiceCake.Sprite.width = mCellWidth;										/// 2. 블럭의 반복버제 방식으로 자식을 생성하기 때문에 블럭 크기를 정해야함
			templateRiceCake.Sprite.height = mCellHeight;

			CCGrid.Grid.cellWidth = mCellWidth;												/// 3. 그리드 셀에 블럭보드의 셀을 할당
			CCGrid.Grid.cellHeight = mCellHeight;

			// Centering uses the slice counts, not ColNum/RowNum, so with 14 rows over 12 slices
			// the extra two rows extend past the top of the background.
			var halfWidth = mCellWidth * SliceColNum * 0.5f;								/// 4. 블럭보드의 로컬포지션 값 할당
			var halfHeight = mCellHeight * SliceRowNum * 0.5f;
			CCGrid.transform.localPosition = new Vector3(-halfWidth, -halfHeight, 0.0f);

			CCGrid.Grid.maxPerLine = ColNum;												/// 5. 블럭 배열을 위한 최대 줄 갯수 반환(9줄 반복)
			// One item per board cell; GetItem indices below run from 0 to ColNum*RowNum-1.
			CCGrid.Capacity = ColNum * RowNum;												/// 6. 자식 개체 수

			CoordinateHelper.SetBound(ColNum, RowNum, mCellWidth, mCellHeight);				/// 7. 좌표계산 클래스 보드 데이터 할당

			mLocalPositionList = new Vector3[ColNum, RowNum]; 									/// 8. 블럭에 포지션값 캐싱을 위한 Vector3 배열 선언
			mWorldPositionList = new Vector3[ColNum, RowNum];

			int index = 0;																	/// 9. for(cell0, row0) ~ for(cell8, row13)
			for (int c = 0; c < ColNum; c++) {
				for (int r = 0; r < RowNum; r++) {											
					var item = CCGrid.GetItem<UIItemTitleValue>(index);						/// 11. 개별 index에 생성시킨 블럭 프리팹 호출

					var pos = item.transform.localPosition;									/// 12. GameObject -> Value 하여 값 비교
					var ipos = pos;
					
					// The column and row are read back from where the grid laid each item out, not
					// from the loop counters, so the caches follow the grid's actual arrangement.
					int cellCol = (int)ipos.x / mCellWidth;									/// 13. GameObject -> Value 한 값으로 블럭의 col, row 값 할당(0, 0)
					int cellRow = (int)ipos.y / mCellHeight;								/// 14. 처음 row 값 기준 y 축 위치 잡음

					item.Value = string.Format("{0},{1}", cellCol, cellRow);				
					index++;

					item.Sprite.width = mCellWidth;											/// 15. 블럭의 크기 할당
					item.Sprite.height = mCellHeight;

					// Shifts from the cell's corner to its centre, e.g. with 70-wide cells column
					// 2 moves from x=140 to x=175.
					ipos.x += mCellWidth * 0.5f;											/// 16. 블럭 제자리 고정(블럭 중앙에 맞추기)
					ipos.y += mCellHeight * 0.5f;
					item.transform.localPosition = ipos;

					mLocalPositionList [cellCol, cellRow] = ipos;							/// 17. 블럭의 포지션 캐싱
					// World positions are read after the local move, so they also hold cell
					// centres.
					mWorldPositionList [cellCol, cellRow] = item.transform.position;			// 18. 블럭의 포지션 캐싱(Word Position)

					// Grid items only mark positions; the playing blocks are separate objects
					// parented under the grid.
					item.gameObject.SetActive(false);										/// 19. 비활성화
				}
			}
		}
	}
	/// 8. Block에서 호출하여 블럭의 Position값 변경
	public static Vector3 LocalPos(int c, int r) { return Instance.LocalPositoin(c, r); }	/// 1. Local 좌표 호출
	public static Vector3 WorldPos(int c, int r) { return Instance.WorldPositoin(c, r); }	/// 2. World 좌표 호출

	Vector3 LocalPositoin(int c, int r)														/// 3. Local Position 값 반환
	{
		if (c > -1 && r > -1 && c < ColNum && r < RowNum)									/// 4. 0보다 크고 9보다 작으면(값을 벗어나지 않음)
			return mLocalPositionList [c, r];												/// 5. 블럭의 포지션 캐싱 반환
		
		// Outside the board the centre is computed with the same formula, so blocks can be placed
		// above the top row, e.g. row 14 with 70-high cells gives y=1015.
		return new Vector3(mCellWidth * (c + 0.5f), mCellHeight * (r + 0.5f), 0.0f);		/// 5. addBLock column: 9, row: 13이 null이 되기 때문에 위의 공식을 이용해서 해결
	}

	Vector3 WorldPositoin(int c, int r)
	{
		if (c > -1 && r > -1 && c < ColNum && r < RowNum)
			return mWorldPositionList [c, r];

		// Unlike LocalPos there is no fallback here, so out-of-range cells return the origin.
		return Vector3.zero;
	}

	public void AddBlock(BlockUnit block)													/// 2. Block.cs 에서 블럭의 사이즈 넘겨서 알아서 설정하기
	{
		// Blocks are parented to the grid, so their local positions share the LocalPos coordinate
		// space.
		block.SetSize(mCellWidth, mCellHeight);												/// 4. Block.cs 전달 받은 후 블럭의 셀 사이즈값 전달
		block.transform.parent = RootTransfrom();											/// 5. 위에서 구한 부모 트랜스폼 자식으로 블럭 할당
		block.transform.localScale = Vector3.one;											/// 7. 블럭의 모양을 1로 고정
	}
	/// 8. Block.cs 에서 호출하여 부모 Transform 반환 그리드 자식으로 할당
	public Transform RootTransfrom()
	{
		return CCGrid.transform;															/// 9. Block.cs 그리드(blockGrid) 반환
	}

	public void Clear()
	{
	}
}

using UnityEngine;

/// <summary>
/// 대각선 
/// </summary>
public class CachedBehaviourCoor : MonoBehaviour
{
	// 대각선 체크가 필요한 박스 클래스 전용 ( 기본 4개, 중앙 까지 포함 5개)
	private UIWidget mWidget;
	/// <summary>
	/// Index 0 is the center node and 1 to 4 are the corners: left-bottom, right-bottom, left-top,
	/// right-top.
	/// </summary>
	private CoordinateNode[] coorArr = new CoordinateNode[5];
	public CoordinateNode[] coors
	{
		get
		{
			return coorArr;
		}
	}
	
	public CoordinateNode coorCenter
	{
		get
		{
			return coor(0);
		}
	}
	
	public CoordinateNode coorLeftBottom
	{
		get
		{
			return coor(1);
		}
	}
	
	public CoordinateNode coorRightBottom
	{
		get
		{
			return coor(2);
		}
	}	

	public CoordinateNode coorLeftTop
	{
		get
		{
			return coor(3);
		}
	}	

	public CoordinateNode coorRightTop
	{
		get
		{
			return coor(4);
		}
	}	
	
	protected UIWidget Widget
	{
		get 
		{
			if( null == mWidget)
			{
				mWidget = GetComponent<UIWidget>();
			}
			return mWidget;
		}
	}

	/// <summary>
	/// 대각선 체크가 필요한 위치에 차지할 박스 노드
	/// </summary>	
	private CoordinateNode coor(int index)
	{
		// The node is made on first access, and its corner offset is half the widget size at that
		// moment. An 80×80 widget puts the corners at ±40.
		if( null == coorArr[index])
		{
			coorArr[index] = new CoordinateNode();
			coorArr[index].transform = transform;
			float halfWidth = Widget.width * 0.5f;
			float halfHeight = Widget.height * 0.5f;
			switch(index)
			{
			case 1:
				coorArr[index].addPos.x = -halfWidth;
				coorArr[index].addPos.y = -halfHeight;
				break;
			case 2:
				coorArr[index].addPos.x = halfWidth;
				coorArr[index].addPos.y = -halfHeight;
				break;
			case 3:
				coorArr[index].addPos.x = -halfWidth;
				coorArr[index].addPos.y = halfHeight;
				break;
			case 4:
				coorArr[index].addPos.x = halfWidth;
				coorArr[index].addPos.y = halfHeight;
				break;
			}

		}
		return coorArr[index];
	}			
}

/// <summary>
/// 자기자신이 차지하고 있는 위치를 가진 노드
/// </summary>
public class CoordinateNode
{
	/// <summary>
	/// 이 노드가 어떤 박스 기준인지 체크 
	/// </summary>	
	public Transform transform;
	/// <summary>
	/// 이 노드를 가진 데이터를 체크 
	/// </summary>	
	public MonoBehaviour data;
	/// <summary>
	/// 위치와 사이즈에 따라 그리드상에서 차지할 그리드 인덱스
	/// </summary>	
	public int col = -1;
	public int row = -1;
	public Vector2 addPos = Vector2.zero;

	private Vector2 pos;
	/// <summary>
	/// This is recomputed on every read from the current localPosition plus the fixed offset.
	/// </summary>
	public Vector2 position
	{
		get
		{
			// 위치 초기화 
			pos = transform.localPosition;
			// 조정값 만큼 이동
			pos.x += addPos.x;
			pos.y += addPos.y;
			return pos;
		}
	}
	
	/// <summary>
	/// 초기화 
	/// </summary>
	public void Init()
	{
		// A col or row of -1 means the node is on no cell. Remove and Mapping test for it.
		col = -1;
		row = -1;
	}
}

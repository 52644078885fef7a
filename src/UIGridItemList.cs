using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGridItemList : MonoBehaviour
{
	// 기본 유닛 최대 3점 중 최대 9마리를 그리기 위해 설정
	[SerializeField]
	private int DefaultCount = 3;
    [SerializeField]
	private Transform CCTemplate;
    [SerializeField]
	protected UIGrid CCGrid;
    [SerializeField]
	protected UIScrollView CCScroll;
    [SerializeField]
	private List<GameObject> CCListInit;
    [SerializeField]
    private bool IsSetOnAwake = false;
	
	private List<GameObject> mList;
	// 캐시해 두었다가 사용함.
	public Queue mCachedItem = new Queue();
	
	private List<MonoBehaviour> mComponentList;
	private System.Type mComponentType;
	private Dictionary<int, MonoBehaviour> mComponentCache = new Dictionary<int, MonoBehaviour>();

	// 아이템의 템플릿을 가져온다.
	public Transform Template
	{
		get { return CCTemplate; }
	}
	
    private void Awake()
    {
        if (IsSetOnAwake)
        {
            Capacity = DefaultCount;
        }
    }

	// 이 UI의 UIGrid를 가져온다.
	public UIGrid Grid
	{
		get
		{
			return CCGrid;
		}
	}

	// 활성화 일때 오버된 컨텐츠를 스크롤 뷰 안으로 밀어넣는다.
	void OnEnable()
	{
		Reposition();
	}

	public void Reposition()
	{
		if(null != CCScroll)
		{
			CCScroll.ResetPosition();
		}
	}

	// 템플릿을 복제한 아이템들을 담고 있는 리스트를 가져온다.
	public List<GameObject> List
	{
		get
		{
			if(null == mList)
			{
				// A serialized initial list is used as is; otherwise the template itself becomes
				// the first cached item and DefaultCount items are made.
				if(CCListInit.Count > 0)
				{
					mList = CCListInit;
				}
				else
				{
					mList = new List<GameObject>();

					// 캐시라인은 이 Wrap 컴포넌트가 있는 라인과 같이 이동하기 때문에 위치를 조정해 줄 필요는 없다.
					mCachedItem.Enqueue(CCTemplate.gameObject);
					CCTemplate.transform.parent = transform;
					CCTemplate.gameObject.SetActive(false);
					Capacity = DefaultCount;
				}
			}
		
			return mList;
		}
		set
		{
			mList = value;
			mComponentList = null;
		}
	}

	// 최대치
	public int Capacity
	{
		get
		{
			return List.Count;
		}
		set
		{
			if(value < 0) value = 0;
			
			// Any size change sends every item back to the cache and rebuilds the list, so
			// existing item states are not kept.
			if(List.Count != value)
			{
				// 갯수를 바꾸려면 리스트에 있는 아이템들을 날리고 새로 만든다.
				RemoveAll(true);

				for(int i = value; i-- > 0; )
				{
					// 캐시에 있으면 캐시에서 꺼내서 쓰고, 없으면 새로 만든다.
					AddItem();
				}

				foreach(var item in mCachedItem)
				{
					((GameObject)item).SetActive(false);
				}

				if(null != CCScroll)
				{
					CCScroll.ResetPosition();
				}

                CCGrid.Reposition();
			}
			
		}
	}
	
	// 리스트에서 아이템들을 모두 제거 한다. (모두 캐시라인으로 보낸다.)
	void RemoveAll(bool isActive = false)
	{
		for(int i = 0; i < List.Count; ++i)
		{
			GameObject item = List[i];

			if(null != CCGrid)
			{
				CCGrid.RemoveChild(item.transform);
			}
			item.transform.parent = transform;
			item.gameObject.SetActive(isActive);
			mCachedItem.Enqueue(item);
		}
		
		List.Clear();
		mComponentList = null;
	}
	
	// 새 아이템을 추가한다.
	void AddItem()
	{
		GameObject item = null; 

		// 캐시라인이 있으면 캐시라인에서 꺼내온다.
		if(mCachedItem.Count > 0)
		{
			item = mCachedItem.Dequeue() as GameObject;
		}
		else
		{
			// 템플릿을 복제
			item = Instantiate(CCTemplate).gameObject;
		}

		if(null != CCGrid && item.transform.parent != CCGrid.transform)
		{
			CCGrid.AddChild(item.transform);
		}
		
		item.gameObject.SetActive(true);
		item.transform.localScale = Vector3.one;
		
		mList.Add(item);
	}

	protected T GetComponent<T>(GameObject item)
		where T : MonoBehaviour
	{
		MonoBehaviour ret = null;
		// Keyed by object hash and never cleared; a lookup of another type replaces the entry.
		int key = item.GetHashCode();
		if(!mComponentCache.TryGetValue(key, out ret) || !(ret is T))
		{
			ret = item.GetComponent<T>();
			mComponentCache[key] = ret;
		}

		return ret as T;
	}

	protected List<MonoBehaviour> GetComponentList<T>()
		where T : MonoBehaviour
	{
		// Rebuilt after the list changes clears mComponentList, or for another type; stays null
		// while the list is empty.
		if((List.Count > 0) && (null == mComponentList || mComponentType != typeof(T)))
		{
			mComponentType = typeof(T);
			mComponentList = new List<MonoBehaviour>();
			for(int i = 0, max = List.Count; i < max; ++i)
			{
				MonoBehaviour comp = GetComponent<T>(List[i]);
				if(null != comp)
				{
					mComponentList.Add(comp);
				}
			}
		}

		return mComponentList;
	}

	public void Parse<T>(System.Action<int, T> func)
		where T : MonoBehaviour
	{
		List<MonoBehaviour> list = GetComponentList<T>();
		if((null != func) && (null != list))
		{
			for(int i = 0, max = list.Count; i < max; ++i)
			{
				func(i, list[i] as T);
			}
		}
	}

	public T GetItem<T>(int index)
		where T : MonoBehaviour
	{
		List<MonoBehaviour> list = GetComponentList<T>();
		if(null != list && list.Count > index)
		{
			MonoBehaviour item = list[index];
			if(null != item)
			{
				return item as T;
			}
		}

		return null;
	}
}

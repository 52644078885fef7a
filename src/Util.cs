/*
 * Static helpers used across the game: formatting values by type, converting JSON values, looking
 * up children and components, building strings and forms, small vector math, reading and writing
 * files under Application.persistentDataPath, and tracking server time. A pool of plain objects
 * keyed by type name backs several of them. Instance<T> pops a pooled object or creates a new one,
 * and Return pushes one back. SB borrows a StringBuilder from that pool; Push takes its text,
 * clears it and returns it. Only the first Util to run Awake is kept in sInstance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

// -------------------------------------------------------------------------------------
/// <summary>
/// @file   Util.cs
/// @brief  이것저것 손대도 되는 유틸클래스
/// </summary>
// -------------------------------------------------------------------------------------

public class Util : MonoBehaviour {

	public static Util sInstance;

	/// <summary>
	/// Full paths already built by WritableFullPath, keyed by file name.
	/// </summary>
	private static Dictionary<string, string>			sPoolFullPath = new Dictionary<string, string>();
	/// <summary>
	/// Stacks of pooled objects, keyed by Type.ToString() of the pooled type.
	/// </summary>
	private static Dictionary<string, Stack>			sDicPoolInstanceStack = new Dictionary<string, Stack>();
    /// <summary>
    /// Seconds the server clock is ahead of the local TimeStamp, truncated to int; set through
    /// NowServerTime.
    /// </summary>
    private static int sDifferenceServerTime;
    /// <summary>
    /// Reference moment that TimeStamp subtracts from the local DateTime.Now.
    /// </summary>
    private static readonly System.DateTime sTimeStampSince1970 = System.DateTime.Parse("1970-01-01 09:00:00");

    /// <summary>
    /// Compares the exact runtime type, so double, short and any other type give "object". obj must
    /// not be null, since GetType is called on it.
    /// </summary>
    public static string TypeName(object obj)
    {
        System.Type type = obj.GetType();
        if (typeof(int) == type)
        {
            return "int";
        }
        else if (typeof(string) == type)
        {
            return "string";
        }
        else if (typeof(float) == type)
        {
            return "float";
        }
        else if (typeof(bool) == type)
        {
            return "bool";
        }
        else if (typeof(long) == type)
        {
            return "long";
        }
        else
        {
            return "object";
        }
    }
    /// <summary>
    /// Examples: the float 1.5 gives "1.5f", true gives "true", and a string is wrapped in 〃 marks.
    /// Other values use their plain ToString.
    /// </summary>
    public static string ValueStringByType(object obj)
    {
        string type = TypeName(obj);
        if (type == "string")
        {
            return "〃" + obj.ToString() + "〃";
        }
        else if (type == "float")
        {
            return obj.ToString() + "f";
        }
        else if (type == "bool")
        {
            return obj.ToString().ToLower();
        }
        else
        {
            return obj.ToString();
        }
    }
    /// <summary>
    /// Converts through each value's text form. A JSON double becomes a float, which may lose
    /// precision. Arrays, objects and JSON null return null.
    /// </summary>
    public static object JsonToObjectByType(LitJson.JsonData value)
    {
        object ret = null;
        if (value.IsInt) {
            ret = int.Parse(value.ToString());
        } else if (value.IsString) {
            ret = value.ToString();
        } else if (value.IsDouble) {
            ret = float.Parse(value.ToString());
        } else if (value.IsBoolean) {
            ret = bool.Parse(value.ToString());
        } else if (value.IsLong) {
            ret = long.Parse(value.ToString());
        }

        return ret;
    }

    private void Awake()
    {
        if (null == sInstance)
        {
            sInstance = this;
        }
	}
	
	public static Util GetInstance()
	{
		return sInstance;
	}
	
	/// <summary>
	/// Searches the whole hierarchy, including parent itself and inactive objects. A name match
	/// that lacks T is skipped and the search goes on, so the first named object that has T wins.
	/// Returns null when a reference type T is not found.
	/// </summary>
	public static T FindComponent<T>(GameObject parent, string childName)
	{
		object comp = null;
		
		Transform[] children = parent.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in children)
		{
			var go = child.gameObject;
			if(go.name.Equals(childName))
			{
				if(typeof(GameObject) == typeof(T))
				{
					comp = go;
				}
				else
				{
					comp = go.GetComponent<T>();
				}
				
				if(comp != null)
					break;
			}
		}
		
		return (T)comp;
	}

	/// <summary>
	/// Uses parent itself when childName is null or empty, and otherwise the first descendant with
	/// that name. Returns the existing component, or adds one when none exists; returns null when
	/// the named child is not found.
	/// </summary>
	public static T AddComponent<T>(GameObject parent, string childName = null)
	{
		object comp = null;
		
		GameObject child = null;
	    if (string.IsNullOrEmpty(childName))
	    {
	        child = parent;
	    }
	    else
	    {
	        child = FindComponent<GameObject>(parent, childName);
        }

	    if (child != null)
		{
			comp = (object)child.GetComponent(typeof(T));
			if (comp == null)
			{
				comp = child.AddComponent(typeof(T));
			}
		}
		
		return (T)comp;
	}

    /// <summary>
    /// Replaces any existing value and returns true only when the key was new. A null dictionary or
    /// an empty key adds nothing and returns false.
    /// </summary>
    public static bool DicAdd<T>(Dictionary<string, T> dic, string key, T value)
    {
        bool ret = false;
        if(dic != null && !string.IsNullOrEmpty(key))
        {
            if(dic.ContainsKey(key))
            {
                dic.Remove(key);
            }
            else
            {
                ret = true;
            }

		    dic.Add(key, value);
        }

        return ret;
	}

	/// <summary>
	/// Builds an NGUI color tag "[RRGGBB]" with alpha ignored. Each channel is truncated, so r =
	/// 0.5 gives 127.5, then 127, then "7F".
	/// </summary>
	public static string HexColor(ref Color color)
	{
		StringBuilder color_symbol = SB();
		color_symbol.Append("[");
		color_symbol.Append(string.Format("{0:X2}", (int)(color.r * 255)));
		color_symbol.Append(string.Format("{0:X2}", (int)(color.g * 255)));
		color_symbol.Append(string.Format("{0:X2}", (int)(color.b * 255)));
		color_symbol.Append("]");
		
		return Push(color_symbol);
	}

	public static Vector3 Vector3(float x, float y, float z = 0)
	{
		// Vector3 is a struct, so the pool yields a copy, and the result matches new Vector3(x, y,
		// z).
		Vector3 v = Instance<Vector3>();
		v.x = x;
		v.y = y;
		v.z = z;
		return v;
	}

	/// <summary>
	/// Arguments are name, value pairs. An odd count returns null, and a null or empty value is
	/// sent as "0": Form("id", "", "lv", "3") posts id=0 and lv=3.
	/// </summary>
	public static WWWForm Form(params string[] args)
	{
		WWWForm form = new WWWForm();
		int maxLength = args.Length;
		if (0 != (maxLength % 2))
			return null;
		for (int i = 0; i < maxLength; i += 2)
		{
			string value = args[i + 1];
			if (string.IsNullOrEmpty(value))
				value = "0";
			form.AddField(args[i], value);
		}
		return form;
	}

	public static bool RandBool()
	{
		// Random.Range with ints excludes the maximum, so values run 0 to 99 and half of them are
		// below 50.
		return Random.Range(0, 100) < 50;
	}
	
	public static int RandPolar()
	{
		return (Random.Range(0, 100) < 50) ? 1 : -1;
	}
	
	/// <summary>
	/// Planar distance that ignores z. a and b are struct copies, so changing them does not affect
	/// the caller's vectors.
	/// </summary>
	public static float DistanceXY(Vector2 a, Vector2 b)
	{
		a.x -= b.x;
		a.y -= b.y;
		return Mathf.Sqrt((a.x*a.x) + (a.y*a.y));
	}
	public static float DistanceXY(Vector3 a, Vector3 b)
	{
		a.x -= b.x;
		a.y -= b.y;
		return Mathf.Sqrt((a.x*a.x) + (a.y*a.y));
	}

	public static bool IsEqualXY(Vector3 a, Vector3 b)
	{
		// Both x and y must differ by less than 0.0001; z is ignored.
		return (System.Math.Abs(a.x - b.x) < 0.0001f && System.Math.Abs(a.y - b.y) < 0.0001f);
	}
	
	public static T Copy<T>(GameObject source) where T : MonoBehaviour
	{
		return null;
	}
	
	/// <summary>
	/// The first object with each name wins: existing keys are kept and null entries are skipped.
	/// </summary>
	public static void PushListDic(GameObject[] list, Dictionary<string, GameObject> dic)
	{
		for(int i = 0, max = list.Length; i < max; ++i)
		{
			if(null == list[i]) continue;
			GameObject item = list[i];
			if(!dic.ContainsKey(item.name))
				dic.Add(item.name, item);
		}
	}
	
	/// <summary>
	/// Squared XY distance, useful for comparing without a square root; the points (0,0) and (3,4)
	/// give 25.
	/// </summary>
	public static float LiteDistance(Vector3 pos1, Vector3 pos2)
	{
		float x = pos1.x - pos2.x;
		float y = pos1.y - pos2.y;
		return (x * x) + (y * y);
	}

	/// <summary>
	/// Division rounded up: 10 items in groups of 3 gives quotient 3 and remainder 1, so 4 groups.
	/// A limitGroupCount of zero throws DivideByZeroException.
	/// </summary>
	public static int GroupCount(int nowCount, int limitGroupCount)
	{
		int quotient = nowCount / limitGroupCount;
		int remain = nowCount % limitGroupCount;
		int count = quotient + (remain > 0 ? 1 : 0);
		return count;
	}

    /// <summary>
    /// Reads the whole file as UTF-8, or returns null when the file does not exist.
    /// </summary>
    public static string ReadFile(string filename)
    {
        string path = WritableFullPath(filename);

        System.IO.FileInfo fi = new System.IO.FileInfo(path);
        if (fi.Exists) {
            System.IO.StreamReader sr = new System.IO.StreamReader(path, Encoding.UTF8);
            if (null != sr) {
                string text = sr.ReadToEnd();
                sr.Close();
                return text;
            }
        }

        return null;
    }

    /// <summary>
    /// Overwrites the file, and WriteLine adds a trailing newline. Null or empty text writes
    /// nothing and returns false.
    /// </summary>
    public static bool WriteFile(string fileName, string texts)
    {
        if (!string.IsNullOrEmpty(texts)) {
            string path = WritableFullPath(fileName);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false, Encoding.UTF8);
            if (null != sw) {
                sw.WriteLine(texts);
                sw.Close();
                return true;
            }
        }
        return false;
    }

    public static bool DeleteFile(string fileName)
    {
        // Returns true only when the file existed and was deleted.
        string path = WritableFullPath(fileName);
        System.IO.FileInfo fi = new System.IO.FileInfo(path);
        if (fi.Exists) {
            System.IO.File.Delete(path);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds persistentDataPath + "/" + fileName, e.g. ".../save.txt", and caches it per name.
    /// fileName must not be null, because dictionary lookups throw on a null key.
    /// </summary>
    public static string WritableFullPath(string fileName = null)
    {
        string ret = null;
        sPoolFullPath.TryGetValue(fileName, out ret);
        if (null == ret) {
            StringBuilder sb = SB();
            sb.Append(Application.persistentDataPath);
            sb.Append("/");
            sb.Append(fileName);
            ret = Push(sb);
            sPoolFullPath.Add(fileName, ret);
        }

        return ret;
    }
	
    /// <summary>
    /// On first use of a key, creates an empty stack and registers it.
    /// </summary>
    private static Stack GetPoolStack(Dictionary<string, Stack> pool, string key)
    {
        Stack stack = null;
		
        if (!pool.TryGetValue(key, out stack))
        {
            stack = new Stack();
            pool.Add(key, stack);
        }

        return stack;

	}

    public static Stack GetPoolInstanceStack<T>()
    {
        return GetPoolInstanceStack(typeof(T).ToString());
    }
    public static Stack GetPoolInstanceStack(string typeName)
    {
        return GetPoolStack(sDicPoolInstanceStack, typeName);
    }

    /// <summary>
    /// Pooled objects come back in whatever state they were returned in, so callers clear them
    /// before reuse, as Push does for StringBuilder. New objects use the parameterless constructor.
    /// </summary>
    public static T Instance<T>()
    {
        object ret = null;

        Stack stack = GetPoolInstanceStack<T>();
        if (0 < stack.Count)
        {
            ret = stack.Pop();
        }
        else
        {
            ret = System.Activator.CreateInstance<T>();
        }

        return (T)ret;
    }

    /// <summary>
    /// Keys by the runtime type name, so Instance&lt;T&gt; gets the object back only when T is
    /// exactly that runtime type.
    /// </summary>
    public static void Return(object instance)
    {
        string typename = instance.GetType().ToString();
        GetPoolInstanceStack(typename).Push(instance);
    }

    public static void Return(MonoBehaviour component)
    {
        string typename = component.GetType().ToString();
        GetPoolInstanceStack(typename).Push(component);
    }

    /// <summary>
    /// Replaces the pool dictionary, dropping every pooled object; the path cache is left as it is.
    /// </summary>
    public static void Clear()
    {
        sDicPoolInstanceStack = new Dictionary<string, Stack>();
    }

    public static void Remove(string key)
    {
        sDicPoolInstanceStack.Remove(key);
    }
	
	public static void UIGridDestoryChildren(UIGrid grid)
	{
		List<Transform> list = grid.GetChildList();
		foreach(Transform child in list)
		{
			grid.RemoveChild(child);
			// Detaches each child at once, because Object.Destroy only takes effect later in the
			// frame and Reposition should no longer see the child.
			child.parent = null;
			Object.Destroy(child.gameObject);
		}

		grid.Reposition();
	}

	public static void UIGridAddChild(UIGrid grid, Transform child)
	{
		// Activates the child before adding it, and resets its scale to one after AddChild
		// reparents it.
		child.gameObject.SetActive(true);
		grid.AddChild(child);
		child.localScale = UnityEngine.Vector3.one;
	} 

	public static StringBuilder SB() { return Instance<StringBuilder>(); }
	/// <summary>
	/// Returns the builder's text, clears it and puts it back in the pool; the caller must not use
	/// the builder after this.
	/// </summary>
	public static string Push(StringBuilder sb)
	{
		string ret = sb.ToString();
		sb.Remove(0, sb.Length);
		Util.Return(sb);
		return ret;
	}
	/// <summary>
	/// Splits "a=1&amp;b=2" into a=1 and b=2. A token without '=', such as the single token from an
	/// empty string, throws IndexOutOfRangeException, and a repeated key throws from
	/// Dictionary.Add.
	/// </summary>
	public static Dictionary<string, string> TokenizePostString(string postString)
	{
		Dictionary<string, string> ret = null;

		string[] tokens	= postString.Split(new char[]{'&'});

		foreach (var token in tokens)
		{
			if(null == ret)
				ret = new Dictionary<string, string>();
			
			string[] kv = token.Split(new char[]{'='});
			
			ret.Add(kv[0], kv[1]);
		}

		return ret;
	}
	/// <summary>
	/// Puts the delimiter only between items: a, b, c gives "a/b/c", and an empty list gives "".
	/// </summary>
	public static string Implode(List<string> list, char delimiter = '/')
	{
		StringBuilder sb = SB();

		bool flag = false;

		foreach(var item in list)
		{
			if(flag)
			{
				sb.Append(delimiter);
			}
			else
			{
				flag = true;
			}

			sb.Append(item);
		}

		return Push(sb);
	}
	
	/// <summary>
	/// Keeps empty parts: "a//b" gives a, "", b.
	/// </summary>
	public static List<string> Explode(string str, char delimiter = '/')
	{
		List<string> ret = Instance<List<string>>();

		var parts = str.Split(new char[]{delimiter});

		for(int i = 0; i < parts.Length; ++i)
		{
			ret.Add(parts[i]);
		}

		return ret;
	}

	/// <summary>
	/// Parses each part according to T's type code. For int and double, text that fails to parse
	/// becomes 0; any other type code keeps default(T). A repeated value throws from
	/// Dictionary.Add, e.g. "1/x/0" as int gives 1 and then 0 twice.
	/// </summary>
	public static Dictionary<T, bool> Explode<T>(string str, char delimiter = '/')
		where T : System.IConvertible
	{
		Dictionary<T, bool> ret = Instance<Dictionary<T, bool>>();

		string[] split = str.Split(new char[]{delimiter});
		
		for(int i = 0, max = split.Length; i < max; ++i)
		{
			T value = default(T);
			// Read from the type, since default(T) is null for string.
			System.TypeCode code = System.Type.GetTypeCode(typeof(T));
			if(System.TypeCode.Int32 == code)
			{
				int pros;
				int.TryParse(split[i], out pros);
				value = (T)System.Convert.ChangeType(pros, code);
			}
			else if(System.TypeCode.String == code)
			{
				value = (T)System.Convert.ChangeType(split[i], code);
			}
			else if(System.TypeCode.Double == code)
			{
				double pros;
				double.TryParse(split[i], out pros);
				value = (T)System.Convert.ChangeType(pros, code);
			}

			ret.Add(value, true);
		}

		return ret;
	}
	
    /// <summary>
    /// ServerTimeStamp = TimeStamp + (NowServerTime - TimeStamp)
    /// = NowServerTime
    /// </summary>
    public static long NowServerTime
    {
        set
        {
            // Stores how many seconds the server is ahead of the local clock, so ServerTimeStamp
            // can rebuild server time later.
            sDifferenceServerTime = (int)(value - Util.TimeStamp);
            Debug.Log("sDifferenceServerTime = " + sDifferenceServerTime);
        }
    }

    public static long ServerTimeStamp
    {
        get
        {
            // Local seconds plus the stored offset; the result is 0 until NowServerTime is set.
            return Util.TimeStamp + sDifferenceServerTime;
        }
    }

    public static float ServerRemainTime(long completeTime)
    {
        // Seconds left until completeTime, clamped to 0 and returned as float.
        long remain = completeTime - ServerTimeStamp;
        if (remain < 0)
        {
            remain = 0;
        }
       
        return remain;
    }

    public static long TimeStamp
    {
        get
        {
            // Whole seconds elapsed on the local clock since sTimeStampSince1970.
            return (long)(System.DateTime.Now - sTimeStampSince1970).TotalSeconds;
        }
    }

    /// <summary>
    /// Shows at most the two largest units. 90061 gives hour 25, min 1, sec 1, which becomes day 1
    /// and hour 1, so "1일01시간". 3725 gives "1시간02분" and drops the seconds. Seconds appear only
    /// under an hour and only when isShowSec is true, and 0 gives "0초".
    /// </summary>
    public static string HmsWithSec(int seconds, bool isShowSec = true)
    {
        int hour = seconds / 3600;
        int min = (seconds % 3600) / 60;
        int sec = (seconds % 3600) % 60;
        // 추가 : 남은 시간 day로 계산...
        int day = 0;
        if (hour >= 24)
        {
            day = hour / 24;
            hour = hour - (day * 24);
        }

        if (day > 0)
        {
            if (hour > 0)
            {
                return string.Format("{0}일{1:d2}시간", day, hour);
            }
            return string.Format("{0}일", day);
        }

        if (hour > 0)
        {
            if (min > 0)
            {
                return string.Format("{0}시간{1:d2}분", hour, min);
            }
            return string.Format("{0}시간", hour);
        }

        if (min > 0)
        {
            if (sec > 0 && isShowSec)
            {
                return string.Format("{0}분{1:d2}초", min, sec);
            }
            return string.Format("{0}분", min);
        }

        return string.Format("{0}초", sec);
    }

}

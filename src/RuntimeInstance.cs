/*
 * Caches the Camera found on the object tagged MainCamera on first read; Init clears the cache so
 * the next read searches again.
 */
using UnityEngine;

public class RuntimeInstance
{
	static private Camera sMainCamera;
	public static Camera MainCamera
	{
        get
        {
            if (null == sMainCamera)
            {
                sMainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            }
            return sMainCamera;
        }
    }

    public static void Init()
    {
        sMainCamera = null;
    }
}

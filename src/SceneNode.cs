/*
 * Base for scenes, with empty hooks that SceneManager calls by name through SendMessage during
 * transitions.
 */
using UnityEngine;

public class SceneNode : MonoBehaviour 
{
	void Start () 
	{
	
	}

    protected virtual void OnWillAppear()
    {

    }

    protected virtual void OnAppear()
    {

    }

    protected virtual void OnWillDisappear()
    {

    }

    protected virtual void OnDisappear()
    {

    }
}

// Stand-in for the AudioCenter plug-in (the device's sound): a sound is loaded by name into an id,
// and playing it logs its name, so that a run shows what plays. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public static class AudioCenter
{
	static readonly List<string> sSounds = new List<string>();

	public static int loadSound(string name)
	{
		int id = sSounds.IndexOf(name);
		if (id < 0)
		{
			id = sSounds.Count;
			sSounds.Add(name);
		}
		return id;
	}

	public static void playSound(int id)
	{
		Debug.Log("sound: " + sSounds[id]);
	}
}

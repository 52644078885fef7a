// Stand-in for the Unity engine (UnityEngine): time, logging, screen, input, application, saved
// preferences, resources, assets and attributes, as far as the game's scripts call them. Written
// from the game's calls; Unity itself is not to be had here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static int height { get { return 1280; } }
	}

	public static class GUI
	{
		/// <summary>The texts that OnGUI drew this frame, for the host's screen print.</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text)
		{
			labels.Add(text);
		}
	}

	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		/// <summary>The keys the host holds down for the coming frame.</summary>
		public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

		/// <summary>The keys held in the frame before.</summary>
		internal static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

		/// <summary>True in the frame that the key goes down, not while it stays held.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return heldKeys.Contains(key) && !lastKeys.Contains(key);
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer = 13,
		Android = 11,
	}

	public static class Application
	{
		static string sPersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static int targetFrameRate { get; set; }

		/// <summary>The folder of this run's saved data; the host may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(sPersistentDataPath);
				return sPersistentDataPath;
			}
			set { sPersistentDataPath = value; }
		}

		public static event Action quitting;

		public static void Quit()
		{
			if (quitting != null)
			{
				quitting();
			}
		}
	}

	/// <summary>Kept in a file under persistentDataPath, written at each Set.</summary>
	public static class PlayerPrefs
	{
		static string sLoadedPath;
		static readonly Dictionary<string, string> sValues = new Dictionary<string, string>();

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static void Load()
		{
			if (sLoadedPath == FilePath)
			{
				return;
			}
			sLoadedPath = FilePath;
			sValues.Clear();
			if (File.Exists(sLoadedPath))
			{
				foreach (string line in File.ReadAllLines(sLoadedPath))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
					{
						sValues[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			Load();
			string value;
			int result;
			return sValues.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			Load();
			string value;
			return sValues.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Load();
			sValues[key] = value.ToString();
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in sValues)
			{
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(sLoadedPath, lines);
		}
	}

	/// <summary>
	/// Text files under the game's Resources folder beside the build, and the prefabs and textures
	/// that the host registers by path.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static void Register(string path, Object asset)
		{
			registered[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset))
			{
				return asset;
			}
			foreach (string ext in new[] { ".json", ".txt", ".bytes" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
				{
					asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
					registered[path] = asset;
					return asset;
				}
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Camera : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			mFields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public enum HideFlags
	{
		HideInInspector = 2,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

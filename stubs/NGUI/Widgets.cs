// Replaces NGUI: widgets, sprites, labels, textures and panels keep what the game sets on them
// (nothing is drawn; the host prints them). Written from the game's calls; NGUI itself is not to
// be had here.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText;
	[SerializeField] int mFontSize = 20;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	/// <summary>Half the font size a character, the font size a line; [..] tags are not printed.</summary>
	public Vector2 printedSize
	{
		get
		{
			string plain = System.Text.RegularExpressions.Regex.Replace(mText ?? string.Empty, @"\[[^\]]*\]", string.Empty);
			string[] lines = plain.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = System.Math.Max(longest, line.Length);
			}
			return new Vector2(longest * mFontSize * 0.5f, lines.Length * mFontSize);
		}
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	/// <summary>Clamped to 0..1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public static class NGUITools
{
	public static void SetChildLayer(Transform t, int layer)
	{
		foreach (Transform child in t.GetComponentsInChildren<Transform>(true))
		{
			if (child != t)
			{
				child.gameObject.layer = layer;
			}
		}
	}
}

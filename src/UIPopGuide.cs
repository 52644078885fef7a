/*
 * Guide popup that pages through four textures, which are loaded lazily from Resources and cached.
 * Opening the popup resets to the first page. Each background press advances one page, and a press
 * on the last page closes the popup.
 */
using UnityEngine;

public class UIPopGuide : UIPopNode
{
	[SerializeField]
	private UITexture CCTexture;

	private const int MAX_TEXTURE = 4;
	private int mNowTextureNum;

	void Start() 
	{
	}

	void Update() 
	{
	}

	protected override void OnWillAppear()
	{
		mNowTextureNum = 0;
		NextTexture();
	}

	private bool NextTexture()
	{
		// Returns true when the fourth page is already showing, which tells the caller to close
		// instead of advancing.
		if(mNowTextureNum == MAX_TEXTURE) return true;

		++mNowTextureNum;
		CCTexture.mainTexture = GetTexture(mNowTextureNum);

		return false;
	}

	private Texture[] mListTextureList = new Texture[MAX_TEXTURE];

	private Texture GetTexture(int num)
	{
		int index = num-1;
		if(mListTextureList[index] == null)
		{
			// Names are zero-padded to two digits, so page 3 loads "t03". The loaded asset is
			// instantiated, so the cache holds copies that RemoveTexture can destroy and later
			// reload.
			mListTextureList[index] = UnityEngine.Object.Instantiate(Resources.Load(string.Format("t{0:00}", num))) as Texture;
		}

		return mListTextureList[index];
	}

	public void RemoveTexture()
	{
		CCTexture.mainTexture = null;

		for(int i=0, len=mListTextureList.Length; i<len; ++i)
		{
			if(mListTextureList[i]!=null)
			{
				UnityEngine.Object.DestroyImmediate(mListTextureList[i], true);
				mListTextureList[i] = null;
			}
		}
	}
	
	public void OnPress_Background()
	{
		SoundManager.Play("ui_UIbutton_click", 1f);

		if(NextTexture())
		{
			OnButtonPress_Close();
		}
	}
}

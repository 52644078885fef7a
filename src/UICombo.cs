/*
 * Tracks a combo and its score multiplier: each Set either extends the combo and shows it or
 * resets it to zero. Multipliers come from the "combo" table, loaded once in id order, and are
 * cached per combo count. Init must run first, because it loads the grade threshold that Set
 * compares against.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class UICombo : MonoBehaviour
{
	[SerializeField] UISprite CCSpriteBg;
	[SerializeField] UILabel CCLabelCombo;
    [SerializeField] UILabel CCLabelSize;
    [SerializeField] UILabel CCLabelMultiScore;
	

	public int Value { get { return mNowCombo; } }
	
	int NeedGradeForCombo;
	int mNowCombo;
	
	void Start()
	{
		CCSpriteBg.gameObject.SetActive(false);
	}

    public void Init()
    {
        mNowCombo = 0;
        NeedGradeForCombo = StdManager.Value<int>("config", "min_grade_for_combo");
    }

    public float Set(int grade, float size)
    {
        float fMultiScore = 1.0f;
        // A grade at or below the threshold extends the combo; a higher one resets it and returns
        // the multiplier 1.
        if (grade <= NeedGradeForCombo)
        {
            mNowCombo++;
            CCLabelSize.text = string.Format("{0:f2}Cm", size);
            
            CCLabelCombo.text = string.Format("[b]{0}", mNowCombo);
            // Turning the object off and on makes Unity run its OnDisable and OnEnable again.
            CCLabelCombo.gameObject.SetActive(false);
            CCLabelCombo.gameObject.SetActive(true);

            fMultiScore = MultiScore(mNowCombo);

            CCLabelMultiScore.gameObject.SetActive(true);
            CCLabelMultiScore.text = string.Format("[b]x{0:f1}", fMultiScore);

            // ANIMATION MultiScore:
            DOTween.Kill(CCLabelMultiScore.GetHashCode(), false);
			DOVirtual.DelayedCall(0.35f, () => {
				CCLabelMultiScore.gameObject.SetActive(false);
			}).SetId(CCLabelMultiScore.GetHashCode());

            // ANIMATION COMBO_BACK:
            DOTween.Kill(this.GetHashCode(), false);
            CCSpriteBg.gameObject.SetActive(true);
            DOVirtual.Float(1.0f, 0.0f, 0.25f, (float alpha) =>
            {
                CCSpriteBg.alpha = alpha;
            }).OnComplete(() =>
            {
                CCSpriteBg.gameObject.SetActive(false);

            }).SetDelay(1.25f).SetId(this.GetHashCode());

            // Reset to full at once, because the new fade only starts after its delay and a killed
            // fade may have left alpha partway.
            CCSpriteBg.alpha = 1.0f;
        }
        else
        {
            mNowCombo = 0;
        }

        return fMultiScore;
    }

	List<StdRow> mComboList;
    private List<StdRow> ComboList
    {
        get
        {
            if (mComboList == null)
            {
                mComboList = new List<StdRow>();

                // Rows are read from id 1 upward until the first missing id.
                for (int i = 1; ; i++)
                {
                    var row = StdManager.Row("combo", i);
                    if (row == null) break;
                    mComboList.Add(row);
                }
            }
			return mComboList;
        }
    }

    Dictionary<int, float> mCachedComboList = new Dictionary<int, float>();
    public float MultiScore(int continueCount)
	{
		var fResult = 0.0f;
		if (continueCount > 0)
		{
		    // The whole cache is dropped once it grows past 50000 entries.
		    if (mCachedComboList.Count > 50000)
		    {
		        mCachedComboList.Clear();
		    }

		    if (mCachedComboList.TryGetValue(continueCount, out fResult) == false)
		    {
		        int prevCount = 0;
		        StdRow result = null;
		        for (int i = 0, imax = ComboList.Count; i < imax; i++)
		        {
		            result = mComboList[i];
		            int selfCount = result.Get<int>("need_count");
		            // Takes the first row whose range from the previous need_count to its own
		            // contains the count; with need_count 3 and 6, a count of 2 uses row one, 5
		            // uses row two, and 9 matches none and falls back to the last row.
		            if (prevCount <= continueCount && continueCount <= selfCount)
		            {
		                break;
		            }
		            prevCount = selfCount;
		        }

		        if (result != null)
		        {
		            // multi_score is a percentage, so 150 gives 1.5; an empty table leaves the
		            // result 0 and caches nothing.
		            fResult = result.Get<int>("multi_score") / 100.0f;
		            mCachedComboList.Add(continueCount, fResult);
                }
		    }
        }
		return fResult;
	}
}

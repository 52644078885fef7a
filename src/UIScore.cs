using UnityEngine;

public class UIScore : MonoBehaviour 
{
	[SerializeField]
	private UILabel CCLabelScore;
	[SerializeField]
	private UILabel CCLabelBestScore;

	private int mNowScore;
	private int mCombo;
	/// <summary>
	/// -1 means the best score has not been read from PlayerPrefs yet.
	/// </summary>
	private int mBestScore = -1;

	private readonly string BESTSCORE_KEY = "BESTSCORE_KEY_010";

	void Start () 
	{
	}

	/// <summary>
	/// Loads the stored best lazily (0 when the key is absent) and saves only a strictly higher
	/// score.
	/// </summary>
	private bool RenewScore(string key, int newScore, ref int bestScore)
	{
		if(bestScore == -1) 
		{
			bestScore = PlayerPrefs.GetInt(key);
		}

		if(bestScore < newScore)
		{
			bestScore = newScore;
			PlayerPrefs.SetInt(key, newScore);

			return true;
		}

		return false;
	}

	//--------------------------------------------------------
	// 공개 함수
	//--------------------------------------------------------

	/// <summary>초기화</summary>
	public void Reset()
	{
		// Renews before zeroing, so the finished run's score is saved first.
		RenewBestScore();
		CCLabelBestScore.text = mBestScore.ToString();

		mNowScore = 0;
		mCombo = 0;
		CCLabelScore.text = mNowScore.ToString();
	}

	/// <summary>한 줄 한 번에 얻을 수 있는 점수를 더한다</summary>
	/// <returns>최종 획득 점수</returns>
	public int AddScoreLineComplete()
	{
		int scoreToAdd = StdManager.Value<int>("config", "score_line");

		// 콤보가 적용
		if(mCombo > 0)
		{
			// 콤보 배수가 적용
			int comboMulti = StdManager.Value<int>("config", "score_combo");
			// A zero multiplier falls back to 2.
			if(comboMulti == 0) comboMulti = 2;

			// Example with score_line 10 and multiplier 2: the first line gives 10, the second
			// 10*2*1 = 20, the third 10*2*2 = 40.
			scoreToAdd = scoreToAdd * comboMulti * mCombo;
		}

		AddScore(scoreToAdd);

		++mCombo;

		return scoreToAdd;
	}

	/// <summary>스코어에 표시될 콤보 숫자</summary>
	public int ComboCount
	{
		get
		{
			// The first line of a chain shows 0, the second shows 1.
			int comboCount = mCombo - 1;
			if(comboCount > 0) return comboCount;

			return 0;
		}
	}

	/// <summary>콤보 초기화</summary>
	public void ResetCombo()
	{
		mCombo = 0;
	}

	/// <summary>스테이지를 클리어했을 때 얻을 수 있는 점수를 더한다</summary>
	/// <returns>최종 획득 점수</returns>
	/// <param name="stageLineCount">STD에 정의된 스테이지 점수 key</param>
	public int AddScoreStageClear(int stageLineCount)
	{
		// The key is built from the count, e.g. 3 reads "score_stage_3".
		int scoreToAdd = StdManager.Value<int>("config", string.Format("score_stage_{0}", stageLineCount));

		// 스테이지 클리어는 콤보에 관계 없음

		AddScore(scoreToAdd);

		return scoreToAdd;
	}

	public int Score
	{
		get { return mNowScore; }
	}

	/// <summary>
	/// 최고 점수 교체
	/// </summary>
	/// <returns>최고 점수가 갱신됐는지</returns>
	public bool RenewBestScore()
	{
		return RenewScore(BESTSCORE_KEY, mNowScore, ref mBestScore);
	}

	/// <summary>되도록 RenewBestScore를 먼저 호출 후 사용할 것</summary>
	public int BestScore
	{
		get { return mBestScore; }
	}

	private void AddScore(int score)
	{
		// Zero or negative amounts are ignored, so the score never drops.
		if(score <= 0) return;

		mNowScore += score;
		CCLabelScore.text = mNowScore.ToString();
	}
}

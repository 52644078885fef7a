/*
 * Grows the sprite width each frame while running. After a stretch with no cut, it starts calling
 * OnActionTakeDamage at a fixed rate. Cut returns the grown width, resets the width and the idle
 * timer, and stops the damage calls. Init loads the timings from config and must come before Run.
 */
using System.Collections;
using UnityEngine;

public class UIMainRiceCake : MonoBehaviour
{

    [SerializeField]
    private UISprite CCSprite;
    [SerializeField]
    int DefaultWidth = 631;
    [SerializeField]
    float DefaultSpeed =  240.0f;

    public bool IsCheckNoAction;
    float mDamageStartTime;
    float mIntervalPerDamage;
    float mNoActionTime;
    public System.Action OnActionTakeDamage;
    bool mIsRun;
    float mNowWidth;

    void Start()
	{
	}

	public void Init()
	{
	    Speed = 1.0f;
        mIsRun = false;
	    mNowWidth = 0;
        CCSprite.width = DefaultWidth;

        IsCheckNoAction = false;
        mNoActionTime = 0.0f;
        // The config value is in milliseconds, so 2000 becomes 2 s.
        mDamageStartTime = StdManager.Value<int>("config", "damage_start_time") * 0.001f;
        mIntervalPerDamage = 1.0f / StdManager.Value<int>("config", "damage_per_sec");

        Stop();
    }
    
    public void	Run(){
        mIsRun = true;
        IsCheckNoAction = true;
        // Stopping all coroutines first keeps repeated Run calls from starting a second IRun loop.
        StopAllCoroutines();
        StartCoroutine("IRun");
    }

    public float Speed { get; set; }

    public void Stop()
	{
		mIsRun = false;
		StopAllCoroutines();
    }

    IEnumerator ICheckTakeDamage()
    {
        while (true)
        {
            if (OnActionTakeDamage != null) {
                // The first call comes as soon as the coroutine starts; later ones follow each
                // interval.
                OnActionTakeDamage();
            }
            yield return new WaitForSeconds(mIntervalPerDamage);
        }
    }

    IEnumerator IRun () {
        while (mIsRun) {
            float dt = Time.deltaTime;
            // At DefaultSpeed 240 and Speed 1, half a second adds 120, giving a width of 751.
            mNowWidth += dt * DefaultSpeed * Speed;
            CCSprite.width = (int)mNowWidth + DefaultWidth;

            if (IsCheckNoAction) {
                mNoActionTime += dt;
                if (mNoActionTime >= mDamageStartTime)
                {
                    // Cleared here so the damage coroutine starts only once for each idle stretch.
                    IsCheckNoAction = false;
                    StartCoroutine("ICheckTakeDamage");
                }
            }

            yield return null;
        }
	}

	public int Cut()
	{
        CCSprite.width = DefaultWidth;
	    var nWidth = mNowWidth;
	    mNowWidth = 0;

        mNoActionTime = 0;
        IsCheckNoAction = true;

        // Only the damage calls stop; IRun keeps growing the width from zero.
        StopCoroutine("ICheckTakeDamage");

        // Rounded up, so 120.3 returns 121.
        return (int)Mathf.Ceil(nWidth);
    }
}

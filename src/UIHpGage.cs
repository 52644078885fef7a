/*
 * HP gauge: starts at the configured base HP, applies clamped heals and damage, and shows each
 * change as a floating number. The bar height and color tween toward the new value, and the tween
 * is killed when the object is disabled.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class UIHpGage : MonoBehaviour
{
    [SerializeField]
    UISprite CCSpriteGage;
    [SerializeField]
    UILabel CCLabelGage;
    [SerializeField]
    int MaxHeightGage;
    [SerializeField]
    Transform CCPositionNumber;

    public int CurHp { get; private set; }
    int mMaxHp;

    Color mGageColor = new Color(0, 0, 0, 0.75f);

    float DurationPerSize = 0.0015f;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        mMaxHp = StdManager.Value<int>("config", "base_hp");
        CurHp = mMaxHp;

        UpdateGage();
    }

    public void TakeHp(int hp)
    {
        int oldHp = CurHp;
        // Positive hp heals and negative hp damages; the clamp means a hit at 0 or a heal at full
        // changes nothing and shows no number.
        CurHp = Mathf.Clamp(CurHp + hp, 0, mMaxHp);

        // GUI ADD HP:
        if (oldHp != CurHp) {
            UpdateGage();

            Vector3 pos = CCPositionNumber.localPosition;
            pos.x += UnityEngine.Random.Range(-2f, 2f);
            pos.y += UnityEngine.Random.Range(-3f, 3f);
            var tween = TweenHelper.Play(pos, "FX_Number", transform);
            var label = tween.GetComponentFromTween<UILabel>();
            if (hp < 0) {
                label.color = Color.red;
                label.text = hp.ToString();
            }
            else {
                label.color = Color.green;
                label.text = string.Format("+{0}", hp);
            }
        }
    }

    void UpdateGage()
    {

        // For example, 30 of 120 HP with MaxHeightGage 400 gives a height of 100.
        int nHeight = (int)(((float)CurHp / (float)mMaxHp) * MaxHeightGage);
        CCLabelGage.text = CurHp.ToString();

        DOTween.Kill(this.GetHashCode(), false);

        // The duration scales with the target height, not the change: height 100 takes 0.15 s, and
        // reaching 0 is instant.
        var t = nHeight * DurationPerSize;
        DOVirtual.Float(CCSpriteGage.height, nHeight, t, (float h) =>
        {
                CCSpriteGage.height = (int)h;
                var fRatio = (h / MaxHeightGage);
                // The green part follows the fill ratio and red the remainder, so the bar goes
                // from green when full to red when empty.
                mGageColor.g = fRatio;
                mGageColor.r = 1 - fRatio;
                CCSpriteGage.color = mGageColor;

                // While the tween runs, the label shows the percent of the full height and
                // replaces the raw HP set above.
                var f = h / MaxHeightGage * 100;
                CCLabelGage.text = ((int)f).ToString();
        }).SetId(this.GetHashCode()).SetEase(Ease.OutSine);
    }

    void OnDisable()
    {
        DOTween.Kill(this.GetHashCode(), false);
    }
}

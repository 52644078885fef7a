using UnityEngine;
using DG.Tweening;

/// <summary>
/// 스테이지 경계선: sits on the bottom edge of a row, in the grid's local space.
/// </summary>
public class BoundraryLine : MonoBehaviour
{
	/// <summary>
	/// Moves to the bottom edge of that row in distance / speed seconds; the tween is never null.
	/// </summary>
	public Tweener SetPosition(int row, float speed)
	{
		float y = row * UIBackground.CellHeight;
		float distance = Mathf.Abs(y - transform.localPosition.y);

		int id = GetHashCode();
		DOTween.Kill(id);
		return transform.DOLocalMoveY(y, distance / speed).SetId(id);
	}
}

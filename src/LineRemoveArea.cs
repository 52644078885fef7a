using UnityEngine;

/// <summary>
/// 줄 삭제 영역: a band over the removed rows that fades out with the AnimationFadeOut beside it.
/// </summary>
public class LineRemoveArea : MonoBehaviour
{
	/// <summary>Shows the band over the count rows that end at row, the board wide.</summary>
	public void SetPosition(int row, int count)
	{
		int cellWidth = UIBackground.CellWidth;
		int cellHeight = UIBackground.CellHeight;
		float bottom = (row - count + 1) * cellHeight;

		transform.localPosition = new Vector3(UIBackground.MaxCol * cellWidth * 0.5f, bottom + count * cellHeight * 0.5f, 0f);

		UIWidget widget = GetComponent<UIWidget>();
		widget.width = UIBackground.MaxCol * cellWidth;
		widget.height = count * cellHeight;

		GetComponent<AnimationFadeOut>().Run();
	}
}

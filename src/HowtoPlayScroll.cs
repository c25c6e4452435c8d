using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Snaps the how-to-play pager to the nearest page when a drag ends and highlights that page's dot.
/// </summary>
public class HowtoPlayScroll : MonoBehaviour,IEndDragHandler

{
	ScrollRect rect;
	public RectTransform content;
	public Image[] pageIcons;

	int currTargetIndex = 0;
	public float delta = 626;
	public int size = 6;

	void Start ()
	{
		rect= transform.GetComponent<ScrollRect> ();
		pageIcons [0].color = Color.gray;
	}
	public void OnEndDrag (PointerEventData eventData)
	{
		// Pages lie at x = -index * delta, so the negated offset measures progress through the
		// pages, clamped to 0..delta * (size - 1), the last page.
		float value = -content.anchoredPosition.x;
        value = Mathf.Max(0, value);
        value = Mathf.Min(delta * (size - 1), value);

        Debug.Log(value);

        // Each page owns the range up to half a page past its start. Example: delta 626, offset
        // 900 falls under 939, so page 1.
        float pageBoundary = delta / 2;
		int target = -1;
		for (int i = 0; i < 6; i++)
		{
			if (value <= pageBoundary)
			{
				target = i;
				break;
			}
			pageBoundary += delta;
		}

		content.DOAnchorPosX(-target * delta,0.5f);
		if (currTargetIndex != target)
		{
			currTargetIndex = target;
			foreach (var page in pageIcons)
			{
				page.color = Color.white;
			}
			pageIcons[currTargetIndex].color = Color.gray;
		}
	}

}

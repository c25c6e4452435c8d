/*
 * A star effect that starts 700 units above its resting spot. One second in, it fades the first
 * image in while easing down to the target Y. At 1.5 seconds it shows the second image, fades it
 * out, and plays the blast animation.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using Toybox;
using Toybox.Common;
using WordCross.Theme;

public class StarbufItem : MonoBehaviour {

    public Image sub1;
    public Image sub2;

    public void SetTheme(ThemeObject theme)
    {
        sub1.sprite = theme.starbuf;
    }

    public void Play(float targetY)
    {
        // The upward offset is undone by the local Y move below, because the caller passes the Y
        // read before this shift.
        transform.localPosition += new Vector3(0, 700);
        var sequence = DOTween.Sequence();
        sequence.Insert(1f, sub1.DOFade(1f, 0.5f));
        sequence.Insert(1f, transform.DOLocalMoveY(targetY, 0.5f).SetEase(Ease.OutQuint));
        sequence.InsertCallback(1.5f, () =>
        {
            sub2.gameObject.SetActive(true);
        });
        sequence.Insert(1.5f, sub2.DOFade(0f, 0.5f));
        sequence.InsertCallback(1.5f, () =>
        {
            GetComponent<Animator>().Play("blast");
        });
    }

}

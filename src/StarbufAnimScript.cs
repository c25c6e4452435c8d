using UnityEngine;
using Toybox;
using Toybox.Common;
using WordCross.Theme;

public class StarbufAnimScript : MonoBehaviour {
    public StarbufItem starbufPrefeb;

    public GameObject ShowStar(Transform targetTransform, ThemeObject theme)
    {
        StarbufItem gamerated = Instantiate (starbufPrefeb);
        gamerated.transform.SetParent (transform, false);
        gamerated.transform.localScale = targetTransform.localScale;
        gamerated.transform.position = targetTransform.position;
        gamerated.SetTheme(theme);
        // Read after the star is placed on the target, so Play lands it exactly there after
        // lifting it 700 units.
        float targetY = gamerated.transform.localPosition.y;
        gamerated.Play(targetY);
        return gamerated.gameObject;
    }
}

/*
 * Spawns a themed star under this object at a target's world position and scale, then animates it
 * into place.
 */
using UnityEngine;
using Toybox;
using Toybox.Common;
using WordCross.Theme;

public class StarbufAnimScript : MonoBehaviour {
    public StarbufItem starbufPrefeb;

    public GameObject ShowStar(Transform targetTransform, ThemeObject theme)
    {
        StarbufItem star = Instantiate (starbufPrefeb);
        star.transform.SetParent (transform, false);
        star.transform.localScale = targetTransform.localScale;
        star.transform.position = targetTransform.position;
        star.SetTheme(theme);
        // The resting local Y is read before Play shifts the star upward, so the drop ends exactly
        // on the target.
        float targetY = star.transform.localPosition.y;
        star.Play(targetY);
        return star.gameObject;
    }
}

/*
 * Releasing the "1" key spawns ten coin images at src, each flying along a smoothed curve through
 * one randomly picked waypoint to des. Each coin then fades and is destroyed, and its arrival
 * triggers Shake, which punches des and counts the coin text up. The shake flag keeps punches from
 * overlapping.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EasyMobile;
using EasyMobile.Demo;
using DG.Tweening;

public class CoinWaypointScript : MonoBehaviour {

    public Image coinPrefeb;
    public Transform src, des;

    public Text coin;
    public Transform container;
    public Transform[] waypoints;

    bool shake = false;
    int score;

    float localY;

    public void Start()
    {
        localY = des.transform.localPosition.y;
        
    }
    public void Update ()
    {
		if(Input.GetKeyUp("1"))
        {
            for (int i = 0; i < 10; i++)
            {
                Image spawn = Instantiate(coinPrefeb);

                // Passing false keeps the prefab's local layout values, so the local position set
                // next is relative to container.
                spawn.transform.SetParent(container, false);


                spawn.transform.localPosition = src.localPosition;

                // Moving it to the last sibling draws the coin above the other children of the UI
                // container.
                spawn.transform.SetAsLastSibling();

                int r = Random.Range(0, waypoints.Length);
                Transform wp = waypoints[r];

                var path = new List<Vector3>();
                path.Add(src.position);
                path.Add(wp.position);
                path.Add(des.position);

                var pathArray = iTween.GetSmoothPoints(path.ToArray(), 4);

                Sequence s = DOTween.Sequence();
                // The delay staggers the coins: coin 0 starts at once and coin 9 starts 0.9 s
                // later, each flight taking 1.2 s.
                s.Append(spawn.transform.DOPath(pathArray.ToArray(), 1.2f, PathType.CatmullRom, mode: PathMode.Full3D).SetEase(Ease.InCirc).SetDelay(i * 0.1f)).Append(spawn.DOFade(0f, 0.04f)).
                    AppendCallback(() => 
                    {
                        Shake();
                        Destroy(spawn.gameObject);
                    });
            }

        }
		
	}

    public void Shake()
    {
        if (shake) return;
        shake = true;

        Sequence s = DOTween.Sequence();
        s.Append(des.transform.DOPunchPosition(new Vector3(0, 20, 0), 0.4f, 10, 0.6f)).InsertCallback(0.2f,() =>
        {
            // The target is the fixed value 10, so after the first shake the score already equals
            // 10 and stays there.
            DOTween.To(() => score, x => { score = x; coin.text = score + string.Empty; }, 10, 0.4f);
        }).AppendCallback(()=> 
        {
            shake = false;
        });
    }

    public void OnCurrencyClick()
    {
        Debug.Log("currency");
    }
}

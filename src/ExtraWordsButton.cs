/*
 * Displays the player's hidden-word progress as "count/limit" and animates the button when that
 * count changes or the reward is paid out. Its visibility comes from whether MissionManager
 * enables extra words, and it refreshes whenever MissionManager raises its refresh event while the
 * button is enabled. AnimAddWord shows the button, plays the add-word animation and a sound, then
 * refreshes. RewardExtraWord flies coin images from the button along a curved path to a currency
 * view.
 */
using WordCross.Model;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class ExtraWordsButton : MonoBehaviour
{
    public Text extraText;
    private int limit;
    private int count;
    private Animator animator;
    public Image extraWordCoinPrefeb;
    public Transform extraWordWaypoint;

    public void Awake()
    {
        // Awake runs before OnEnable and Start, so the animator is ready when Refresh first sets
        // its "full" flag.
        animator = GetComponent<Animator>();
    }

    public void Start()
    {
        if (MissionManager.GetInstance().IsExtraWordEnable())
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
        // Refresh runs even when Start hides the button, so the text is already current if
        // AnimAddWord shows it later.
        Refresh();   
    }

    public void OnEnable()
    {
        // The subscription follows the enabled state, so a disabled button ignores refreshes, and
        // the static event drops its reference to this object on disable.
        MissionManager.OnRefreshExtraWordEvent += HandleOnRefreshExtraWordEvent;    
    }
    public void OnDisable()
    {
        MissionManager.OnRefreshExtraWordEvent -= HandleOnRefreshExtraWordEvent;
    }

    void HandleOnRefreshExtraWordEvent(Mission mission)
    {
        Refresh();
    }

    public void AnimAddWord()
    {
        // This forces the button visible even when Start hid it because extra words are off.
        gameObject.SetActive(true);
        animator.Play("AddWord");
        Sound.instance.PlayCommon(Sound.Common.Extra);
        Refresh();
    }

    public void Refresh()
    {
        limit = MissionManager.GetInstance().GetExtraWordLimit();
        count = MissionManager.GetInstance().GetMission().CurHiddenWordCount;
        extraText.text = string.Format("{0}/{1}", count, limit);
        // With count 5 and limit 5 the text reads "5/5" and "full" is true; any count above the
        // limit also counts as full.
        if (count >= limit)
        {
            animator.SetBool("full", true);
        }
        else
        {
            animator.SetBool("full", false);
        }
    }

    /// <summary>
    /// Each coin adds 1 gold on arrival. With coinCount 3 the coins start at 0, 0.4 and 0.8 seconds,
    /// and each flies 0.4 seconds then fades for 0.04, so the last lands at about 1.24 seconds.
    /// </summary>
    public void RewardExtraWord(CurrencyView view, Transform desTransform, int coinCount)
    {
        // All coins share the same three world-space points, taken once here: the button, the
        // waypoint, then the destination.
        List<Vector3> wayPoints = new List<Vector3>();
        Vector3 basePoint = transform.position;
        wayPoints.Add(basePoint);
        wayPoints.Add(extraWordWaypoint.position);
        wayPoints.Add(desTransform.position);
        for (int i = 0; i < coinCount; i++)
        {
            Sequence sequence = DOTween.Sequence();
            Image coinObject = Instantiate(extraWordCoinPrefeb);
            // Parenting with worldPositionStays false and a zero local position puts each coin on
            // the button, and as first sibling it draws behind the button's other children.
            coinObject.transform.SetParent(transform, false);
            coinObject.transform.localPosition = Vector3.zero;
            coinObject.transform.SetAsFirstSibling();
            sequence.Append(coinObject.transform.DOPath(wayPoints.ToArray(), 0.4f, PathType.CatmullRom).SetDelay(i * 0.4f)).
                     Append(coinObject.DOFade(0, 0.04f));
            // This callback runs after both the flight and the fade, so the gold is credited on
            // arrival and then the coin is destroyed.
            sequence.AppendCallback(() =>
            {
                view.AddGoldWithAnim(1);
                Destroy(coinObject.gameObject);
            });        
        }
    }
}

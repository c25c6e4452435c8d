using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A small message panel over every screen: Show puts the text up, Hide (its OK button) takes it
/// down. AdMobDisableAlert is the text shown when no rewarded ad can be played.
/// </summary>
public class AlertController : MonoBehaviour
{
    public static AlertController instance;

    public GameObject panel;
    public Text message;
    public string AdMobDisableAlert;

    void Awake()
    {
        instance = this;
        panel.SetActive(false);
    }

    public void Show(string text)
    {
        Debug.Log("Alert:" + text);
        message.text = text;
        panel.SetActive(true);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}

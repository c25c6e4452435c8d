using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading bar in percent: Preview lets the bar creep toward a value while loading runs, Set
/// shows a value at once.
/// </summary>
public class Progress : MonoBehaviour
{
    public Image bar;
    public Text percent;
    public float speed = 25;

    float value;
    float target;

    public void Preview(int value)
    {
        target = value;
    }

    public void Set(int value)
    {
        this.value = value;
        target = value;
        Show();
    }

    public void Update()
    {
        if (value < target)
        {
            value = Mathf.Min(target, value + speed * Time.deltaTime);
            Show();
        }
    }

    void Show()
    {
        bar.fillAmount = value / 100;
        percent.text = (int)value + "%";
    }
}

using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene change behind a full-screen image: fades it in, loads the scene, fades it out.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public static ScreenFader instance;

    public Image fadeImage;
    public float duration = 0.3f;

    void Awake()
    {
        instance = this;
    }

    public void GotoScene(int scene)
    {
        Debug.Log("GotoScene:" + scene);
        fadeImage.gameObject.SetActive(true);
        fadeImage.DOFade(1, duration).OnComplete(() => {
            SceneManager.LoadScene(scene);
            fadeImage.DOFade(0, duration).OnComplete(() => {
                fadeImage.gameObject.SetActive(false);
            });
        });
    }
}

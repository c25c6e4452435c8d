/*
 * Holds play and Facebook button references; only ShowPlayButton has behaviour, activating the
 * play button.
 */
using UnityEngine;

public class LoginScript : MonoBehaviour {

    public GameObject playButton;
    public GameObject facebookButton;

    // Use this for initialization
    public void Start() {
    }

    public void Reload() {
    }

    public void ShowPlayButton() {
        playButton.gameObject.SetActive(true);
    }

    public void ShowFacebookButton() {
    }
}

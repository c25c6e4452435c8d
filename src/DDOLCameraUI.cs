/*
 * Keeps this object's Canvas rendering through the current main camera by assigning Camera.main at
 * start and again after every scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DDOLCameraUI: MonoBehaviour {

	void Start () {
		SetCamera ();
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		SetCamera ();
	}

	void SetCamera(){
		GetComponent<Canvas> ().worldCamera = Camera.main;
	}
}

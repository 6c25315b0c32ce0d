/*
 * Pause menu that resumes the run, quits to the Menu scene, or opens the missions or the tutorial.
 * It also stores volume and control orientation in PlayerPrefs. OnEnable reloads the sliders,
 * orientation marks and missions button from PlayerPrefs each time the menu opens.
 */
using UnityEngine;
using System.Collections;

public class Pause : MonoBehaviour
{
		public UISlider musicSlider;
		public UISlider sfxSlider;
		public GameObject OrientationSelectedVer;
		public GameObject OrientationSelectedHor;
		public GameObject missions;
		public GameObject tutorial;
		public UIButton btnMissions;

		void Click (string btn)
		{
		switch (btn) {
	
			case "ButtonBackToGame":
					GameStats.pause = false;
					Time.timeScale = 1;
					NGUITools.SetActive (gameObject, false);
					break;

			// Quitting clears the flight counter and resets the run through GameStats.Restart(0)
			// before loading the Menu scene asynchronously.
			case "ButtonQuit":
					GameStats.flight = 0;
					GameStats.Restart (0);
					StartCoroutine (Menu ());
					break;

			// The horizontal button stores 0 and sets TransparentTutorial.isHorizontal to false;
			// the vertical one stores 1 and sets it to true. OnEnable applies the same mapping.
			case "ButtonOrientationHor":
				PlayerPrefs.SetInt ("ControlsOrientation", 0);
				OrientationSelectedVer.SetActive (false);
				OrientationSelectedHor.SetActive (true);
				TransparentTutorial.isHorizontal = false;
				break;

		case "ButtonOrientationVer":
				PlayerPrefs.SetInt ("ControlsOrientation", 1);
				OrientationSelectedVer.SetActive (true);
				OrientationSelectedHor.SetActive (false);
				TransparentTutorial.isHorizontal = true;
				break;

		case "ButtonMissions":
				// Hands the display to the missions panel and hides this menu; ShowMissions keeps
				// the game paused while missions exist.
				missions.SendMessage ("ShowMissions");
				NGUITools.SetActive(gameObject, false);
				break;

		case "ButtonGuide":
				tutorial.SendMessage ("Show");
				break;
		}
	}

	IEnumerator Menu ()
	{
			AsyncOperation async = Application.LoadLevelAsync ("Menu");
			yield return async;
	}

	void OnMusicChange (float val)
	{
			PlayerPrefs.SetFloat ("MusicVolume", val);
	}

	void OnSfxChange (float val)
		{
				PlayerPrefs.SetFloat ("SFXVolume", val);
		}
	
	void OnEnable(){
		// The missions button is disabled when all three mission keys are empty.
		if (PlayerPrefs.GetString ("Mission1key") == string.Empty && PlayerPrefs.GetString ("Mission2key") == string.Empty && PlayerPrefs.GetString ("Mission3key") == string.Empty) {
			btnMissions.isEnabled = false;
		}else{
			btnMissions.isEnabled = true;
		}

		musicSlider.sliderValue = PlayerPrefs.GetFloat ("MusicVolume");
		sfxSlider.sliderValue = PlayerPrefs.GetFloat ("SFXVolume");

		if (PlayerPrefs.GetInt ("ControlsOrientation") == 1) {
			OrientationSelectedVer.SetActive(true);
			OrientationSelectedHor.SetActive(false);
			TransparentTutorial.isHorizontal = true;
		}else{
			OrientationSelectedVer.SetActive(false);
			OrientationSelectedHor.SetActive(true);
			TransparentTutorial.isHorizontal = false;
		}


	}

	void Update ()
	{
			// Escape resumes play only while the tutorial's Camera child is hidden.
			if (Input.GetKeyDown (KeyCode.Escape) && ! tutorial.transform.FindChild ("Camera").gameObject.activeSelf) {
							Click("ButtonBackToGame");
			}
	}
}

/*
 * Keeps the Facebook connection choice, control orientation and audio volumes in PlayerPrefs.
 * OnEnable reads the stored values into the toggle buttons, the orientation markers,
 * TransparentTutorial.isHorizontal and the sliders, and Click and the slider callbacks write
 * changes back. Back either unpauses the game or reopens the main menu, depending on the flag set
 * through InGame.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization;

public class Settings : MonoBehaviour
{
	/// <summary>
	/// Set through InGame. It decides whether Back resumes play or returns to the main menu.
	/// </summary>
	private bool inGame;
	public GameObject btnFbOn;
	public GameObject btnFbOff;
	public GameObject OrientationSelectedVer;
	public GameObject OrientationSelectedHor;
	public UISlider musicSlider;
	public UISlider sfxSlider;
	public GameObject main;
	public GameObject tutorial;
	private FacebookLogin facebookLogin;

	private void Start()
	{
		// Needs a root object named Facebook that carries a FacebookLogin component.
		facebookLogin = GameObject.Find("/Facebook").GetComponent<FacebookLogin>();
	}

	private void Click(string btn)
	{
		switch (btn)
		{
			// FBautorized is 1 after opting in and 2 after opting out. OnEnable treats any value
			// other than 1, including the unset 0, as off. Connect starts only when the login is
			// neither connected nor connecting.
			case "ButtonFbOff":
				PlayerPrefs.SetInt("FBautorized", 1);
				if (!FacebookLogin.connected && !FacebookLogin.connecting)
				{
					facebookLogin.Connect();
				}
				btnFbOn.SetActive(true);
				btnFbOff.SetActive(false);
				break;
			case "ButtonFbOn":
				PlayerPrefs.SetInt("FBautorized", 2);
				btnFbOn.SetActive(false);
				btnFbOff.SetActive(true);
				break;
			case "ButtonBack":
				if (inGame)
				{
					GameStats.pause = false;
				}
				else
				{
					NGUITools.SetActive(main, true);
				}
				NGUITools.SetActive(gameObject, false);
				break;
			case "ButtonOrientationHor":
				// The horizontal button stores 0 and sets isHorizontal to false, and the vertical
				// button stores 1 and sets it to true, the same mapping OnEnable uses.
				PlayerPrefs.SetInt("ControlsOrientation", 0);
				OrientationSelectedHor.SetActive(true);
				OrientationSelectedVer.SetActive(false);
				TransparentTutorial.isHorizontal = false;
				break;
			case "ButtonOrientationVer":
				PlayerPrefs.SetInt("ControlsOrientation", 1);
				OrientationSelectedVer.SetActive(true);
				OrientationSelectedHor.SetActive(false);
				TransparentTutorial.isHorizontal = true;
				break;
			case "ButtonGuide":
				tutorial.SendMessage("Show");
				break;
		}
	}

	private void OnMusicChange(float val)
	{
		PlayerPrefs.SetFloat("MusicVolume", val);
	}

	private void OnSfxChange(float val)
	{
		PlayerPrefs.SetFloat("SFXVolume", val);
	}

	public void InGame(bool val)
	{
		inGame = val;
	}

	private void OnEnable()
	{
		if (PlayerPrefs.GetInt("FBautorized") == 1)
		{
			btnFbOn.SetActive(true);
			btnFbOff.SetActive(false);
		}
		else
		{
			btnFbOn.SetActive(false);
			btnFbOff.SetActive(true);
		}
		if (PlayerPrefs.GetInt("ControlsOrientation") == 1)
		{
			OrientationSelectedVer.SetActive(true);
			OrientationSelectedHor.SetActive(false);
			TransparentTutorial.isHorizontal = true;
		}
		else
		{
			OrientationSelectedHor.SetActive(true);
			OrientationSelectedVer.SetActive(false);
			TransparentTutorial.isHorizontal = false;
		}
		// Unset volume keys read as 0, so the sliders start at zero until a value is saved.
		musicSlider.sliderValue = PlayerPrefs.GetFloat("MusicVolume");
		sfxSlider.sliderValue = PlayerPrefs.GetFloat("SFXVolume");
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Click("ButtonBack");
		}
	}
}

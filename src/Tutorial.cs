/*
 * Shows the tutorial once, remembered in PlayerPrefs: on the first frame with currentMeters above
 * 0 and no saved flag, it pauses the game, shows the tutorial camera and saves the flag.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public GameObject tutorialCamera;

	bool paused = false;
	bool tutorialInited = false;
	
	void Click(string btn)
	{
		switch(btn)
		{
			case "ButtonGo":
				if(!paused)
				{
                    GameStats.pause = false;
					Time.timeScale = 1;
				}	
				NGUITools.SetActive(tutorialCamera, false);
				break;
		}
	}
	
	void Show()
	{
		// Recorded before time is stopped, so ButtonGo resumes only a game that was running when
		// the tutorial appeared.
		paused = Time.timeScale == 0;
		NGUITools.SetActive(tutorialCamera, true);
		GameStats.pause = true;
		Time.timeScale = 0;
	}
	
	void Start()
	{
		tutorialInited = PlayerPrefs.GetInt("tutorial") == 1;
	}
	
	void Update()
	{
		if(!tutorialInited && GameStats.currentMeters > 0)
		{
			Show();
			tutorialInited = true;
			PlayerPrefs.SetInt("tutorial", 1);
		}
	}	
}

/*
 * Plays background music that survives scene loads: the first instance persists and later copies
 * destroy themselves. Each frame it applies the saved MusicVolume to both tracks and picks the
 * current one. The menu track plays outside the Game scene and while the game is paused, and the
 * in-game track plays otherwise. The last check in Update then starts the current track if it is
 * not playing.
 */
using UnityEngine;

public class Music : MonoBehaviour
{	
	public GameObject ingameMusic;
	public GameObject menuMusic;

    GameObject currentMusicObject;
		
	bool paused = false;

	private static Music instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        currentMusicObject = menuMusic;
	}

	void Update()
	{
        // A missing MusicVolume key reads as 0, which mutes both tracks.
        float audioVolume = PlayerPrefs.GetFloat("MusicVolume");
        menuMusic.audio.volume = audioVolume;
        ingameMusic.audio.volume = audioVolume;

        if (Application.loadedLevelName == "Game")
        {
            if (Time.timeScale == 0 || GameStats.pause)
            {
                // The paused flag makes the switch to the menu track happen once per pause; the
                // in-game track is paused rather than stopped.
                if (!paused)
                {
                    paused = true;
                    
                    if(currentMusicObject != menuMusic)
                    {
                        currentMusicObject.audio.Pause();
						currentMusicObject = menuMusic;
					}
					
                }
            }

            // On resume, or on entering the game unpaused, the menu track is stopped and the in-game
            // track becomes current. The check at the end of Update then starts it.
            if (Time.timeScale == 1 && !GameStats.pause && currentMusicObject == menuMusic)
            {
                paused = false;

                currentMusicObject.audio.Stop();
                currentMusicObject = ingameMusic;
            }
        }
        else
        {
            ingameMusic.audio.Stop();
            currentMusicObject = menuMusic;
        }

        if (!currentMusicObject.audio.isPlaying)
        {
            currentMusicObject.audio.Play();
        }
		
	}   
}

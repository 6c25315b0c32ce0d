/*
 * Counts OnGUI calls and their summed frame time, and every period seconds shows the average rate
 * as a screen label.
 */
using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour {
	public GUISkin gSkin;
	public float period = 1.0f;
	
	private float timer;
	private float fpsFloat;
	private int fps;
	private int counter;
	
	void OnGUI()
	{
		if(gSkin)
			GUI.skin = gSkin;
		
        fpsFloat += Time.deltaTime;
        ++counter;
        
        timer -= Time.deltaTime;
        if(timer <= 0){
			// Example: 30 calls totalling 0.5 seconds give 1 / (0.5 / 30) = 60.
			fps = (int)Mathf.Round(1 / (fpsFloat / counter));
			fpsFloat = 0;
			counter = 0;
			timer = period;
		}
        
        GUI.Label(new Rect(Screen.width * 0.9f, Screen.height * 0.1f, Screen.width * 0.25f, Screen.height * 0.15f), string.Empty + fps);
	}
}

/*
 * Drives a scoreboard entry's celebrate button. Clicking sends the entry's type to the Gui
 * object's Celebrate handler, and Update greys the button out once the matching static celebrated
 * flag is set.
 */
using UnityEngine;

public class ItemScoreboard : MonoBehaviour
{
	//public
	public GameObject buttonCelebrate;
	public static bool celebrated;
	public static bool celebrated_month;
	public static bool celebrated_week;

	private string _type;

	void Click (string btn)
	{
	switch (btn) {
			case "ButtonCelebrate":
					GameObject gui = GameObject.Find ("Gui");
					gui.SendMessage ("Celebrate", _type);
					break;
		
		}
	}

	void ShowCelebrateButton ()
	{
			buttonCelebrate.SetActive (true);
	}

	void SetType (string type)
	{
			_type = type;
	}

	void Update ()
	{
			// Only "alltime", "month" or "week" in _type is checked against a flag. Nothing in
			// this class turns the button back on once it is disabled.
			if (buttonCelebrate.activeSelf) {
					if ((celebrated && _type == "alltime")
							|| (celebrated_month && _type == "month")
							|| (celebrated_week && _type == "week")) {
							buttonCelebrate.GetComponent<UIButton> ().isEnabled = false;
					} 
			}
	}
}

/*
 * Sends Press with this object's name on press-down, but not while GameStats.pause is set.
 */
using UnityEngine;

public class OnPressAdapter : MonoBehaviour
{
		public GameObject receiver;

		void OnPress (bool isPressed)
		{
				if (isPressed && !GameStats.pause) {
						receiver.SendMessage ("Press", name);
				}
		}
	
}

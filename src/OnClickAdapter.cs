/*
 * Forwards an NGUI click to receiver as Click, passing this object's name as the button id.
 */
using UnityEngine;

public class OnClickAdapter : MonoBehaviour
{
		public GameObject receiver;

		void OnClick ()
		{
				receiver.SendMessage ("Click", name);
		}
}

/*
 * On submit, sends the UIInput text to receiver through methodName, which is InputText by default.
 */
using UnityEngine;

public class OnInputAdapter : MonoBehaviour
{
		public GameObject receiver;
		public string methodName = "InputText";

		void OnSubmit ()
		{
				receiver.SendMessage (methodName, GetComponent<UIInput> ().text);
		}
}

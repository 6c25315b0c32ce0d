/*
 * Shows a caption and a message in a window; the window's camera object is its on/off switch.
 * Labels are found under fixed child paths at Start. Escape, Close or the OK button hides the
 * window.
 */
using UnityEngine;

public class Modal : MonoBehaviour
	{
		UILabel caption;		
		UILabel message;
		public Transform modalCamera;
		public GameObject okButton;

		void Start ()
		{
				modalCamera.gameObject.SetActive (false);
				caption = transform.Find ("Camera/AnchorUp/Window/Panel/Caption").GetComponent<UILabel> ();
				message = transform.Find ("Camera/AnchorUp/Window/Panel/Message").GetComponent<UILabel> ();
		}

		public void Show (string caption, string message, bool hideButton = false)
		{
				// hideButton hides the OK button, so the window can then be closed only by Escape
				// or Close.
				okButton.SetActive(! hideButton);
				this.caption.text = caption;
				this.message.text = message;
				modalCamera.gameObject.SetActive (true);
				
		}

		public void Hide ()
		{
				modalCamera.gameObject.SetActive (false);
		}

		void Click (string btn)
		{
				Hide ();
		}

		public bool Active ()
		{
				return modalCamera.gameObject.activeSelf;
		}

		public void Close()
		{
			Click("ButtonOk");
		}
		
		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						Click("ButtonOk");
				}
		}
}

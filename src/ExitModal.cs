/*
 * A quit confirmation on its own camera. ButtonYes quits the application, while any other button
 * or Close hides it again.
 */
using UnityEngine;

public class ExitModal : MonoBehaviour {
	
	public Transform modalCamera;

	// Use this for initialization
	void Start () {
		modalCamera.gameObject.SetActive(false);
	}
	
	public void Show() {
		modalCamera.gameObject.SetActive(true);
	}
	
	void Click(string btn) {
		if(btn == "ButtonYes") {
			Application.Quit();
		}
		else {
			modalCamera.gameObject.SetActive(false);
		}
	}
	
	public bool Active() {
		return modalCamera.gameObject.activeSelf;
	}
	
	public void Close() {
		Click("ButtonCancel");
	}
}

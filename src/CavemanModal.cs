/*
 * A modal message box on its own camera. Start hides it and finds the label under a fixed child
 * path. Show sets the text and can hide OK, and any click or Escape hides it.
 */
using UnityEngine;

public class CavemanModal : MonoBehaviour {

	public Transform modalCamera;
	
	private UILabel message;
	public GameObject okButton;

	// Use this for initialization
	void Start () {
		modalCamera.gameObject.SetActive(false);
		message = transform.Find("Camera/AnchorUp/Window/Panel/Message").GetComponent<UILabel>();
	}
	
	public void Show(string message, bool hideButton = false) {
		okButton.SetActive(!hideButton);
		this.message.text = message;
		modalCamera.gameObject.SetActive(true);
	}
	
	public void Hide() {
		modalCamera.gameObject.SetActive(false);
	}
	
	void Click(string btn) {
		Hide();
	}
	
	public bool Active() {
		return modalCamera.gameObject.activeSelf;
	}
	
	public void Close() {
		Click("ButtonOk");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Click("ButtonOk");
		}
	}
}

/*
 * Offers either a return to the shop or a jump to the gem purchase panel. Each choice activates
 * the target panel and deactivates this one, and Escape acts as the back choice.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization;

public class NotEnoughGems : MonoBehaviour
{
	public GameObject shop;
	public GameObject buyGems;

	private void Click(string btn)
	{
		switch (btn)
		{
			case "ButtonBack":
				NGUITools.SetActive(shop, true);
				NGUITools.SetActive(gameObject, false);
				break;
			case "ButtonBuyGems":
				NGUITools.SetActive(buyGems, true);
				NGUITools.SetActive(gameObject, false);
				break;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Click("ButtonBack");
		}
	}
}

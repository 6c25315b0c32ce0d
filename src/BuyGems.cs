/*
 * Runs a gem purchase screen that freezes game time while it is open, passes the chosen pack to
 * the SOOMLA store, and then returns to the shop panel. OnEnable pauses time and subscribes four
 * store event handlers, and OnDisable removes the same four, so the handlers only fire while this
 * panel is active. A completed purchase or a store error closes the panel through Close, which
 * restores time and swaps the active panel back to the shop. The Escape key and the back button
 * take the same Close path.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization;

public class BuyGems : MonoBehaviour
{
	/// <summary>
	/// When true, Close sets the time scale back to 1. OnEnable sets it to 0 whatever this flag
	/// holds.
	/// </summary>
	public bool changeTimeScale = true;
	public GameObject shop;
	public Modal modal;

	/// <summary>
	/// Takes a button name. Each buy case first checks GameStats.billingSuported; if it is false,
	/// the modal tells the player to enable in-app purchasing. Names that match no case do nothing.
	/// </summary>
	private void Click(string btn)
	{
		switch (btn)
		{
			case "ButtonBack":
				Close();
				break;
			case "ButtonBuy1000":
				if (GameStats.billingSuported)
				{
					com.soomla.unity.StoreInventory.BuyItem("gems_1000");
				}
				else
				{
					modal.Show("Shop", "Please enable in-app purchasing to buy gems.", false);
				}
				break;
			case "ButtonBuy2500":
				if (GameStats.billingSuported)
				{
					com.soomla.unity.StoreInventory.BuyItem("gems_2500");
				}
				else
				{
					modal.Show("Shop", "Please enable in-app purchasing to buy gems.", false);
				}
				break;
			case "ButtonBuy5000":
				if (GameStats.billingSuported)
				{
					com.soomla.unity.StoreInventory.BuyItem("gems_5000");
				}
				else
				{
					modal.Show("Shop", "Please enable in-app purchasing to buy gems.", false);
				}
				break;
			case "ButtonBuy10000":
				if (GameStats.billingSuported)
				{
					com.soomla.unity.StoreInventory.BuyItem("gems_10000");
				}
				else
				{
					modal.Show("Shop", "Please enable in-app purchasing to buy gems.", false);
				}
				break;
			case "ButtonBuy20000":
				if (GameStats.billingSuported)
				{
					com.soomla.unity.StoreInventory.BuyItem("gems_20000");
				}
				else
				{
					modal.Show("Shop", "Please enable in-app purchasing to buy gems.", false);
				}
				break;
		}
	}

	private void OnEnable()
	{
		// The game stays frozen from here until Close runs with changeTimeScale set.
		Time.timeScale = 0;
		com.soomla.unity.Events.OnItemPurchased += OnItemPurchased;
		com.soomla.unity.Events.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
		com.soomla.unity.Events.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
		com.soomla.unity.Events.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
	}

	private void OnDisable()
	{
		com.soomla.unity.Events.OnItemPurchased -= OnItemPurchased;
		com.soomla.unity.Events.OnUnexpectedErrorInStore -= OnUnexpectedErrorInStore;
		com.soomla.unity.Events.OnMarketPurchaseStarted -= OnMarketPurchaseStarted;
		com.soomla.unity.Events.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
	}

	/// <summary>
	/// The purchased item is not inspected, so any successful purchase closes the panel.
	/// </summary>
	public void OnItemPurchased(com.soomla.unity.PurchasableVirtualItem pvi)
	{
		Close();
	}

	/// <summary>
	/// Cancel and start events are subscribed but leave the panel open.
	/// </summary>
	public void OnMarketPurchaseCancelled(com.soomla.unity.PurchasableVirtualItem pvi)
	{
	}

	public void OnUnexpectedErrorInStore()
	{
		Close();
	}

	public void OnMarketPurchaseStarted(com.soomla.unity.PurchasableVirtualItem pvi)
	{
	}

	/// <summary>
	/// Deactivating this object triggers OnDisable, which unsubscribes the store handlers.
	/// </summary>
	private void Close()
	{
		modal.Hide();
		if (changeTimeScale)
		{
			Time.timeScale = 1;
		}
		NGUITools.SetActive(shop, true);
		NGUITools.SetActive(gameObject, false);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Click("ButtonBack");
		}
	}
}

// Stand-in for the SOOMLA store (com.soomla.unity): the virtual economy works for real, with balances and upgrade levels in PlayerPrefs.
// The market (money) side is a billing stand-in: a market purchase always answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.soomla.unity
{
	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public PurchaseWithMarket(string productId) { ProductId = productId; }
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string ItemId;
		public int Amount;
		public PurchaseWithVirtualItem(string itemId, int amount) { ItemId = itemId; Amount = amount; }
	}

	public abstract class VirtualItem
	{
		public string Name, Description, ItemId;
		protected VirtualItem(string name, string description, string itemId) { Name = name; Description = description; ItemId = itemId; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) { PurchaseType = purchaseType; }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId; }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	/// <summary>One level of a good; the levels of a good follow one another in the order the assets list them.</summary>
	public class UpgradeVG : VirtualGood
	{
		public string GoodItemId;
		public UpgradeVG(string goodItemId, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { GoodItemId = goodItemId; }
	}

	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public static class Events
	{
		public static Action<PurchasableVirtualItem> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action OnUnexpectedErrorInStore = delegate { };
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
	}

	public static class StoreController
	{
		internal static List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>();

		/// <summary>Billing is unsupported here unless a test sets it.</summary>
		public static bool billingSupported;

		public static void Initialize(IStoreAssets assets)
		{
			items = assets.GetGoods().Cast<PurchasableVirtualItem>().Concat(assets.GetCurrencyPacks()).ToList();
		}
		public static void StoreOpening() { }
		public static void StoreClosing() { }
	}

	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId) { return PlayerPrefs.GetInt("soomla.balance." + itemId); }
		public static void GiveItem(string itemId, int amount) { PlayerPrefs.SetInt("soomla.balance." + itemId, GetItemBalance(itemId) + amount); }
		public static int GetGoodUpgradeLevel(string goodItemId) { return PlayerPrefs.GetInt("soomla.upgrade." + goodItemId); }

		static UpgradeVG[] Upgrades(string goodItemId) { return StoreController.items.OfType<UpgradeVG>().Where(u => u.GoodItemId == goodItemId).ToArray(); }

		/// <summary>Pays for an item in the virtual currency and gives it; a market item starts a purchase that the billing stand-in leaves unpaid.</summary>
		public static void BuyItem(string itemId)
		{
			var item = StoreController.items.First(i => i.ItemId == itemId);
			if (item.PurchaseType is PurchaseWithMarket)
			{
				Events.OnMarketPurchaseStarted(item);
				Events.OnMarketPurchaseCancelled(item);
				return;
			}
			if (!Pay(item)) return;
			if (item is VirtualCurrencyPack pack) GiveItem(pack.CurrencyItemId, pack.CurrencyAmount);
			else GiveItem(itemId, 1);
			Events.OnItemPurchased(item);
		}

		/// <summary>Takes the next level's price and raises the good's level.</summary>
		public static void UpgradeGood(string goodItemId)
		{
			var levels = Upgrades(goodItemId);
			int level = GetGoodUpgradeLevel(goodItemId);
			if (level >= levels.Length || !Pay(levels[level])) return;
			PlayerPrefs.SetInt("soomla.upgrade." + goodItemId, level + 1);
			Events.OnGoodUpgrade(StoreController.items.OfType<VirtualGood>().First(g => g.ItemId == goodItemId), levels[level]);
		}

		static bool Pay(PurchasableVirtualItem item)
		{
			var price = (PurchaseWithVirtualItem)item.PurchaseType;
			if (GetItemBalance(price.ItemId) < price.Amount)
			{
				// Missing funds raise this event and return quietly, where the SOOMLA store throws
				// InsufficientFundsException.
				Events.OnUnexpectedErrorInStore();
				return false;
			}
			GiveItem(price.ItemId, -price.Amount);
			return true;
		}
	}
}

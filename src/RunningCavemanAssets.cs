/*
 * Builds the catalogue that GameStats.InitSoomlaStore hands to StoreController.Initialize. The
 * static goods are created once and shared by GetGoods and by GameStats' upgrade-level lookups
 * through their item ids. Upgrade entries take their ids and names from the base good, so changing
 * a base id changes its upgrade ids too.
 */
using System.Linq;
using com.soomla.unity;

/// <summary>
/// The store's contents: the gems currency, the gem packs bought with money, the eight goods with
/// the gem price of each upgrade level, and the three lives bought with gems.
/// </summary>
public class RunningCavemanAssets : IStoreAssets
{
	public static VirtualCurrency GEMS = new VirtualCurrency("Gems", "", "gems");

	public static VirtualGood TOMAHAWK = Good("tomahawk");
	public static VirtualGood SPEAR = Good("spear");
	public static VirtualGood BOW = Good("bow");
	public static VirtualGood TORCH = Good("torch");
	public static VirtualGood ROCK = Good("rock");
	public static VirtualGood LEAF = Good("leaf");
	public static VirtualGood MAGNET = Good("magnet");
	public static VirtualGood TURBO = Good("turbo");

	/// <summary>
	/// Single-use goods can be bought repeatedly, each purchase adding one to the balance, unlike
	/// the lifetime goods above.
	/// </summary>
	public static VirtualGood LIFE1 = new SingleUseVG("Life", "", "life1", new PurchaseWithVirtualItem(GEMS.ItemId, 5000));
	public static VirtualGood LIFE2 = new SingleUseVG("Life", "", "life2", new PurchaseWithVirtualItem(GEMS.ItemId, 10000));
	public static VirtualGood LIFE3 = new SingleUseVG("Life", "", "life3", new PurchaseWithVirtualItem(GEMS.ItemId, 20000));

	public int GetVersion()
	{
		return 1;
	}

	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[] { GEMS };
	}

	public VirtualGood[] GetGoods()
	{
		return new VirtualGood[] { TOMAHAWK, SPEAR, BOW, TORCH, ROCK, LEAF, MAGNET, TURBO, LIFE1, LIFE2, LIFE3 }
			.Concat(Upgrades(TOMAHAWK, 100, 250, 500, 1000, 1500))
			.Concat(Upgrades(SPEAR, 250, 500, 1000, 1500, 2500))
			.Concat(Upgrades(BOW, 300, 800, 1500, 2000, 2800))
			.Concat(Upgrades(TORCH, 300, 500, 1000, 1500, 2000, 2500))
			.Concat(Upgrades(ROCK, 300, 500, 1000, 1500, 2000))
			.Concat(Upgrades(LEAF, 500, 1000, 2000, 3000, 4000))
			.Concat(Upgrades(MAGNET, 800, 1500, 3000))
			.Concat(Upgrades(TURBO, 2000, 5000, 10000))
			.ToArray();
	}

	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		// Five packs, one per amount: n = 2500 gives item id and market product id "gems_2500",
		// which adds 2500 gems.
		return new int[] { 1000, 2500, 5000, 10000, 20000 }
			.Select(n => new VirtualCurrencyPack(n + " gems", "", "gems_" + n, n, GEMS.ItemId, new PurchaseWithMarket("gems_" + n)))
			.ToArray();
	}

	static VirtualGood Good(string id)
	{
		// Base goods cost 0 gems; what they give depends only on their upgrade level.
		return new LifetimeVG(id, "", id, new PurchaseWithVirtualItem(GEMS.ItemId, 0));
	}

	/// <summary>
	/// Level n of a good costs the n-th price.
	/// </summary>
	static VirtualGood[] Upgrades(VirtualGood good, params int[] prices)
	{
		// i is zero-based, so tomahawk's first two prices give "tomahawk_1" at 100 gems and
		// "tomahawk_2" at 250. The torch has six levels; magnet and turbo have three.
		return prices.Select((price, i) => new UpgradeVG(good.ItemId, good.Name + " " + (i + 1), "", good.ItemId + "_" + (i + 1), new PurchaseWithVirtualItem(GEMS.ItemId, price))).ToArray();
	}
}

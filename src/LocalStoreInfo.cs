using com.soomla.unity;

/// <summary>
/// The store's gem balance, as the screens show it.
/// </summary>
public static class LocalStoreInfo
{
	public static int CurrencyBalance
	{
		get { return StoreInventory.GetItemBalance(RunningCavemanAssets.GEMS.ItemId); }
	}
}

/*
 * Runs the upgrade shop screen. While the panel is enabled it holds a store session open and
 * listens for upgrade and purchase events, each of which rereads the currency balance and every
 * item's upgrade level. LoadUpgrades turns each level into a price, a description, a progress
 * count and button visibility on the matching ShopItem. Click compares the displayed balance with
 * that price before asking the store to upgrade. The balance label counts from the old value to
 * the new one over one second in Update, and each exit closes the session and removes the handlers
 * before deactivating the panel.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
	public UILabel diamondsLabel;
	
    public GameObject mainMenu;
    public GameObject buyGems;
    public GameObject notEnoughGems;

    public ShopItem tomahawkShopItem;
    public ShopItem spearShopItem;
    public ShopItem bowShopItem;

    public ShopItem torchShopItem;
    public ShopItem rockShopItem;
    public ShopItem leafShopItem;
    public ShopItem magnetShopItem;
    public ShopItem turboShopItem;

    /// <summary>
    /// Balance as last shown. It catches up with the store balance only when the one-second
    /// count-up in Update finishes, and Click tests prices against it.
    /// </summary>
    private int gemsCount = 0;
    /// <summary>
    /// Latest balance read from LocalStoreInfo; this is the target of the count-up.
    /// </summary>
    private int newCount;
    /// <summary>
    /// Gap between the target and the shown balance when the current count-up started; it is
    /// negative when the balance dropped.
    /// </summary>
    private int delta = 0;
    /// <summary>
    /// Seconds into the count-up; at 1 or more the count-up is finished and Update leaves the label
    /// alone.
    /// </summary>
    float timeCounter = 0;

    /// <summary>
    /// Price of the next upgrade for each item, filled by LoadUpgrades; an item at its top level
    /// keeps whatever value its field held before.
    /// </summary>
    private int nextGemsTomahawk;
    private int nextGemsSpear;
    private int nextGemsBow;

    private int nextGemsTorch;
    private int nextGemsRock;
    private int nextGemsLeaf;
    private int nextGemsMagnet;
    private int nextGemsTurbo;

    /// <summary>
    /// Handles button names from the UI and from the Escape key. Back and Buy More both close the
    /// store session and remove the event handlers before swapping panels, because OnEnable adds
    /// the handlers again each time the panel is reopened.
    /// </summary>
    private void Click(string btn)
    {
        switch (btn)
        {
            case "ButtonBack":
                com.soomla.unity.StoreController.StoreClosing();
                disableEvents();
                NGUITools.SetActive(mainMenu, true);
                NGUITools.SetActive(gameObject, false);
                break;
            case "ButtonBuyMore":
                com.soomla.unity.StoreController.StoreClosing();
                disableEvents();
                NGUITools.SetActive(buyGems, true);
                NGUITools.SetActive(gameObject, false);
                break;
            // Each upgrade case works the same way: below the item's next price the not-enough
            // screen opens, otherwise the store is asked to upgrade and the screen refreshes when
            // OnGoodUpgrade fires. Example: with 400 gems shown and the tomahawk at level 2 (price
            // 500), the not-enough screen opens.
            case "ButtonUpgradeTomahawk":
                // gemsCount lags during the count-up, so a check made within a second of a balance
                // change uses the old figure.
                if (gemsCount < nextGemsTomahawk)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.TOMAHAWK.ItemId);
                }
                break;
            case "ButtonUpgradeSpear":
                if (gemsCount < nextGemsSpear)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.SPEAR.ItemId);
                }
                break;
            case "ButtonUpgradeBow":
                if (gemsCount < nextGemsBow)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.BOW.ItemId);
                }
                break;
            case "ButtonUpgradeTorch":
                if (gemsCount < nextGemsTorch)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.TORCH.ItemId);
                }
                break;
            case "ButtonUpgradeRock":
                if (gemsCount < nextGemsRock)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.ROCK.ItemId);
                }
                break;
            case "ButtonUpgradeLeaf":
                if (gemsCount < nextGemsLeaf)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.LEAF.ItemId);
                }
                break;
            case "ButtonUpgradeMagnet":
                if (gemsCount < nextGemsMagnet)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.MAGNET.ItemId);
                }
                break;
            case "ButtonUpgradeTurbo":
                if (gemsCount < nextGemsTurbo)
                {
                    showNotEnoughGems();
                }
                else
                {
                    com.soomla.unity.StoreInventory.UpgradeGood(RunningCavemanAssets.TURBO.ItemId);
                }
                break;
        }
    }
    /// <summary>
    /// Removes the two handlers added in OnEnable. Calling it on every exit keeps reopening the
    /// shop at one subscription per event instead of stacking them.
    /// </summary>
    private void disableEvents()
    {
        com.soomla.unity.Events.OnGoodUpgrade -= OnGoodUpgrade;
        com.soomla.unity.Events.OnItemPurchased -= OnItemPurchased;
    }
    /// <summary>
    /// This leaves the shop for the "not enough gems" screen, closing the store session and dropping
    /// the store event handlers on the way out.
    /// </summary>
    private void showNotEnoughGems()
    {
        com.soomla.unity.StoreController.StoreClosing();
        disableEvents();
        NGUITools.SetActive(notEnoughGems, true);
        NGUITools.SetActive(gameObject, false);
    }
	/// <summary>
	/// The callback arguments are not used; the whole screen is reread instead.
	/// </summary>
	public void OnGoodUpgrade(com.soomla.unity.VirtualGood good, com.soomla.unity.UpgradeVG currentUpgrade)
    {
        RefreshDiamondsLabel();
        LoadUpgrades();
    }
    public void OnItemPurchased(com.soomla.unity.PurchasableVirtualItem pvi)
    {
        RefreshDiamondsLabel();
        LoadUpgrades();
    }
    /// <summary>
    /// Levels and prices load first, then the store session opens and the handlers are added, and
    /// last the balance is read, and a changed balance starts the count-up. On the first open
    /// gemsCount is 0, so the label counts up from 0 to the stored balance.
    /// </summary>
    void OnEnable()
    {
        LoadUpgrades();
        com.soomla.unity.StoreController.StoreOpening();
        com.soomla.unity.Events.OnGoodUpgrade += OnGoodUpgrade;
        com.soomla.unity.Events.OnItemPurchased += OnItemPurchased;
        RefreshDiamondsLabel();
	}

	/// <summary>
	/// A count-up starts only when the store balance differs from the shown one: timeCounter goes
	/// back to 0 and delta holds the gap. When the two are equal nothing is reset, so a finished
	/// count-up stays finished.
	/// </summary>
	void RefreshDiamondsLabel()
	{
		newCount = LocalStoreInfo.CurrencyBalance;
        if (newCount != gemsCount)
        {
            timeCounter = 0;
            delta = newCount - gemsCount;
        }
	}
	
	void Update()
	{
        // Escape takes the same path as the Back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Click("ButtonBack");
        }
        // Example: shown 100, new balance 350, delta 250. After 0.4 s the label reads 100 +
        // round(0.4 × 250) = 200, and once timeCounter reaches 1 the label and gemsCount both
        // become 350.
        if (timeCounter < 1)
        {
            timeCounter += Time.deltaTime;
            // The last frame snaps to newCount instead of using delta, so rounding or a frame that
            // overshoots 1 s cannot leave the label off the target.
            if (timeCounter >= 1)
            {
                gemsCount = newCount;
                diamondsLabel.text = "" + gemsCount;
            }
            else
            {
                diamondsLabel.text = "" + (gemsCount + Mathf.Round(timeCounter * delta));
            }
        }
	}

    /// <summary>
    /// For each item, this reads the upgrade level from the store and maps it through a switch to
    /// the next price, the current amount text and whether the upgrade button shows. The level then
    /// fills the progress segments, and the price goes into the button title. A level that matches
    /// no case changes neither the price, the description nor the button, but still goes to
    /// setUpdate, which caps it at the item's segment count.
    /// </summary>
    void LoadUpgrades()
    {
        int val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.TOMAHAWK.ItemId);
        // Level n of the tomahawk shows 3 × (n + 1) pieces and offers 3 more; for example, level 2
        // shows 9 pieces and the next upgrade costs 500. Level 5 is the top, so its button is
        // hidden.
        switch (val)
        {
            case 0:
                {
                    nextGemsTomahawk = 100;
                    tomahawkShopItem.updateButton.SetActive(true);
                    tomahawkShopItem.setDescription("3 pieces");
                    break;
                }
            case 1:
                {
                    nextGemsTomahawk = 250;
                    tomahawkShopItem.updateButton.SetActive(true);
                    tomahawkShopItem.setDescription("6 pieces");
                    break;
                }
            case 2:
                {
                    nextGemsTomahawk = 500;
                    tomahawkShopItem.updateButton.SetActive(true);
                    tomahawkShopItem.setDescription("9 pieces");
                    break;
                }
            case 3:
                {
                    nextGemsTomahawk = 1000;
                    tomahawkShopItem.updateButton.SetActive(true);
                    tomahawkShopItem.setDescription("12 pieces");
                    break;
                }
            case 4:
                {
                    nextGemsTomahawk = 1500;
                    tomahawkShopItem.updateButton.SetActive(true);
                    tomahawkShopItem.setDescription("15 pieces");
                    break;
                }
            case 5:
                {
                    // The top level sets no price, so the title below is built from the earlier
                    // nextGemsTomahawk, which is 0 if no lower level was loaded before.
                    tomahawkShopItem.updateButton.SetActive(false);
                    tomahawkShopItem.setDescription("18 pieces");
                    break;
                }
        }
        // Lights val progress segments on the item; the title after it reuses the price the switch
        // picked.
        tomahawkShopItem.setUpdate(val);
        tomahawkShopItem.setButtonTitle("+3 for " + nextGemsTomahawk);

        val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.SPEAR.ItemId);
        // The spear uses the same 3-piece steps, with prices from 250 to 2500, and level 5 is the
        // top.
        switch (val)
        {
            case 0:
                {
                    nextGemsSpear = 250;
                    spearShopItem.updateButton.SetActive(true);
                    spearShopItem.setDescription("3 pieces");
                    break;
                }
            case 1:
                {
                    nextGemsSpear = 500;
                    spearShopItem.updateButton.SetActive(true);
                    spearShopItem.setDescription("6 pieces");
                    break;
                }
            case 2:
                {
                    nextGemsSpear = 1000;
                    spearShopItem.updateButton.SetActive(true);
                    spearShopItem.setDescription("9 pieces");
                    break;
                }
            case 3:
                {
                    nextGemsSpear = 1500;
                    spearShopItem.updateButton.SetActive(true);
                    spearShopItem.setDescription("12 pieces");
                    break;
                }
            case 4:
                {
                    nextGemsSpear = 2500;
                    spearShopItem.updateButton.SetActive(true);
                    spearShopItem.setDescription("15 pieces");
                    break;
                }
            case 5:
                {
                    spearShopItem.updateButton.SetActive(false);
                    spearShopItem.setDescription("18 pieces");
                    break;
                }
        }
        spearShopItem.setUpdate(val);
        spearShopItem.setButtonTitle("+3 for " + nextGemsSpear);

        val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.BOW.ItemId);
        // The bow uses the same 3-piece steps, with prices from 300 to 2800, and its top is level
        // 5.
        switch (val)
        {
            case 0:
                {
                    nextGemsBow = 300;
                    bowShopItem.updateButton.SetActive(true);
                    bowShopItem.setDescription("3 pieces");
                    break;
                }
            case 1:
                {
                    nextGemsBow = 800;
                    bowShopItem.updateButton.SetActive(true);
                    bowShopItem.setDescription("6 pieces");
                    break;
                }
            case 2:
                {
                    nextGemsBow = 1500;
                    bowShopItem.updateButton.SetActive(true);
                    bowShopItem.setDescription("9 pieces");
                    break;
                }
            case 3:
                {
                    nextGemsBow = 2000;
                    bowShopItem.updateButton.SetActive(true);
                    bowShopItem.setDescription("12 pieces");
                    break;
                }
            case 4:
                {
                    nextGemsBow = 2800;
                    bowShopItem.updateButton.SetActive(true);
                    bowShopItem.setDescription("15 pieces");
                    break;
                }
            case 5:
                {
                    bowShopItem.updateButton.SetActive(false);
                    bowShopItem.setDescription("18 pieces");
                    break;
                }
        }
        bowShopItem.setUpdate(val);
        bowShopItem.setButtonTitle("+3 for " + nextGemsBow);

        val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.TORCH.ItemId);
        // The torch has one more level than most: 2 pieces per level, so level n shows 2 × (n +
        // 1). The top is level 6 with 14 pieces.
        switch (val)
        {
            case 0:
                {
                    nextGemsTorch = 300;
                    torchShopItem.updateButton.SetActive(true);
                    torchShopItem.setDescription("2 pieces");
                    break;
                }
            case 1:
                {
                    nextGemsTorch = 500;
                    torchShopItem.updateButton.SetActive(true);
                    torchShopItem.setDescription("4 pieces");
                    break;
                }
            case 2:
                {
                    nextGemsTorch = 1000;
                    torchShopItem.updateButton.SetActive(true);
                    torchShopItem.setDescription("6 pieces");
                    break;
                }
            case 3:
                {
                    nextGemsTorch = 1500;
                    torchShopItem.updateButton.SetActive(true);
                    torchShopItem.setDescription("8 pieces");
                    break;
                }
            case 4:
                {
                    nextGemsTorch = 2000;
                    torchShopItem.updateButton.SetActive(true);
                    torchShopItem.setDescription("10 pieces");
                    break;
                }
            case 5:
                {
                    nextGemsTorch = 2500;
                    torchShopItem.updateButton.SetActive(true);
                    torchShopItem.setDescription("12 pieces");
                    break;
                }
            case 6:
                {
                    torchShopItem.updateButton.SetActive(false);
                    torchShopItem.setDescription("14 pieces");
                    break;
                }
        }
        torchShopItem.setUpdate(val);
        torchShopItem.setButtonTitle("+2 for " + nextGemsTorch);

        val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.ROCK.ItemId);
        // The rock counts seconds instead of pieces: level n shows 3 × (n + 1) seconds. For
        // example, level 3 shows 12 seconds and the next 3 seconds cost 1500.
        switch (val)
        {
            case 0:
                {
                    nextGemsRock = 300;
                    rockShopItem.updateButton.SetActive(true);
                    rockShopItem.setDescription("3 seconds");
                    break;
                }
            case 1:
                {
                    nextGemsRock = 500;
                    rockShopItem.updateButton.SetActive(true);
                    rockShopItem.setDescription("6 seconds");
                    break;
                }
            case 2:
                {
                    nextGemsRock = 1000;
                    rockShopItem.updateButton.SetActive(true);
                    rockShopItem.setDescription("9 seconds");
                    break;
                }
            case 3:
                {
                    nextGemsRock = 1500;
                    rockShopItem.updateButton.SetActive(true);
                    rockShopItem.setDescription("12 seconds");
                    break;
                }
            case 4:
                {
                    nextGemsRock = 2000;
                    rockShopItem.updateButton.SetActive(true);
                    rockShopItem.setDescription("15 seconds");
                    break;
                }
            case 5:
                {
                    rockShopItem.updateButton.SetActive(false);
                    rockShopItem.setDescription("18 seconds");
                    break;
                }
        }
        rockShopItem.setUpdate(val);
        rockShopItem.setButtonTitle("+3 sec. for " + nextGemsRock);

        val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.LEAF.ItemId);
        // The leaf uses the rock's seconds steps at higher prices, from 500 up to 4000.
        switch (val)
        {
            case 0:
                {
                    nextGemsLeaf = 500;
                    leafShopItem.updateButton.SetActive(true);
                    leafShopItem.setDescription("3 seconds");
                    break;
                }
            case 1:
                {
                    nextGemsLeaf = 1000;
                    leafShopItem.updateButton.SetActive(true);
                    leafShopItem.setDescription("6 seconds");
                    break;
                }
            case 2:
                {
                    nextGemsLeaf = 2000;
                    leafShopItem.updateButton.SetActive(true);
                    leafShopItem.setDescription("9 seconds");
                    break;
                }
            case 3:
                {
                    nextGemsLeaf = 3000;
                    leafShopItem.updateButton.SetActive(true);
                    leafShopItem.setDescription("12 seconds");
                    break;
                }
            case 4:
                {
                    nextGemsLeaf = 4000;
                    leafShopItem.updateButton.SetActive(true);
                    leafShopItem.setDescription("15 seconds");
                    break;
                }
            case 5:
                {
                    leafShopItem.updateButton.SetActive(false);
                    leafShopItem.setDescription("18 seconds");
                    break;
                }
        }
        leafShopItem.setUpdate(val);
        leafShopItem.setButtonTitle("+3 sec. for " + nextGemsLeaf);

        val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.MAGNET.ItemId);
        // The magnet has four levels in 5-second steps, so level n shows 5 × (n + 1) seconds, and
        // level 3, at 20 seconds, is the top.
        switch (val)
        {
            case 0:
                {
                    nextGemsMagnet = 800;
                    magnetShopItem.updateButton.SetActive(true);
                    magnetShopItem.setDescription("5 seconds");
                    break;
                }
            case 1:
                {
                    nextGemsMagnet = 1500;
                    magnetShopItem.updateButton.SetActive(true);
                    magnetShopItem.setDescription("10 seconds");
                    break;
                }
            case 2:
                {
                    nextGemsMagnet = 3000;
                    magnetShopItem.updateButton.SetActive(true);
                    magnetShopItem.setDescription("15 seconds");
                    break;
                }
            case 3:
                {
                    magnetShopItem.updateButton.SetActive(false);
                    magnetShopItem.setDescription("20 seconds");
                    break;
                }
        }
        magnetShopItem.setUpdate(val);
        magnetShopItem.setButtonTitle("+5 sec. for " + nextGemsMagnet);

        val = com.soomla.unity.StoreInventory.GetGoodUpgradeLevel(RunningCavemanAssets.TURBO.ItemId);
        // The turbo has four levels. Levels 0 and 1 both show power level 1, and levels 2 and 3
        // show power levels 2 and 3. Its prices rise from 2000 to 10000.
        switch (val)
        {
            case 0:
                {
                    nextGemsTurbo = 2000;
                    turboShopItem.updateButton.SetActive(true);
                    turboShopItem.setDescription("power level 1");
                    break;
                }
            case 1:
                {
                    nextGemsTurbo = 5000;
                    turboShopItem.updateButton.SetActive(true);
                    turboShopItem.setDescription("power level 1");
                    break;
                }
            case 2:
                {
                    nextGemsTurbo = 10000;
                    turboShopItem.updateButton.SetActive(true);
                    turboShopItem.setDescription("power level 2");
                    break;
                }
            case 3:
                {
                    turboShopItem.updateButton.SetActive(false);
                    turboShopItem.setDescription("power level 3");
                    break;
                }
        }
        turboShopItem.setUpdate(val);
        turboShopItem.setButtonTitle("power+ for " + nextGemsTurbo);
    }
}

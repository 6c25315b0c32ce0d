/*
 * Refreshes the gem label from the currency balance on each enable.
 */
using UnityEngine;

public class EndGameBuyLife : MonoBehaviour {
    public UILabel labelTotalGems;

    void OnEnable() {
        labelTotalGems.text = "" + LocalStoreInfo.CurrencyBalance;
    }
}

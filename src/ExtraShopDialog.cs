/*
 * Shows a shop dialog with the player's extra scatter, wild and bonus counts and the price of one
 * packet of each, and starts a purchase when a buy button is clicked. Start subscribes to the
 * purchase event and HideDialog unsubscribes, so a completed purchase closes the dialog. Each
 * price and each purchase uses the first entry of that currency's price list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraShopDialog : DialogBase
{
    public UILabel scatterCountText;
    public UILabel wildCountText;
    public UILabel bonusCountText;

    [Space(10)]
    public UILabel scatterCostText;
    public UILabel wildCostText;
    public UILabel bonusCostText;

    public override EDialogType GetDialogType()
    {
        return EDialogType.ExtraShopDialog;
    }

    void Start()
    {
        // The subscription lasts until HideDialog removes it, so every purchase event raised while
        // the dialog is open hides it.
        EventAggregator.AddListener(ESlotEvent.SlotEventOnPurchaseEvent, OnPurchaseEvent);
    }

    void OnPurchaseEvent(EventMessage mes)
    {
        HideDialog();
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        scatterCountText.text = Player.current.extraScatter.ToString();
        wildCountText.text = Player.current.extraWild.ToString();
        bonusCountText.text = Player.current.extraBonus.ToString();

        // The "0.##" format drops trailing zeros and keeps at most two decimals: a cost of 1.5
        // shows "$1.5", 2 shows "$2", and 0.999 rounds to "$1".
        scatterCostText.text = string.Format("${0:0.##}", PriceManager.current.GetPriceListByType(ECurrencyType.scatter)[0].currencyCost);
        wildCostText.text = string.Format("${0:0.##}", PriceManager.current.GetPriceListByType(ECurrencyType.wild)[0].currencyCost);
        bonusCostText.text = string.Format("${0:0.##}", PriceManager.current.GetPriceListByType(ECurrencyType.bonus)[0].currencyCost);
    }

    public void OnScatterBuyClick()
    {
        // Buys by the packet name of the first scatter price entry, the same entry whose cost Init
        // displayed.
        PriceManager.Buy(PriceManager.current.GetPriceListByType(ECurrencyType.scatter)[0].packetName);
    }

    public void OnWildBuyClick()
    {
        PriceManager.Buy(PriceManager.current.GetPriceListByType(ECurrencyType.wild)[0].packetName);
    }

    public void OnBonusBuyClick()
    {
        PriceManager.Buy(PriceManager.current.GetPriceListByType(ECurrencyType.bonus)[0].packetName);
    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }

    public override void HideDialog()
    {
        // The listener is removed before the base hide, so later purchase events no longer reach
        // this dialog.
        EventAggregator.RemoveListener(ESlotEvent.SlotEventOnPurchaseEvent, OnPurchaseEvent);
        base.HideDialog();
    }
}

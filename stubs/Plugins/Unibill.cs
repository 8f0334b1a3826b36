// Stand-in for Unibill (in-app billing): answers unpaid: every purchase fails, balances and purchase counts stay 0.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchasableItem
{
    public PurchasableItem(string id, string name)
    {
        Id = id;
        this.name = name;
    }

    public string Id { get; private set; }
    public string name { get; private set; }

    public override string ToString()
    {
        return Id;
    }
}

public class PurchaseEvent
{
    public PurchaseEvent(PurchasableItem purchasedItem, string receipt)
    {
        PurchasedItem = purchasedItem;
        Receipt = receipt;
    }

    public PurchasableItem PurchasedItem { get; private set; }
    public string Receipt { get; private set; }
}

public static class Unibiller
{
    // The coin packs: ShopController and ShopPopup buy the item whose Id contains the button name "pack1".."pack4".
    static readonly PurchasableItem[] items =
    {
        new PurchasableItem("pack1", "50 Coins"),
        new PurchasableItem("pack2", "388 Coins"),
        new PurchasableItem("pack3", "998 Coins"),
        new PurchasableItem("pack4", "2188 Coins"),
    };

    static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
    static readonly Dictionary<string, decimal> balances = new Dictionary<string, decimal>();

    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return (PurchasableItem[])items.Clone(); }
    }

    public static void Initialise()
    {
        Debug.Log("Unibiller (stand-in): Initialise");
    }

    public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "")
    {
        Debug.Log("Unibiller (stand-in): initiatePurchase " + purchasable.Id + ": unpaid, purchase failed");
        if (onPurchaseFailed != null)
        {
            onPurchaseFailed(purchasable);
        }
    }

    public static int GetPurchaseCount(PurchasableItem item)
    {
        int count;
        return purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
    }

    public static decimal GetCurrencyBalance(string currencyIdentifier)
    {
        decimal balance;
        return balances.TryGetValue(currencyIdentifier, out balance) ? balance : 0m;
    }

    public static bool DebitBalance(string currencyIdentifier, decimal amount)
    {
        decimal balance = GetCurrencyBalance(currencyIdentifier);
        if (balance < amount)
        {
            return false;
        }
        balances[currencyIdentifier] = balance - amount;
        return true;
    }

    // FOR TESTS ONLY (no game code or start program calls it): completes a purchase as if it had been paid,
    // crediting the given currency amount first, as Unibill does for a coin pack, then raising onPurchaseCompleteEvent.
    public static void CompletePurchaseForTest(PurchasableItem item, string currencyIdentifier = "Coins", decimal credit = 0m)
    {
        purchaseCounts[item.Id] = GetPurchaseCount(item) + 1;
        balances[currencyIdentifier] = GetCurrencyBalance(currencyIdentifier) + credit;
        if (onPurchaseCompleteEvent != null)
        {
            onPurchaseCompleteEvent(new PurchaseEvent(item, "test-receipt"));
        }
    }
}

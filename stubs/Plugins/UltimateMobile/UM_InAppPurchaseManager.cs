// Stand-in for the Ultimate Mobile plugin's UM_InAppPurchaseManager: the store. Connecting succeeds;
// every purchase is refused (unpaid), so no product is ever purchased and restoring finds nothing.
// Only tests may set TestPaid, which makes purchases succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppPurchaseManager
{
    static UM_InAppPurchaseManager s_Client;

    static UM_InAppPurchaseManager()
    {
        Engine.ResetHooks += () =>
        {
            s_Client = null;
            InAppProducts.Clear();
            TestPaid = false;
        };
    }

    /// <summary>
    /// Tests only: while true, purchases succeed as paid. Nothing in the game, the host or the other
    /// stand-ins sets it; Engine.Reset clears it.
    /// </summary>
    public static bool TestPaid;

    readonly HashSet<string> _purchased = new HashSet<string>();

    public static UM_InAppPurchaseManager Client
    {
        get { return s_Client ?? (s_Client = new UM_InAppPurchaseManager()); }
    }

    /// <summary>The store's products: filled by the host as the plugin's settings list them, plus any id a purchase asks for.</summary>
    public static List<UM_InAppProduct> InAppProducts { get; } = new List<UM_InAppProduct>();

    public event Action<UM_BillingConnectionResult> OnServiceConnected;

    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        OnServiceConnected?.Invoke(new UM_BillingConnectionResult(true));
    }

    public void Purchase(string productId)
    {
        UM_InAppProduct product = InAppProducts.Find(p => p.id == productId);
        if (product == null)
        {
            product = new UM_InAppProduct(productId);
            InAppProducts.Add(product);
        }

        UM_PurchaseResult result;
        if (TestPaid)
        {
            string transactionId = Guid.NewGuid().ToString("N");
            _purchased.Add(productId);
            result = new UM_PurchaseResult(product, true, transactionId, new GooglePurchaseTemplate(transactionId));
        }
        else
        {
            result = new UM_PurchaseResult(product, false, "", null);
        }

        OnPurchaseFinished?.Invoke(result);
    }

    public bool IsProductPurchased(UM_InAppProduct product)
    {
        return product != null && _purchased.Contains(product.id);
    }

    public void RestorePurchases()
    {
    }
}

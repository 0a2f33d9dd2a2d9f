// Stand-in for the in-app billing service. It takes no payment: every purchase answers unpaid,
// through the listener's PurchaseFailed. SKUS is this game's product list, in the order the
// screens index it.
using UnityEngine;

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string id);
    void PurchaseFailed(string id);
}

public class GSSInAppPurchases
{
    public class SKU
    {
        public string ID;
    }

    const string prefix = "com.play.io.police.moto.bike.gangster.chase.games.";
    public static GSSInAppPurchases instance = new GSSInAppPurchases();
    public SKU[] SKUS = System.Array.ConvertAll(new[] { "removeads", "allbikes", "allguns", "alllevels", "buycoinsone", "buycoinstwo",
        "buycoinsthree", "buycoinsfour", "buygame", "unlockcharacters", "levels2", "chapters" }, name => new SKU { ID = prefix + name });

    public static void PurchaseItem(string id, IGSSInAppPurchases listener)
    {
        Debug.Log("Billing: " + id + " not paid");
        listener.PurchaseFailed(id);
    }
}

namespace DALVEREX.InAppPurchases
{
    /// <summary>The same purchase manager under the name that the level select and shops use.</summary>
    public class PELDERIXInAppPurchases : GSSInAppPurchases { }
}

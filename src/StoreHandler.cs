/*
 * Runs the store screen. On start it loads saved data, disables the buttons for items the player
 * already owns, and shows the coin total. Each buy button starts a purchase of one SKUS entry
 * through GSSInAppPurchases, passing this object as the IGSSInAppPurchases implementation.
 * PurchaseSuccessful reloads saved data, applies the grant for the product ID, saves, then reruns
 * CheckItems and updates the coin label, so the screen matches the new data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class StoreHandler : MonoBehaviour, IGSSInAppPurchases
{
    public Text totalEarning;

    public Image CoinsButton, InappsButton;
    public Sprite[] coinsbuttonSprite, inappsbuttonSprite;
    public Button UnlockAllBtn, gunsButton, bikesbtn, levelsbutton, removeadsbtn, chapterButton;

    public GameObject btn2, btn3;
    public Sprite levelsunlock2;


    /// <summary>
    /// Swaps the two tab sprites in opposite directions. isCoins true gives the coins tab sprite 0
    /// and the in-app tab sprite 1; false gives the reverse.
    /// </summary>
    public void ChangeButtonSprite(bool isCoins)
    {
        if (isCoins)
        {
            CoinsButton.sprite = coinsbuttonSprite[0];
            InappsButton.sprite = inappsbuttonSprite[1];
        }
        else
        {
            CoinsButton.sprite = coinsbuttonSprite[1];
            InappsButton.sprite = inappsbuttonSprite[0];
        }
    }

    /// <summary>
    /// Only ever disables buttons and never re-enables them, so it relies on the buttons starting
    /// interactable in the scene.
    /// </summary>
    void CheckItems() {

        // Every button here needs a sibling named Buy under the same parent; otherwise
        // Transform.Find returns null and GetComponent throws.
        if (DataHandler.Instance.Data.unlockGame) {
            UnlockAllBtn.interactable = false;
            gunsButton.interactable = false;
            bikesbtn.interactable = false;
            levelsbutton.interactable = false;
            removeadsbtn.interactable = false;
            chapterButton.interactable = false;
            UnlockAllBtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            gunsButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            bikesbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            levelsbutton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            removeadsbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            chapterButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        // Each block checks its own items, so ownership can lock a button even without unlockGame.
        // For example, owning bikes 1 and 2 locks only the bike buttons.
        if (DataHandler.Instance.Data.Bikes[1].isUnlock && DataHandler.Instance.Data.Bikes[2].isUnlock)
        {
            bikesbtn.interactable = false;
            bikesbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }
        // Levels count as fully bought at 10 or more unlocked levels in chapter 0.
        if (DataHandler.Instance.Data.chapters[0].unlockLevels >= 10) {
            levelsbutton.interactable = false;
            levelsbutton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        // Opening chapter 1 only swaps the chapter button's image. The button stays usable until
        // chapter 1 also has 10 unlocked levels, and unlockChapters picks a different SKU once the
        // chapter is open.
        if (DataHandler.Instance.Data.chapters[1].isUnlock) {
            chapterButton.GetComponent<Image>().sprite = levelsunlock2;
        }
        if (DataHandler.Instance.Data.chapters[1].unlockLevels >= 10)
        {
            chapterButton.interactable = false;
            chapterButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }


        // Only guns 1 to 4 are checked here, although the gun purchase also unlocks gun 5.
        if (DataHandler.Instance.Data.Guns[1].isUnlock && DataHandler.Instance.Data.Guns[2].isUnlock && DataHandler.Instance.Data.Guns[3].isUnlock && DataHandler.Instance.Data.Guns[4].isUnlock)
        {
            gunsButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            gunsButton.interactable = false;
        }

        if (DataHandler.Instance.Data.removeAds)
        {
            removeadsbtn.interactable = false;
            removeadsbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        // The same condition MainMenuHandler uses to hide its unlock offer. Owning everything also
        // locks ad removal, even when removeAds is false.
        if (DataHandler.Instance.Data.unlockGame || (DataHandler.Instance.Data.character[1].isUnlock && DataHandler.Instance.Data.Bikes[1].isUnlock && DataHandler.Instance.Data.Bikes[2].isUnlock &&
           DataHandler.Instance.Data.Guns[1].isUnlock && DataHandler.Instance.Data.Guns[2].isUnlock &&
           DataHandler.Instance.Data.Guns[3].isUnlock && DataHandler.Instance.Data.Guns[4].isUnlock &&
           DataHandler.Instance.Data.chapters[0].unlockLevels >= 10 && DataHandler.Instance.Data.chapters[1].unlockLevels >= 10 && DataHandler.Instance.Data.chapters[1].isUnlock))
        {
            UnlockAllBtn.interactable = false;
            UnlockAllBtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;

            removeadsbtn.interactable = false;
            removeadsbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }
    }

    void Start()
    {
        // Loaded before CheckItems, which reads DataHandler's data directly.
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        CheckItems();

        totalEarning.text = DataHandler.Instance.Data.coins.ToString();

        // The in-app tab is selected only while ads are still on; otherwise both tab sprites keep
        // their scene values.
        if (!DataHandler.Instance.Data.removeAds)
        {
            ChangeButtonSprite(false);
        }
    }

    #region inApps

    public void renoveads()
    {
        SoundManager.Instance.PlayClickSound();
        // SKU indices used on this screen: 0 ad removal, 1 bikes, 2 guns, 3 levels, 4 to 7 coin
        // packs, 8 unlock all, 10 and 11 chapters. SKUS needs at least 12 entries for every button
        // to work.
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[0].ID, this);
    }

    public void unlockbikes()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[1].ID, this);
    }

    public void unlockguns()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[2].ID, this);
    }

    public void unlocklevels()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[3].ID, this);
    }

    public void unlockChapters()
    {
       
            // Picks the product from current state: with chapter 1 already open it buys SKUS[10],
            // otherwise SKUS[11].
            if (DataHandler.Instance.Data.chapters[1].isUnlock)
            {
                GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[10].ID, this);
            }
            else {
                GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[11].ID, this);

            }
        
    }

    #endregion


    public void btnBuyCoins1()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[4].ID, this);
    }

    public void btnBuyCoins2()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[5].ID, this);
    }

    public void btnBuyCoins3()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[6].ID, this);
    }

    public void btnBuyCoins4()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[7].ID, this);
    }

    public void unlockall()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[8].ID, this);
    }



    public void btnBack()
    {
        SoundManager.Instance.PlayClickSound();

        // Returns to the scene at build index 1.
        Application.LoadLevel(1);
    }

    #region InApps

    public void PurchaseSuccessful(string id)
    {
        // Reloading first applies the grant to the saved data and drops any unsaved in-memory
        // changes.
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
       
        switch (id)
        {
            case "com.play.io.police.moto.bike.gangster.chase.games.removeads" :
                DataHandler.Instance.Data.removeAds = true;
                AdsUtility.hideBanner();
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
           case "com.play.io.police.moto.bike.gangster.chase.games.allbikes":
                DataHandler.Instance.Data.Bikes[1].isUnlock = true;
                DataHandler.Instance.Data.Bikes[2].isUnlock = true;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.allguns":
                DataHandler.Instance.Data.Guns[1].isUnlock = true;
                DataHandler.Instance.Data.Guns[2].isUnlock = true;
                DataHandler.Instance.Data.Guns[3].isUnlock = true;
                DataHandler.Instance.Data.Guns[4].isUnlock = true;
                DataHandler.Instance.Data.Guns[5].isUnlock = true;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.alllevels":
                DataHandler.Instance.Data.chapters[0].unlockLevels = 10;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            // Coin packs add 1000, 1500, 2000 and 2500 coins. For example, 300 coins plus pack two
            // gives 1800, which the label update below shows.
            case "com.play.io.police.moto.bike.gangster.chase.games.buycoinsone":
                DataHandler.Instance.Data.coins += 1000;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.buycoinstwo":
                DataHandler.Instance.Data.coins += 1500;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.buycoinsthree":
                DataHandler.Instance.Data.coins += 2000;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.buycoinsfour":
                DataHandler.Instance.Data.coins += 2500;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            // levels2 fills chapter 1 to 10 levels, which locks the chapter button. chapters only
            // opens chapter 1, which swaps the button's image.
            case "com.play.io.police.moto.bike.gangster.chase.games.levels2":
                DataHandler.Instance.Data.chapters[1].unlockLevels = 10;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.chapters":
                DataHandler.Instance.Data.chapters[1].isUnlock =  true;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            // The full unlock sets unlockGame, which makes CheckItems lock every store button in
            // its first block.
            case "com.play.io.police.moto.bike.gangster.chase.games.buygame":
                DataHandler.Instance.Data.removeAds = true;
                AdsUtility.hideBanner();
                DataHandler.Instance.Data.Bikes[1].isUnlock = true;
                DataHandler.Instance.Data.Bikes[2].isUnlock = true;
                DataHandler.Instance.Data.character[1].isUnlock = true;
                DataHandler.Instance.Data.chapters[0].unlockLevels = 10;
                DataHandler.Instance.Data.chapters[1].unlockLevels = 10;
                DataHandler.Instance.Data.Guns[1].isUnlock = true;
                DataHandler.Instance.Data.Guns[2].isUnlock = true;
                DataHandler.Instance.Data.Guns[3].isUnlock = true;
                DataHandler.Instance.Data.Guns[4].isUnlock = true;
                DataHandler.Instance.Data.Guns[5].isUnlock = true;
                DataHandler.Instance.Data.chapters[1].isUnlock = true;
                DataHandler.Instance.Data.unlockGame = true;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            
        }
        // Runs for every ID, including unknown ones, so the screen always reflects the reloaded
        // data.
        CheckItems();
        totalEarning.text = DataHandler.Instance.Data.coins.ToString();
    }

    public void PurchaseFailed(string sku)
    {
    }

    #endregion
}

/*
 * Runs the bike selection screen. The left and right buttons step a wrapping index over the guns
 * and specs arrays. Each step refreshes the buy/select state and shows only the matching model and
 * spec panel. The static vehcileNumber is the one-based slot that SetLock, SetSpecs, BuyButton and
 * SelectVehicle read. activeObjectIdx is its zero-based counterpart, kept in step by the arrow
 * handlers. A coin purchase and the in-app all-bikes purchase follow the same steps: reload saved
 * data, set isUnlock flags, save, then call SetLock so the buttons match.
 */
using UnityEngine;
using DALVEREX.InAppPurchases;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BikeSelectionHandler : MonoBehaviour, IGSSInAppPurchases
{
	public GameObject[] guns;
	public GameObject[] specs;
	public Sprite[] pricesSprite;
	public int[] prices;
	public GameObject buyButton; 
	public Text totalEarning;
	public Image price;
	public int activeObjectIdx;
	public Vector3 cameraOffset;
	public GameObject leftButton;
	public GameObject RightButton;
	public GameObject itemPurechesed;
	public GameObject lessCoins;
	public GameObject BuyAllBikes;
	public GameObject BuyAllBikesDialogue;
	public GameObject btnSelect;
	public GameObject Loading;
	/// <summary>
	/// One-based and static, so every instance shares it. Start resets it to 1. The arrow handlers
	/// always derive it as activeObjectIdx + 1.
	/// </summary>
	public static int vehcileNumber = 1;

    void OnEnable()
    {
        AdsUtility.showBigBanner(BigBannerPosition.Right);
    }

    void OnDisable()
    {
        AdsUtility.hideBigBanner();
    }
  
	void Start ()
	{
        // Loads saved data into the shared DataHandler before SetLock reads unlock flags and coins
        // from it.
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop)
        {
        }
	vehcileNumber = 1;
	SetLock();
	SetSpecs();
    Init();
	}

    void Init()
    {
        // The all-bikes dialog opens only when the UnlockAllDialogues preference holds 2 (an unset
        // key reads as 1) and bike slot 1 or slot 2 is still locked.
        if (PlayerPrefs.GetInt("UnlockAllDialogues", 1) == 2)
        {
            if (!DataHandler.Instance.Data.Bikes[1].isUnlock || !DataHandler.Instance.Data.Bikes[2].isUnlock)
            {
                BuyAllBikesDialogue.SetActive(true);
            }
        }
    }
	/// <summary>
	/// Switches between Buy (with the slot's price sprite) and Select for the current slot and
	/// refreshes the coin text. The all-bikes offer is hidden once slots 1 and 2 are both unlocked;
	/// slot 0 is not checked.
	/// </summary>
	void SetLock ()
	{
		if (DataHandler.Instance.Data.Bikes[vehcileNumber - 1].isUnlock) {

            buyButton.SetActive(false);
            btnSelect.SetActive(true);
            price.enabled = false;

		} else {
            // pricesSprite uses the same zero-based slot index as Bikes, so it needs one entry per
            // bike.
            price.sprite = pricesSprite[vehcileNumber - 1];
            price.enabled = true;
            buyButton.SetActive(true);
            btnSelect.SetActive(false);
			
		}
		totalEarning.text = DataHandler.Instance.Data.coins.ToString ();
		if (DataHandler.Instance.Data.Bikes [1].isUnlock && DataHandler.Instance.Data.Bikes [2].isUnlock)
        {
            BuyAllBikes.SetActive(false);
            BuyAllBikesDialogue.SetActive(false);
        }
        else
        {
            BuyAllBikes.SetActive(true);
        }
	}
	public void btnBuyAllBikes()
	{
		// Requests the SKU at index 1 of the purchase list. The result comes back through
		// PurchaseSuccessful or PurchaseFailed on this object.
		PELDERIXInAppPurchases.PurchaseItem(PELDERIXInAppPurchases.instance.SKUS[1].ID, this);
        SoundManager.Instance.PlayClickSound();

	}
	void SetSpecs ()
	{
		// Loops over guns.Length, so specs needs at least as many entries. Everything is hidden
		// first so that only the current slot stays visible.
		for (int i = 0; i < guns.Length; i++) {
			specs [i].SetActive (false);
			guns [i].SetActive (false);
		}
		specs [vehcileNumber - 1].SetActive (true);
		guns [vehcileNumber - 1].SetActive (true);
	}

	public void BuyButton ()
	{
        SoundManager.Instance.PlayClickSound();
		// Reloads saved data so the check uses the stored balance. Example: 500 coins and a price
		// of 300 leave 200 coins saved and the bike unlocked. With 200 coins, only the
		// not-enough-coins panel opens.
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		if (DataHandler.Instance.Data.coins >= prices [vehcileNumber - 1]) {
			buyButton.SetActive (false);
			DataHandler.Instance.Data.coins -= prices [vehcileNumber - 1];
			DataHandler.Instance.Data.Bikes [vehcileNumber - 1].isUnlock = true;
			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			itemPurechesed.SetActive (true);
			SetLock ();
		} else {
			lessCoins.SetActive (true);

		}
	}

	public void SelectVehicle ()
	{
        SoundManager.Instance.PlayClickSound();
        // Hands the one-based bike number to GameManager before scene 4 loads.
        GameManager.Instance.CurrentBike = vehcileNumber;
        SceneManager.LoadScene(4);
        
	}

	public void LeftFun ()
	{
        SoundManager.Instance.PlayClickSound();
		// Wraps below zero to the last slot. With three models, index 0 moves to 2 and
		// vehcileNumber becomes 3.
		activeObjectIdx--;
		if (activeObjectIdx == -1) {
			activeObjectIdx = guns.Length - 1;
		}
		vehcileNumber = activeObjectIdx + 1;
		SetLock ();
		SetSpecs ();
	}
	public void RightFun ()
	{
        SoundManager.Instance.PlayClickSound();
		// Wraps past the end back to slot 0. With three models, index 2 moves to 0 and
		// vehcileNumber becomes 1.
		activeObjectIdx++;
		if (activeObjectIdx == guns.Length) {
			activeObjectIdx = 0;
		}
		vehcileNumber = activeObjectIdx + 1;
		SetLock ();
		SetSpecs ();
	}

	public void hideItemPurchesed ()
	{
        SoundManager.Instance.PlayClickSound();
		// Closes both the purchase-done panel and the not-enough-coins panel, whichever is open.
		itemPurechesed.SetActive (false);
		lessCoins.SetActive (false);
	}
    public void PurchaseSuccessful(string id)
    {
        switch (id)
        {
            // Any other id matches no case and changes nothing. Data is reloaded first so the
            // unlock is applied to the stored record, which is then saved back.
            case "com.play.io.police.moto.bike.gangster.chase.games.allbikes":
                DataHandler.Instance.Data = SaveLoadManager.LoadData();
                DataHandler.Instance.Data.Bikes[1].isUnlock = true;
                DataHandler.Instance.Data.Bikes[2].isUnlock = true;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                itemPurechesed.SetActive(true);
                SetLock();
            break;
        }

       
           
    }
	
	public void BackButton ()
	{
        SoundManager.Instance.PlayClickSound();
		 SceneManager.LoadScene(2);
	}

    /// <summary>
    /// A failed purchase leaves data and UI unchanged.
    /// </summary>
    public void PurchaseFailed(string sku)
    {
       
    }

}

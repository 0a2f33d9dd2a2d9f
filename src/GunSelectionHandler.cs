/*
 * Runs the gun selection screen. The left and right buttons step a wrapping index over the buses
 * and specs arrays, and each step refreshes the buy/select state. GunNumber is an instance field
 * here, not static. Gun slots 1 to 4 decide whether the all-guns offer stays visible. Coin and
 * in-app purchases reload saved data, set isUnlock flags, save, and call SetLock. Selecting shows
 * a loading panel and loads scene 6 asynchronously from a coroutine.
 */
using UnityEngine;
using DALVEREX.InAppPurchases;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class GunSelectionHandler : MonoBehaviour, IGSSInAppPurchases
{
	public GameObject[] buses;
	public GameObject[] specs;
	public int[] prices;
	public Sprite[] pricesSprite;
    public Image price;
	public GameObject buyButton;
	public Text totalEarning;
	public int activeObjectIdx;
	public Vector3 cameraOffset;
	public GameObject leftButton;
	public GameObject RightButton;
	public Text EarnedCoins;
	public GameObject itemPurechesed;
	public GameObject lessCoins;
	public GameObject BuyAllGuns;
	public GameObject BuyAllGunsDialogue;
	public GameObject btnSelect;
	public GameObject Loading;
    /// <summary>
    /// Holds the load operation started by LevelStart.
    /// </summary>
    AsyncOperation async;
    /// <summary>
    /// One-based gun slot. Start resets it to 1 and the arrow handlers set it to activeObjectIdx +
    /// 1.
    /// </summary>
    public int GunNumber = 1;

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
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        // Only the removeAds flag decides whether the banner is shown here.
        if (!DataHandler.Instance.Data.removeAds)
        {
            AdsUtility.showBanner();
        }
        GunNumber = 1;
		SetLock ();
		SetSpecsAndGun ();
		Init ();
	}

    void Init()
    {
        // The dialog opens when the preference holds 4 and any of gun slots 1 to 4 is locked. The
        // preference is then set back to 1, so the dialog stays closed on later visits until
        // something stores 4 again.
        if (PlayerPrefs.GetInt("UnlockAllDialogues", 1) == 4)
        {
            if (!DataHandler.Instance.Data.Guns[1].isUnlock || !DataHandler.Instance.Data.Guns[2].isUnlock || !DataHandler.Instance.Data.Guns[3].isUnlock || !DataHandler.Instance.Data.Guns[4].isUnlock)
            {
                BuyAllGunsDialogue.SetActive(true);
                PlayerPrefs.SetInt("UnlockAllDialogues", 1);
            }
        }
    }
	/// <summary>
	/// Switches between Buy (with a price sprite) and Select for the current gun, and refreshes the
	/// coin text.
	/// </summary>
	void SetLock ()
	{
		if (DataHandler.Instance.Data.Guns [GunNumber-1].isUnlock) {
            buyButton.SetActive(false);
            btnSelect.SetActive(true);
            price.enabled = false;
		} else {
            price.sprite = pricesSprite[GunNumber - 1];
            price.enabled = true;
            buyButton.SetActive(true);
            btnSelect.SetActive(false);
		}
		totalEarning.text = DataHandler.Instance.Data.coins.ToString ();
		// The all-guns button and dialog are hidden only once slots 1, 2, 3 and 4 are all
		// unlocked. Slot 0 is not checked.
		if (DataHandler.Instance.Data.Guns [1].isUnlock && DataHandler.Instance.Data.Guns [2].isUnlock && DataHandler.Instance.Data.Guns [3].isUnlock && DataHandler.Instance.Data.Guns [4].isUnlock) {
			BuyAllGuns.SetActive (false);
            BuyAllGunsDialogue.SetActive(false);
		} else {
			BuyAllGuns.SetActive (true);
		}
	}
	public void btnBuyAllCharacter ()
	{
        SoundManager.Instance.PlayClickSound();
		// Requests the SKU at index 2. The result returns through PurchaseSuccessful or
		// PurchaseFailed on this object.
		PELDERIXInAppPurchases.PurchaseItem (PELDERIXInAppPurchases.instance.SKUS[2].ID, this);

	}
	void SetSpecsAndGun ()
	{
		// Loops over buses.Length, so specs needs at least as many entries. Everything is hidden
		// first so only GunNumber's slot is visible.
		for (int i = 0; i < buses.Length; i++) {
			specs [i].SetActive (false);
			buses [i].SetActive (false);
		}

		specs [GunNumber-1].SetActive (true);
		buses [GunNumber-1].SetActive (true);
	}

	public void BackButton ()
	{
        SoundManager.Instance.PlayClickSound();
		SceneManager.LoadScene (4);
	}
	public void BuyButton ()
	{
        SoundManager.Instance.PlayClickSound();
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		// Example: 1000 coins and a price of 600 leave 400 coins saved and the gun unlocked. With
		// 500 coins, only the not-enough-coins panel opens.
		if (DataHandler.Instance.Data.coins >= prices [GunNumber-1]) {
			buyButton.SetActive (false);
			DataHandler.Instance.Data.coins -= prices [GunNumber-1];
			DataHandler.Instance.Data.Guns [GunNumber-1].isUnlock = true;
			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			itemPurechesed.SetActive (true);
			SetLock ();
		} else {
			lessCoins.SetActive (true);

		}
	}

	public void SelectVehicle ()
	{
        // The loading panel is activated first so it is visible while the scene loads.
        Loading.SetActive(true);
        SoundManager.Instance.PlayClickSound();
        if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop)
		{
            // Hides and then re-shows the big banner on the right.
            AdsUtility.hideBigBanner();
            AdsUtility.showBigBanner(BigBannerPosition.Right);
		}
		
		StartCoroutine (LevelStart ());
	}

	IEnumerator LevelStart ()
	{
        // The coroutine yields on the operation, so it resumes only after scene 6 has finished
        // loading.
        async = Application.LoadLevelAsync(6);
        yield return async;
	}

	public void LeftFun ()
	{
        SoundManager.Instance.PlayClickSound();
		// Wraps below zero to the last slot. With five guns, index 0 moves to 4 and GunNumber
		// becomes 5.
		activeObjectIdx--;
		if (activeObjectIdx == -1) {
			activeObjectIdx = buses.Length - 1;
		}
		GunNumber = activeObjectIdx + 1;
		SetLock ();
		SetSpecsAndGun ();
	}
	public void RightFun ()
	{
        SoundManager.Instance.PlayClickSound();
		// Wraps past the end back to slot 0. With five guns, index 4 moves to 0 and GunNumber
		// becomes 1.
		activeObjectIdx++;
		if (activeObjectIdx == buses.Length) {
			activeObjectIdx = 0;
		}
		GunNumber = activeObjectIdx + 1;
		SetLock ();
		SetSpecsAndGun ();
	}

	public void hideItemPurchesed ()
	{
        SoundManager.Instance.PlayClickSound();
		// Closes whichever result panel is open.
		itemPurechesed.SetActive (false);
		lessCoins.SetActive (false);
	}

    public void PurchaseSuccessful(string id)
    {
        switch (id)
        {
            // Unlocks gun slots 1 to 5 on freshly loaded data, saves, shows the purchase panel and
            // refreshes the buttons. Unmatched ids change nothing.
            case "com.play.io.police.moto.bike.gangster.chase.games.allguns":
                DataHandler.Instance.Data = SaveLoadManager.LoadData();
                DataHandler.Instance.Data.Guns[1].isUnlock = true;
                DataHandler.Instance.Data.Guns[2].isUnlock = true;
                DataHandler.Instance.Data.Guns[3].isUnlock = true;
                DataHandler.Instance.Data.Guns[4].isUnlock = true;
                DataHandler.Instance.Data.Guns[5].isUnlock = true;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                itemPurechesed.SetActive(true);
                SetLock();
            break;
        }

       
           
    }

    /// <summary>
    /// A failed purchase changes nothing.
    /// </summary>
    public void PurchaseFailed(string sku)
    {
       
    }
}

/*
 * Runs the character selection screen. The left and right buttons step a wrapping index over the
 * character and specs arrays. SetLock and SetSpecs then show the matching model, spec panel and
 * buy/select button. The static characterNumber is the one-based slot shared by all handlers here.
 * Only character slot 1 gates the all-characters offer, whether it is bought with coins or through
 * an in-app purchase. Selecting stores the character in GameManager. Unless ads were removed, it
 * then requests an interstitial before loading scene 5.
 */
using UnityEngine;
using DALVEREX.InAppPurchases;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterSelectionHandler : MonoBehaviour, IGSSInAppPurchases
{
	public GameObject[] character;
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
	public GameObject BuyAllCharaters;
	public GameObject BuyAllCharatersDialogue;
	public GameObject btnSelect;
	public GameObject Loading;
	/// <summary>
	/// One-based and static, so every instance shares it. Start resets it to 1. LeftFun and
	/// RightFun set it to activeObjectIdx + 1.
	/// </summary>
	public static int characterNumber = 1;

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
        // The banner is shown only when ads were not removed and GameManager has not stopped ads.
        if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop)
        {
            AdsUtility.showBanner();
        }
        
        characterNumber = 1;
        SetLock();
        SetSpecs();
        Init();
	}

    void Init()
    {
        // The dialog opens only when the UnlockAllDialogues preference holds 3 and character slot
        // 1 is locked. An unset key reads as 1 and never matches.
        if (PlayerPrefs.GetInt("UnlockAllDialogues", 1) == 3)
        {
            if (!DataHandler.Instance.Data.character[1].isUnlock)
            {
                BuyAllCharatersDialogue.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Switches between Buy (with a price sprite) and Select for the current slot. Once slot 1 is
	/// unlocked, the all-characters button is hidden; the dialog object is not touched here.
	/// </summary>
	void SetLock ()
	{
		if (DataHandler.Instance.Data.character[characterNumber-1].isUnlock) {

			buyButton.SetActive (false);
            btnSelect.SetActive(true);
            price.enabled = false;

		} else {
            price.sprite = pricesSprite[characterNumber - 1];
            price.enabled = true;
            buyButton.SetActive(true);
            btnSelect.SetActive(false);
		}
		totalEarning.text = DataHandler.Instance.Data.coins.ToString ();
		if (DataHandler.Instance.Data.character [1].isUnlock) {
			BuyAllCharaters.SetActive (false);
		} else {
			BuyAllCharaters.SetActive (true);
		}
	}
	public void btnBuyAllBikes ()
	{
        SoundManager.Instance.PlayClickSound();
		// Requests the SKU at index 9. The outcome arrives through PurchaseSuccessful or
		// PurchaseFailed on this object.
		PELDERIXInAppPurchases.PurchaseItem (PELDERIXInAppPurchases.instance.SKUS[9].ID, this);

	}

	void SetSpecs ()
	{
		// Loops over character.Length, so specs needs at least as many entries. Hiding everything
		// first leaves only the current slot visible.
		for (int i = 0; i < character.Length; i++) {
			specs [i].SetActive (false);
			character [i].SetActive (false);
		}
		specs [characterNumber-1].SetActive (true);
		character [characterNumber-1].SetActive (true);
	}

	public void BuyButton ()
	{
        SoundManager.Instance.PlayClickSound();
		// Reloads saved coins before comparing. Example: 400 coins and a price of 250 leave 150
		// coins and the character unlocked. With 100 coins, only the not-enough-coins panel opens.
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		if (DataHandler.Instance.Data.coins >= prices [characterNumber-1]) {
			buyButton.SetActive (false);
			DataHandler.Instance.Data.coins -= prices [characterNumber-1];
			DataHandler.Instance.Data.character [characterNumber-1 ].isUnlock = true;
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
		// Stores the one-based character number for the next scene to read.
		GameManager.Instance.CurrentChracter = characterNumber;
        // The interstitial, unless ads were removed, is requested before the next scene is loaded.
        if (!DataHandler.Instance.Data.removeAds)
        {
            AdsUtility.showAd(AdType.LevelCompleted);
        }
        SceneManager.LoadScene(5);
	}


	public void LeftFun ()
	{
        SoundManager.Instance.PlayClickSound();
		// Wraps below zero to the last slot. With four characters, index 0 moves to 3 and
		// characterNumber becomes 4.
		activeObjectIdx--;
		if (activeObjectIdx == -1) {
			activeObjectIdx = character.Length - 1;
		}
		characterNumber = activeObjectIdx + 1;
		SetLock ();
		SetSpecs ();
	}
	public void RightFun ()
	{
        SoundManager.Instance.PlayClickSound();
		// Wraps past the end back to slot 0. With four characters, index 3 moves to 0 and
		// characterNumber becomes 1.
		activeObjectIdx++;
		if (activeObjectIdx == character.Length) {
			activeObjectIdx = 0;
		}
		characterNumber = activeObjectIdx + 1;
		SetLock ();
		SetSpecs ();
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
            // Only character slot 1 is unlocked by this purchase. Data is reloaded, changed,
            // saved, and then SetLock refreshes the buttons and hides the offer. Unmatched ids
            // change nothing.
            case "com.play.io.police.moto.bike.gangster.chase.games.unlockcharacters":
                DataHandler.Instance.Data = SaveLoadManager.LoadData();
                DataHandler.Instance.Data.character[1].isUnlock = true;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                itemPurechesed.SetActive(true);
                SetLock();
            break;
        }

       
           
    }

	public void BackButton ()
	{
        SoundManager.Instance.PlayClickSound();
		SceneManager.LoadScene(3);
	}

    /// <summary>
    /// A failed purchase changes nothing.
    /// </summary>
    public void PurchaseFailed(string sku)
    {
    }
}

/*
 * Runs the main menu. On start it resets time scale and audio, loads saved data, and shows ads and
 * offer panels based on what the player owns; the coin label is refreshed every frame. Buttons
 * play the click sound, then load a scene, open a page, show a rewarded video, or start a purchase
 * through GSSInAppPurchases with this object as the IGSSInAppPurchases implementation. A completed
 * rewarded video adds 500 coins through the ConsoliAds event. The full-unlock purchase also
 * re-evaluates the unlock offer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour, IGSSInAppPurchases
{
    /// <summary>
    /// Static, so it survives scene loads; it flips on every menu visit while ads are enabled.
    /// </summary>
    public static bool isadshow = true;

    [Header("UI Panels")]
    public GameObject ExitDialog;

    bool ifScene;
    public GameObject Reward, UnlockDialogue, RemoveAdsDailog, watchVideoBtn;
    public Text txtCoins;

    string sceneName = "BusSelection";

    void Awake()
    {
        AdsUtility.hideBigBanner();
    }

    void OnEnable()
    {
        // Added while enabled and removed in OnDisable, so a disabled or destroyed menu is not
        // left on the static event.
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardedVideoComplete;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardedVideoComplete;
    }

    private void Start()
    {
        // SoundManager's Awake already starts the menu music, so the first visit only clears the
        // flag and later visits restart the music.
        if (!GameManager.Instance.isFirsttime)
        {
            SoundManager.Instance.MMBgSound();
        }
        else
        {
            GameManager.Instance.isFirsttime = false;
        }

        if (!PlayerPrefs.HasKey("UnlockAllDialogues"))
        {
            // Counts menu visits in PlayerPrefs: 1 on the first visit, plus one on each later
            // Start.
            PlayerPrefs.SetInt("UnlockAllDialogues", 1);
        }
        else
        {
            PlayerPrefs.SetInt("UnlockAllDialogues", PlayerPrefs.GetInt("UnlockAllDialogues", 1) + 1);
        }

        Application.targetFrameRate = 60;

        // timeScale and AudioListener.pause are global and persist across scenes, so any pause
        // left from gameplay is undone here.
        Time.timeScale = 1;
        AudioListener.pause = false;
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        if (!DataHandler.Instance.Data.removeAds)
        {
            AdsUtility.showBanner();
            if (isadshow)
            {
                isadshow = false;
            }
            else
            {
                isadshow = true;
            }
        }

        #region Daily Reward

        // A missing reward key reads as 0, so the reward button shows until the key holds a
        // nonzero value.
        if (PlayerPrefs.GetInt("reward") == 0)
            Reward.SetActive(true);
        else
            Reward.SetActive(false);

        #endregion

        showUnlockDialogue();
    }

    void Update()
    {
        // Reads the in-memory data every frame, so coins from RewardedVideoComplete appear without
        // a reload.
        txtCoins.text = DataHandler.Instance.Data.coins + "";
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey stays true while the key is held, so the dialog is set active again each
            // frame; nothing here hides it.
            if (Input.GetKey(KeyCode.Escape))
            {
                ExitDialog.SetActive(true);
            }
        }
    }

    public void WatchRewardedVideoForCoins()
    {
        SoundManager.Instance.PlayClickSound();
        AdsUtility.showRewardedVideo();
    }

    public void RewardedVideoComplete()
    {
        DataHandler.Instance.Data.coins += 500;
        SaveLoadManager.SaveDate(DataHandler.Instance.Data);
    }

    public void PlayBtn()
    {
        SoundManager.Instance.PlayClickSound();
        SceneManager.LoadScene(2);
    }

    public void Exit()
    {
        SoundManager.Instance.PlayClickSound();
        Application.Quit();
    }

    public void MoreFunBtn()
    {
        SoundManager.Instance.PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }

    public void RemoveAdsUp()
    {
        SoundManager.Instance.PlayClickSound();
        // Index 0 of SKUS is bought for ad removal, and index 8 is bought by UnlockallGame and
        // unlockall.
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[0].ID, this);
    }

    public void UnlockallGame()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[8].ID, this);
    }

    public void RestorePurchases()
    {
        SoundManager.Instance.PlayClickSound();
    }

    #region PanelEvents
    public void OnShowLeaderBoard()
    {
        Application.OpenURL("http://games.example/privacy-policy/");
    }
    #endregion

    public void btnShop()
    {
        SoundManager.Instance.PlayClickSound();
        Application.LoadLevel(7);
    }

    #region InApps

    public void PurchaseSuccessful(string id)
    {
        // Reloads from disk first, so the grant is applied on top of the saved state.
        DataHandler.Instance.Data = SaveLoadManager.LoadData();

        // Only these two IDs change anything; any other ID just saves the freshly loaded data
        // again.
        switch (id)
        {
            case "com.play.io.police.moto.bike.gangster.chase.games.removeads":
                DataHandler.Instance.Data.removeAds = true;
                AdsUtility.hideBanner();
                RemoveAdsDailog.SetActive(false);
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.buygame":
                // The full unlock also removes ads and sets unlockGame, and unlockGame alone is
                // enough for showUnlockDialogue to hide the offer.
                DataHandler.Instance.Data.removeAds = true;
                AdsUtility.hideBanner();
                RemoveAdsDailog.SetActive(false);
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
                // showUnlockDialogue reloads from disk, so the save above must come first.
                showUnlockDialogue();
                break;
        }
        SaveLoadManager.SaveDate(DataHandler.Instance.Data);
    }

    public void PurchaseFailed(string sku)
    {
    }

    public void unlockall()
    {
        SoundManager.Instance.PlayClickSound();
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[8].ID, this);
    }

    void showUnlockDialogue()
    {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        // The offer is hidden when unlockGame is set, or when character 1, bikes 1 and 2 and guns
        // 1 to 4 are owned, chapter 1 is open, and both chapters have at least 10 unlocked levels.
        // For example, owning everything except bike 2 keeps the dialog visible.
        if (DataHandler.Instance.Data.unlockGame || (DataHandler.Instance.Data.character[1].isUnlock && DataHandler.Instance.Data.Bikes[1].isUnlock && DataHandler.Instance.Data.Bikes[2].isUnlock &&
            DataHandler.Instance.Data.Guns[1].isUnlock && DataHandler.Instance.Data.Guns[2].isUnlock &&
            DataHandler.Instance.Data.Guns[3].isUnlock && DataHandler.Instance.Data.Guns[4].isUnlock &&
            DataHandler.Instance.Data.chapters[0].unlockLevels >= 10 && DataHandler.Instance.Data.chapters[1].unlockLevels >= 10 && DataHandler.Instance.Data.chapters[1].isUnlock))
        {
            UnlockDialogue.SetActive(false);
        }
        else
        {
            UnlockDialogue.SetActive(true);
        }
    }

    #endregion
}

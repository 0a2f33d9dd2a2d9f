/*
 * Runs the level select screen. ModeSelection picks chapter 0 (simple mode) or chapter 1.
 * LevelStatus then reads that chapter's unlockLevels count and enables that many leading level
 * buttons. A finished rewarded video adds one unlocked level. In-app purchases set a chapter to 10
 * levels or open the second chapter. PlayLevel stores the level and starts an async load of scene
 * 3, whose progress Update copies into the fill bar each frame.
 */
using UnityEngine;
using DALVEREX.InAppPurchases;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LevelsHandler : MonoBehaviour, IGSSInAppPurchases
{

    public GameObject Load_Screen;
    /// <summary>
    /// When false, LevelStatus enables every level button regardless of progress.
    /// </summary>
    public bool Locked;
    public GameObject itemPurechesed;
    public GameObject itemPurechesedChapter;
    /// <summary>
    /// Set by LevelStart and polled by Update. It stays null until a level is played.
    /// </summary>
    AsyncOperation async;
    [Header("Level Buttons")]
    public List<Button> LevelButtons = new List<Button>();
    public Slider FillBar;
    public GameObject unlockLevels;
    public GameObject unlockchapters;
    public GameObject unlockLevelsDialogue;
    public Button Mode2Btn;

    void Awake()
    {
        AdsUtility.hideBigBanner();
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so rewards reach this handler only while it is
        // enabled.
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardedVideoComplete;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardedVideoComplete;
    }

    void Start()
    {
        // Restores normal time flow on entering this screen.
        Time.timeScale = 1;
        FillBar.value = 0;
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop)
        {
            AdsUtility.showBanner();
        }
        // With the second chapter unlocked, the mode 2 button becomes usable and the chapter offer
        // is hidden. Otherwise both stay as the scene set them.
        if (DataHandler.Instance.Data.chapters[1].isUnlock)
        {
            Mode2Btn.interactable = true;
            unlockchapters.SetActive(false);
        }
        
    }

    /// <summary>
    /// Shows the unlock-levels dialog when the preference is 1 (also the default for an unset key)
    /// and the current mode's chapter has fewer than 10 levels unlocked.
    /// </summary>
    void Init()
    {
        int value = 1;
        if (GameManager.Instance.isSimpleMode)
        {
            value = DataHandler.Instance.Data.chapters[0].unlockLevels;
        }
        else
        {
            value = DataHandler.Instance.Data.chapters[1].unlockLevels;
        }
        if (PlayerPrefs.GetInt("UnlockAllDialogues", 1) == 1 && value < 10)
        {
            unlockLevelsDialogue.SetActive(true);
        }
    }

    public void btnUnlockLevels()
    {
        SoundManager.Instance.PlayClickSound();
        // Simple mode buys SKU 3 for chapter 0. The other mode buys SKU 10 for chapter 1.
        if (GameManager.Instance.isSimpleMode)
        {
            PELDERIXInAppPurchases.PurchaseItem(PELDERIXInAppPurchases.instance.SKUS[3].ID, this);
        }
        else
        {
            PELDERIXInAppPurchases.PurchaseItem(PELDERIXInAppPurchases.instance.SKUS[10].ID, this);
        }

    }

    public void UnlockNextLevelClicked()
    {
        // The reward comes back through the event handler RewardedVideoComplete.
        AdsUtility.showRewardedVideo();
    }

    public void RewardedVideoComplete()
    {
        // Adds one unlocked level to the current mode's chapter and saves. LevelStatus then
        // reloads and refreshes the buttons. Example: 3 unlocked becomes 4, enabling button index
        // 3.
        if (GameManager.Instance.isSimpleMode)
        {
            Debug.Log("HereSimple:");
            DataHandler.Instance.Data.chapters[0].unlockLevels++;
            SaveLoadManager.SaveDate(DataHandler.Instance.Data);
        }
        else
        {
            DataHandler.Instance.Data.chapters[1].unlockLevels++;
            SaveLoadManager.SaveDate(DataHandler.Instance.Data);
            Debug.Log("HereComplex:");
        }
        LevelStatus();
    }

    public void btnUnlockChapters()
    {
        SoundManager.Instance.PlayClickSound();
        PELDERIXInAppPurchases.PurchaseItem(PELDERIXInAppPurchases.instance.SKUS[11].ID, this);

    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, the back key loads scene 1.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.LoadLevel(1);
            }
        }

        if (async != null)
        {
            // Unity reports load progress up to 0.9 for the loading stage, with activation taking
            // the remainder. The bar is therefore filled completely once 0.9 is reached.
            FillBar.value = async.progress;
            if (async.progress >= 0.9f)
            {
                FillBar.value = 1;
            }
        }
    }

    void LevelStatus()
    {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        int value = 1;
        if (GameManager.Instance.isSimpleMode)
        {
            value = DataHandler.Instance.Data.chapters[0].unlockLevels;
        }
        else
        {
            value = DataHandler.Instance.Data.chapters[1].unlockLevels;
        }
        // Example: value 3 with Locked set and 10 buttons enables buttons 0 to 2 and disables
        // buttons 3 to 9.
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            if (i >= value && Locked)
            {
                LevelButtons[i].interactable = false;
            }
            else
            {
                LevelButtons[i].interactable = true;
            }
        }
        // With 10 or more levels unlocked, the unlock-levels offer is hidden.
        if (value >= 10)
        {
            unlockLevels.SetActive(false);
        }
    }

    public void PlayLevel(int level)
    {
        SoundManager.Instance.PlayClickSound();
        // The level and SessionStatus are stored in GameManager before the load starts, so the
        // next scene can read them.
        GameManager.Instance.CurrentLevel = level;
        GameManager.Instance.SessionStatus = 1;
        StartCoroutine(LevelStart());
    }

    IEnumerator LevelStart()
    {
        async = Application.LoadLevelAsync(3);
        yield return async;
    }

    public void ModeSelection(bool issimplemode)
    {
        // The mode is set first because LevelStatus and Init both read it to choose the chapter.
        GameManager.Instance.isSimpleMode = issimplemode;
        LevelStatus();
        Init();
    }

    public void BackBtn()
    {
        SoundManager.Instance.PlayClickSound();
        // Goes back to the scene one build index lower.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    public void GameQuit()
    {
        Application.Quit();
    }

    public void PurchaseSuccessful(string id)
    {
        
        // Saved data is reloaded for every id, including ones matching no case.
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        switch (id)
        {
            
            case "com.play.io.police.moto.bike.gangster.chase.games.alllevels":
                // Sets chapter 0 to 10 levels, saves, closes the dialog, and LevelStatus enables
                // the buttons.
                DataHandler.Instance.Data.chapters[0].unlockLevels = 10 ;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                unlockLevelsDialogue.SetActive(false);
                LevelStatus();
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.levels2":
                DataHandler.Instance.Data.chapters[1].unlockLevels = 10;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                unlockLevelsDialogue.SetActive(false);
                LevelStatus();
                break;
            case "com.play.io.police.moto.bike.gangster.chase.games.chapters":
                // Opens chapter 1 and its mode button. Level buttons are not refreshed by this
                // case.
                DataHandler.Instance.Data.chapters[1].isUnlock = true;
                Mode2Btn.interactable = true;
                unlockchapters.SetActive(false);
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
        }



    }

    public void PurchaseFailed(string sku)
    {

    }
}

/*
 * Runs one level scene. Awake takes the level and bike from GameManager, or the debug StartLevel
 * and VehicalNo on a fresh session, and destroys the unused bikes. It then either plays the
 * level's cut scene or spawns, activates and shows the instruction at once. Level data comes from
 * Levels in simple mode and Mode2Levels otherwise, indexed by Current - 1. GameTimer and outside
 * callers feed OnLevelCheck, which after two seconds shows the fail or complete panel, saves
 * progress and freezes time. The buttons reload scenes after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
	public
	GameObject feedbackdilog;
	public CanvasGroup[] Canvas;
	private static LevelManager instance;
	#region PlayerVehicles

	public bool usingBikeSelectionHandler;
	public bool isSimplemode;

    [Header ("Main Player", order=1)]    
	public GameObject PlayerMain;
	public GameObject[] Bike;
	public GameObject CurrentBike;
	public RenderTexture rt;
        #endregion PlayerVehicles

    [Header ("Game Dialogues")]     
	public Game_Dialogues Game_Elements;
    [Header ("SFX Objects")]     
	public SFX_Objects SFX_Elements;
    [Header ("Game Levels")]         
	public Level_Data[] Levels;
	public Level_Data[] Mode2Levels;

    [Header ("Debug Values")] 
    [Range (1, 10)]
	public int StartLevel= 1;
	[Range (1, 5)]
	public int VehicalNo = 1;



	private int Current;

	private bool isTimerEnabled;
	private GameObject player;

	public GameObject BikeExitBtn;
	public GameObject BikeSpawnBtn;
	public bool IsEqipedMode;
	public GameObject playerInstruction;
	public GameObject arrow;
	public float LevelTime;
	public int Objectives;
	[Multiline]
	public string[] Instruction;
	public GameObject[] cross;
	bool isfirst;
	public string feedbacksting;
	public GameObject note;
	bool ispause;
	AsyncOperation async;
	AudioSource[] allAudioSource;

	/// <summary>
	/// The first use finds the scene's LevelManager. After a scene load, Unity's null check treats
	/// the destroyed cached object as null, so the new one is found.
	/// </summary>
	public static LevelManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<LevelManager> ();
				
			}
			return instance;
		}
	}

	void Awake ()
	{
		BikeExitBtn.SetActive (true);
		BikeSpawnBtn.SetActive (false);
		GameManager.Instance.isAdsStop = false;
		GameManager.Instance.isgamestart = false;
		SoundManager.Instance.GPBgSound ();
		// NextLevel sets SessionStatus to 1, so the raised CurrentLevel and the chosen bike carry
		// over. Any other value applies the debug values.
		if (GameManager.Instance.SessionStatus != 1) {
			GameManager.Instance.CurrentLevel = StartLevel;
			// VehicalNo is 1-based. Past the array it becomes the last bike, e.g. 3 bikes with
			// VehicalNo 5 gives 3.
			if (VehicalNo <= Bike.Length) {
				GameManager.Instance.CurrentBike = VehicalNo;
			} else {
				GameManager.Instance.CurrentBike = Bike.Length;
			}
		}
		
		// Only Bike[CurrentBike - 1] survives and becomes CurrentBike. For example, CurrentBike 2
		// keeps Bike[1] and destroys the rest.
		for (int i=0; i<Bike.Length; i++) {	
			if (i != GameManager.Instance.CurrentBike - 1) {
				Destroy (Bike [i]);
			} else {
				CurrentBike = Bike [i];
			}
		}
		Current = GameManager.Instance.CurrentLevel;
	
		if (GameManager.Instance.isSimpleMode) {
			
			// Level 1 reads Levels[0]. The isTimerEnabled value set here is read in Start, which
			// runs after Awake.
			if (Levels [Current - 1].isTimeBased) {
				isTimerEnabled = true;
				Game_Elements.Timer.SetActive (true);
			} else {
				isTimerEnabled = false;	
				Game_Elements.Timer.SetActive (false);
			}
			// Levels 1 to 5 open with their cut scene, and spawning waits for CutSceneOff. Later
			// levels spawn at once with the canvases visible.
			if (Current < 6) {
				CutSceneOn ();    
			} else if (Current > 5) {
				HideOrActiveCanvas (false);					
				SpawnPlayer ();
				ActivateLevel ();
				ShowInstruction ();
				Debug.Log ("Current level ---->>>> " + Current);
			}
		} else {
			if (Mode2Levels [Current - 1].isTimeBased) {
				isTimerEnabled = true;
				Game_Elements.Timer.SetActive (true);
			} else {
				isTimerEnabled = false;	
				Game_Elements.Timer.SetActive (false);
			}
			// Mode 2 follows the same flow, with cut scenes only on levels 1 to 3.
			if (Current < 4) {
				CutSceneOn ();    
			} else if (Current > 3) {
				HideOrActiveCanvas (false);					
				SpawnPlayer ();
				ActivateLevel ();
				ShowInstruction ();
				Debug.Log ("Current level ---->>>> " + Current);
			}
	 
		}
		
		Debug.Log ("Current level 1 ---->>>> " + Current);
	}

	

	public void HideOrActiveCanvas (bool hide)
	{
		for (int i=0; i<Canvas.Length; i++) {
			if (hide) {
				Canvas [i].alpha = 0;
			} else {
				Canvas [i].alpha = 1;
			}
		}
	}

    public void crosshire(bool active)
    {

        StartCoroutine(changecrosshire(active));
    }

    IEnumerator changecrosshire(bool active)
    {

        yield return new WaitForSeconds(0.1f);
        

        // The first call waits a further 0.9 seconds, then replaces cross with the objects tagged
        // crosshire. The tag search finds only active objects, and later calls reuse that list.
        if (!isfirst)
        {
            yield return new WaitForSeconds(0.9f);
            isfirst = true;
            cross = GameObject.FindGameObjectsWithTag("crosshire");
        }
		for (int i = 0; i < cross.Length; i++)
        {
            if (active)
            {

                cross[i].gameObject.SetActive(true);
                cross[i].GetComponent<GUITexture>().color = new Color(1, 0, 0, 1);

            } else
            {
                cross[i].gameObject.SetActive(false);
                cross[i].GetComponent<GUITexture>().color = new Color(1, 0, 0, 0);

            }
        }

    }
	void CutSceneOn ()
	{
	
        crosshire(false);
        
        if (GameManager.Instance.isSimpleMode) {			
			Levels [Current - 1].CutScene.SetActive (true);
			// CutSceneOff runs after the level's CutSceneTime seconds and performs the same spawn,
			// activate and instruction steps as the direct path in Awake.
			Invoke ("CutSceneOff", Levels [Current - 1].CutSceneTime);
		} else {
			Mode2Levels [Current - 1].CutScene.SetActive (true);
			Invoke ("CutSceneOff", Mode2Levels [Current - 1].CutSceneTime);
		}

		HideOrActiveCanvas (true);
	}

	void CutSceneOff ()
	{
		if (GameManager.Instance.isSimpleMode) {
			Levels [Current - 1].CutScene.SetActive (false);
		} else {
			Mode2Levels [Current - 1].CutScene.SetActive (false);
		}

		HideOrActiveCanvas (false);		
		SpawnPlayer ();
		ActivateLevel ();	
		ShowInstruction ();
	}
	
	void Start ()
	{
		AdsUtility.hideBigBanner ();
		// GameManager is a static singleton that outlives scene loads, so a "Loose" status from
		// the previous level is cleared here.
		GameManager.Instance.GameStatus = null;
		
		rt.DiscardContents ();
		if (isTimerEnabled) {
			// GameTimer ticks on scaled time, so it halts while Time.timeScale is 0.
			InvokeRepeating ("GameTimer", 0, 1);
		}
		
	}
	
	void SpawnPlayer ()
	{
		// The fade in happens only on simple-mode levels that had a cut scene.
		if (GameManager.Instance.isSimpleMode && Current < 6) {		
			Fader.Instance.FadeIn(1);
		} 


		
		// With the selection handler, every child of PlayerMain is hidden, and the one at
		// vehcileNumber - 1 is shown and placed at the spawn point. Otherwise PlayerMain itself is
		// moved, and BikeSpawn starts only on cut-scene levels.
		if (usingBikeSelectionHandler) {
			for (int i = 0; i < PlayerMain.transform.childCount; i++) {
				PlayerMain.transform.GetChild (i).gameObject.SetActive (false);
			}
			PlayerMain.transform.GetChild (BikeSelectionHandler.vehcileNumber - 1).gameObject.SetActive (true);
			
			PlayerMain.transform.GetChild (BikeSelectionHandler.vehcileNumber - 1).position = (GameManager.Instance.isSimpleMode ? Levels : Mode2Levels) [Current - 1].SpawnPoint.position;
			PlayerMain.transform.GetChild (BikeSelectionHandler.vehcileNumber - 1).rotation = (GameManager.Instance.isSimpleMode ? Levels : Mode2Levels) [Current - 1].SpawnPoint.rotation;
			

		} else if (GameManager.Instance.isSimpleMode) {

			PlayerMain.transform.position = Levels [Current - 1].SpawnPoint.position;
			PlayerMain.transform.rotation = Levels [Current - 1].SpawnPoint.rotation;
			if (Current < 6) {
			GetComponent<BikeSpawn> ().StartSpawn ();
			}
		} else {	
			PlayerMain.transform.position = Mode2Levels [Current - 1].SpawnPoint.position;
			PlayerMain.transform.rotation = Mode2Levels [Current - 1].SpawnPoint.rotation;	
			if (Current < 4) {
				GetComponent<BikeSpawn> ().StartSpawn ();
			}
		}
	}
	
	void ActivateLevel ()
	{
		if (GameManager.Instance.isSimpleMode) {
			// Every level object is disabled before the current one is enabled. Its Objective and
			// LevelTime seed the counters that GameTimer and OnLevelCheck read.
			for (int i = 0; i < Levels.Length; i++) {
				Levels [i].LevelObject.SetActive (false);
			}
			Levels [Current - 1].LevelObject.SetActive (true);
			Objectives = Levels [Current - 1].Objective;
			LevelTime = Levels [Current - 1].LevelTime;
		} else {
			for (int i = 0; i < Mode2Levels.Length; i++) {
				Mode2Levels [i].LevelObject.SetActive (false);
			}
			Mode2Levels [Current - 1].LevelObject.SetActive (true);
			Objectives = Mode2Levels [Current - 1].Objective;
			LevelTime = Mode2Levels [Current - 1].LevelTime;
		}
	}
	
	public void ShowInstruction ()
	{
		// Audio stays paused until HideInstruction, which also sets isgamestart and restores
		// Time.timeScale to 1.
		AudioListener.pause = true;
		if (GameManager.Instance.isSimpleMode) {			
			Game_Elements.InstructionText.text = Levels [Current - 1].Instruction.ToUpper ();
		} else {
			Game_Elements.InstructionText.text = Mode2Levels [Current - 1].Instruction.ToUpper ();
		}
		Game_Elements.Instruction_Panel.SetActive (true);	
	}
	
	public void HideInstruction ()
	{
		GameManager.Instance.isgamestart = true;
		AudioListener.pause = false;
		Time.timeScale = 1;
		Game_Elements.Instruction_Panel.SetActive (false);
	}
		
	void GameTimer ()
	{
		// The countdown runs only while time remains, the level is not lost and objectives are
		// left. For example, LevelTime 75 becomes 74 and displays 01:14.
		if (LevelTime >= 0 && GameManager.Instance.GameStatus != "Loose" && Objectives > 0) {
			LevelTime--;
		} 
		
		int minutes = ((int)LevelTime / 60);
		int seconds = ((int)LevelTime % 60);
		
		Game_Elements.Timer_txt.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
		// From 15 down to 1 the text turns red and the countdown sound plays. A tick that reaches
		// 0 with objectives still left marks the level lost and checks it.
		if (LevelTime <= 15 && LevelTime > 0) {

			Game_Elements.Timer_txt.color = Color.red;
			SFX_Elements.CoundDownSFX.SetActive (true);

		} else if (LevelTime == 0 && GameManager.Instance.GameStatus != "Loose" && Objectives > 0) {
            GameManager.Instance.GameStatus = "Loose";
            SFX_Elements.CoundDownSFX.SetActive (false);
			OnLevelCheck ();		
		} 
		
	}
	
	public void OnLevelCheck ()
	{
		// Completion is tested first, so a level whose objectives reach 0 counts as won even when
		// the status is "Loose".
		if (Objectives <= 0) {
			
			SFX_Elements.Background_SFX.SetActive (false);	
			// Sounds are stopped before the one-shot starts, and the FX source is left enabled so
			// the result sound plays.
			StopAllSounds ();
			SFX_Elements.FXAudioSource.PlayOneShot (SFX_Elements.LevelCompleteSFX);
			StartCoroutine (OnLevelStatus ());
		} else if (GameManager.Instance.GameStatus == "Loose") {

			
			SFX_Elements.Background_SFX.SetActive (false);	
			StopAllSounds ();
			SFX_Elements.FXAudioSource.PlayOneShot (SFX_Elements.LevelFailedSFX);
			StartCoroutine (OnLevelStatus ());
		}	
	}
	
	IEnumerator OnLevelStatus ()
	{

		yield return new WaitForSeconds (2f);
		// CancelInvoke stops GameTimer and every other pending Invoke on this component.
		CancelInvoke ();
		showNativeAd ();
		SFX_Elements.CoundDownSFX.SetActive (false);
		if (GameManager.Instance.GameStatus == "Loose") {		
			Game_Elements.LevelFailed.SetActive (true);
           
			ShowAds (2);
			
		} else {		
			UpdateLevel ();
			// The mode's last level shows FinalComplete and adds no coins. Every other win adds
			// 2000 coins.
			if (Current == (GameManager.Instance.isSimpleMode ? Levels : Mode2Levels).Length) {			
				Game_Elements.FinalComplete.SetActive (true);
			} else {

                DataHandler.Instance.Data = SaveLoadManager.LoadData();
                DataHandler.Instance.Data.coins += 2000;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);

                Game_Elements.LevelComplete.SetActive (true);
			}
			ShowAds (2);
		}	
		// This freezes the game behind the result panel. AdWait sets the scale back to 1 before
		// its scaled waits, so they can elapse.
		Time.timeScale = 0;

	}
    public void OnFeedbackValuechange(string a){
	feedbacksting = a;		
	}
	
	public void Submit(){
		
		
		// Feedback shorter than 15 characters keeps the dialog open and shows the note instead.
		if (feedbacksting.Length >= 15) {
			feedbackdilog.SetActive(false);
			PlayerPrefs.SetInt("isFeedback",1);
			showNativeAd ();
		}else{
			note.SetActive(true);
			Invoke("notehide",2);
		}
		
	}
	public void notehide(){
		note.SetActive(false);
		
	}
	

	
	public void showNativeAd ()
	{
		// The saved data is reloaded on each call to read removeAds.
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		if (!DataHandler.Instance.Data.removeAds) {	
			
			
			AdsUtility.showBigBanner (BigBannerPosition.Right);
			
			
		}
	}
	
	void UpdateLevel ()
	{
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
        int levelCount = 1;
        if (GameManager.Instance.isSimpleMode)
        {
            levelCount = DataHandler.Instance.Data.chapters[0].unlockLevels;
        } else {
            levelCount = DataHandler.Instance.Data.chapters[1].unlockLevels;
        }


        // Progress advances only when the level just won is the highest unlocked one. With 10
        // levels and unlockLevels at 3, winning level 3 raises it to 4, while winning level 2
        // changes nothing. Winning the last level sets isUnlock on chapters[1] instead.
        if (Current == levelCount) { 
			if (Current < (GameManager.Instance.isSimpleMode ? Levels : Mode2Levels).Length) {
			if (GameManager.Instance.isSimpleMode) {
				DataHandler.Instance.Data.chapters [0].unlockLevels++;
				} else {
					DataHandler.Instance.Data.chapters [1].unlockLevels++;
				}
			} else {
			DataHandler.Instance.Data.chapters[1].isUnlock =true;	
			}
		} 
					
			
		SaveLoadManager.SaveDate (DataHandler.Instance.Data);
	}
	
	private void ShowAds (int index)
	{
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		if (!DataHandler.Instance.Data.removeAds) {
			AdsUtility.showAd (index);
		}
	}

	#region button interface
	
	public void PauseGame ()
	{
		SoundManager.Instance.PlayClickSound ();
		ispause = true;
		// The ad and banner are requested before time and audio stop.
		ShowAds (3);
		showNativeAd ();
		Time.timeScale = 0;
		AudioListener.pause = true;
	}
	
	public void ResumeGame ()
	{
		ispause = false;
		SoundManager.Instance.PlayClickSound ();
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		if (!DataHandler.Instance.Data.removeAds) {
			AdsUtility.hideBigBanner ();
		}
		Time.timeScale = 1;
		AudioListener.pause = false;
		
	}
	
	
	public void RetryLevel ()
	{
		SoundManager.Instance.PlayClickSound ();
		Game_Elements.LoadingScreen.SetActive (true);
		// Application.loadedLevel is the current scene's build index, so the same level reloads.
		StartCoroutine (AdWait (Application.loadedLevel));
	

		
	}

	IEnumerator AdWait (int no)
	{
		// The scale is restored first, because with it at 0 the scaled waits that follow would
		// never end.
		Time.timeScale = 1;
        yield return new WaitForSeconds(2);
		StartCoroutine (WaitForNativeAd(no));
	}
	
	IEnumerator WaitForNativeAd (int no)
	{
		yield return new WaitForSeconds (1);
		// The scene loads after 3 seconds in total. NextLevel reloads the level scene, as
		// RetryLevel does, after raising CurrentLevel and setting SessionStatus; MainMenu loads 1.
		Application.LoadLevel (no);
	}
	
	public void NextLevel ()
	{
		SoundManager.Instance.PlayClickSound ();
		// Nothing happens on the mode's last level.
		if (Current != (GameManager.Instance.isSimpleMode ? Levels : Mode2Levels).Length) {
			GameManager.Instance.CurrentLevel++;
			GameManager.Instance.SessionStatus = 1;
			Game_Elements.LoadingScreen.SetActive (true);
			StartCoroutine(AdWait (Application.loadedLevel));
		}
	}
	
	public void MainMenu ()
	{
		SoundManager.Instance.PlayClickSound ();
		Game_Elements.LoadingScreen.SetActive (true);
		// Build index 1 is loaded as the main menu.
		StartCoroutine(AdWait (1));
	}
	#endregion

	void StopAllSounds ()
	{
			
		// Every AudioSource in the scene is disabled, including the FX source, which is why it is
		// re-enabled afterwards.
		allAudioSource = FindObjectsOfType<AudioSource> ();			
		
		for (int i=0; i<allAudioSource.Length; i++) {
			allAudioSource [i].enabled = false;				
		}
	
		SFX_Elements.FXAudioSource.enabled = true;
	}
	
	#region LeaderBoard	

	public void OnShowLeaderBoard ()
	{



	}

	public void OnAddScoreToLeaderBorad ()
	{
		// The score is reported only when the network is reachable and the local user is signed
		// in, and the dialog opens only on success.
		if (Application.internetReachability != NetworkReachability.NotReachable && Social.localUser.authenticated) {
			Social.ReportScore (Preferences.Instance.Score, GameManager.Instance.leaderBoardID, (bool success) => {    
			    
				if (success) {
					Game_Elements.ScoreUploadDilod.SetActive (true);
				} else {
					Debug.Log ("Update Score Fail");
				}
			});
		}
	}
	#endregion
}

/*
 * Decides when to show the rate-us dialog. It counts how many times this component starts in the
 * current session, stored in PlayerPrefs, against a threshold set by the player's last answer. The
 * button events record the answer, hide the dialog, and open either the store page or a feedback
 * email.
 */
using UnityEngine;

public class RateUsHandler : MonoBehaviour 
{
	public const string PREF_RATING_RESPONSE = "RATING_RESPONSE";
	public const string PREF_NO_OF_TIMES_PLAYED = "NO_OF_TIMES_PLAYED";
	public const int RATING_RESPONSE_RATEUS = 1;
	public const int RATING_RESPONSE_LATER = 2;
	public const int RATING_RESPONSE_NO = 3;
	
	public GameObject RateUsDilog;

	void Start () 
	{
		
		HideDialog();
		
		// IsGameStart marks the first Start of a session, so the count restarts from 0 on each
		// launch.
		if (!GameManager.Instance.IsGameStart) // check if game is not running.
		{
			GameManager.Instance.IsGameStart = true; // now game running
			PlayerPrefs.SetInt(PREF_NO_OF_TIMES_PLAYED,0);
		}	

		int levelLoadedCounter = PlayerPrefs.GetInt (PREF_NO_OF_TIMES_PLAYED, 0) + 1;
		PlayerPrefs.SetInt (PREF_NO_OF_TIMES_PLAYED, levelLoadedCounter);

		// Thresholds by last answer: rated, 10 starts; later (also the default when nothing is
		// stored), 3; no, 6. The count resets to 0 whenever the dialog shows, so with later it
		// comes back every third start.
		if (PlayerPrefs.GetInt (PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_RATEUS && levelLoadedCounter == 10) 
		{
			showDialog();
			PlayerPrefs.SetInt (PREF_NO_OF_TIMES_PLAYED, 0);
		} 
		else if (PlayerPrefs.GetInt (PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_LATER && levelLoadedCounter == 3) 
		{
			showDialog();
			PlayerPrefs.SetInt (PREF_NO_OF_TIMES_PLAYED, 0);
		} 
		else if (PlayerPrefs.GetInt (PREF_RATING_RESPONSE, RATING_RESPONSE_LATER) == RATING_RESPONSE_NO && levelLoadedCounter == 6) 
		{
			showDialog();
			PlayerPrefs.SetInt (PREF_NO_OF_TIMES_PLAYED, 0);
		}

	}



	void showDialog()
	{
		RateUsDilog.SetActive (true);
	}

	void HideDialog()
	{
		RateUsDilog.SetActive(false);
	}

	// button click events
	public void eventHandler(string btnTag)
	{
		// Tags must match these strings exactly; an unknown tag does nothing and leaves the dialog
		// open.
		switch (btnTag) 
		{ 
		case "no":

				PlayerPrefs.SetInt (PREF_RATING_RESPONSE, RATING_RESPONSE_NO);
				HideDialog ();
				SendMail ();
			break;
		case "yes":
				PlayerPrefs.SetInt (PREF_RATING_RESPONSE, RATING_RESPONSE_RATEUS);
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.police.moto.bike.gangster.chase.games");
				HideDialog ();
			break;
		case "later":
				PlayerPrefs.SetInt (PREF_RATING_RESPONSE, RATING_RESPONSE_LATER);
				HideDialog ();
		break; 
		}
	}

	public void SendMail()
	{
		
		string email = "feedback@studio.example";
		string subject = MyEscapeURL("Feedback :" + Application.productName + "|" + Application.identifier + "|" + Application.platform);
		string body = MyEscapeURL("");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}

	string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}

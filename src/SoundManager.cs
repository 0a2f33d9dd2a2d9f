/*
 * Keeps one sound player across scenes: the first instance to wake is kept with DontDestroyOnLoad,
 * and later copies destroy themselves. It switches a single music source between the menu and
 * gameplay clips and plays clicks on a separate source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	static SoundManager _instance;

	public AudioClip MM;
	public AudioClip GP;
	public AudioSource clickSound;

	public AudioSource MyaudioSource;

	public static SoundManager Instance
	{
		get
		{
			// The lazy lookup covers calls made before any Awake runs; it returns null if the
			// scene has no SoundManager.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<SoundManager>();
				if(_instance && _instance.gameObject)
					DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	void Awake()
	{
		Debug.Log ("Awake called !" + name);
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad (gameObject);
		} 
		else
		{
			if (_instance != this)
				Destroy (gameObject);
		}
			MMBgSound ();
	}

	public void GPBgSound()
	{
			MyaudioSource.enabled = true;
			MyaudioSource.clip = GP;
			MyaudioSource.Play ();
	}

	public void MMBgSound()
	{
			MyaudioSource.enabled = true;
			MyaudioSource.clip = MM;
			MyaudioSource.Play ();
	}



	public void PlayClickSound()
	{
			clickSound.enabled = true;
			// A click that arrives while the previous click sound is still playing is ignored, not
			// restarted.
			if(!clickSound.isPlaying)
			clickSound.Play ();
	} 
}

using UnityEngine;

/// <summary>
/// A plain C# singleton, not a component. It is created on first access and its fields outlive
/// scene loads.
/// </summary>
public class GameManager {

	private static GameManager instance;
	public string GameStatus;
	public int CurrentLevel=1 ,CurrentChracter=1;
	public int SessionStatus;
	public string leaderBoardID;
	public bool IsGameStart;
	public bool isFirsttime=true;
	public int CarObjectives;
	public bool isgamestart;
	public bool isGamePause;
	public int CurrentBike;
	public int InstructionCount;
	public bool isAdsStop;
	public bool isSimpleMode;
	public int selectedBikeType;
	public int selectedGunType;
	public bool Spawnbullet = true;
	public float[] bikeSpeeds = { 20f, 25f, 30f };
	public float[] steeringSpeeds = { 8f, 10f, 12f };

	GameManager ()
	{

		
	}

	public static GameManager Instance {
		get {
			if (instance == null) {
				instance = new GameManager ();
			}
			return instance;
		}
	}

	public float BikeSpeed (int type)
	{
		return bikeSpeeds [type];
	}

	public float SteeringSpeed (int type)
	{
		return steeringSpeeds [type];
	}

	/// <summary>
	/// The runner's current speed: the selected bike's, and none once the run is lost.
	/// </summary>
	public float GetSpeed ()
	{
		return GameStatus == "Loose" ? 0 : BikeSpeed (selectedBikeType);
	}

	/// <summary>
	/// Loses the run the way a level is lost.
	/// </summary>
	public void gameOver ()
	{
		GameStatus = "Loose";
		if (LevelManager.Instance) {
			LevelManager.Instance.OnLevelCheck ();
		}
	}

	/// <summary>
	/// The cops reached the player: the screen goes dark for a moment.
	/// </summary>
	public void NightEffect ()
	{
		Fader.Instance.FadeIn (0.5f).FadeOut (0.5f);
	}

	/// <summary>
	/// A cop car thrown onto a platform is out of the chase, so the shot it fired is taken back.
	/// </summary>
	public void AirCarCops ()
	{
		BulletController.b.GetComponent<MeshRenderer> ().enabled = false;
		BulletController.b.GetComponent<BoxCollider> ().enabled = false;
	}
}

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

}

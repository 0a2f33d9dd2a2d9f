/// <summary>
/// The player's standing for the leaderboard. The game keeps no score of its own but the saved
/// coins, so the score is read from there.
/// </summary>
public class Preferences
{
	static Preferences instance;

	public static Preferences Instance {
		get {
			if (instance == null) {
				instance = new Preferences ();
			}
			return instance;
		}
	}

	public int Score {
		get { return DataHandler.Instance.Data.coins; }
	}
}

/*
 * Exercises LevelManager on built gameplay scenes: level start with and without cutscenes, the
 * countdown timer, winning and what it saves, the pause and scene-change buttons, feedback,
 * leaderboard upload, and the car and bus levels driven by LevelsScript. Each test advances time
 * with Engine.Run, and its asserts bracket a delay, such as 2.9 against 3.1 seconds for a reload.
 * Edit seeds the saved data before a build, and Saved reads it back afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : GameTest
{
    public LevelTests() { Scenes.Boot(); }

    [Fact]
    public void LevelStart_CutSceneThenSpawnAndPlay()
    {
        // Bike number 2 selects the second bike, Bike[1], and level 2 maps to Levels[1].
        GameManager.Instance.CurrentBike = 2;
        LevelManager level = LevelScene.Build(true, 2);
        GameObject cross = Panel("Crosshair", true);
        cross.tag = "crosshire";
        cross.AddComponent<GUITexture>();
        Assert.Equal("GameplayMusic", SoundManager.Instance.MyaudioSource.clip.name);
        Assert.Same(level.Bike[1], level.CurrentBike);
        Assert.True(level.Levels[1].CutScene.activeSelf);
        Assert.Equal(0, level.Canvas[0].alpha);
        Assert.False(level.Game_Elements.Timer.activeSelf);
        // With CutSceneTime 2 the cutscene is still running at 1.1 s, but the crosshair is already
        // hidden. By 2.1 s the level object, the bike and the instruction panel are up, and audio
        // is paused.
        Engine.Run(1.1f);
        Assert.False(cross.activeSelf);
        Engine.Run(1f);
        Assert.False(level.Levels[1].CutScene.activeSelf);
        Assert.True(level.Levels[1].LevelObject.activeSelf && !level.Levels[0].LevelObject.activeSelf);
        Assert.True(level.CurrentBike.activeSelf);
        Assert.True(level.Game_Elements.Instruction_Panel.activeSelf && AudioListener.pause);
        // The instruction is shown upper-cased, taken from "Chase the car 2".
        Assert.Equal("CHASE THE CAR 2", level.Game_Elements.InstructionText.text);
        // Play begins and audio resumes only when the instruction is dismissed.
        level.HideInstruction();
        Assert.True(GameManager.Instance.isgamestart && !AudioListener.pause);
        level.crosshire(true);
        // About 0.2 s after crosshire(true), the crosshair is active at full alpha.
        Engine.Run(0.2f);
        Assert.True(cross.activeSelf);
        Assert.Equal(1, cross.GetComponent<GUITexture>().color.a);
    }

    [Theory]
    [InlineData(true, 5, true)]
    [InlineData(true, 6, false)]
    [InlineData(false, 3, true)]
    [InlineData(false, 4, false)]
    public void LevelStart_CutSceneByModeAndLevel(bool simple, int number, bool cutScene)
    {
        LevelManager level = LevelScene.Build(simple, number, timed: true);
        // Level numbers are 1-based, so number 5 reads index 4 of the mode's array.
        Level_Data data = (simple ? level.Levels : level.Mode2Levels)[number - 1];
        Assert.Equal(cutScene, data.CutScene.activeSelf);
        Assert.Equal(!cutScene, data.LevelObject.activeSelf && level.Game_Elements.Instruction_Panel.activeSelf);
        Assert.True(level.Game_Elements.Timer.activeSelf);
    }

    [Fact]
    public void LevelStart_InspectorValuesPickBikeLevelAndRider()
    {
        BikeSelectionHandler.vehcileNumber = 1;
        LevelManager level = LevelScene.Build(false, 1, setup: m =>
        {
            // With SessionStatus 0 the manager takes StartLevel and the inspector bike values
            // instead of GameManager's; the test expects level 7 and the third bike.
            GameManager.Instance.SessionStatus = 0; m.StartLevel = 7; m.VehicalNo = 5; m.usingBikeSelectionHandler = true;
            // The rider child is expected to land at Mode2 level 7's spawn point, which is index
            // 6.
            Panel("Rider", false, m.PlayerMain); m.Mode2Levels[6].SpawnPoint.position = Vector3.up;
        });
        Assert.Equal(7, GameManager.Instance.CurrentLevel);
        Assert.Same(level.Bike[2], level.CurrentBike);
        Assert.True(level.Mode2Levels[6].LevelObject.activeSelf);
        Assert.Equal(Vector3.up, level.PlayerMain.transform.GetChild(0).position);
    }

    [Fact]
    public void Timer_CountsDownTurnsRedAndLoses()
    {
        Edit(d => d.removeAds = true);
        LevelManager level = LevelScene.Build(true, 6, timed: true);
        // Simple level 6 has no cutscene, so the 20 s timer starts at once. After 6 s, 20 - 6 = 14
        // gives "00:14", already red with the countdown sound on.
        Engine.Run(6f);
        Assert.Equal("00:14", level.Game_Elements.Timer_txt.text);
        Assert.Equal(Color.red, level.Game_Elements.Timer_txt.color);
        Assert.True(level.SFX_Elements.CoundDownSFX.activeSelf);
        // At 22.5 s in total the time has run out. The level is lost, the failed dialog and sound
        // play, time stops, and with removeAds set no ad is recorded.
        Engine.Run(16.5f);
        Assert.Equal("Loose", GameManager.Instance.GameStatus);
        Assert.True(level.Game_Elements.LevelFailed.activeSelf);
        Assert.Same(level.SFX_Elements.LevelFailedSFX, level.SFX_Elements.FXAudioSource.lastOneShot);
        Assert.Equal(0, Time.timeScale);
        Assert.Null(AdsUtility.lastAd);
    }

    [Fact]
    public void Timer_StopsOnceObjectivesAreDone()
    {
        LevelManager level = LevelScene.Build(true, 6, timed: true);
        Engine.Run(2f);
        // Clearing the objectives at 2 s freezes the display at 20 - 2 = 18 seconds.
        level.Objectives = 0;
        Engine.Run(2f);
        Assert.Equal("00:18", level.Game_Elements.Timer_txt.text);
    }

    /// <summary>
    /// Seeds the chapter's unlocked count, finishes every objective and checks the level, then runs
    /// 2.1 s so the result dialog has appeared. The setup callback lets a caller reshape the level
    /// list first.
    /// </summary>
    static LevelManager Win(bool simple, int number, int unlocked, System.Action<LevelManager> setup = null)
    {
        Edit(d => d.chapters[simple ? 0 : 1].unlockLevels = unlocked);
        LevelManager level = LevelScene.Build(simple, number, setup: setup);
        level.Objectives = 0;
        level.OnLevelCheck();
        Engine.Run(2.1f);
        return level;
    }

    [Fact]
    public void Win_UnlocksNextAndPays()
    {
        // Winning Mode2 level 7 with 7 unlocked raises the count to 8 and leaves 2000 coins.
        LevelManager level = Win(false, 7, 7);
        Assert.True(level.Game_Elements.LevelComplete.activeSelf);
        Assert.Same(level.SFX_Elements.LevelCompleteSFX, level.SFX_Elements.FXAudioSource.lastOneShot);
        Assert.Equal(8, Saved().chapters[1].unlockLevels);
        Assert.Equal(2000, Saved().coins);
    }

    [Fact]
    public void Win_ReplayUnlocksNothingLastLevelOpensChapterTwo()
    {
        // Replaying simple level 6 with 8 already unlocked leaves the count at 8.
        Win(true, 6, 8);
        Assert.Equal(8, Saved().chapters[0].unlockLevels);
        Engine.Reset();
        Scenes.Boot();
        // Cutting Mode2 to eight levels makes level 8 the last one. Its win shows FinalComplete
        // instead of LevelComplete, still pays 2000, unlocks chapter index 1, and NextLevel does
        // not move past 8.
        LevelManager level = Win(false, 8, 8, m => m.Mode2Levels = m.Mode2Levels.Take(8).ToArray());
        Assert.True(level.Game_Elements.FinalComplete.activeSelf && !level.Game_Elements.LevelComplete.activeSelf);
        Assert.Equal(2000, Saved().coins);
        Assert.True(Saved().chapters[1].isUnlock);
        level.NextLevel();
        Assert.Equal(8, GameManager.Instance.CurrentLevel);
    }

    [Fact]
    public void Buttons_PauseResumeRetryNextMainMenu()
    {
        LevelManager level = LevelScene.Build(true, 6);
        level.PauseGame();
        Assert.True(Time.timeScale == 0 && AudioListener.pause && AdsUtility.bigBannerShown);
        level.ResumeGame();
        Assert.True(Time.timeScale == 1 && !AudioListener.pause && !AdsUtility.bigBannerShown);
        level.PauseGame();
        // NextLevel still works while paused and shows the loading screen. The scene reloads
        // between 2.9 and 3.1 s, which destroys this manager, and the level goes from 6 to 7.
        level.NextLevel();
        Assert.True(level.Game_Elements.LoadingScreen.activeSelf);
        Engine.Run(2.9f);
        Assert.True(level);
        Engine.Run(0.2f);
        Assert.False(level);
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(7, GameManager.Instance.CurrentLevel);
        level = LevelScene.Build(true, 7);
        // Retry reloads on the same delay but keeps level 7; MainMenu loads build index 1.
        level.RetryLevel();
        Engine.Run(3.1f);
        Assert.False(level);
        Assert.Equal(7, GameManager.Instance.CurrentLevel);
        LevelScene.Build(true, 7).MainMenu();
        Engine.Run(3.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Feedback_NeedsFifteenCharacters()
    {
        LevelManager level = LevelScene.Build(true, 6);
        // "too short" has 9 characters, below the 15 needed, so Submit shows the note and keeps
        // the dialog open; the note hides again within 2.1 s. The later 20-character text closes
        // the dialog and stores isFeedback = 1.
        level.OnFeedbackValuechange("too short");
        level.Submit();
        Assert.True(level.note.activeSelf && level.feedbackdilog.activeSelf);
        Engine.Run(2.1f);
        Assert.False(level.note.activeSelf);
        level.OnFeedbackValuechange("a fine chase, thanks");
        level.Submit();
        Assert.False(level.feedbackdilog.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isFeedback"));
    }

    [Fact]
    public void Leaderboard_ReportsOnlyOnlineAndSignedIn()
    {
        Edit(d => d.coins = 4200);
        LevelManager level = LevelScene.Build(true, 6);
        GameManager.Instance.leaderBoardID = "board";
        Social.localUser.authenticated = true;
        // The first call is signed in, before reachability is set to the local network; the second
        // is online but signed out. Neither posts. Only the third, with both conditions, posts the
        // coin total 4200 under the board ID and opens the upload dialog.
        level.OnAddScoreToLeaderBorad();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Social.localUser.authenticated = false;
        level.OnAddScoreToLeaderBorad();
        Assert.Empty(Social.scores);
        Social.localUser.authenticated = true;
        level.OnAddScoreToLeaderBorad();
        Assert.Equal(4200, Social.scores["board"]);
        Assert.True(level.Game_Elements.ScoreUploadDilod.activeSelf);
    }

    static LevelsScript CarLevel(bool bus)
    {
        // Builds simple level 6 with two objectives, then adds a LevelsScript with two cars worth
        // one car objective each and a bus carrying a rigidbody and both car controllers.
        LevelScene.Build(true, 6, objective: 2);
        return Make<LevelsScript>("CarLevel", s =>
        {
            s.isBusLevel = bus;
            s.cars = Enumerable.Range(1, 2).Select(i => new carsset { car = Panel("Car" + i), carobjectives = 1 }).ToArray();
            s.CarLevelInstruction = Panel("CarInstruction");
            Make<UnityEngine.UI.Text>("CarInstructionText", null, s.CarLevelInstruction);
            s.BusLevelInstruction = Panel("BusInstruction");
            s.Bus = Panel("Bus");
            s.Bus.AddComponent<Rigidbody>();
            s.Bus.AddComponent<RCC_CarControllerV3>();
            s.Bus.AddComponent<RCC_AICarController>();
        });
    }

    [Fact]
    public void CarLevel_CarsInTurnThenWin()
    {
        LevelsScript script = CarLevel(false);
        Engine.Frame();
        // Only the first car shows at first, and its objective count is copied into
        // GameManager.CarObjectives.
        Assert.True(script.cars[0].car.activeSelf && !script.cars[1].car.activeSelf);
        Assert.Equal(1, GameManager.Instance.CarObjectives);
        // Clearing the car objective brings in the second car with "Next car", the manager's first
        // instruction string. The first car stays until about 5 s later.
        GameManager.Instance.CarObjectives = 0;
        Engine.Frame();
        Assert.True(script.cars[1].car.activeSelf && script.CarLevelInstruction.activeSelf);
        Assert.Equal("Next car", script.CarLevelInstruction.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Engine.Run(5f);
        Assert.False(script.cars[0].car.activeSelf);
        // The second clear finishes both objectives, and the completion dialog follows after about
        // 2 s.
        GameManager.Instance.CarObjectives = 0;
        Engine.Run(2.2f);
        Assert.True(LevelManager.Instance.Game_Elements.LevelComplete.activeSelf);
    }

    [Fact]
    public void CarLevel_BusHeldUntilPlayThenReleased()
    {
        LevelsScript script = CarLevel(true);
        Engine.Frame();
        Rigidbody bus = script.Bus.GetComponent<Rigidbody>();
        // The bus starts kinematic with its AI off and is held until play begins.
        Assert.True(script.Bus.activeSelf && bus.isKinematic && !script.Bus.GetComponent<RCC_AICarController>().enabled);
        LevelManager.Instance.HideInstruction();
        // It is released between 0.4 and 0.6 s after HideInstruction, and its car controller is
        // then enabled.
        Engine.Run(0.4f);
        Assert.True(bus.isKinematic);
        Engine.Run(0.2f);
        Assert.False(bus.isKinematic);
        Assert.True(script.Bus.GetComponent<RCC_CarControllerV3>().enabled);
        // In a bus level the first clear shows the bus instruction together with the second car.
        GameManager.Instance.CarObjectives = 0;
        Engine.Frame();
        Assert.True(script.BusLevelInstruction.activeSelf && script.cars[1].car.activeSelf);
    }
}

/*
 * Builds the gameplay scene for the level tests. It loads build index 6, writes the GameManager
 * state a level reads when it starts, then creates a LevelManager whose fields all point at newly
 * made objects. One local factory makes both level arrays, so every level in a build shares the
 * same objective count and timed flag. The optional setup callback runs after the defaults are
 * assigned, so its values replace them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The gameplay scene (6) with the objects LevelManager's fields name: ten levels in each
/// mode, three bikes, the dialogues and sounds, a player with its spawn button.</summary>
public static class LevelScene
{
    public static LevelManager Build(bool simple, int level, bool timed = false, int objective = 1, System.Action<LevelManager> setup = null)
    {
        SceneManager.LoadScene(6);
        // LoadScene takes effect on a later frame, so one frame runs before the level state is
        // written into GameManager.
        Engine.Frame();
        GameManager.Instance.isSimpleMode = simple;
        GameManager.Instance.CurrentLevel = level;
        GameManager.Instance.SessionStatus = 1;
        // The bike number is kept at 1 or more; the tests expect the manager to pick
        // Bike[CurrentBike - 1], so a value of 0 would index below the array.
        GameManager.Instance.CurrentBike = System.Math.Max(1, GameManager.Instance.CurrentBike);
        GameObject player = Scenes.Panel("PlayerMain", true);
        player.tag = "Player";
        GameObject[] bikes = Enumerable.Range(1, 3).Select(i => Scenes.Panel("Bike" + i)).ToArray();
        // Makes ten levels per mode, named by mode prefix and 1-based number, so "Simple" gives
        // SimpleLevel1 to SimpleLevel10. Spawn points start active, and CutSceneTime 2 and
        // LevelTime 20 are the seconds the cutscene and timer tests count against.
        Level_Data[] Levels(string mode)
        {
            return Enumerable.Range(1, 10).Select(i => new Level_Data
            {
                LevelObject = Scenes.Panel(mode + "Level" + i), SpawnPoint = Scenes.Panel(mode + "Spawn" + i, true).transform,
                CutScene = Scenes.Panel(mode + "CutScene" + i), CutSceneTime = 2, Objective = objective,
                isTimeBased = timed, LevelTime = 20, Instruction = "Chase the car " + i,
            }).ToArray();
        }
        return Scenes.Make<LevelManager>("LevelManager", m =>
        {
            BikeSpawn spawn = m.gameObject.AddComponent<BikeSpawn>();
            spawn.BikeDistance = 4;
            spawn.enterbtn = Scenes.Make<Button>("EnterButton");
            m.PlayerMain = player;
            m.Bike = bikes;
            m.Levels = Levels("Simple");
            m.Mode2Levels = Levels("Mode2");
            m.Canvas = new[] { Scenes.Make<CanvasGroup>("Hud") };
            m.rt = new RenderTexture();
            m.Instruction = new[] { "Next car", "Last car" };
            m.Game_Elements = new Game_Dialogues();
            m.SFX_Elements = new SFX_Objects { LevelCompleteSFX = new AudioClip(), LevelFailedSFX = new AudioClip() };
            // Fill runs after the hand-set fields and before setup, so setup can still replace
            // whatever it assigns.
            foreach (object part in new object[] { m, m.Game_Elements, m.SFX_Elements }) GameTest.Fill(part);
            // The feedback dialog starts open so the feedback test can see Submit close it.
            m.feedbackdilog.SetActive(true);
            setup?.Invoke(m);
        });
    }
}

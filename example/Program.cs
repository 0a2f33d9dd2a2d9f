using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boots the game on the engine stand-in: the loading screen, then the main menu, and prints what
/// a player would see. The first argument is the game's data folder (default: ./Assets).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Application.dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "Assets");
        Engine.SceneLoader = Scenes.Load;
        SceneManager.LoadScene(0);
        Engine.Frame();
        while (SceneManager.GetActiveScene().buildIndex != 1 && Time.time < 30)
        {
            Engine.Frame();
        }
        Engine.Run(0.1f);
        Console.WriteLine("Save file: " + SaveLoadManager.dataPath + "/" + SaveLoadManager.fileName);
        Console.WriteLine("Coins: " + GameObject.Find("Coins").GetComponent<UnityEngine.UI.Text>().text);
        Console.WriteLine("Open dialogs: " + string.Join(", ", Scenes.OpenDialogs()));
        Console.WriteLine("Music: " + SoundManager.Instance.MyaudioSource.clip.name);
    }
}

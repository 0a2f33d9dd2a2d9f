using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test: no objects, no prefs, an empty data folder.</summary>
public abstract class GameTest : IDisposable
{
    protected const string Product = "com.play.io.police.moto.bike.gangster.chase.games.";
    readonly string folder = Directory.CreateTempSubdirectory("game").FullName;

    protected GameTest()
    {
        Engine.Reset();
        Engine.SceneLoader = null;
        typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.dataPath = folder;
        AdsUtility.bannerShown = AdsUtility.bigBannerShown = false;
        AdsUtility.lastAd = null;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    protected static GameData Saved() { return SaveLoadManager.LoadData(); }

    /// <summary>Changes the save file as an earlier run would have left it.</summary>
    protected static void Edit(Action<GameData> change)
    {
        GameData data = SaveLoadManager.LoadData();
        change(data);
        SaveLoadManager.SaveDate(data);
        DataHandler.Instance.Data = data;
    }

    /// <summary>Sets a field the inspector would fill, private ones included.</summary>
    protected static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>Fills the empty object and component fields as the scene holds them: a panel named after
    /// the field, inactive for an object, active with the component otherwise.</summary>
    public static void Fill(object target)
    {
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(target) == null))
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(target, Panel(f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform)) f.SetValue(target, Panel(f.Name, true).AddComponent(f.FieldType));
        }
    }

    protected static T Make<T>(string name, Action<T> setup = null, GameObject parent = null) where T : Component, new()
    {
        return Scenes.Make(name, setup, parent);
    }

    protected static GameObject Panel(string name, bool active = false, GameObject parent = null)
    {
        return Scenes.Panel(name, active, parent);
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the boot scenes: builds each scene's objects with the fields the
/// inspector would hold, then activates them. Blank placeholders stand in for art.
/// </summary>
public static class Scenes
{
    public static void Load(int index)
    {
        Console.WriteLine("== Scene " + index + (index == 0 ? ": loading screen" : index == 1 ? ": main menu" : ": not built by this example"));
        if (index == 0)
        {
            Loading();
        }
        else if (index == 1)
        {
            MainMenu();
        }
    }

    /// <summary>Makes an inactive object with a script, lets setup fill its fields, then activates it.</summary>
    public static T Make<T>(string name, Action<T> setup = null, GameObject parent = null) where T : Component, new()
    {
        GameObject go = Panel(name, false, parent);
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    public static GameObject Panel(string name, bool active = false, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    /// <summary>Two chapters with one level open each, the first unlocked; the first bike, gun and
    /// rider unlocked; first time; today's date.</summary>
    public static GameData DefaultSave()
    {
        DateTime now = DateTime.Now;
        return new GameData
        {
            isFirstTime = true,
            chapters = new[] { new Chapters { isUnlock = true, unlockLevels = 1 }, new Chapters { unlockLevels = 1 } },
            Bikes = new[] { new PlayerBike { isUnlock = true }, new PlayerBike(), new PlayerBike() },
            Guns = new[] { new PlayerGun { isUnlock = true, Ammo = 90 }, new PlayerGun { Ammo = 90 }, new PlayerGun { Ammo = 90 },
                new PlayerGun { Ammo = 90 }, new PlayerGun { Ammo = 90 }, new PlayerGun { Ammo = 90 } },
            character = new[] { new Character { isUnlock = true }, new Character() },
            oldDate = new DateAndTime { year = now.Year, month = now.Month, day = now.Day, hour = now.Hour, minute = now.Minute, second = now.Second },
        };
    }

    static void Loading()
    {
        Boot();
        Make<AssetsLoadingScript>("Loading", a => a.FillBar = Make<Image>("FillBar", i => i.fillAmount = 0));
    }

    /// <summary>The objects of scene 0 that live on across scenes: the save data and the sound.</summary>
    public static void Boot()
    {
        Make<DataHandler>("DataHandler", d => d.Data = DefaultSave());
        Make<SoundManager>("SoundManager", s =>
        {
            s.MM = new AudioClip { name = "MainMenuMusic" };
            s.GP = new AudioClip { name = "GameplayMusic" };
            s.MyaudioSource = s.gameObject.AddComponent<AudioSource>();
            s.clickSound = s.gameObject.AddComponent<AudioSource>();
        });
    }

    static void MainMenu()
    {
        Make<MainMenuHandler>("MainMenu", m =>
        {
            m.ExitDialog = Panel("ExitDialog");
            m.Reward = Panel("Reward");
            m.UnlockDialogue = Panel("UnlockDialogue");
            m.RemoveAdsDailog = Panel("RemoveAdsDialog");
            m.watchVideoBtn = Panel("WatchVideoButton", true);
            m.txtCoins = Make<Text>("Coins");
        });
        Make<DailyReward>("DailyReward", d =>
        {
            d.DailyRewardDilog = Panel("DailyRewardDialog");
            for (int day = 0; day < 7; day++)
            {
                d.DaysButton.Add(Make<Button>("Day" + (day + 1), b => b.interactable = false));
                d.DayReward.Add(100 * (day + 1));
            }
        });
        Make<RateUsHandler>("RateUs", r => r.RateUsDilog = Panel("RateUsDialog"));
        Make<ConsentHandler>("Consent", c =>
        {
            Panel("ConsentDialog", true, c.gameObject);
            c.PrivacyPolicyLink = "https://studio.example/privacy-policy.html";
            c.TermConditionsLink = "https://studio.example/terms.html";
        });
    }

    /// <summary>The panels of the open scene that are showing, by name.</summary>
    public static List<string> OpenDialogs()
    {
        List<string> open = new List<string>();
        foreach (string name in new[] { "ExitDialog", "Reward", "UnlockDialogue", "RemoveAdsDialog", "DailyRewardDialog", "RateUsDialog", "ConsentDialog" })
        {
            if (GameObject.Find(name) != null)
            {
                open.Add(name);
            }
        }
        return open;
    }
}

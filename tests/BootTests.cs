/*
 * Checks the start of the game from a fresh GameTest world: the save file written on boot and kept
 * when the boot scene runs again, the loader refusing foreign data, the loading screen's timed
 * switch to the main menu, a single sound manager lasting across scenes, and the consent panel's
 * links and buttons. Most tests call Scenes.Boot first. The results are read from global state:
 * Application.lastURL, the active scene index and the save file under Application.dataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class BootTests : GameTest
{
    [Fact]
    public void SaveFile_DefaultWrittenOnceAndRoundTrips()
    {
        // GameTest points Application.dataPath at an empty folder, so loading before boot has no
        // file and must give null.
        Assert.Null(SaveLoadManager.LoadData());
        Scenes.Boot();
        Assert.True(File.Exists(Application.dataPath + "/Data/GameData"));
        // The value 1234 marks the file, so the later read shows whether the second handler
        // overwrote the save with its own default.
        Edit(d => d.coins = 1234);
        // A second DataHandler, as scene 0 loaded again, goes and leaves the save as it is.
        Make<DataHandler>("DataHandler", d => d.Data = Scenes.DefaultSave());
        // One frame lets the new handler start up and lets its removal take effect before the
        // handlers are counted.
        Engine.Frame();
        Assert.Single(Object.FindObjectsOfType<DataHandler>());
        Assert.Equal(1234, Saved().coins);
    }

    [Fact]
    public void SaveFile_RefusesTypeOutsideBinder()
    {
        Scenes.Boot();
        using (FileStream file = new FileStream(Application.dataPath + "/Data/GameData", FileMode.Create))
        {
            // A List<string> is a type outside the loader's binder, so reading it back must throw
            // instead of yielding a GameData.
            new BinaryFormatter().Serialize(file, new List<string> { "not a save" });
        }
        Assert.Throws<SerializationException>(() => SaveLoadManager.LoadData());
    }

    [Fact]
    public void LoadingScreen_FillsBarThenLoadsMainMenu()
    {
        // GameTest leaves SceneLoader null; hooking Scenes.Load here lets LoadScene(0) and the
        // later automatic switch build real scene contents.
        Engine.SceneLoader = Scenes.Load;
        SceneManager.LoadScene(0);
        // After 6 s the bar must read between 0.8 and 0.99 with scene 0 still active, and 1.5 s
        // later scene 1 must be active, so the switch falls between 6 and 7.5 s.
        Engine.Run(6f);
        Image bar = GameObject.Find("FillBar").GetComponent<Image>();
        Assert.InRange(bar.fillAmount, 0.8f, 0.99f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(1.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(DataHandler.Instance.Data);
    }

    [Fact]
    public void Sound_OneKeptAcrossScenesAndClicks()
    {
        Scenes.Boot();
        SoundManager sound = SoundManager.Instance;
        // A second boot stands for returning to scene 0; the assert below needs the first
        // SoundManager to survive and the newcomer to be removed.
        Scenes.Boot();
        SceneManager.LoadScene(1);
        Engine.Frame();
        Assert.Same(sound, Assert.Single(Object.FindObjectsOfType<SoundManager>()));
        Assert.Equal("MainMenuMusic", sound.MyaudioSource.clip.name);
        sound.PlayClickSound();
        Assert.True(sound.clickSound.isPlaying);
    }

    [Fact]
    public void Consent_LinksYesSavesAndHides()
    {
        Scenes.Boot();
        Scenes.Load(1);
        Engine.Frame();
        ConsentHandler consent = Object.FindObjectOfType<ConsentHandler>();
        consent.openTermPolicy();
        Assert.Equal(consent.TermConditionsLink, Application.lastURL);
        consent.openPrivacyPolicy();
        Assert.Equal(consent.PrivacyPolicyLink, Application.lastURL);
        string path = Application.dataPath + "/Data/GameData";
        // Backdating the file lets the check below prove that Yes wrote the save again.
        File.SetLastWriteTimeUtc(path, new DateTime(2020, 1, 1));
        consent.Yes();
        Assert.False(consent.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(File.GetLastWriteTimeUtc(path).Year > 2020);
        // The panel is shown again so that No's hiding is checked on its own; No is not checked
        // for saving.
        consent.transform.GetChild(0).gameObject.SetActive(true);
        consent.No();
        Assert.False(consent.transform.GetChild(0).gameObject.activeSelf);
    }
}

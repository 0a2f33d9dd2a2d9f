/*
 * Serializable field groups that Unity shows as nested blocks in the inspector. They cover dialog
 * panels and texts, per-level settings, sound objects, and descriptors for store items priced in
 * coins or sold as in-app products. The classes hold data only and have no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class Game_Dialogues
{
    public GameObject LevelComplete;
    public GameObject FinalComplete;
    public GameObject LevelFailed;
    public GameObject GameExit;
    public GameObject Instruction_Panel;
    public GameObject ScoreUploadDilod;
    public GameObject LoadingScreen;
    public GameObject Timer;
    public Text Timer_txt;
    public Text InstructionText;
}

[Serializable]
public class Level_Data
{
    public GameObject LevelObject;
    public Transform SpawnPoint;
    public GameObject CutScene;
    public float CutSceneTime;
    public int Objective;
    [Tooltip("Level Time will not be considered if this field is unchecked.")]
    public bool isTimeBased;
    public float LevelTime;
    /// <summary>
    /// Multiline gives Instruction a multi-line text box in the inspector.
    /// </summary>
    [Multiline]
    public string Instruction;
}

[Serializable]
public class SFX_Objects
{
    public GameObject Background_SFX;
    public AudioSource FXAudioSource;
    public AudioClip LevelCompleteSFX;
    public AudioClip LevelFailedSFX;
    public GameObject CoundDownSFX;
}

[Serializable]
public class VirtualItem
{
    public string Name;
    public int ItemID;
    public string ItemKey;
    public int Price;
    public int AmountToGive;
    public Sprite Icon;
    public Button ItemButton;
}

[Serializable]
public class CurrencyItem
{
    public string Name;
    public int ItemID;
    public string ItemKey;
    /// <summary>
    /// Held as a string, unlike the int Price in VirtualItem.
    /// </summary>
    public string Price;
    public Sprite Icon;
    public Button ItemButton;
}

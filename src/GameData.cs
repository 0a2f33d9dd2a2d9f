/*
 * Holds everything kept in the save file: unlock flags, coins, chapter progress, bikes, guns with
 * ammo, characters, a day counter and a stored date and time. Every class is serializable so
 * BinaryFormatter can write it, and SaveLoadManager's binder accepts these classes when reading.
 */
using System;
[System.Serializable]
public class GameData 
{
    public bool unlockGame;

    public bool isFirstTime;

    public bool removeAds;

    public bool isUnlimitedAmmo;

    public int coins;

    public Chapters[] chapters;
    public int continuesDaysPlaying;

    public PlayerBike[] Bikes;

    public PlayerGun[] Guns;
    public DateAndTime oldDate;

    public Character[] character;

}


[System.Serializable]
public class Chapters
{
    public bool isUnlock;
    public int unlockLevels;
}
[System.Serializable]
public class PlayerBike
{
    public bool isUnlock;

}
[System.Serializable]
public class Character
{
    public bool isUnlock;
   
}
[System.Serializable]
public class PlayerGun
{
    public bool isUnlock;

    public int Ammo;
}

[System.Serializable]
public class DateAndTime
{
    //Date Of current Run.
    public int year;
    public int month;
    public int day;

    //Current Time Of Run.
    public int hour;
    public int minute;
    public int second;
}

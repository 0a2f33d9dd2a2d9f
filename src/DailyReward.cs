/*
 * Tracks a daily login streak. On start it compares the saved claim time with now, and after at
 * least a day it opens the reward dialog with the buttons up to the current streak day enabled.
 * Claiming adds that day's coins, stamps the claim time and advances the streak, each saved
 * through SaveLoadManager. Two or more days away resets the streak, and reaching the last button
 * wraps it back to the first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class DailyReward : MonoBehaviour
{
    public GameObject DailyRewardDilog;
    public int dayCount;
    public List<Button> DaysButton = new List<Button>();
    public List<int> DayReward = new List<int>();

    void Start()
    {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();

        if (!DataHandler.Instance.Data.isFirstTime)
        {
            Debug.Log("in ");
            DateTime now = DateTime.Now;
            DateTime currentDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            DateTime lastDate = new DateTime(DataHandler.Instance.Data.oldDate.year, DataHandler.Instance.Data.oldDate.month,
                DataHandler.Instance.Data.oldDate.day, DataHandler.Instance.Data.oldDate.hour,
                DataHandler.Instance.Data.oldDate.minute, DataHandler.Instance.Data.oldDate.second);
            // Duration makes the span positive, so a clock set backwards still counts as time
            // elapsed.
            TimeSpan difference = currentDate.Subtract(lastDate).Duration();

            // Example: a claim 30 hours ago gives Days 1, so the dialog opens with no reset. A
            // claim 50 hours ago gives Days 2, and the streak drops to 0.
            if (difference.Days >= 1 || difference.Hours >= 24)
            {
                if (difference.Days >= 2 || difference.Hours >= 48)
                {
                    DataHandler.Instance.Data.continuesDaysPlaying = 0;
                }
                else
                {
                    // With seven buttons, a streak of 7 wraps to 0, which keeps the DaysButton and
                    // DayReward indices in range.
                    if (DataHandler.Instance.Data.continuesDaysPlaying == DaysButton.Count)
                        DataHandler.Instance.Data.continuesDaysPlaying = 0;

                    dayCount = DataHandler.Instance.Data.continuesDaysPlaying;
                }

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                setReward();
            }
        }
        else
        {
            Debug.Log("out");
            // On the first run the dialog opens at once with dayCount as set in the inspector; no
            // time comparison is made.
            DataHandler.Instance.Data.isFirstTime = false;
            SaveLoadManager.SaveDate(DataHandler.Instance.Data);
            setReward();
        }
    }

    void setReward()
    {
        Debug.Log(dayCount);
        DailyRewardDilog.SetActive(true);
        // Inclusive bound: dayCount 3 enables buttons 0 to 3, so DaysButton needs more than
        // dayCount entries.
        for (int i = 0; i <= dayCount; i++)
        {
            DaysButton[i].interactable = true;
        }
    }

    public void GetReward()
    {
        // Reloads first, so the coins are added to the stored total.
        DataHandler.Instance.Data = SaveLoadManager.LoadData();
        DataHandler.Instance.Data.coins += DayReward[dayCount];
        SetValues();
        DailyRewardDilog.SetActive(false);
    }

    void SetValues()
    {
        DataHandler.Instance.Data.oldDate.year = DateTime.Now.Year;
        DataHandler.Instance.Data.oldDate.month = DateTime.Now.Month;
        DataHandler.Instance.Data.oldDate.day = DateTime.Now.Day;
        DataHandler.Instance.Data.oldDate.hour = DateTime.Now.Hour;
        DataHandler.Instance.Data.oldDate.minute = DateTime.Now.Minute;
        DataHandler.Instance.Data.oldDate.second = DateTime.Now.Second;
        // The streak advances only on a claim; opening the game without claiming does not count a
        // day.
        DataHandler.Instance.Data.continuesDaysPlaying++;
        SaveLoadManager.SaveDate(DataHandler.Instance.Data);
    }
}

/*
 * Tests the main menu scene, build index 1, and the daily reward and rate-us handlers that run in
 * it. OpenMenu and StartDailyReward load that scene and find the live component. LastPlayed seeds
 * the saved streak and last-play time so the reward logic sees a chosen gap. Results are read from
 * PlayerPrefs, the saved game data and the Application, Input and ads state.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MainMenuTests : GameTest
{
    public MainMenuTests() { Scenes.Boot(); }

    static MainMenuHandler OpenMenu()
    {
        Scenes.Load(1);
        Engine.Frame();
        return Object.FindObjectOfType<MainMenuHandler>();
    }

    [Fact]
    public void MainMenu_StartUpdateAndButtons()
    {
        Edit(d => d.coins = 750);
        PlayerPrefs.SetInt("reward", 1);
        // Opening the menu with the reward flag set hides the reward panel and shows the banner
        // and the unlock dialog. It also counts this opening in UnlockAllDialogues as 1; the
        // second opening below makes it 2.
        MainMenuHandler menu = OpenMenu();
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockAllDialogues"));
        Assert.True(AdsUtility.bannerShown);
        Assert.False(menu.Reward.activeSelf);
        Assert.True(menu.UnlockDialogue.activeSelf);
        Assert.Equal("750", menu.txtCoins.text);
        // Escape opens the exit dialog only on Android; on the Linux player the held key does
        // nothing.
        Input.held.Add(KeyCode.Escape);
        Engine.Frame();
        Assert.False(menu.ExitDialog.activeSelf);
        Application.platform = RuntimePlatform.Android;
        Engine.Frame();
        Assert.True(menu.ExitDialog.activeSelf);
        Application.platform = RuntimePlatform.LinuxPlayer;
        // MoreFun and the leaderboard button each open a URL, checked only by a fragment. Exit
        // requests quit, and Shop loads build index 7.
        menu.MoreFunBtn();
        Assert.Contains("developer", Application.lastURL);
        menu.OnShowLeaderBoard();
        Assert.Contains("privacy-policy", Application.lastURL);
        menu.Exit();
        Assert.True(Application.quitRequested);
        menu.btnShop();
        Engine.Frame();
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
        menu = OpenMenu();
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockAllDialogues"));
        // Play loads build index 2.
        menu.PlayBtn();
        Engine.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RewardedVideo_Adds500Coins()
    {
        OpenMenu().WatchRewardedVideoForCoins();
        Assert.Equal(500, Saved().coins);
    }

    [Fact]
    public void Purchases_UnpaidChangeNothingPaidApply()
    {
        MainMenuHandler menu = OpenMenu();
        // The unpaid purchase buttons leave removeAds and unlockGame false; only
        // PurchaseSuccessful with a product id applies a purchase.
        menu.RemoveAdsUp();
        menu.UnlockallGame();
        menu.unlockall();
        Assert.False(Saved().removeAds);
        Assert.False(Saved().unlockGame);
        menu.RemoveAdsDailog.SetActive(true);
        // The remove-ads product sets the flag and closes its dialog, and a later menu opening
        // shows no banner.
        menu.PurchaseSuccessful(Product + "removeads");
        Assert.True(Saved().removeAds);
        Assert.False(menu.RemoveAdsDailog.activeSelf);
        AdsUtility.bannerShown = false;
        OpenMenu();
        Assert.False(AdsUtility.bannerShown);
        // The full-game product unlocks the game, a bike, a character, a gun and all 10 levels of
        // chapter index 1, and hides the unlock dialog.
        menu.PurchaseSuccessful(Product + "buygame");
        GameData data = Saved();
        Assert.True(data.unlockGame && data.Bikes[2].isUnlock && data.character[1].isUnlock && data.Guns[5].isUnlock);
        Assert.Equal(10, data.chapters[1].unlockLevels);
        Assert.True(data.chapters[1].isUnlock);
        Assert.False(menu.UnlockDialogue.activeSelf);
    }

    static DailyReward StartDailyReward()
    {
        Scenes.Load(1);
        Engine.Frame();
        return Object.FindObjectOfType<DailyReward>();
    }

    static void LastPlayed(DateTime when, int streak)
    {
        Edit(d =>
        {
            d.isFirstTime = false;
            d.continuesDaysPlaying = streak;
            // The last-play time is stored as separate fields from year down to second.
            d.oldDate = new DateAndTime { year = when.Year, month = when.Month, day = when.Day, hour = when.Hour, minute = when.Minute, second = when.Second };
        });
    }

    [Fact]
    public void DailyReward_FirstTimeOpensAndGetRewardPays()
    {
        // A first run opens the dialog with only day 0 enabled and clears isFirstTime. GetReward
        // then pays 100 coins, sets the streak to 1 and stamps today's date.
        DailyReward reward = StartDailyReward();
        Assert.True(reward.DailyRewardDilog.activeSelf);
        Assert.True(reward.DaysButton[0].interactable);
        Assert.False(reward.DaysButton[1].interactable);
        Assert.False(Saved().isFirstTime);
        reward.GetReward();
        Assert.False(reward.DailyRewardDilog.activeSelf);
        GameData data = Saved();
        Assert.Equal(100, data.coins);
        Assert.Equal(1, data.continuesDaysPlaying);
        Assert.Equal(DateTime.Now.Day, data.oldDate.day);
    }

    [Theory]
    [InlineData(0, 3, false, -1)]
    [InlineData(25, 3, true, 3)]
    [InlineData(25, 7, true, 0)]
    [InlineData(49, 3, true, 0)]
    public void DailyReward_StreakByDaysSinceLastPlay(int hoursAgo, int streak, bool opens, int day)
    {
        // 0 hours ago shows nothing. 25 hours with a streak of 3 continues at day 3. 25 hours with
        // a streak of 7 restarts at day 0, and 49 hours breaks a streak of 3 back to day 0. The
        // current day's button is enabled and the next one is not.
        LastPlayed(DateTime.Now.AddHours(-hoursAgo), streak);
        DailyReward reward = StartDailyReward();
        Assert.Equal(opens, reward.DailyRewardDilog.activeSelf);
        if (opens)
        {
            Assert.Equal(day, reward.dayCount);
            Assert.Equal(day, Saved().continuesDaysPlaying);
            Assert.True(reward.DaysButton[day].interactable);
            Assert.False(reward.DaysButton[day + 1].interactable);
        }
    }

    static bool RateUsShows()
    {
        // Creates a new handler, runs one frame and reports whether it opened its dialog. It then
        // destroys both objects, so the next call counts as a new play.
        RateUsHandler rate = Make<RateUsHandler>("RateUs", r => r.RateUsDilog = Panel("RateUsDialog"));
        Engine.Frame();
        bool shown = rate.RateUsDilog.activeSelf;
        Object.Destroy(rate.RateUsDilog);
        Object.Destroy(rate.gameObject);
        Engine.Frame();
        return shown;
    }

    [Theory]
    [InlineData("later", 3)]
    [InlineData("no", 6)]
    [InlineData("yes", 10)]
    public void RateUs_ShowsAtThresholdOfAnswer(string answer, int threshold)
    {
        RateUsHandler rate = Make<RateUsHandler>("RateUs", r => r.RateUsDilog = Panel("RateUsDialog"));
        rate.eventHandler(answer);
        Object.Destroy(rate.gameObject);
        Engine.Frame();
        GameManager.Instance.IsGameStart = false;
        // After an answer the dialog stays hidden until the threshold-th new handler: 3 plays for
        // "later", 6 for "no", 10 for "yes". Once it has shown, the stored play count is back to
        // 0.
        for (int play = 1; play <= threshold; play++)
        {
            Assert.Equal(play == threshold, RateUsShows());
        }
        Assert.Equal(0, PlayerPrefs.GetInt(RateUsHandler.PREF_NO_OF_TIMES_PLAYED));
    }

    [Fact]
    public void RateUs_AnswersOpenStoreOrMail()
    {
        RateUsHandler rate = Make<RateUsHandler>("RateUs", r => r.RateUsDilog = Panel("RateUsDialog", true));
        // "yes" opens the store details page and hides the dialog; "no" opens a feedback mail
        // link.
        rate.eventHandler("yes");
        Assert.StartsWith("https://play.google.com/store/apps/details", Application.lastURL);
        Assert.False(rate.RateUsDilog.activeSelf);
        rate.eventHandler("no");
        Assert.StartsWith("mailto:feedback@studio.example?subject=Feedback%20%3A", Application.lastURL);
    }
}

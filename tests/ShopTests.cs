/*
 * Tests drive the level-select screen, the bike, rider and gun shops and the store through their
 * button methods, then check saved game data, widget state, the active scene index and the
 * AdsUtility flags. Each test edits saved data or the "UnlockAllDialogues" counter first, then
 * builds the handler, because the handler reads that state when it starts up.
 * GameManager.Instance, PlayerPrefs, AdsUtility and the shops' static selection numbers are shared
 * state that the asserts read back. Button clicks that start a purchase never change saved data on
 * their own; only PurchaseSuccessful with a product id grants the item.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// xUnit creates a new instance for each Fact, so every test starts from its own Scenes.Boot().
    /// </summary>
    public ShopTests() { Scenes.Boot(); }

    static LevelsHandler LevelSelect()
    {
        // The handler starts locked, with Mode2 disabled and ten level buttons, so the tests can
        // count how many buttons get unlocked.
        LevelsHandler levels = Make<LevelsHandler>("Levels", l =>
        {
            l.Locked = true;
            l.FillBar = Make<Slider>("FillBar");
            l.unlockLevels = Panel("UnlockLevels", true);
            l.unlockchapters = Panel("UnlockChapters", true);
            l.unlockLevelsDialogue = Panel("UnlockLevelsDialogue");
            l.Mode2Btn = Make<Button>("Mode2", b => b.interactable = false);
            for (int i = 0; i < 10; i++) l.LevelButtons.Add(Make<Button>("Level" + (i + 1)));
        });
        // One frame lets the handler run its startup before the test reads any widget.
        Engine.Frame();
        return levels;
    }

    static LevelsHandler OpenLevelSelect()
    {
        // Scene 2 is loaded first so that later scene-change asserts start from build index 2.
        SceneManager.LoadScene(2);
        Engine.Frame();
        return LevelSelect();
    }

    /// <summary>
    /// Counts unlocked levels; with unlockLevels set to 3 the result is 3.
    /// </summary>
    static int Open(LevelsHandler levels) { return levels.LevelButtons.Count(b => b.interactable); }

    [Fact]
    public void LevelSelect_StartAndModeLocks()
    {
        // chapters[0] drives ModeSelection(true) and chapters[1] drives ModeSelection(false),
        // which is why the test expects 3 and then 5 open buttons.
        Edit(d => { d.chapters[0].unlockLevels = 3; d.chapters[1].unlockLevels = 5; });
        // At counter value 1 the unlock-levels dialogue appears after mode selection; at value 2
        // it stays hidden, as asserted at the end.
        PlayerPrefs.SetInt("UnlockAllDialogues", 1);
        LevelsHandler levels = LevelSelect();
        Assert.True(AdsUtility.bannerShown);
        Assert.False(levels.Mode2Btn.interactable);
        levels.ModeSelection(true);
        Assert.Equal(3, Open(levels));
        // Button index 2 is level 3, the last open one, and index 3 is the first locked one.
        Assert.True(levels.LevelButtons[2].interactable && !levels.LevelButtons[3].interactable);
        Assert.True(levels.unlockLevelsDialogue.activeSelf);
        levels.unlockLevelsDialogue.SetActive(false);
        PlayerPrefs.SetInt("UnlockAllDialogues", 2);
        levels.ModeSelection(false);
        Assert.Equal(5, Open(levels));
        Assert.False(GameManager.Instance.isSimpleMode || levels.unlockLevelsDialogue.activeSelf);
    }

    [Fact]
    public void LevelSelect_RewardedVideoUnlocksNextLevelOfMode()
    {
        LevelsHandler levels = LevelSelect();
        levels.ModeSelection(false);
        // The rewarded unlock goes to the mode that is selected: chapters[1] moves from 1 to 2,
        // while chapters[0] stays at 1.
        levels.UnlockNextLevelClicked();
        Assert.Equal(2, Saved().chapters[1].unlockLevels);
        Assert.Equal(1, Saved().chapters[0].unlockLevels);
        Assert.Equal(2, Open(levels));
    }

    [Fact]
    public void LevelSelect_Purchases()
    {
        LevelsHandler levels = LevelSelect();
        levels.ModeSelection(true);
        // Both clicks only start purchases, so the next two asserts still see the starting values.
        levels.btnUnlockLevels();
        levels.btnUnlockChapters();
        Assert.Equal(1, Saved().chapters[0].unlockLevels);
        Assert.False(Saved().chapters[1].isUnlock);
        levels.PurchaseSuccessful(Product + "alllevels");
        Assert.Equal(10, Saved().chapters[0].unlockLevels);
        Assert.Equal(10, Open(levels));
        Assert.False(levels.unlockLevels.activeSelf);
        levels.PurchaseSuccessful(Product + "levels2");
        Assert.Equal(10, Saved().chapters[1].unlockLevels);
        levels.PurchaseSuccessful(Product + "chapters");
        Assert.True(Saved().chapters[1].isUnlock);
        Assert.True(levels.Mode2Btn.interactable);
        Assert.False(levels.unlockchapters.activeSelf);
        // A newly built handler also enables Mode2, so the chapter unlock is read back from saved
        // data at startup, not only set on the current instance.
        Assert.True(LevelSelect().Mode2Btn.interactable);
    }

    [Fact]
    public void LevelSelect_PlayLoadsInBackgroundAndBack()
    {
        LevelsHandler levels = OpenLevelSelect();
        // PlayLevel records level 4 and session status 1, then loads in the background. After one
        // frame the bar is partly filled, after 0.1 s the scene is still 2, and after another 0.1
        // s it is 3.
        levels.PlayLevel(4);
        Assert.Equal(4, GameManager.Instance.CurrentLevel);
        Assert.Equal(1, GameManager.Instance.SessionStatus);
        Engine.Frame();
        Assert.InRange(levels.FillBar.value, 0.05f, 0.85f);
        Engine.Run(0.1f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Engine.Run(0.1f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        // Back from level select returns to scene 1.
        OpenLevelSelect().BackBtn();
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        levels = OpenLevelSelect();
        // On Android, holding Escape also returns to scene 1 within two frames.
        Application.platform = RuntimePlatform.Android;
        Input.held.Add(KeyCode.Escape);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        levels.GameQuit();
        Assert.True(Application.quitRequested);
    }
}

public class ShopScreenTests : GameTest
{
    public ShopScreenTests() { Scenes.Boot(); }

    static Sprite[] Sprites(int count) { return Enumerable.Range(0, count).Select(i => new Sprite { name = "price" + i }).ToArray(); }

    /// <summary>A shop whose models field holds count models, priced 0, 1000, 2000 ...</summary>
    static T Shop<T>(string models, int count) where T : Component, new()
    {
        T shop = Make<T>(typeof(T).Name, s =>
        {
            // Fill runs first, and the Set calls that follow overwrite the named fields. The
            // models argument is the field name, such as "guns" or "character".
            Fill(s);
            Set(s, models, Enumerable.Range(1, count).Select(i => Panel(models + i)).ToArray());
            Set(s, "specs", Enumerable.Range(1, count).Select(i => Panel("specs" + i)).ToArray());
            Set(s, "pricesSprite", Sprites(count));
            // Price of model i is (i-1)*1000; with 3 models the third costs 2000.
            Set(s, "prices", Enumerable.Range(0, count).Select(i => i * 1000).ToArray());
        });
        Engine.Frame();
        return shop;
    }

    [Fact]
    public void BikeShop_BrowseBuyAndSelect()
    {
        Edit(d => d.coins = 1500);
        // A counter value of 2 makes the bike shop open its buy-all dialogue.
        PlayerPrefs.SetInt("UnlockAllDialogues", 2);
        BikeSelectionHandler shop = Shop<BikeSelectionHandler>("guns", 3);
        Assert.True(AdsUtility.bigBannerShown);
        Assert.True(shop.BuyAllBikesDialogue.activeSelf);
        Assert.True(shop.btnSelect.activeSelf && !shop.buyButton.activeSelf);
        // Left from the first bike wraps to the last, so the 1-based number becomes 3 and guns[2]
        // shows.
        shop.LeftFun();
        Assert.Equal(3, BikeSelectionHandler.vehcileNumber);
        Assert.True(shop.guns[2].activeSelf && !shop.guns[0].activeSelf && shop.specs[2].activeSelf);
        Assert.True(shop.buyButton.activeSelf && shop.price.enabled);
        Assert.Same(shop.pricesSprite[2], shop.price.sprite);
        // The third bike costs 2000, which is more than the 1500 coins, so lessCoins shows and
        // nothing is spent.
        shop.BuyButton();
        Assert.True(shop.lessCoins.activeSelf);
        Assert.Equal(1500, Saved().coins);
        Assert.False(Saved().Bikes[2].isUnlock);
        // From bike 3, right wraps to 1 and then moves to 2, which costs 1000: 1500 - 1000 leaves
        // 500.
        shop.RightFun();
        shop.RightFun();
        Assert.Equal(2, BikeSelectionHandler.vehcileNumber);
        shop.BuyButton();
        Assert.Equal(500, Saved().coins);
        Assert.True(Saved().Bikes[1].isUnlock);
        Assert.True(shop.itemPurechesed.activeSelf && shop.btnSelect.activeSelf);
        shop.btnBuyAllBikes();
        Assert.False(Saved().Bikes[2].isUnlock);
        shop.PurchaseSuccessful(Product + "allbikes");
        Assert.True(Saved().Bikes[2].isUnlock);
        Assert.False(shop.BuyAllBikes.activeSelf || shop.BuyAllBikesDialogue.activeSelf);
        // Selecting stores bike 2, loads scene 4 and hides the big banner; Back from a new shop
        // returns to scene 2.
        shop.SelectVehicle();
        Engine.Frame();
        Assert.Equal(2, GameManager.Instance.CurrentBike);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.False(AdsUtility.bigBannerShown);
        Shop<BikeSelectionHandler>("guns", 3).BackButton();
        Engine.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RiderShop_OfferAtStepThreeBuyAndSelect()
    {
        Edit(d => d.coins = 500);
        // A counter value of 3 makes the rider shop show its buy-all dialogue.
        PlayerPrefs.SetInt("UnlockAllDialogues", 3);
        CharacterSelectionHandler shop = Shop<CharacterSelectionHandler>("character", 2);
        Assert.True(shop.BuyAllCharatersDialogue.activeSelf && AdsUtility.bannerShown);
        // With two riders: right gives 2, right wraps to 1, left wraps back to 2.
        shop.RightFun();
        shop.RightFun();
        shop.LeftFun();
        Assert.Equal(2, CharacterSelectionHandler.characterNumber);
        shop.btnBuyAllBikes();
        // Rider 2 costs 1000 and only 500 coins are held, so lessCoins shows.
        shop.BuyButton();
        Assert.True(shop.lessCoins.activeSelf && !Saved().character[1].isUnlock);
        shop.PurchaseSuccessful(Product + "unlockcharacters");
        Assert.True(Saved().character[1].isUnlock && shop.btnSelect.activeSelf && !shop.BuyAllCharaters.activeSelf);
        shop.SelectVehicle();
        Engine.Frame();
        Assert.Equal(2, GameManager.Instance.CurrentChracter);
        // Selecting shows the "LevelCompleted" ad and loads scene 5. Once removeAds is set,
        // selecting again shows no ad.
        Assert.Equal("LevelCompleted", AdsUtility.lastAd);
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        Edit(d => d.removeAds = true);
        AdsUtility.lastAd = null;
        shop.SelectVehicle();
        Assert.Null(AdsUtility.lastAd);
        Shop<CharacterSelectionHandler>("character", 2).BackButton();
        Engine.Frame();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void GunShop_OfferAtStepFourBuyAndLoadLevel()
    {
        Edit(d => d.coins = 1500);
        // A counter value of 4 opens the gun shop's buy-all dialogue, and the counter reads 1
        // afterwards.
        PlayerPrefs.SetInt("UnlockAllDialogues", 4);
        GunSelectionHandler shop = Shop<GunSelectionHandler>("buses", 6);
        Assert.True(shop.BuyAllGunsDialogue.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockAllDialogues"));
        // Left and right cancel out, leaving one step right from the first gun, so GunNumber is 2
        // and the price is 1000.
        shop.LeftFun();
        shop.RightFun();
        shop.RightFun();
        Assert.Equal(2, shop.GunNumber);
        shop.btnBuyAllCharacter();
        shop.BuyButton();
        Assert.Equal(500, Saved().coins);
        shop.PurchaseSuccessful(Product + "allguns");
        Assert.True(Saved().Guns.All(g => g.isUnlock));
        Assert.False(shop.BuyAllGuns.activeSelf || shop.BuyAllGunsDialogue.activeSelf);
        // Selecting shows Loading and the big banner, and the level scene 6 is active after 0.2 s;
        // Back from a new shop returns to scene 4.
        shop.SelectVehicle();
        Assert.True(shop.Loading.activeSelf && AdsUtility.bigBannerShown);
        Engine.Run(0.2f);
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
        Shop<GunSelectionHandler>("buses", 6).BackButton();
        Engine.Frame();
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
    }

    static StoreHandler Store()
    {
        StoreHandler store = Make<StoreHandler>("Store", s =>
        {
            // Each item is a row holding a "Buy" button and a named button with an Image; Buyable
            // looks up the "Buy" sibling through the parent.
            Button Item(string name)
            {
                GameObject row = Panel(name + "Row", true);
                Make<Button>("Buy", null, row);
                Button b = Make<Button>(name, null, row);
                b.gameObject.AddComponent<Image>();
                return b;
            }
            s.UnlockAllBtn = Item("UnlockAll"); s.gunsButton = Item("Guns"); s.bikesbtn = Item("Bikes");
            s.levelsbutton = Item("Levels"); s.removeadsbtn = Item("RemoveAds"); s.chapterButton = Item("Chapter");
            s.coinsbuttonSprite = Sprites(2); s.inappsbuttonSprite = Sprites(2); s.levelsunlock2 = new Sprite();
            Fill(s);
        });
        Engine.Frame();
        return store;
    }

    /// <summary>
    /// An item counts as buyable only while both its own button and the sibling "Buy" button are
    /// interactable.
    /// </summary>
    static bool Buyable(Button b) { return b.interactable && b.transform.parent.Find("Buy").GetComponent<Button>().interactable; }

    [Fact]
    public void Store_ChecksOwnedItemsAndEachPurchase()
    {
        // Bikes 1 and 2 are owned, so the bikes item is not buyable from the start.
        Edit(d => { d.coins = 10; d.Bikes[1].isUnlock = d.Bikes[2].isUnlock = true; });
        StoreHandler store = Store();
        Assert.Equal("10", store.totalEarning.text);
        Assert.Same(store.inappsbuttonSprite[0], store.InappsButton.sprite);
        Assert.False(Buyable(store.bikesbtn));
        Assert.True(Buyable(store.gunsButton) && Buyable(store.levelsbutton) && Buyable(store.removeadsbtn) && Buyable(store.UnlockAllBtn));
        // None of these clicks changes coins; only the purchase callbacks below do.
        store.renoveads(); store.unlockbikes(); store.unlockguns(); store.unlocklevels(); store.unlockChapters();
        store.btnBuyCoins1(); store.btnBuyCoins2(); store.btnBuyCoins3(); store.btnBuyCoins4(); store.unlockall();
        Assert.Equal(10, Saved().coins);
        // The coin packs add 1000, 1500, 2000 and 2500 in turn: 10 becomes 1010, 2510, 4510 and
        // then 7010.
        foreach (var (id, coins) in new[] { ("buycoinsone", 1010), ("buycoinstwo", 2510), ("buycoinsthree", 4510), ("buycoinsfour", 7010) })
        {
            store.PurchaseSuccessful(Product + id);
            Assert.Equal(coins, Saved().coins);
        }
        Assert.Equal("7010", store.totalEarning.text);
        store.PurchaseSuccessful(Product + "removeads");
        store.PurchaseSuccessful(Product + "allguns");
        store.PurchaseSuccessful(Product + "alllevels");
        Assert.True(Saved().removeAds && Saved().Guns.All(g => g.isUnlock) && Saved().chapters[0].unlockLevels == 10);
        Assert.False(Buyable(store.removeadsbtn) || Buyable(store.gunsButton) || Buyable(store.levelsbutton));
        store.PurchaseSuccessful(Product + "chapters");
        Assert.True(Saved().chapters[1].isUnlock);
        // Buying chapters swaps the chapter button's sprite to levelsunlock2; after "levels2" is
        // also bought, the item is not buyable.
        Assert.Same(store.levelsunlock2, store.chapterButton.GetComponent<Image>().sprite);
        store.PurchaseSuccessful(Product + "levels2");
        Assert.Equal(10, Saved().chapters[1].unlockLevels);
        Assert.False(Buyable(store.chapterButton));
        // UnlockAll stays buyable until all bikes and character[1] are owned; the check only shows
        // that state after another purchase callback.
        Assert.True(Buyable(store.UnlockAllBtn));
        store.PurchaseSuccessful(Product + "allbikes");
        Edit(d => d.character[1].isUnlock = true);
        store.PurchaseSuccessful(Product + "none");
        Assert.False(Buyable(store.UnlockAllBtn));
        // Back from the store returns to scene 1.
        store.btnBack();
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Store_BuyGameDisablesEverything()
    {
        StoreHandler store = Store();
        // The "buygame" purchase grants the full game, ad removal, chapter 1 and rider 1, and
        // leaves none of the six items buyable.
        store.PurchaseSuccessful(Product + "buygame");
        GameData data = Saved();
        Assert.True(data.unlockGame && data.removeAds && data.chapters[1].isUnlock && data.character[1].isUnlock);
        Assert.DoesNotContain(new[] { store.UnlockAllBtn, store.gunsButton, store.bikesbtn, store.levelsbutton, store.removeadsbtn, store.chapterButton }, Buyable);
    }
}

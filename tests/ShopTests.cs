/*
 * End-to-end xUnit tests for the shop page. They drive the scene through Host, which finds objects
 * by slash-separated paths where [n] picks among same-named siblings, clicks them, and advances
 * frames or seconds. TestGame starts a fresh game and reads its coins and save data. Purchases
 * stay unpaid unless Store.payNextPurchases is set before the click. The special-offer tests reuse
 * one save folder across Host.Quit and Host.Boot, so restarts later in time can test the offer's
 * show-and-hide window.
 */
using System;
using System.IO;
using QuataVik;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Every shop path in these tests is built from this root, so moving the shop in the scene
    /// hierarchy means changing only this line.
    /// </summary>
    private const string Shop = "Canvas/Pages/Content/Shop";
    private const string Products = Shop + "/Products";

    private static double Gems()
    {
        // The balance is read live from the wallet, so it includes any gem a tap drops by chance.
        // Tests compare against a reading taken just before the action.
        return Wallet.Instance.GetCurrencyAmount(CurrencyType.Type_2);
    }

    private static ScaleDownButton BuyButton(string product)
    {
        // Each product entry keeps its buy control in a child named button. The unpaid test
        // watches that button's interactable flag turn off and then back on.
        return Host.Find(Products + "/" + product + "/button").GetComponent<ScaleDownButton>();
    }

    private static GameObject SpecialOfferButton()
    {
        return Host.Find(Shop + "/SpecialOffer");
    }

    /// <summary>
    /// Whether the special offer button shows after a restart that many minutes later.
    /// </summary>
    private static bool ShownAfterRestart(string folder, double minutes)
    {
        Host.Quit();
        // Quit must come first, so the booted game loads the save written by the previous session.
        Host.Boot(folder, minutes);
        return SpecialOfferButton().activeSelf;
    }

    /// <summary>
    /// The special offer's level is reached and a level starts, which is when the hidden button
    /// looks again.
    /// </summary>
    private static void ReachSpecialOfferLevel()
    {
        GameController.Instance.player.data.highestLevelReached = 10;
        TestGame.ClearLevel();
        Host.Wait(2);
    }

    [Fact]
    public void ShopListsGameAndStoreProductsWithTheStoresDescriptionsAndPrices()
    {
        TestGame.Start();

        string shop = Host.Show(Products);

        // Game products show a price such as $4.99, while store products show the store's own
        // string, such as 24.99 USD, so both formats are expected.
        Assert.Contains("GameProductButton(Clone)[0]/descriptionLabel: 6 hours of coins", shop);
        Assert.Contains("GameProductButton(Clone)[2]/priceLabel: $4.99", shop);
        Assert.Contains("IAPProductButton(Clone)[0]/description: 300 gems", shop);
        Assert.Contains("IAPProductButton(Clone)[2]/priceLabel: 24.99 USD", shop);
        Assert.DoesNotContain("Not available", shop);
        Assert.DoesNotContain("Double coins", shop);
        // Three game entries and three store entries make six children.
        Assert.Equal(6, Host.Find(Products).transform.childCount);
        Assert.True(BuyButton("IAPProductButton(Clone)[1]").gameObject.activeInHierarchy);
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothingAndTurnsTheButtonBackOn()
    {
        TestGame.Start();

        foreach (string product in new[] { "GameProductButton(Clone)[2]", "IAPProductButton(Clone)[2]" })
        {
            Host.Click(Products + "/" + product + "/button");
            // The button is disabled as soon as it is clicked, while the purchase is pending. Two
            // frames later the unpaid result has arrived and the button works again.
            Assert.False(BuyButton(product).interactable);
            Host.Frames(2);
            Assert.True(BuyButton(product).interactable);
        }

        Assert.Equal(0, TestGame.Coins());
        Assert.Equal(0, Gems());
    }

    [Fact]
    public void PaidPacksGrantHoursOfFarmingOrGems()
    {
        TestGame.Start();
        // From here on every purchase is paid, so each click completes within two frames.
        Store.payNextPurchases = true;
        // Pack i adds FarmingPerHour times hours[i] coins; for example, pack 0 with 100 per hour
        // adds 600. The coin check uses six decimal places because the amount is a double.
        double hour = GameController.Instance.gameLevel.world.FarmingPerHour();
        int[] hours = { 6, 12, 48 };
        int[] gems = { 300, 1750, 5000 };

        for (int i = 0; i < 3; i++)
        {
            double coins = TestGame.Coins();
            Host.Click(Products + "/GameProductButton(Clone)[" + i + "]/button");
            Host.Frames(2);
            Assert.Equal(coins + hour * hours[i], TestGame.Coins(), 6);

            double before = Gems();
            Host.Click(Products + "/IAPProductButton(Clone)[" + i + "]/button");
            Host.Frames(2);
            Assert.Equal(before + gems[i], Gems());
        }
    }

    [Fact]
    public void PaidSpecialOfferGivesLastingDoubleCoinsAndFiveHundredGems()
    {
        string folder = TestGame.Start();
        ReachSpecialOfferLevel();
        Host.Click(Shop + "/SpecialOffer");
        Host.Wait(1);
        Assert.Contains("2.99 USD", Host.Show("ForegroundCanvas/SpecialOfferPopup"));
        // A tap may drop a gem by chance, so the gems are counted from here.
        double gems = Gems();
        Store.payNextPurchases = true;

        Host.Click("ForegroundCanvas/SpecialOfferPopup/button");
        // Three frames let the paid purchase complete and the reward popup open.
        Host.Frames(3);

        Assert.True(TestGame.Data().playerData.x2CoinsPurchased);
        Assert.Contains("500", Host.Show("ForegroundCanvas/SpecialOfferRewardPopup(Clone)"));
        Assert.Equal(gems + 500, Gems());
        Host.Wait(3);
        // After three seconds the reward popup is gone, and Host.Find throws ArgumentException for
        // a path that no longer resolves.
        Assert.Throws<ArgumentException>(() => Host.Find("ForegroundCanvas/SpecialOfferRewardPopup(Clone)"));

        Host.Quit();
        Host.Boot(folder);
        Assert.True(TestGame.Data().playerData.x2CoinsPurchased);
        // After the restart, the flag and the gem total come from the save, and a bought offer
        // keeps its button hidden.
        Assert.False(SpecialOfferButton().activeSelf);
        Assert.Equal(gems + 500, Gems());
    }

    [Fact]
    public void UnpaidSpecialOfferAndRestoreGrantNothing()
    {
        TestGame.Start();
        ReachSpecialOfferLevel();
        Host.Click(Shop + "/SpecialOffer");
        Host.Wait(1);
        double gems = Gems();
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured so the restore request can be found in the log. The original
        // writer is put back before the asserts.
        Console.SetOut(log);

        Host.Click("ForegroundCanvas/SpecialOfferPopup/button");
        Host.Frames(2);
        Host.Click(Shop + "/RestorePurchases");
        Console.SetOut(console);

        Assert.Contains("[Store] restore purchases", log.ToString());
        Assert.False(TestGame.Data().playerData.x2CoinsPurchased);
        Assert.Equal(gems, Gems());
        Assert.Throws<ArgumentException>(() => Host.Find("ForegroundCanvas/SpecialOfferRewardPopup(Clone)"));
    }

    [Fact]
    public void SpecialOfferShowsFromItsLevelFor24HoursThenHidesUntil72Hours()
    {
        string folder = TestGame.Start();
        Assert.False(SpecialOfferButton().activeSelf);

        ReachSpecialOfferLevel();
        Assert.True(SpecialOfferButton().activeSelf);

        // Restarts add up: 23 hours is still inside the 24-hour window, and 2 more make 25, so the
        // button is hidden. Clearing a level does not bring it back. 48 more hours make 73, past
        // 72, so it shows again, and it is still shown 23 hours after that.
        Assert.True(ShownAfterRestart(folder, 23 * 60));
        Assert.False(ShownAfterRestart(folder, 2 * 60));
        TestGame.ClearLevel();
        Host.Wait(2);
        Assert.False(SpecialOfferButton().activeSelf);
        Assert.True(ShownAfterRestart(folder, 48 * 60));
        Assert.True(ShownAfterRestart(folder, 23 * 60));
    }

    [Fact]
    public void SpecialOfferPopupWithoutAStoreProductReadsNotAvailableAndHasNoBuyButton()
    {
        TestGame.Start();
        IAPProductConfig unsold = ScriptableObject.CreateInstance<IAPProductConfig>();
        // The store has no product with this id, so the popup has nothing to sell. The popup is
        // queued and initialized directly rather than opened from the shop.
        unsold.productId = "unsold";

        SpecialOfferPopup popup = NavigationPopup.Instance.AddPopupToQueue("SpecialOfferPopup", Priority.High) as SpecialOfferPopup;
        popup.Initialize(unsold);
        Host.Wait(1);

        Assert.Contains("Not available", Host.Show("ForegroundCanvas/SpecialOfferPopup"));
        Assert.False(Host.Find("ForegroundCanvas/SpecialOfferPopup/button").activeSelf);
    }

    [Fact]
    public void BuyGemsButtonUnlocksAboveLevel20AndScrollsTheShopToTheGems()
    {
        TestGame.Start();
        ScaleDownButton button = Host.Find(Shop + "/BuyGemsPanel").GetComponent<ScaleDownButton>();
        RectTransform shop = (RectTransform)Host.Find(Shop).transform;
        GameController.Instance.player.data.highestLevelReached = 20;
        TestGame.ClearLevel();
        Host.Wait(2);
        Host.Click(Shop + "/BuyGemsPanel");
        Assert.False(button.interactable);
        // At level 20 the panel stays locked, so the click leaves the shop at y 0.
        Assert.Equal(0, shop.anchoredPosition.y);

        GameController.Instance.player.data.highestLevelReached = 21;
        TestGame.ClearLevel();
        Host.Wait(2);
        Host.Click(Shop + "/BuyGemsPanel");

        Assert.True(button.interactable);
        // At 21 the click scrolls the shop by half its height; a rect 2000 tall ends at y 1000.
        // The positive check stops a zero height from passing.
        Assert.Equal(shop.sizeDelta.y / 2, shop.anchoredPosition.y);
        Assert.True(shop.anchoredPosition.y > 0);
    }
}

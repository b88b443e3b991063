/*
 * Plays the game's scenes through xunit tests: each test loads a scene, calls menu, shop and popup
 * handlers as their buttons would, advances time with Wait, then asserts on visible objects, text
 * fields, captured console output and the wallet's stored state. The constructor clears engine
 * objects, Globals, handler singletons and constants, so each test starts with no state left by
 * another. The helpers build on one another: OpenConfirmPopup calls LogIn, which calls StartGame.
 * Toasts and logs go to the console, so they are checked by substring in the captured writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using gg.now.wallet.Sdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game from the example's scenes on the engine stand-in, from nothing.
public class GameTests
{
    /// <summary>
    /// The cut form keeps the first 8 characters and the last 6 of the address: "0x123456" + "..."
    /// + "345678".
    /// </summary>
    const string Address = "0x1234567890abcdef1234567890abcdef12345678";
    const string CutAddress = "0x123456...345678";
    /// <summary>
    /// Console.SetOut points at this writer, so every test can search everything logged so far.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly NowGGWalletSdkManager wallet;

    public GameTests()
    {
        Engine.Reset();
        // Strings become "" and any other field gets a fresh default, such as 0 for NumCannies,
        // which ExpiredSessionLogsOut checks is cleared again.
        foreach (FieldInfo field in typeof(Globals).GetFields())
            field.SetValue(null, field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType));
        // The wallet handler's singleton field is private, so it is cleared through reflection.
        typeof(WalletHandler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MainMenuHandler.Instance = null;
        NftShopHandler.Instance = null;
        ConfirmNftPurchase.Instance = null;
        // FailedNftPurchasesLeaveTheConfirmPopupOpen blanks this header to make the purchase
        // endpoint answer with failure.
        Constants.AuthHeader = "YOUR_AUTH_TOKEN";
        Constants.NftPurchaseEndpoint = NftPurchaseEndpoint.Start();
        Scenes.Register();
        Console.SetOut(output);
        // The wallet is fetched after Engine.Reset, and tests then seed its name, address,
        // Balances and Nfts before logging in.
        wallet = NowGGWalletSdkManager.Instance;
        wallet.UserName = "Alice";
        wallet.WalletAddress = Address;
    }

    /// <summary>
    /// Passes a step size of 1/30 s, so Wait(1) covers about 30 steps of frame updates and timers.
    /// </summary>
    static void Wait(float seconds) => Engine.Step(seconds, 1 / 30f);

    /// <summary>
    /// First throws if no object carries a component of type T.
    /// </summary>
    static T Script<T>() => Engine.Objects.SelectMany(o => o.components).OfType<T>().First();

    /// <summary>
    /// Returns null for both inactive and missing objects, so Assert.Null means "not on screen".
    /// </summary>
    static GameObject Shown(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static MainMenuHandler Menu => MainMenuHandler.Instance;

    void StartGame()
    {
        SceneManager.LoadScene(Scenes.First);
        // Half a second is enough: StartLoadsMainMenuLoggedOut shows MainMenu is loaded by 0.2 s.
        Wait(0.5f);
    }

    void LogIn()
    {
        StartGame();
        Menu.Login();
        Menu.LoginWithNowGGWallet();
        // The login popup and loading indicator are still up at 0.5 s and gone by 1.5 s.
        Wait(1.5f);
    }

    void OpenConfirmPopup()
    {
        LogIn();
        Menu.ShowNftShop();
        Wait(0.1f);
        // For id "2" the popup shows "NFT ID #2", the birdie sprite and a cost of 150.
        NftShopHandler.Instance.ShowConfirmationPopup("2");
    }

    [Fact]
    public void StartLoadsMainMenuLoggedOut()
    {
        SceneManager.LoadScene(Scenes.First);
        // At 0.05 s the first scene is still loaded, and by 0.2 s the sdk is initialised and
        // MainMenu has replaced it.
        Wait(0.05f);
        Assert.Equal(Scenes.First, Engine.LoadedScene);
        Wait(0.15f);
        Assert.Contains("Wallet sdk initialised", output.ToString());
        Assert.Equal("MainMenu", Engine.LoadedScene);
        Assert.NotNull(Shown("GoLoginButton"));
        Assert.Null(Shown("GoContainerProfile"));
    }

    [Fact]
    public void LoginShowsProfileWithWalletBalance()
    {
        // Balances are keyed by coin contract address, a colon, then wallet address.
        wallet.Balances[Constants.CoinContractAddress + ":" + Address] = 120;
        StartGame();
        Menu.Login();
        Menu.LoginWithNowGGWallet();
        Wait(0.5f);
        Assert.NotNull(Shown("GoPopupLogin"));
        Assert.NotNull(Shown("GoLoadingIndicator"));
        Wait(1);
        Assert.Null(Shown("GoPopupLogin"));
        Assert.Null(Shown("GoLoadingIndicator"));
        Assert.Equal("Alice", Menu.TextUserName.text);
        Assert.Equal(CutAddress, Menu.TextWalletAddress.text);
        Assert.Equal("120", Menu.TextCannyCount.text);
    }

    [Fact]
    public void LoginErrorsShowToasts()
    {
        // Loading MainMenu directly skips the first scene, so the sdk was never initialised and
        // login only shows a toast.
        SceneManager.LoadScene("MainMenu");
        Wait(0.1f);
        Menu.LoginWithNowGGWallet();
        Assert.Contains("Toast: Please initialise the sdk first", output.ToString());
        // An empty address makes the wallet connection fail even after a full start.
        wallet.WalletAddress = "";
        LogIn();
        Assert.Contains("Toast: No wallet account approved the connection", output.ToString());
        Assert.NotNull(Shown("GoLoginButton"));
    }

    [Fact]
    public void CannyAmountPricedInStepsOf20()
    {
        StartGame();
        Menu.ShowBuyCannyPopup();
        Menu.IncreaseCannySelectedCount();
        // The count starts at 20 and rises by 20, so one increase gives 40, priced at 0.75 each:
        // 40 × 0.75 = 30.00.
        Assert.Equal("40 CANNY = $ 30.00", Menu.TextCannyPrice.text);
        Menu.HideBuyCannyPopup();
        Assert.Null(Shown("GoPopupBuyCanny"));
    }

    [Fact]
    public void CannyAmountStaysWithin20And2020()
    {
        StartGame();
        // Decreasing at the minimum leaves 20.
        Menu.DecreaseCannySelectedCount();
        Assert.Equal("20", Menu.TextCannySelected.text);
        // 110 steps from 20 would reach 2220, but the count stops at 2020: 2020 × 0.75 = 1515.00.
        for (int i = 0; i < 110; i++) Menu.IncreaseCannySelectedCount();
        Assert.Equal("2020 CANNY = $ 1515.00", Menu.TextCannyPrice.text);
    }

    [Fact]
    public void UnpaidCannyPurchaseIsLogged()
    {
        LogIn();
        Menu.IncreaseCannySelectedCount();
        Menu.InitiateBuyCanny();
        Assert.NotNull(Shown("GoLoadingIndicator"));
        Wait(1);
        // Without the paid flag the purchase errors and the balance stays 0.
        Assert.Contains("OnBuyCannyError: ", output.ToString());
        Assert.Equal("0", Menu.TextCannyCount.text);
        Wait(60);
        Assert.Null(Shown("GoLoadingIndicator"));
    }

    [Fact]
    public void PaidCannyPurchaseReadsBalanceAgain()
    {
        LogIn();
        // With this flag set, the purchase succeeds and the balance is read again as 40.
        wallet.IsPaidForTests = true;
        Menu.IncreaseCannySelectedCount();
        Menu.InitiateBuyCanny();
        Wait(1);
        Assert.Equal("40", Menu.TextCannyCount.text);
        Assert.Equal("40 Canny", Menu.TextCannyPuchasedCount.text);
        Menu.CloseCannyPurchasedConfirmationPopup();
        Assert.Null(Shown("GoPopupCannyPurchased"));
    }

    [Fact]
    public void NftShopShowsConfirmPopup()
    {
        OpenConfirmPopup();
        ConfirmNftPurchase confirm = ConfirmNftPurchase.Instance;
        Assert.Equal("0", NftShopHandler.Instance.textCannyCount.text);
        Assert.Equal("NFT ID #2", confirm.TextNftId.text);
        Assert.Equal("Alice", confirm.TextUserName.text);
        Assert.Equal(CutAddress, confirm.TextWalletAddress.text);
        Assert.Equal("150 CAnnY", confirm.TextCannyCost.text);
        Assert.Equal("birdie", confirm.ImageNft.sprite.name);
        confirm.CloseConfirmPurchasePopup();
        Assert.Null(Shown("GoPopupConfirm"));
        NftShopHandler.Instance.ShowMainMenu();
        Wait(0.1f);
        Assert.Equal("MainMenu", Engine.LoadedScene);
    }

    [Fact]
    public void BuyingAnNftAddsItToTheCollection()
    {
        OpenConfirmPopup();
        ConfirmNftPurchase.Instance.BuyNft();
        Wait(0.2f);
        Assert.Null(Shown("GoPopupConfirm"));
        Assert.Equal("birdie has been added to your NFT Collection", Script<NftPurchasedConfirmation>().TextMessage.text);
        Assert.Equal(new[] { "birdie" }, wallet.Nfts[Address]);
    }

    [Fact]
    public void FailedNftPurchasesLeaveTheConfirmPopupOpen()
    {
        OpenConfirmPopup();
        // Replacing the transaction data makes the wallet reject the call; restoring it and
        // blanking the header then fails at the endpoint instead.
        NftShopHandler.Instance.GetNftItemDetails("2").data = "not a call";
        ConfirmNftPurchase.Instance.BuyNft();
        Wait(0.2f);
        Assert.Contains("Nft transaction failed. Aborting.", output.ToString());
        NftShopHandler.Instance.GetNftItemDetails("2").data = "0x095ea7b3";
        Constants.AuthHeader = "";
        ConfirmNftPurchase.Instance.BuyNft();
        Wait(0.2f);
        Assert.Contains("{\"success\": false}", output.ToString());
        Assert.NotNull(Shown("GoPopupConfirm"));
        Assert.Null(Shown("GoPopupPurchaseConfirmed"));
        Assert.False(wallet.Nfts.ContainsKey(Address));
    }

    [Fact]
    public void CollectionShowsTheKnownNftsOfTheWallet()
    {
        // Only "Birdie" has an object in the collection; "dragon" is just logged, and no Froggy
        // object appears.
        wallet.Nfts[Address] = new List<string> { "Birdie", "dragon" };
        LogIn();
        Menu.ShowProfile();
        Wait(0.1f);
        UserProfileHandler profile = Script<UserProfileHandler>();
        Assert.Equal(CutAddress, profile.TextWalletAddress.text);
        Assert.NotNull(Shown("GoLoadingSpinner"));
        Assert.Null(Shown("GoNftBirdie"));
        // The spinner is still up at 0.1 s and gone by 5.1 s.
        Wait(5);
        Assert.NotNull(Shown("GoNftBirdie"));
        Assert.Null(Shown("GoNftFroggy"));
        Assert.Null(Shown("GoLoadingSpinner"));
        Assert.Contains("got nft: dragon", output.ToString());
    }

    [Fact]
    public void ExpiredSessionLogsOut()
    {
        wallet.Balances[Constants.CoinContractAddress + ":" + Address] = 120;
        LogIn();
        Assert.Equal(120, Globals.NumCannies);
        // Expiry shows a toast, resets the canny count to 0 and brings back the login button.
        wallet.ExpireSession();
        Wait(0.1f);
        Assert.Contains("Toast: sessionExpired", output.ToString());
        Assert.Equal(0, Globals.NumCannies);
        Assert.NotNull(Shown("GoLoginButton"));
    }

    [Fact]
    public void LoadingIndicatorSpinsAndHidesAfter90Seconds()
    {
        StartGame();
        Menu.GoLoadingIndicator.SetActive(true);
        Wait(1);
        // After 1 s the indicator has turned to -200 degrees, checked to one decimal place, so it
        // spins about 200 degrees per second in the negative direction.
        Assert.Equal(-200, Menu.GoLoadingIndicator.transform.eulerAngles.z, 1);
        Wait(89);
        Assert.Null(Shown("GoLoadingIndicator"));
    }
}

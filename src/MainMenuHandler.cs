/*
 * Runs the main menu. It shows either a login button or the profile with the live CANNY token
 * balance, starts the wallet login, and handles choosing and buying CANNY in steps of 20. Profile
 * data comes from Globals, which WalletDelegateHandler fills on session approval before it calls
 * SetProfileDetailsHelper through the static Instance. Balance reads are asynchronous SDK calls
 * whose success callback updates Globals.NumCannies and the counter text. Purchases go through
 * WalletHandler.BuyCanny, and the delegate's success callback returns here through
 * UpdateCannyBalanceAfterPurchase.
 */
using gg.now.wallet.Sdk;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuHandler : MonoBehaviour
{
    public GameObject GoLoginButton;
    public GameObject GoContainerProfile;
    public GameObject GoPopupLogin;
    public GameObject GoPopupCannyPurchased;
    public GameObject GoPopupBuyCanny;
    public GameObject GoLoadingIndicator;

    public Image ImageAvatar;
    public TMPro.TMP_Text TextUserName;
    public TMPro.TMP_Text TextWalletAddress;
    public TMPro.TMP_Text TextCannyPrice;
    public TMPro.TMP_Text TextCannySelected;
    public TMPro.TMP_Text TextCannyCount;
    public TMPro.TMP_Text TextCannyPuchasedCount;

    int currentSelectedCannyCount = 20;
    const int CANNY_INCREMENT_COUNT = 20;
    const float CANNY_PRICE_USD = 0.75f;
    /// <summary>
    /// Set only by the post-purchase path, so that UpdateCannyBalance also shows the purchased
    /// popup; a profile refresh clears it.
    /// </summary>
    bool isViaPurchaseFlow = false;
    public static MainMenuHandler Instance;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        SetProfileDetails();
    }
    public void SetProfileDetailsHelper()
    {
        // Waits one second, then runs SetProfileDetails, which also closes the login popup and the
        // loading indicator.
        Invoke("SetProfileDetails", 1.0f);
    }
    public void SetProfileDetails()
    {
        if (!Globals.IsUserLoggedIn)
        {
            GoLoginButton.SetActive(true);
            GoContainerProfile.SetActive(false);
        }
        else
        {
            GoLoginButton.SetActive(false);
            GoContainerProfile.SetActive(true);

            TextUserName.text = Globals.UserName;
            Debug.Log("DemoGame: wallet address: " + Utils.GetWalletAddress());
            TextWalletAddress.text = Utils.GetTruncatedWalletAddress();
            TextCannyCount.text = Globals.NumCannies.ToString();

            isViaPurchaseFlow = false;
            UpdateCannyBalance();
        }
        HideLoginPopup();
    }

    public void UpdateCannyBalanceAfterPurchase()
    {
        GoLoadingIndicator.SetActive(false);
        isViaPurchaseFlow = true;
        // The balance query runs half a second after the purchase callback.
        Invoke(nameof(UpdateCannyBalance), 0.5f);
    }

    public void UpdateCannyBalance()
    {
        GoPopupBuyCanny.SetActive(false);

        // This call is asynchronous and its balance lands in OnTokenRespSuccess, so the purchased
        // popup below can appear before the counter changes.
        NowGGWalletSdkManager.Instance.GetTokenBalance(Constants.CoinContractAddress, Constants.CAIPChainId, Utils.GetWalletAddress(), OnTokenRespSuccess, OnTokenRespError);
        if (isViaPurchaseFlow)
        {
            TextCannyPuchasedCount.text = Globals.CurrentlyBuyingCannyCount.ToString() + " Canny";
            GoPopupCannyPurchased.SetActive(true);
        }
    }
    void OnTokenRespSuccess(String tokenBalance)
    {
        Debug.Log("DemoGame: Got token balance: " + tokenBalance);
        // The balance string is parsed as a double and truncated, so "12.9" becomes 12; a
        // non-numeric string throws here.
        Globals.NumCannies = (int)Convert.ToDouble(tokenBalance);
        TextCannyCount.text = Globals.NumCannies.ToString();
    }

    void OnTokenRespError(String message)
    {
        Debug.Log("DemoGame: Got OnTokenRespError: " + message);
    }

    void OnEnable()
    {
        SetCannyTexts();
    }

    public void CloseCannyPurchasedConfirmationPopup()
    {
        GoPopupCannyPurchased.SetActive(false);
    }

    public void Login()
    {
        GoPopupLogin.SetActive(true);
    }

    public void ShowNftShop()
    {
        SceneManager.LoadScene("NftShop");
    }

    public void ShowBuyCannyPopup()
    {
        GoPopupBuyCanny.SetActive(true);
    }

    public void ShowProfile()
    {
        SceneManager.LoadScene("UserProfile");
    }

    public void HideLoginPopup()
    {
        GoLoadingIndicator.SetActive(false);
        GoPopupLogin.SetActive(false);
    }

    public void HideBuyCannyPopup()
    {
        GoPopupBuyCanny.SetActive(false);
    }

    public void LoginWithNowGGWallet()
    {
        WalletHandler.Instance.ConnectNowGGWallet();
        GoLoadingIndicator.SetActive(true);
    }

    public void IncreaseCannySelectedCount()
    {
        // The check runs before adding, so the count can reach 2020: at 2000 the test fails and 20
        // is added, and at 2020 the method stops.
        if (currentSelectedCannyCount > 2000) return;
        currentSelectedCannyCount += CANNY_INCREMENT_COUNT;
        SetCannyTexts();
    }

    public void DecreaseCannySelectedCount()
    {
        // Keeps the minimum at one step, so at 20 the button does nothing.
        if (currentSelectedCannyCount <= CANNY_INCREMENT_COUNT) return;
        currentSelectedCannyCount -= CANNY_INCREMENT_COUNT;
        SetCannyTexts();
    }

    void SetCannyTexts()
    {
        // For example, 40 CANNY gives 40 * 0.75 = 30, shown as "40 CANNY = $ 30.00".
        float cannyPriceUsd = currentSelectedCannyCount * CANNY_PRICE_USD;
        TextCannySelected.text = currentSelectedCannyCount.ToString();
        TextCannyPrice.text = string.Format("{0} CANNY = $ {1:0.00}", currentSelectedCannyCount, cannyPriceUsd);
    }

    public void InitiateBuyCanny()
    {
        Debug.Log("DemoGame: Buying: " + currentSelectedCannyCount.ToString());
        GoLoadingIndicator.SetActive(true);
        // Hides the indicator after 60 seconds in case no purchase callback arrives.
        Invoke(nameof(HideLoadingIndicator), 60.0f);
        // Saved so the purchased popup can show the amount after the wallet callback.
        Globals.CurrentlyBuyingCannyCount = currentSelectedCannyCount;
        WalletHandler.Instance.BuyCanny(currentSelectedCannyCount);
    }

    void HideLoadingIndicator()
    {
        GoLoadingIndicator.SetActive(false);
    }
}

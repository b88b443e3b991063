/*
 * Shows the profile scene: user name, truncated wallet address, cached CANNY count, and one object
 * per owned NFT. Start hides every NFT object, then queries the wallet's NFTs five seconds later
 * and reveals each object whose metadata name matches a catalogue name. The loading spinner clears
 * when the list has been processed, or after 30 seconds regardless.
 */
using gg.now.wallet.Sdk;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UserProfileHandler : MonoBehaviour
{
    public Image ImageAvatar;
    public TMPro.TMP_Text TextUserName;
    public TMPro.TMP_Text TextWalletAddress;
    public TMPro.TMP_Text TextCannyCount;

    public GameObject GoNftFroggy;
    public GameObject GoNftBirdie;
    public GameObject GoNftPengu;
    public GameObject GoNftFlyie;
    public GameObject GoNftRabby;

    public GameObject GoLoadingSpinner;

    void Start()
    {
        GoLoadingSpinner.SetActive(true);
        TextUserName.text = Globals.UserName;
        TextWalletAddress.text = Utils.GetTruncatedWalletAddress();
        TextCannyCount.text = Globals.NumCannies.ToString();
        HideAllNfts();
        Invoke(nameof(FetchNfts), 5.0f);
        Invoke(nameof(HideLoadingSpinner), 30.0f);
    }

    /// <summary>
    /// The post-decrement in the retry check allows three retries: it passes at 3, 2 and 1 and
    /// fails at 0.
    /// </summary>
    int retryFetchingNftsCount = 3;

    public void FetchNfts()
    {
        NowGGWalletSdkManager.Instance.GetNfts(Constants.CAIPChainId, Utils.GetWalletAddress(), OnNftsReceived, OnGetNftError);
    }

    public void HideLoadingSpinner()
    {
        GoLoadingSpinner.SetActive(false);
    }

    public void ShowLoadingSpinner()
    {
        GoLoadingSpinner.SetActive(true);
    }

    public void HideAllNfts()
    {
        GoNftFroggy.SetActive(false);
        GoNftBirdie.SetActive(false);
        GoNftPengu.SetActive(false);
        GoNftFlyie.SetActive(false);
        GoNftRabby.SetActive(false);
    }

    void OnGetNftError(string message)
    {
        Debug.Log("OnGetNftError: " + message);
    }

    void OnNftsReceived(List<Nft> nfts)
    {
        Debug.Log("OnNftsReceived called");
        try
        {
            foreach (Nft nft in nfts)
            {
                // Missing metadata gives a null name, which matches none of the checks below.
                string nftItemName = nft.metadata?.name;
                Debug.Log("DemoGame: got nft: " + nftItemName);

                // Matching ignores case, so "Froggy" shows GoNftFroggy, and unknown names are
                // skipped; penguin maps to GoNftPengu and rabbie to GoNftRabby.
                if (string.Equals(nftItemName, "froggy", System.StringComparison.OrdinalIgnoreCase))
                    GoNftFroggy.SetActive(true);
                else if (string.Equals(nftItemName, "birdie", System.StringComparison.OrdinalIgnoreCase))
                    GoNftBirdie.SetActive(true);
                else if (string.Equals(nftItemName, "penguin", System.StringComparison.OrdinalIgnoreCase))
                    GoNftPengu.SetActive(true);
                else if (string.Equals(nftItemName, "flyie", System.StringComparison.OrdinalIgnoreCase))
                    GoNftFlyie.SetActive(true);
                else if (string.Equals(nftItemName, "rabbie", System.StringComparison.OrdinalIgnoreCase))
                    GoNftRabby.SetActive(true);
            }
            HideLoadingSpinner();
        }
        catch (System.Exception e)
        {
            // If anything in the loop throws, the spinner stays up until the 30-second timeout and
            // the fetch is retried after two seconds.
            Debug.Log("Demogame: " + e.StackTrace);
            Debug.Log("DemoGame: Exception in getting NFTs. Retrying...");
            if (retryFetchingNftsCount-- > 0)
                Invoke(nameof(FetchNfts), 2.0f);
        }
    }


    public void ShowMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}

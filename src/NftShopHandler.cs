/*
 * Holds the fixed NFT catalogue and the shop scene's actions. Awake registers five items keyed by
 * the id strings "1" to "5" and publishes Instance, so code elsewhere, such as WalletHandler and
 * the confirmation popups, looks items up through it; this only works while the shop scene object
 * exists. Choosing an item records its id and price in Globals and opens the confirmation popup.
 */
using gg.now.wallet.Sdk;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NftShopHandler : MonoBehaviour
{
    Dictionary<string, NftItem> nftItems = new Dictionary<string, NftItem>();
    public TMPro.TMP_Text textCannyCount;

    public GameObject goConfirmPopup;

    public static NftShopHandler Instance;

    private void Awake()
    {
        Instance = this;
        // Each key must equal its item id, since sprite indexing and lookups use the id, and Add
        // throws if a key repeats. The data string is sent unchanged as transaction data by
        // WalletHandler.GetNftPurchaseApproval.
        nftItems.Add("1", new NftItem(
            "1",
            "froggy",
            "https://ipfs.io/ipfs/QmYrHGJJ1qWYviBUpLb2brmVdZdQLReCZeP14sHjt2r4ZV",
            300,
            "0x095ea7b3000000000000000000000000ff9f4c235d1508176cbe99891585e86b8fd3f09100000000000000000000000000000000000000000000001043561a8829300000"
        ));
        nftItems.Add("2", new NftItem(
            "2",
            "birdie",
            "https://ipfs.io/ipfs/Qmdy25RxqWxGHGKFoVD9kjuFkhyy9sm849k44v3dAu3r2A",
            150,
            "0x095ea7b3000000000000000000000000ff9f4c235d1508176cbe99891585e86b8fd3f09100000000000000000000000000000000000000000000000821ab0d4414980000"
        ));
        nftItems.Add("3", new NftItem(
            "3",
            "penguin",
            "https://ipfs.io/ipfs/QmZx6pxXVPqjPiTVZFbptYMP9grQWVwMkrCDPbnE4o7H4S",
            200,
            "0x095ea7b3000000000000000000000000ff9f4c235d1508176cbe99891585e86b8fd3f09100000000000000000000000000000000000000000000000ad78ebc5ac6200000"
        ));
        nftItems.Add("4", new NftItem(
            "4",
            "rabbie",
            "https://ipfs.io/ipfs/QmWrn62ippRoFRmN45WLgRfm95AdJRykL2PmFjKrtjo2nB",
            50,
            "0x095ea7b3000000000000000000000000ff9f4c235d1508176cbe99891585e86b8fd3f091000000000000000000000000000000000000000000000002b5e3af16b1880000"
        ));
        nftItems.Add("5", new NftItem(
            "5",
            "flyie",
            "https://ipfs.io/ipfs/QmX6Ttu6vKUjZfcEifBLPfJknMGiGGfq5a61xKpebMNSeF",
            350,
            "0x095ea7b3000000000000000000000000ff9f4c235d1508176cbe99891585e86b8fd3f091000000000000000000000000000000000000000000000012f939c99edab80000"
        ));
    }

    private void Update()
    {
        // Refreshed every frame so the counter follows Globals.NumCannies without needing
        // callbacks.
        textCannyCount.text = Globals.NumCannies.ToString();
    }

    public NftItem GetNftItemDetails(string nftId)
    {
        // An unknown id throws KeyNotFoundException.
        return nftItems[nftId];
    }

    public void ShowMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void ShowConfirmationPopup(string nftId)
    {
        Debug.Log("buying: " + nftId);
        string itemCost = nftItems[nftId].cannyPrice.ToString();

        Globals.CurrentlyPurchasingNftId = nftId;
        // For id "2", this stores "150 CAnnY" as the display text.
        Globals.CurrentlyPurchasingNftPrice = itemCost + " CAnnY";
        goConfirmPopup.SetActive(true);
    }
}

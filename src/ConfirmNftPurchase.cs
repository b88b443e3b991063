/*
 * Runs the NFT purchase confirmation popup: it shows the item chosen in the shop, asks the wallet
 * to send the purchase transaction, and, once the wallet delegate reports a successful
 * transaction, posts a purchase request to the backend and switches to the confirmed popup. The
 * item being bought is read from Globals, which NftShopHandler.ShowConfirmationPopup fills
 * beforehand. Instance is set in Awake so WalletDelegateHandler can reach this component from SDK
 * callbacks.
 */
using gg.now.wallet.Sdk;
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmNftPurchase : MonoBehaviour
{
    public GameObject GoContainerConfirm;
    public GameObject GoLoadingIndicator;
    public GameObject GoPopupPurchaseConfirmed;

    public TMPro.TMP_Text TextNftId;
    public TMPro.TMP_Text TextUserName;
    public TMPro.TMP_Text TextWalletAddress;
    public TMPro.TMP_Text TextCannyCost;

    public Image ImageNft;
    public Sprite[] SpriteNfts;

    string transactionHash;
    bool isTransactionStatusAvailable;

    public static ConfirmNftPurchase Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        TextUserName.text = Globals.UserName;
        TextWalletAddress.text = Utils.GetTruncatedWalletAddress();
        TextNftId.text = "NFT ID #" + Globals.CurrentlyPurchasingNftId;
        TextCannyCost.text = Globals.CurrentlyPurchasingNftPrice;

        // The id string, such as "3", is parsed and used directly as the sprite index, so
        // SpriteNfts needs an entry at position 3; a non-numeric id throws here.
        int nftId = Convert.ToInt32(Globals.CurrentlyPurchasingNftId);
        ImageNft.sprite = SpriteNfts[nftId];
    }

    public void CloseConfirmPurchasePopup()
    {
        GoContainerConfirm.SetActive(false);
    }

    public void BuyNft()
    {
        GoLoadingIndicator.SetActive(true);
        // Nothing comes back to this method; the outcome arrives later through
        // WalletDelegateHandler.OnTransactionCompletedSuccess, which calls SendPurchaseNftRequest.
        WalletHandler.Instance.GetNftPurchaseApproval();
    }

    /// <summary>
    /// nftName is the extra passed through SendTransaction, which is the item's name such as
    /// "froggy", and it becomes nft_type in the request body.
    /// </summary>
    public void SendPurchaseNftRequest(TransactionInfo transaction, string nftName)
    {
        Debug.Log("SendPurchaseNftRequest called with status: " + transaction.status);
        // Statuses other than failed and success fall through both checks and leave the loading
        // indicator showing.
        if (transaction.status == "failed")
        {
            Debug.Log("DemoGame: Nft transaction failed. Aborting.");
            isTransactionStatusAvailable = true;
            return;
        }
        if (transaction.status == "success")
        {
            isTransactionStatusAvailable = true;
            Debug.Log("DemoGame: SendPrucaseNftRequestDelayed called");
            NftShopHandler.Instance.GetNftItemDetails(Globals.CurrentlyPurchasingNftId);

            string address = Utils.GetWalletAddress();
            Debug.Log("DemoGame: name: " + nftName + ", address: " + address);

            JSONNode requestData = JSON.Parse("{}");
            requestData["nft_type"] = nftName;
            requestData["buyer_address"] = Utils.GetWalletAddress();

            StartCoroutine(Utils.SendPostRequest(Constants.NftPurchaseEndpoint, requestData, NftPurchaseResponseHandler));
        }
    }

    void NftPurchaseResponseHandler(string apiResponse)
    {
        Debug.Log("DemoGame: NftPurchase respo: " + apiResponse);
        JSONNode node = JSON.Parse(apiResponse);
        // When success is false or missing, the popups are left as they are.
        if (node["success"].AsBool)
        {
            string txnId = node["transactionId"].Value;
            Debug.Log("NFT purchased: txn id: " + txnId);
            NftPurchaseCompleted(apiResponse);
        }
    }

    public void NftPurchaseCompleted(string reason)
    {
        GoLoadingIndicator.SetActive(false);
        GoContainerConfirm.SetActive(false);
        GoPopupPurchaseConfirmed.SetActive(true);
    }
}

/*
 * A lazily created singleton that wraps the wallet SDK manager for the game. Init builds the
 * WalletDelegateHandler and hands it to the SDK; callbacks added with AddOnConnectCallback run on
 * the first successful connection only. The connect, buy and NFT purchase methods each catch the
 * SDK's not-connected and not-initialised exceptions and show a toast instead, and their results
 * come back through the delegate rather than to the caller.
 */
using System.Collections.Generic;
using UnityEngine;
using gg.now.wallet.Sdk;
using UnityEngine.SceneManagement;

public class WalletHandler
{
    private static WalletHandler instance;

    List<VoidCallback> OnConnectCallbacks = new List<VoidCallback>();

    public static WalletHandler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WalletHandler();
            }
            return instance;
        }
    }

    /// <summary>
    /// Null callbacks are ignored. Callbacks must be added before the connection fires, because the
    /// list is emptied afterwards.
    /// </summary>
    public void AddOnConnectCallback(VoidCallback onConnectCallback)
    {
        if (onConnectCallback != null)
        {
            OnConnectCallbacks.Add(onConnectCallback);
        }
    }

    public void RemoveOnConnectCallback(VoidCallback onConnectCallback)
    {
        this.OnConnectCallbacks.Remove(onConnectCallback);
    }


    public void Init(VoidCallback initSuccessCallback)
    {
        WalletDelegateHandler delegateHandler = new WalletDelegateHandler();
        delegateHandler.OnConnectSuccessfulListener = delegate ()
        {
            // Runs each registered callback, then clears the list and detaches itself, so a later
            // reconnect triggers nothing.
            foreach (VoidCallback onConnectCallback in OnConnectCallbacks)
            {
                onConnectCallback.Invoke();
            }
            OnConnectCallbacks.Clear();
            delegateHandler.OnConnectSuccessfulListener = null;
        };

        // Initialisation errors are logged and shown as a toast; success invokes the caller's
        // callback.
        NowGGWalletSdkManager.Instance.Initialize(Constants.ApiKey, Constants.AppId, delegateHandler,
            initSuccessCallback, delegate (string error)
            {
                Debug.Log("Error occured while initialising sdk: " + error);
                Utils.ShowAndroidToastMessage(error);
            });
    }

    public void ConnectNowGGWallet()
    {
        Debug.Log("DemoGame: ConnectNowGGWallet called");
        try
        {
            NowGGWalletSdkManager.Instance.Connect(Constants.CAIPChainId, OnPairingInvoked, OnConnectError);
        }
        catch (SocketNotConnectedException)
        {
            Utils.ShowAndroidToastMessage("Please check your connectivity");
        }
        catch (WalletSdkNotInitialisedException)
        {
            Utils.ShowAndroidToastMessage("Please initialise the sdk first");
        }
    }

    public void BuyCanny(int amount)
    {
        try
        {
            // The amount is sent as a decimal string, so 40 becomes "40", with "BuyToken" as the
            // extra; success returns in OnTokenPurchaseSuccess.
            NowGGWalletSdkManager.Instance.BuyToken(Constants.CoinContractAddress, amount.ToString(), Constants.CAIPChainId, "BuyToken");
        }
        catch (SocketNotConnectedException)
        {
            Utils.ShowAndroidToastMessage("Please check your connectivity");
        }
        catch (WalletSdkNotInitialisedException)
        {
            Utils.ShowAndroidToastMessage("Please initialise the sdk first");
        }
    }

    private void OnConnectError(string error)
    {
        Debug.Log($"DemoGame: Failed to connect to wallet. Error: {error}");
        Utils.ShowAndroidToastMessage(error);
    }

    void OnPairingInvoked()
    {
        Debug.Log("DemoGame: OnPairingInvoked called");
    }

    public void GetNftPurchaseApproval()
    {
        Debug.Log("DemoGame: GetNftPurchaseApproval called");
        // Needs the shop scene's NftShopHandler and a known id; otherwise this throws outside the
        // try block.
        NftItem selectedNft = NftShopHandler.Instance.GetNftItemDetails(Globals.CurrentlyPurchasingNftId);
        string data = selectedNft.data;
        try
        {
            // Sends the item's data to the coin contract with zero value, passing the item name as
            // extra so the delegate can forward it to ConfirmNftPurchase.
            NowGGWalletSdkManager.Instance.SendTransaction(Constants.CoinContractAddress, "0x0", data, Constants.CAIPChainId, selectedNft.name);
        }
        catch (SocketNotConnectedException)
        {
            Utils.ShowAndroidToastMessage("Please check your connectivity");
        }
        catch (WalletSdkNotInitialisedException)
        {
            Utils.ShowAndroidToastMessage("Please initialise the sdk first");
        }
    }

}

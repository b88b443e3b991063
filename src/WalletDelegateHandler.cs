/*
 * Receives wallet SDK events and routes them into the game. It records connection and session
 * state in Globals, fires a connect listener, and logs out on session expiry. It forwards purchase
 * and transaction results to MainMenuHandler and ConfirmNftPurchase through their static Instance
 * fields, so those scenes must be loaded when the events arrive.
 */
using gg.now.wallet.Sdk;
using UnityEngine.SceneManagement;

public class WalletDelegateHandler : NowGGWalletDelgate
{
    /// <summary>
    /// Set, and later cleared, by WalletHandler.Init, which makes it fire at most once.
    /// </summary>
    public VoidCallback OnConnectSuccessfulListener;

    public void OnConnectionStateChange(bool isAvailable)
    {
        Globals.isConnected = isAvailable;
        if (isAvailable)
        {
            //if the session topic is available it means no need to connect again
            // hence only call the onConnect success if the session topic is availabel/ not connected
            if(Globals.SessionTopic == "" || Globals.SessionTopic == null) {
                if (OnConnectSuccessfulListener != null)
                {
                    OnConnectSuccessfulListener.Invoke();
                }
            }
        }
    }

    public void OnError(string error)
    {
        UnityEngine.Debug.LogError(error);
        // Only sessionExpired resets the login state and returns to MainMenu; other errors are
        // just logged.
        if (error == ErrorCodes.SESSION_EXPIRED)
        {
            Utils.ShowAndroidToastMessage(error);
            Globals.IsUserLoggedIn = false;
            Globals.NumCannies = 0;
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void OnSessionApproved(ApprovedSession approvedSession, User user)
    {
        Globals.SessionTopic = approvedSession.topic;
        // The first account string is stored whole, including the colon-separated prefix that
        // Utils strips off.
        Globals.WalletAddress = approvedSession.accounts[0];
        UnityEngine.Debug.Log("DemoGame: wallet address: " + Globals.WalletAddress);
        Globals.IsUserLoggedIn = true;
        Globals.UserName = user.name;

        // Delayed, so the profile refresh runs one second later.
        MainMenuHandler.Instance.SetProfileDetailsHelper();
    }

    public void OnSessionDelete(DeletedSession deletedSession)
    {
    }

    public void OnSessionRejected(RejectedSession rejectedSession)
    {
    }

    public void OnSessionUpdate(UpdatedSession updatedSession)
    {
    }

    public void OnTokenPurchaseError(string error, string extra)
    {
        UnityEngine.Debug.Log("OnBuyCannyError: " + error);
    }

    public void OnTokenPurchaseSuccess(JsonRpcResponse result, string extra)
    {
        UnityEngine.Debug.Log("DemoGame: OnTokenPurchaseResponse : " + result.ToString() + " extra:" + extra);

        MainMenuHandler.Instance.UpdateCannyBalanceAfterPurchase();
    }

    public void OnTransactionCompletedError(string error, string extra)
    {
        UnityEngine.Debug.Log("Transaction completed with error: " + error + ", extra: " + extra);
    }

    public void OnTransactionCompletedSuccess(TransactionInfo transaction, string extra)
    {
        UnityEngine.Debug.Log("Demogame: Transaction status:" + transaction.status +" : transaction id:" + transaction.transactionHash + " : extra:" + extra);
        // extra carries the item name that was given to SendTransaction.
        ConfirmNftPurchase.Instance.SendPurchaseNftRequest(transaction, extra);
    }

    public void OnTransactionSendError(string error, string extra)
    {
        UnityEngine.Debug.Log("DemoGame: OnNftBuyError: " + error);
    }

    public void OnTransactionSendSuccess(string txnHash, string caipChainId, string extra)
    {
        UnityEngine.Debug.Log("DemoGame: OnSessionrequestResponse called");
        UnityEngine.Debug.Log("DemoGame:extra: " + extra);
        UnityEngine.Debug.Log("DemoGame: txn hash: " + txnHash);
    }
}

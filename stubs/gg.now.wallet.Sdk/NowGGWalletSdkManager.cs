// Stands in for the wallet SDK gg.now.wallet.Sdk (a sign-in and billing service), not a real
// wallet: one account that approves every connection, a ledger kept in memory, and billing
// that answers unpaid. Its events reach the game's delegate from Update, a frame after the call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace gg.now.wallet.Sdk
{
    public class NowGGWalletSdkManager : MonoBehaviour
    {
        static NowGGWalletSdkManager instance;

        public static NowGGWalletSdkManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("NowGGWalletSdkManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<NowGGWalletSdkManager>();
                }
                return instance;
            }
        }

        // The wallet account that approves a connection, set by the host.
        public string UserName = "";
        public string WalletAddress = "";

        // For tests only: makes BuyToken answer paid. Nothing else sets it.
        public bool IsPaidForTests;

        // The ledger: token balance by contract and address, NFT names by address.
        public Dictionary<string, decimal> Balances = new Dictionary<string, decimal>();
        public Dictionary<string, List<string>> Nfts = new Dictionary<string, List<string>>();

        NowGGWalletDelgate walletDelegate;
        bool isConnected;
        readonly Queue<Action> events = new Queue<Action>();

        void Update()
        {
            while (events.Count > 0) events.Dequeue()();
        }

        public void Initialize(string apiKey, string appId, NowGGWalletDelgate nowGGWalletDelegate, VoidCallback onSuccess, Action<string> onError)
        {
            walletDelegate = nowGGWalletDelegate;
            onSuccess();
            events.Enqueue(() =>
            {
                isConnected = true;
                walletDelegate.OnConnectionStateChange(true);
            });
        }

        void CheckReady()
        {
            if (walletDelegate == null) throw new WalletSdkNotInitialisedException();
            if (!isConnected) throw new SocketNotConnectedException();
        }

        public void Connect(string caipChainId, VoidCallback onPairing, Action<string> onError)
        {
            CheckReady();
            if (WalletAddress == "")
            {
                onError("No wallet account approved the connection");
                return;
            }
            onPairing();
            ApprovedSession session = new ApprovedSession { topic = Guid.NewGuid().ToString("N"), accounts = new List<string> { caipChainId + ":" + WalletAddress } };
            User user = new User { name = UserName };
            events.Enqueue(() => walletDelegate.OnSessionApproved(session, user));
        }

        public void GetTokenBalance(string contractAddress, string caipChainId, string address, Action<string> onSuccess, Action<string> onError)
        {
            if (walletDelegate == null) onError("sdk not initialised");
            else onSuccess(Balances.GetValueOrDefault(contractAddress + ":" + address).ToString(CultureInfo.InvariantCulture));
        }

        public void GetNfts(string caipChainId, string address, Action<List<Nft>> onSuccess, Action<string> onError)
        {
            if (walletDelegate == null) onError("sdk not initialised");
            else onSuccess(Nfts.GetValueOrDefault(address, new List<string>()).Select(n => new Nft { metadata = new NftMetadata { name = n } }).ToList());
        }

        public void BuyToken(string contractAddress, string amount, string caipChainId, string extra)
        {
            CheckReady();
            if (!IsPaidForTests)
            {
                events.Enqueue(() => walletDelegate.OnTokenPurchaseError("Payment not completed", extra));
                return;
            }
            string key = contractAddress + ":" + WalletAddress;
            Balances[key] = Balances.GetValueOrDefault(key) + decimal.Parse(amount, CultureInfo.InvariantCulture);
            JsonRpcResponse response = new JsonRpcResponse { result = NewHash() };
            events.Enqueue(() => walletDelegate.OnTokenPurchaseSuccess(response, extra));
        }

        public void SendTransaction(string to, string value, string data, string caipChainId, string extra)
        {
            CheckReady();
            TransactionInfo transaction = new TransactionInfo
            {
                transactionHash = NewHash(),
                status = Regex.IsMatch(data ?? "", "^0x[0-9a-fA-F]+$") ? "success" : "failed"
            };
            events.Enqueue(() =>
            {
                walletDelegate.OnTransactionSendSuccess(transaction.transactionHash, caipChainId, extra);
                walletDelegate.OnTransactionCompletedSuccess(transaction, extra);
            });
        }

        // Ends the session as the wallet does when it expires.
        public void ExpireSession()
        {
            events.Enqueue(() => walletDelegate.OnError("sessionExpired"));
        }

        static string NewHash() => "0x" + Guid.NewGuid().ToString("N");
    }
}

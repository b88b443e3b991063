// Stands in for the wallet SDK gg.now.wallet.Sdk (a sign-in and billing service): its callback
// types and the data that it hands to the game.
using System.Collections.Generic;

namespace gg.now.wallet.Sdk
{
    public delegate void VoidCallback();

    public interface NowGGWalletDelgate
    {
        void OnConnectionStateChange(bool isAvailable);
        void OnError(string error);
        void OnSessionApproved(ApprovedSession approvedSession, User user);
        void OnSessionDelete(DeletedSession deletedSession);
        void OnSessionRejected(RejectedSession rejectedSession);
        void OnSessionUpdate(UpdatedSession updatedSession);
        void OnTokenPurchaseError(string error, string extra);
        void OnTokenPurchaseSuccess(JsonRpcResponse result, string extra);
        void OnTransactionCompletedError(string error, string extra);
        void OnTransactionCompletedSuccess(TransactionInfo transaction, string extra);
        void OnTransactionSendError(string error, string extra);
        void OnTransactionSendSuccess(string txnHash, string caipChainId, string extra);
    }

    public class ApprovedSession
    {
        public string topic;
        public List<string> accounts;
    }

    public class User
    {
        public string name;
    }

    public class DeletedSession { }

    public class RejectedSession { }

    public class UpdatedSession { }

    public class JsonRpcResponse
    {
        public string result;
        public override string ToString() => result;
    }

    public class TransactionInfo
    {
        public string status;
        public string transactionHash;
    }

    public class Nft
    {
        public NftMetadata metadata;
    }

    public class NftMetadata
    {
        public string name;
    }
}

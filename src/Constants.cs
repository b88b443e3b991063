/// <summary>
/// These are static fields, not const. CAIPChainId is built once from ChainNamespace and ChainId
/// when the type initialises, so later changes to either are not reflected in it.
/// </summary>
public class Constants
{
    /// <summary>
    /// constant to store namespace portion of CAIP chain.
    /// </summary>
    public static string ChainNamespace = "eip155";

    /// <summary>
    /// constant to store the chain id of blockchain being used.
    /// </summary>
    public static string ChainId = "80001";

    /// <summary>
    /// {namespace}:{chainId} is the caipChainId used across all methods. 
    /// It consists of 2 part. {namespace}:{chainId}.
    /// eg: eip155:80001 or eip155:56
    /// </summary>
    public static string CAIPChainId = $"{ChainNamespace}:{ChainId}";

    /// <summary>
    /// ERC-20 token address
    /// </summary>
    public static string CoinContractAddress = "0x1921fd1833efb4c7b9fbd635fb6710648f497e9a";

    /// <summary>
    /// api key for nowgg wallet sdk to function
    /// </summary>
    public static string ApiKey = "YOUR_API_KEY";

    /// <summary>
    /// the game id that will be used to show the games that are running with nowgg wallet
    /// </summary>
    public static string AppId = "YOUR_APP_ID";

    /// <summary>
    /// the contract address for for purchasing NFTs
    /// </summary>
    public static string NftContractAddress = "0xff9F4C235d1508176CbE99891585e86b8FD3f091";

    /// <summary>
    /// POST target for recording an NFT purchase after the transaction reports success.
    /// </summary>
    public static string NftPurchaseEndpoint = "https://wallet.now.gg/core/api/v1/admin/purchase-cards";

    /// <summary>
    /// Sent as is as the Authorization header on every Utils.SendPostRequest call.
    /// </summary>
    public static string AuthHeader = "YOUR_AUTH_TOKEN";
}

/// <summary>
/// A shop entry pairing an id, name, image link, CANNY price and raw transaction data; address is
/// always set to the NFT contract constant.
/// </summary>
public class NftItem
{
    public string id;
    public string name;
    public string url;
    public int cannyPrice;
    public string data;
    public string address;
    public NftItem(string itemId,string itemName, string itemUrl, int itemPrice, string itemData)
    {
        id = itemId;
        name = itemName;
        url = itemUrl;
        cannyPrice = itemPrice;
        data = itemData;
        address = Constants.NftContractAddress;
    }
}

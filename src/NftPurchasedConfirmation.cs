/*
 * Each time it is enabled, fills the purchase-confirmed popup from the shop entry for
 * Globals.CurrentlyPurchasingNftId, and opens the UserProfile scene so the collection can be
 * viewed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NftPurchasedConfirmation : MonoBehaviour
{
    public TMPro.TMP_Text TextNftName;
    public TMPro.TMP_Text TextMessage;
    public Image ImageNft;
    public Sprite[] SpriteNfts;
    private void OnEnable()
    {
        // As in ConfirmNftPurchase, the numeric id indexes SpriteNfts directly.
        int nftId = Convert.ToInt32(Globals.CurrentlyPurchasingNftId);
        NftItem nftItem = NftShopHandler.Instance.GetNftItemDetails(Globals.CurrentlyPurchasingNftId);
        TextNftName.text = nftItem.name;
        TextMessage.text = nftItem.name + " has been added to your NFT Collection";
        ImageNft.sprite = SpriteNfts[nftId];
    }

    public void ShowNftCollection()
    {
        SceneManager.LoadScene("UserProfile");
    }
}

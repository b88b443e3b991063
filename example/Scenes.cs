// The game's four scenes, set up as their scene files would hold them: the objects, the scripts
// on them and the scripts' public fields. Art is a blank placeholder sprite with a name.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Name of the scene Program loads first; its set-up makes only an InitHandler object.
    /// </summary>
    public const string First = "Init";

    /// <summary>
    /// Each set-up runs inside the engine's scene load with script enabling held back, so Awake and
    /// OnEnable come only after every field below is assigned; registering a name twice keeps the
    /// later set-up.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(First, () => new GameObject("InitHandler").AddComponent<InitHandler>());
        Engine.RegisterScene("MainMenu", SetUpMainMenu);
        Engine.RegisterScene("NftShop", SetUpNftShop);
        Engine.RegisterScene("UserProfile", SetUpUserProfile);
    }

    static void SetUpMainMenu()
    {
        MainMenuHandler handler = new GameObject("MainMenuHandler").AddComponent<MainMenuHandler>();
        handler.GoLoginButton = Object("GoLoginButton");
        handler.GoContainerProfile = Object("GoContainerProfile");
        handler.ImageAvatar = Image("ImageAvatar", handler.GoContainerProfile, "avatar");
        handler.TextUserName = Text("TextUserName", handler.GoContainerProfile);
        handler.TextWalletAddress = Text("TextWalletAddress", handler.GoContainerProfile);
        handler.TextCannyCount = Text("TextCannyCount", handler.GoContainerProfile);
        // Popups start inactive; any children are active themselves but hidden, and the scripts on
        // and under a popup are first enabled when it is set active.
        handler.GoPopupLogin = Object("GoPopupLogin", null, false);
        handler.GoPopupBuyCanny = Object("GoPopupBuyCanny", null, false);
        handler.TextCannySelected = Text("TextCannySelected", handler.GoPopupBuyCanny);
        handler.TextCannyPrice = Text("TextCannyPrice", handler.GoPopupBuyCanny);
        handler.GoPopupCannyPurchased = Object("GoPopupCannyPurchased", null, false);
        handler.TextCannyPuchasedCount = Text("TextCannyPuchasedCount", handler.GoPopupCannyPurchased);
        // A root object, inactive until shown, carrying both the spinner and the indicator script.
        handler.GoLoadingIndicator = LoadingIndicator("GoLoadingIndicator");
    }

    static void SetUpNftShop()
    {
        NftShopHandler handler = new GameObject("NftShopHandler").AddComponent<NftShopHandler>();
        // A root object, not under any popup, so it shows from the start.
        handler.textCannyCount = Text("TextCannyCount", null);
        handler.goConfirmPopup = Object("GoPopupConfirm", null, false);
        // The confirm script sits on the popup itself, so its Awake and OnEnable wait for the
        // popup to be set active, and GoContainerConfirm is that same object.
        ConfirmNftPurchase confirm = handler.goConfirmPopup.AddComponent<ConfirmNftPurchase>();
        confirm.GoContainerConfirm = handler.goConfirmPopup;
        confirm.TextNftId = Text("TextNftId", handler.goConfirmPopup);
        confirm.TextUserName = Text("TextUserName", handler.goConfirmPopup);
        confirm.TextWalletAddress = Text("TextWalletAddress", handler.goConfirmPopup);
        confirm.TextCannyCost = Text("TextCannyCost", handler.goConfirmPopup);
        // No sprite yet: the scene prints this image as "[]" until one is set.
        confirm.ImageNft = Image("ImageNft", handler.goConfirmPopup, null);
        // A fresh array of fresh sprites per script, so the two scripts share no sprite objects.
        confirm.SpriteNfts = NftSprites();
        confirm.GoLoadingIndicator = LoadingIndicator("GoLoadingIndicator");
        confirm.GoPopupPurchaseConfirmed = Object("GoPopupPurchaseConfirmed", null, false);
        // The confirmation popup is a root object, not inside the confirm popup, so hiding one
        // leaves the other's activity alone.
        NftPurchasedConfirmation confirmed = confirm.GoPopupPurchaseConfirmed.AddComponent<NftPurchasedConfirmation>();
        confirmed.TextNftName = Text("TextNftName", confirm.GoPopupPurchaseConfirmed);
        confirmed.TextMessage = Text("TextMessage", confirm.GoPopupPurchaseConfirmed);
        confirmed.ImageNft = Image("ImageNft", confirm.GoPopupPurchaseConfirmed, null);
        confirmed.SpriteNfts = NftSprites();
    }

    static void SetUpUserProfile()
    {
        UserProfileHandler handler = new GameObject("UserProfileHandler").AddComponent<UserProfileHandler>();
        handler.ImageAvatar = Image("ImageAvatar", null, "avatar");
        handler.TextUserName = Text("TextUserName", null);
        handler.TextWalletAddress = Text("TextWalletAddress", null);
        handler.TextCannyCount = Text("TextCannyCount", null);
        handler.GoNftFroggy = Object("GoNftFroggy");
        handler.GoNftBirdie = Object("GoNftBirdie");
        handler.GoNftPengu = Object("GoNftPengu");
        handler.GoNftFlyie = Object("GoNftFlyie");
        handler.GoNftRabby = Object("GoNftRabby");
        // A hidden spinner; the AutoRotate on it gets Update only while it is shown.
        handler.GoLoadingSpinner = Object("GoLoadingSpinner", null, false);
        handler.GoLoadingSpinner.AddComponent<AutoRotate>();
    }

    /// <summary>
    /// The constructor adds the object to the engine's list, whose order is the print and click
    /// order; SetActive during a set-up enables no scripts.
    /// </summary>
    static GameObject Object(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name) { parent = parent };
        go.SetActive(active);
        return go;
    }

    static TMP_Text Text(string name, GameObject parent) => Object(name, parent).AddComponent<TMP_Text>();

    static Image Image(string name, GameObject parent, string spriteName)
    {
        Image image = Object(name, parent).AddComponent<Image>();
        image.sprite = spriteName == null ? null : new Sprite { name = spriteName };
        return image;
    }

    /// <summary>
    /// Scripts are enabled in the order added, so AutoRotate's Awake and OnEnable run before the
    /// indicator's.
    /// </summary>
    static GameObject LoadingIndicator(string name)
    {
        GameObject go = Object(name, null, false);
        go.AddComponent<AutoRotate>();
        go.AddComponent<LoadingIndicator>();
        return go;
    }

    // Indexed by NFT id 1-5, as NftShopHandler numbers them.
    static Sprite[] NftSprites() =>
        new[] { "blank", "froggy", "birdie", "penguin", "rabbie", "flyie" }.Select(n => new Sprite { name = n }).ToArray();
}

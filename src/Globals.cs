/// <summary>
/// Process-wide static state shared across scenes: login and profile data from session approval,
/// the token balance, connection state, and the item or amount currently being purchased.
/// </summary>
public class Globals
{
    public static int NumCannies = 0;
    public static string UserName = "";
    public static string WalletAddress = "";
    public static string AvatarUrl = "";
    public static bool IsUserLoggedIn = false;
    public static string SessionTopic = "";
    public static string CurrentlyPurchasingNftId = "";
    public static string CurrentlyPurchasingNftPrice = "";
    public static int CurrentlyBuyingCannyCount = 0;
    public static bool isConnected = false;
}

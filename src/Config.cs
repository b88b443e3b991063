/*
 * Stores the login flag and profile strings in PlayerPrefs through static properties, returning
 * false or an empty string when a key has never been set.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
    public static bool IsUserLoggedIn
    {
        get { return PlayerPrefs.GetInt("isUserLoggedIn", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("isUserLoggedIn", value ? 1 : 0);
            // Only the login flag forces an immediate disk write; the string setters rely on
            // PlayerPrefs saving at a later point.
            PlayerPrefs.Save();
        }
    }

    public static string UserName
    {
        get { return PlayerPrefs.GetString("userName", ""); }
        set { PlayerPrefs.SetString("userName", value); }
    }

    public static string WalletAddress
    {
        get { return PlayerPrefs.GetString("walletAddress", ""); }
        set { PlayerPrefs.SetString("walletAddress", value); }
    }
    public static string AvatarUrl
    {
        get { return PlayerPrefs.GetString("avatarUrl", ""); }
        set { PlayerPrefs.SetString("avatarUrl", value); }
    }
}

/*
 * Shared helpers: a coroutine that posts JSON with the configured Authorization header and passes
 * the response body to a callback on success, readers of the wallet address stored in Globals, and
 * an Android toast.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class Utils : MonoBehaviour
{
    public static IEnumerator SendPostRequest(string url, JSONNode data, Action<string> callbackFunc)
    {
        using var request = new UnityWebRequest(url, "POST");
        // Null data sends the POST with no body.
        if(data != null)
        {
            byte[] bodyRaw = Encoding.UTF8.GetBytes(data.ToString());
            request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        }
        request.downloadHandler = new DownloadHandlerBuffer();

        request.SetRequestHeader("Content-Type", "application/json");
        request.SetRequestHeader("Authorization", Constants.AuthHeader);

        // Only the last path segment is logged, for example "purchase-cards" for the purchase
        // endpoint.
        int lastSlashPos = url.LastIndexOf('/');
        string endpoint = url.Substring(lastSlashPos + 1);

        Debug.Log("DemoGame: sending " + endpoint + " request");
        yield return request.SendWebRequest();
        Debug.Log("DemoGame: response: " + request.downloadHandler.text);
        // On failure the callback is never called, so callers get no signal.
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("DemoGame: " + endpoint + " request failed: " + request.error);
        }
        else if (callbackFunc != null)
        {
            callbackFunc(request.downloadHandler.text);
        }
    }

    public static string GetTruncatedWalletAddress()
    {
        // Expects at least three colon-separated parts and takes the third, so "ns:chain:addr"
        // yields "addr"; fewer parts throw.
        string walletAddress = Globals.WalletAddress.Split(":")[2];
        string walletStart = walletAddress.Substring(0, 8);
        // Keeps the first 8 and last 6 characters; an address shorter than 8 characters makes
        // Substring throw.
        string walletEnd = walletAddress.Substring(walletAddress.Length - 6);
        return walletStart + "..." + walletEnd;
    }

    public static string GetWalletAddress()
    {
        return Globals.WalletAddress.Split(":")[2];
    }
    
    public static void ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            // Toasts must be created on the Android UI thread, which is why the call goes through
            // runOnUiThread.
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                // A duration of 0 is Toast.LENGTH_SHORT.
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }
}

/*
 * On a device, initialises the wallet SDK and loads MainMenu 0.1 seconds after the first
 * successful wallet connection; in the editor nothing is initialised, so this scene stays loaded.
 */
using gg.now.wallet.Sdk;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitHandler : MonoBehaviour
{
    void Start()
    {
        if (!Application.isEditor)
        {
            WalletHandler.Instance.Init(delegate () {
                Debug.Log("Wallet sdk initialised");
            });
            WalletHandler.Instance.AddOnConnectCallback(delegate ()
            {
                Invoke(nameof(LoadNextScene), 0.1f);
            });
        }
    }

    void LoadNextScene()
    {
        SceneManager.LoadScene("MainMenu");
    }
}

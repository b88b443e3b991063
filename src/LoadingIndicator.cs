/*
 * Deactivates its own object 90 seconds after it is enabled.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour
{
    void OnEnable()
    {
        Invoke(nameof(HideSelf), 90.0f);
    }

    void HideSelf()
    {
        gameObject.SetActive(false);
    }
}

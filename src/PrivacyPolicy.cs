/*
 * Shows and hides the privacy banner; _banner must be assigned in the scene, or both methods
 * throw.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
    [SerializeField]
    private GameObject _banner;

    public void ActivateBanner()
    {
        _banner.SetActive(true);
    }

    public void ClosePolicyBannerGUI()
    {
        _banner.SetActive(false);
    }
}

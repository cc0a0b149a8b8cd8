/*
 * On enable, activates exactly one of the two objects, depending on whether the platform reports
 * an active user.
 */
using UnityEngine;

public class ToggleWhenUserActive : MonoBehaviour {

    public GameObject _enableIfActive;
    public GameObject _enableIfInactive;

    void OnEnable()
    {
        _enableIfActive.SetActive(PlatformManager.Instance.HasActiveUser());
        _enableIfInactive.SetActive(!PlatformManager.Instance.HasActiveUser());
    }
}

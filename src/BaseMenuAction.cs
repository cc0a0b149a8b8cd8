/*
 * Base for menu actions attached beside a MenuButton: Awake finds the shared AudioManager under
 * the PauseScreen, and Start copies _actionSound onto the button so the button plays it on
 * activation. Cycling plays _cycleSound unless it is empty, and subclasses override Activate and
 * the cycle methods.
 */
using UnityEngine;

public class BaseMenuAction : MonoBehaviour
{
    public string _actionSound = "ActionSound";
    public string _cycleSound = string.Empty;

    protected AudioManager _audioManager = null;

    protected virtual void Awake()
    {
        _audioManager = PauseScreen.GetInstance().transform.GetComponentsInChildren<AudioManager>(true)[0];
    }

    protected virtual void Start()
    {
        MenuButton menuButton = GetComponent<MenuButton>();
        if (menuButton != null)
        {
            menuButton._actionSound = _actionSound;
        }
    }

    public virtual void Activate()
    {
    }

    public virtual void CycleLeft()
    {
        if (_cycleSound != string.Empty)
        {
            _audioManager.PlaySound(_cycleSound, UnityEngine.WiiU.AudioOutput.TV);
        }
    }

    public virtual void CycleRight()
    {
        if (_cycleSound != string.Empty)
        {
            _audioManager.PlaySound(_cycleSound, UnityEngine.WiiU.AudioOutput.TV);
        }
    }
}

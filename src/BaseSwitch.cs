using UnityEngine;

/// <summary>
/// Base class for all switches
/// </summary>
public class BaseSwitch : MonoBehaviour
{
    public delegate void SwitchChangedHandler();
    public event SwitchChangedHandler SwitchChanged;

    //Objects to enable when the switch is active
    public GameObject[] _enableWhenActive;
    //Objects to enable when the switch is not active
    public GameObject[] _enableWhenInactive;

    //Should the switch start active at all
    public bool _startActive = false;

    //Automaitally turnoff after this amount of time. Value of 0 means dont turn off
    public float _autoTurnOffDelay = 0.0f;

    /// <summary>
    /// Is the switch currently on
    /// </summary>
    public bool isActive
    {
        get { return _isActive; }
    }

    protected bool _isActive = false;

    /// <summary>
    /// Applying the starting state always runs TurnOn or TurnOff, so the linked objects match it
    /// and listeners are notified once.
    /// </summary>
    protected virtual void Start()
    {
        if (_startActive)
        {
            ToggleSwitch(true);
        }
        else
        {
            ToggleSwitch(false);
        }
    }

    protected virtual void OnDestroy()
    {
        CancelInvoke("AutoTurnOff");
    }

    /// <summary>
    /// Toggle the switch between active and inactive
    /// </summary>
    /// <param name="isOn">true = the switch is active false = the switch is inactive</param>
    public virtual void ToggleSwitch(bool isOn)
    {
        if (isOn)
        {
            TurnOn();
        }
        else
        {
            TurnOff();
        }

        NotifySwitchChanged();
    }

    /// <summary>
    /// Turn the switch on and register it as active. Also disables auto turn off delay if there is one. 
    /// Calling this method will enable the _enableWhenActive game objects and disable the _enableWhenInactive
    /// game objecst
    /// </summary>
    protected void TurnOn()
    {
        _isActive = true;
        foreach (GameObject g in _enableWhenActive)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in _enableWhenInactive)
        {
            g.SetActive(false);
        }

        // Every turn-on restarts the timer. A delay of zero or less never turns the switch off
        // automatically.
        if (_autoTurnOffDelay > 0.0f)
        {
            CancelInvoke("AutoTurnOff");
            Invoke("AutoTurnOff", _autoTurnOffDelay);
        }
    }

    /// <summary>
    /// Turns the switch off. Calling this method will disable the _enableWhenActive game objects and
    /// enable the _enableWhenInactive game objecst
    /// </summary>
    protected void TurnOff()
    {
        _isActive = false;
        foreach (GameObject g in _enableWhenActive)
        {
            g.SetActive(false);
        }
        foreach (GameObject g in _enableWhenInactive)
        {
            g.SetActive(true);
        }
    }

    /// <summary>
    /// Turns the switch off once its auto turn off delay has passed, and notifies the listeners.
    /// </summary>
    private void AutoTurnOff()
    {
        ToggleSwitch(false);
    }

    /// <summary>
    /// Notify all listeners that the switch has changed its state.
    /// </summary>
    protected void NotifySwitchChanged()
    {
        if (SwitchChanged != null)
        {
            SwitchChanged();
        }
    }
}

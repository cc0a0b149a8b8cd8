/*
 * Rebinds one input action of player 0 to a keyboard key or a mouse element through Rewired, and
 * shows the current binding as text. Activate disables the event system and sets _pollState to 1.
 * Update then waits 0.15 s and pulses the label, polling until a key, a mouse element, Escape or
 * the back button arrives. It then moves to state 2, and 0.15 s later re-enables the event system
 * and reselects this object. The binding ends up in only one of the keyboard or mouse maps,
 * reusing the id of the element map that was found.
 */
using Rewired;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeKeyboardBindingMenuAction : BaseMenuAction
{
    /// <summary>
    /// _inputType is the action name looked up in the maps; the axis flags pick the positive or
    /// negative half of an axis action, and positive is checked first if both are set.
    /// </summary>
    public string _inputType;
    public bool _isPositiveAxis;
    public bool _isNegativeAxis;

    private Text _uiText = null;
    private Player _player = null;
    /// <summary>
    /// 0 is idle, 1 is waiting for and capturing input, and 2 is waiting to restore the event
    /// system.
    /// </summary>
    private int _pollState = 0;
    private float _pollStartTime = 0.0f;
    private float _restoreEventSystemTime = 0.0f;
    private EventSystem _eventSystem = null;

    protected override void Awake()
    {
        base.Awake();

        _uiText = GetComponentInChildren<Text>();
        _player = ReInput.players.GetPlayer(0);
        _eventSystem = EventSystem.current;
    }

    private void OnEnable()
    {
        UpdateText();
    }

    public override void Activate()
    {
        _pollState = 1;
        _pollStartTime = Time.realtimeSinceStartup + 0.15f;
        // With the event system disabled, navigation and submit do not react to keys pressed
        // during capture.
        _eventSystem.enabled = false;
    }

    private void Update()
    {
        if (_pollState == 1)
        {
            // At Activate the PingPong input is 0 and it rises by 2 per second, so the label fades
            // from white to half-intensity white (alpha halved too) and back once each second;
            // 0.25 s in, it is halfway.
            _uiText.color = Color.Lerp(Color.white, Color.white * 0.5f, Mathf.PingPong(2.0f * (Time.realtimeSinceStartup + 0.15f - _pollStartTime), 1.0f));

            // Capture starts only 0.15 s after Activate, so input still held from the activating
            // press is not read as the new binding.
            if (_pollStartTime < Time.realtimeSinceStartup)
            {
                ControllerMap keyboardMap = _player.controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, 0);
                ControllerMap mouseMap = _player.controllers.maps.GetFirstMapInCategory(ControllerType.Mouse, 0, 0);

                ActionElementMap keyboardActionElementMap = GetKeyboardActionElementMap();
                ActionElementMap mouseActionElementMap = GetMouseActionElementMap();
                // The keyboard binding is preferred as the entry to replace; the mouse one is used
                // only when the action has no keyboard binding.
                ActionElementMap actionToBind = keyboardActionElementMap ?? mouseActionElementMap;

                // The back button ends capture without changing any binding.
                bool shouldContinue = JotunUtil.Input.GetButtonDown("BackMenu", true);

                if (keyboardActionElementMap == null && mouseActionElementMap == null)
                {
                    Debug.LogWarning("Keybinding point to unknown action");
                    shouldContinue = true;
                }
                else
                {
                    ControllerPollingInfo pollInfo = PollForInput();
                    if (pollInfo.controllerType == ControllerType.Keyboard)
                    {
                        if (pollInfo.keyboardKey == KeyCode.Escape)
                        {
                            shouldContinue = true;
                        }
                        else if (pollInfo.keyboardKey != KeyCode.None)
                        {
                            ElementAssignment replacementElement = new ElementAssignment(pollInfo.keyboardKey, ModifierKeyFlags.None, actionToBind.actionId, actionToBind.axisContribution);
                            replacementElement.elementMapId = actionToBind.id;

                            // The binding keeps the same element map id and the action's mouse
                            // binding is removed, so the action is bound to only one of keyboard
                            // or mouse.
                            keyboardMap.ReplaceOrCreateElementMap(replacementElement);
                            mouseMap.DeleteElementMap(mouseActionElementMap != null ? mouseActionElementMap.id : -1);

                            shouldContinue = true;
                        }
                    }
                    else if (pollInfo.controllerType == ControllerType.Mouse)
                    {
                        // Mouse elements with identifier 0 or 1 are not accepted.
                        if (pollInfo.success && pollInfo.elementIdentifierId > 1)
                        {
                            ElementAssignment replacementElement;
                            if (pollInfo.elementType == ControllerElementType.Axis)
                            {
                                // The polled pole picks which half of the mouse axis is bound.
                                replacementElement = new ElementAssignment(pollInfo.elementIdentifierId, pollInfo.axisPole == Pole.Positive ? AxisRange.Positive : AxisRange.Negative, actionToBind.actionId, actionToBind.axisContribution);
                            }
                            else
                            {
                                replacementElement = new ElementAssignment(pollInfo.elementIdentifierId, actionToBind.actionId, actionToBind.axisContribution);
                            }
                            replacementElement.elementMapId = actionToBind.id;

                            mouseMap.ReplaceOrCreateElementMap(replacementElement);
                            // The new mouse entry reuses actionToBind.id, so deleting that id from
                            // the keyboard map leaves the action bound only to the mouse.
                            keyboardMap.DeleteElementMap(actionToBind.id);

                            shouldContinue = true;
                        }
                    }
                }

                if (shouldContinue)
                {
                    // Every outcome that ends capture, including cancel and the unknown-action
                    // case, goes to state 2 and refreshes the label.
                    _pollState = 2;
                    _restoreEventSystemTime = Time.realtimeSinceStartup + 0.15f;
                    _uiText.color = Color.white;
                    UpdateText();
                }
            }
        }
        else if (_pollState == 2)
        {
            // The 0.15 s pause separates the key that ended capture from the re-enabled event
            // system; reselecting this object then returns focus to it.
            if (Time.realtimeSinceStartup > _restoreEventSystemTime)
            {
                RestoreEventSystem();
                _pollState = 0;
            }
        }
    }

    private void RestoreEventSystem()
    {
        _eventSystem.enabled = true;
        _eventSystem.SetSelectedGameObject(gameObject);
    }

    public void UpdateText()
    {
        if (_uiText == null)
        {
            return;
        }

        string keyboardString = string.Empty;
        string fallbackString = string.Empty;

        ActionElementMap keyboardActionElementMap = GetKeyboardActionElementMap();
        if (keyboardActionElementMap != null)
        {
            // For example, a binding to KeyCode.Space gives the key "Menu.Keyboard.Space"; if
            // LocalizeText returns that key unchanged, the label shows "Space".
            keyboardString = "Menu.Keyboard." + keyboardActionElementMap.keyboardKeyCode;
            fallbackString = keyboardActionElementMap.keyboardKeyCode.ToString();
        }

        ActionElementMap mouseActionElementMap = GetMouseActionElementMap();
        // A mouse binding, when present, overrides the keyboard text; spaces are removed from its
        // name only in the localization key.
        if (mouseActionElementMap != null)
        {
            keyboardString = "Menu.Mouse." + mouseActionElementMap.elementIdentifierName.Replace(" ", string.Empty);
            fallbackString = mouseActionElementMap.elementIdentifierName;
        }

        string localizedString = JotunUtil.LocalizeText(keyboardString);
        // LocalizeText returning its input unchanged is taken to mean there is no translation, so
        // the raw name is shown instead.
        _uiText.text = localizedString != keyboardString ? localizedString : fallbackString;
    }

    /// <summary>
    /// Looks in the first mouse map of category 0, layout 0; when an axis flag is set but no entry
    /// has that contribution, it returns null rather than the first entry.
    /// </summary>
    private ActionElementMap GetMouseActionElementMap()
    {
        ControllerMap mouseMap = _player.controllers.maps.GetFirstMapInCategory(ControllerType.Mouse, 0, 0);
        if (mouseMap != null)
        {
            ActionElementMap[] actionElementMaps = mouseMap.GetElementMapsWithAction(_inputType);
            if (actionElementMaps != null && actionElementMaps.Length > 0)
            {
                if (_isPositiveAxis)
                {
                    ActionElementMap positiveActionElementMap = actionElementMaps.FirstOrDefault(p => p.axisContribution == Pole.Positive);
                    if (positiveActionElementMap != null)
                    {
                        return positiveActionElementMap;
                    }
                }
                else if (_isNegativeAxis)
                {
                    ActionElementMap negativeActionElementMap = actionElementMaps.FirstOrDefault(p => p.axisContribution == Pole.Negative);
                    if (negativeActionElementMap != null)
                    {
                        return negativeActionElementMap;
                    }
                }
                else
                {
                    return actionElementMaps[0];
                }
            }
        }

        return null;
    }

    private ActionElementMap GetKeyboardActionElementMap()
    {
        ControllerMap keyboardMap = _player.controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, 0);
        if (keyboardMap != null)
        {
            // Unlike the mouse lookup, only button maps are searched here; the selection rules are
            // the same.
            ActionElementMap[] actionElementMaps = keyboardMap.GetButtonMapsWithAction(_inputType);
            if (actionElementMaps != null && actionElementMaps.Length > 0)
            {
                if (_isPositiveAxis)
                {
                    ActionElementMap positiveActionElementMap = actionElementMaps.FirstOrDefault(p => p.axisContribution == Pole.Positive);
                    if (positiveActionElementMap != null)
                    {
                        return positiveActionElementMap;
                    }
                }
                else if (_isNegativeAxis)
                {
                    ActionElementMap negativeActionElementMap = actionElementMaps.FirstOrDefault(p => p.axisContribution == Pole.Negative);
                    if (negativeActionElementMap != null)
                    {
                        return negativeActionElementMap;
                    }
                }
                else
                {
                    return actionElementMaps[0];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first pressed keyboard key other than AltGr, else the first mouse element down,
    /// else the first mouse button down; a result with success false means nothing was pressed.
    /// </summary>
    private ControllerPollingInfo PollForInput()
    {
        ControllerPollingInfo pollingInfo = new ControllerPollingInfo();
        ControllerPollingInfo[] allKeyboardKeys = ReInput.controllers.Keyboard.PollForAllKeys();
        foreach (ControllerPollingInfo controllerPollingInfo in allKeyboardKeys)
        {
            KeyCode keyboardKey = controllerPollingInfo.keyboardKey;
            if (keyboardKey == KeyCode.AltGr)
            {
                continue;
            }

            // Only the first accepted key is kept; later ones are skipped once keyboardKey is set.
            if (pollingInfo.keyboardKey == KeyCode.None)
            {
                pollingInfo = controllerPollingInfo;
            }
        }

        if (!pollingInfo.success)
        {
            pollingInfo = ReInput.controllers.Mouse.PollForFirstElementDown();
        }

        if (!pollingInfo.success)
        {
            pollingInfo = ReInput.controllers.Mouse.PollForFirstButtonDown();
        }

        return pollingInfo;
    }
}

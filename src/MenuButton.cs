/*
 * A menu button that forwards cancel to the nearest BackEventHandler, tells the canvas's menu
 * selector when it is selected, and runs every BaseMenuAction on its object on submit or pointer
 * press. For 0.2 s after each enable, pointer presses are ignored and the select sound is silent.
 * The last selected object is shared through PauseScreen, so reselecting the same button makes no
 * sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuButton : Button, ICancelHandler
{
    /// <summary>
    /// Overwritten in Start by each BaseMenuAction on the same object, so with several actions the
    /// last one to start decides the sound.
    /// </summary>
    public string _actionSound = "ActionSound";

    private BaseMenuSelector _selector;
    private AudioManager _audioManager;
    private float _enableTime;
    private PauseScreen _pauseScreen;

    void ICancelHandler.OnCancel(BaseEventData eventData)
    {
        BackEventHandler backHandler = GetComponentInParent<BackEventHandler>();
        if (backHandler != null)
        {
            backHandler.Cancel(eventData);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Takes the first BaseMenuSelector under the parent canvas, inactive ones included, so all
        // buttons on that canvas share it.
        _selector = GetComponentInParent<Canvas>().GetComponentsInChildren<BaseMenuSelector>(true)[0];
        _pauseScreen = PauseScreen.GetInstance();
        _audioManager = _pauseScreen.GetComponentsInChildren<AudioManager>(true)[0];
        _enableTime = Time.realtimeSinceStartup;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        // Hovering selects the button, which goes through OnSelect and moves the selector.
        if (EventSystem.current != null)
        {
            Select();
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (Time.realtimeSinceStartup - _enableTime > 0.2f
            && EventSystem.current != null)
        {
            base.OnPointerDown(eventData);
            // A press alone acts as a full click and runs the actions as submit does; the click and
            // up overrides below are empty so it does not fire twice.
            base.OnPointerClick(eventData);
            Activate();
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void OnSelect(BaseEventData eventData)
    {
        // The selector is updated on every select, even the silent ones.
        _selector.SelectMenuAction(gameObject);

        if (Time.realtimeSinceStartup - _enableTime > 0.2f
            && _pauseScreen._lastSelectedGameObject != gameObject)
        {
            _audioManager.PlaySound("SelectSound", UnityEngine.WiiU.AudioOutput.TV);
        }

        _pauseScreen._lastSelectedGameObject = gameObject;
        base.OnSelect(eventData);
    }

    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);

        Activate();
    }

    public void ConditionalSelect()
    {
        if (gameObject.activeInHierarchy && EventSystem.current != null)
        {
            Select();
        }
    }

    private void Activate()
    {
        // Every action on this object runs before the sound plays.
        BaseMenuAction[] menuActions = GetComponents<BaseMenuAction>();
        foreach (BaseMenuAction action in menuActions)
        {
            action.Activate();
        }

        if (_actionSound != string.Empty)
        {
            _audioManager.PlaySound(_actionSound, UnityEngine.WiiU.AudioOutput.TV);
        }
    }

    public void SetEnabled(bool isEnabled)
    {
        // Only this component is disabled; the GameObject stays active and visible.
        enabled = isEnabled;

        Text text = GetComponentsInChildren<Text>(true)[0];
        if (text != null)
        {
            // The label uses the button's own normal and disabled colors from its color block.
            text.color = isEnabled ? colors.normalColor : colors.disabledColor;
        }
    }
}

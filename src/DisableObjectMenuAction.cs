/*
 * Deactivates the referenced _gameObject when the menu entry is activated.
 */
using UnityEngine;

public class DisableObjectMenuAction : BaseMenuAction
{
    public GameObject _gameObject;

    public override void Activate()
    {
        _gameObject.SetActive(false);
    }
}

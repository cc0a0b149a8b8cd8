/*
 * Activates the referenced _gameObject when the menu entry is activated.
 */
using UnityEngine;

public class EnableObjectMenuAction : BaseMenuAction
{
    public GameObject _gameObject;

    public override void Activate()
    {
        _gameObject.SetActive(true);
    }
}

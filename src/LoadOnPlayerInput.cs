/*
 * Waits for the first button press after being enabled, then clean loads _levelToLoad after
 * _loadDelay seconds; _playerMoved limits this to once per enable.
 */
using UnityEngine;

public class LoadOnPlayerInput : MonoBehaviour
{
    public string _levelToLoad;
    public float _loadDelay;

    bool _playerMoved = false;

    private void OnEnable()
    {
        _playerMoved = false;
    }

    private void LateUpdate()
    {
        if(_playerMoved == false)
        {
            if (JotunUtil.AnyButtonPressed(true))
            {
                Invoke("StartLevelLoad", _loadDelay);
                _playerMoved = true;
            }
        }
    }

    void StartLevelLoad()
    {
        LevelLoader.GetInstance().CleanLoadLevel(_levelToLoad);
    }
}

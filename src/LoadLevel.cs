/*
 * After _loadDelay seconds it clean loads _levelToLoad, and input stays off while this component
 * is enabled.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour
{
    public string _levelToLoad;
    public float _loadDelay;

    void OnEnable()
    {
        Invoke("StartLevelLoad", _loadDelay);
        JotunUtil.Input.SetEnabled(false);
    }

    void OnDisable()
    {
        JotunUtil.Input.SetEnabled(true);
    }

    void StartLevelLoad()
    {
        LevelLoader.GetInstance().CleanLoadLevel(_levelToLoad);
    }
}

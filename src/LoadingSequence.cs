/*
 * After _loadDelay it restarts the current level when _nextLevel is "Restart", or otherwise clean
 * loads that level, then deactivates its own object.
 */
using UnityEngine;


using System.Xml.Serialization;

public class LoadingSequence : MonoBehaviour
{
    public float _loadDelay;
    public string _nextLevel = "Restart";

    void OnEnable()
    {
        Invoke("LoadLevel", _loadDelay);
    }

    void LoadLevel()
    {
        if (_nextLevel == "Restart")
        {
            LevelLoader.GetInstance().RestartLevel();
        }
        else
        {
            LevelLoader.GetInstance().CleanLoadLevel(_nextLevel);
        }
        gameObject.SetActive(false);
    }
}

/*
 * Polls the current save each frame for _endFlag and, the first time it is set, requests a clean
 * load of _levelLoad; _transitioning stops repeat requests.
 */
using UnityEngine;

public class SceneTransitionOnVideoEnd : MonoBehaviour
{
    [SerializeField]
    private string _levelLoad;
    [SerializeField]
    private JotunFlag _endFlag;

    private bool _transitioning = false;

    private void Update()
    {
        if(!_transitioning)
        {
            if (SaveManager.GetInstance().currentSaveGame.HasFlag(_endFlag))
            {
                _transitioning = true;

                LevelLoader.GetInstance().CleanLoadLevel(_levelLoad, string.Empty);
            }
        }
    }    
}

/*
 * Keeps one persistent loader that moves the player between levels, each a scene whose root
 * carries LevelSettings. Seamless neighbours are loaded additively; once their LevelSettings
 * reports in through UpdateLevelPosition, they are shifted so that linked transition objects line
 * up. Switching between in-world levels is immediate; otherwise it waits behind the white fade. A
 * clean load fades to white, swaps to EmptyScene, then loads the target as the only scene, holding
 * activation until Update sees it ready. Input and the event system stay off until
 * ChangeLevelInternal ends the fade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.WiiU;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// The first loader to wake is kept across scene loads, and GetInstance returns it to levels
    /// and triggers.
    /// </summary>
    private static LevelLoader _instance;

    public GameObject _whiteScreen;
    public SequentiableBehaviour _whiteTransitionIn;
    public SequentiableBehaviour _whiteTransitionOut;

    /// <summary>
    /// The level the player is in; ChangeLevelInternal keeps loaded only this level and the levels
    /// its transition defines link to.
    /// </summary>
    LevelSettings _currentLevel = null;
    /// <summary>
    /// Pending Single-mode scene load, first of EmptyScene and then of the clean-load target; null
    /// when no such load runs.
    /// </summary>
    AsyncOperation _forceLoadingOperation = null;

    bool _restorePlayerWhenLoaded = false;

    public event ChangedLevelHandler LevelChanged;
    public event LevelLoadHandler LevelFinishedLoading;
    public event LevelLoadHandler LevelUnloaded;
    public delegate void ChangedLevelHandler();
    public delegate void LevelLoadHandler(string levelName);

    public static LevelLoader GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Level roots that were deactivated; UpdateLevelList re-adds them because a tag search finds
    /// only active objects.
    /// </summary>
    List<LevelSettings> _disabledLevels = new List<LevelSettings>();
    List<LevelSettings> _loadedLevels = new List<LevelSettings>();
    // Neighbours whose additive load has started but that have not registered yet.
    List<string> _loadingLevels = new List<string>();

    void Awake()
    {
        if(_instance != this && _instance != null)
        {
            DestroyImmediate(gameObject);
        }

        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // The fades drive the loader: the end of the fade in starts the pending switch or load,
        // and the end of the fade out hides the white screen.
        _whiteTransitionIn.SequenceCompleted += TransitionCompleteIn;
        _whiteTransitionOut.SequenceCompleted += TransitionCompleteOut;
    }

    /// <summary>
    /// Name of the level last switched to; switching to a different name clears the save's
    /// temporary flags.
    /// </summary>
    string _activeLevelName = string.Empty;
    string _cleanLoadNextLevel = string.Empty;
    /// <summary>
    /// The level a clean load was started from, used to pick the matching spawn point once the
    /// target registers.
    /// </summary>
    string _comingFromLevelName = string.Empty;
    bool _loadEmptyScene = false;
    EventSystem _eventSystem = null;
    /// <summary>
    /// Makes input get disabled and re-enabled once per transition, even when several transitions
    /// start before the fade ends.
    /// </summary>
    bool _hasLockedInput = false;
    /// <summary>
    /// Runs the clean load's two stages. Once EmptyScene is done, it re-enters TransitionCompleteIn
    /// to start the target load. The target may activate once progress reaches 0.9, where Unity
    /// holds loads whose activation is not yet allowed.
    /// </summary>
    void Update()
    {
        if(_forceLoadingOperation != null)
        {
            if (_loadEmptyScene)
            {
                if(_forceLoadingOperation.isDone)
                {
                    _loadEmptyScene = false;
                    _forceLoadingOperation = null;
                    TransitionCompleteIn(null);
                }
            }
            else
            {
                if (_forceLoadingOperation.progress >= 0.9f)
                {
                    _forceLoadingOperation.allowSceneActivation = true;

                    Core.printMemoryStats();
                }
            }
        }
    }

    /// <summary>
    /// Switches to a level that is already loaded, or falls back to a clean load when no level of
    /// that name is registered. The save is written first unless the target is StartMenu.
    /// </summary>
    public void ChangeLevel(string to)
    {
		if(to != "StartMenu")
        	SaveManager.GetInstance().SaveGameFile(true);

        Core.printMemoryStats();

        LevelSettings newLevel = _loadedLevels.FirstOrDefault(l => l._levelName == to);

        if(newLevel == null)
        {
            CleanLoadLevel(to);
        }
        else
        {
            if (newLevel._levelName != _activeLevelName)
            {
                SaveManager.GetInstance().currentSaveGame.ClearTemporaryFlags();
            }

            // When either level is outside the world, the white fade plays first, and
            // TransitionCompleteIn calls ChangeLevelInternal once the screen is covered. With no
            // current level, or between in-world levels, the switch is immediate.
            if (_currentLevel != null && (!newLevel._isInWorld || !_currentLevel._isInWorld))
            {
                _currentLevel = newLevel;

                _whiteScreen.gameObject.SetActive(true);
                _whiteTransitionIn.gameObject.SetActive(false);
                _whiteTransitionIn.gameObject.SetActive(true);

                if (!_hasLockedInput)
                {
                    JotunUtil.Input.SetEnabled(false);
                    _hasLockedInput = true;
                }

                _eventSystem = EventSystem.current;
                if (_eventSystem != null)
                {
                    _eventSystem.enabled = false;
                }
            }
            else
            {
                _currentLevel = newLevel;
                ChangeLevelInternal();
            }

            _activeLevelName = _currentLevel._levelName;
        }
    }

    /// <summary>
    /// Applies _currentLevel: it ends any fade, unloads levels the current one no longer links to,
    /// preloads its seamless neighbours and shows only its own level objects.
    /// </summary>
    void ChangeLevelInternal()
    {
        // An active fade in means this call finishes a faded switch or a clean load, so the fade
        // out starts and input, the event system and restart state are restored.
        if(_whiteTransitionIn.gameObject.activeSelf)
        {
            _whiteTransitionIn.gameObject.SetActive(false);
            _whiteTransitionOut.gameObject.SetActive(true);

            if (_restorePlayerWhenLoaded)
            {
                JotunUtil.PlayerPawn.health = JotunUtil.PlayerPawn.maxHealth;
                JotunUtil.GodPowerManager.ResetAllCharges(true);

                _restorePlayerWhenLoaded = false;
            }

            if(_hasLockedInput)
            {
                JotunUtil.Input.SetEnabled(true);
                _hasLockedInput = false;
            }

            if (_eventSystem != null)
            {
                _eventSystem.enabled = true;
            }

            _cleanLoadNextLevel = string.Empty;

            if (_forceLoadingOperation != null)
            {
                _forceLoadingOperation = null;
            }
        }

        // Example: if A is current and links to B, loaded levels A and B stay while a loaded D is
        // unloaded.
        List<LevelSettings> levelsToUnload = _loadedLevels.FindAll(l => l != _currentLevel && !_currentLevel._transitionDefines.Any(d => d.levelName == l._levelName));
        foreach (LevelSettings levelToUnload in levelsToUnload)
        {
            UnloadLevel(levelToUnload);
        }

        // Clean-load transitions are never preloaded. Seamless ones are loaded only if no loaded
        // level already has that name and it is not still loading.
        List<LevelSettings.LevelTransitionDefine> levelsToPreload = _currentLevel._transitionDefines.FindAll(l => !l.cleanLevelLoad && _loadedLevels.All(loadedLevel => loadedLevel._levelName != l.levelName) && !_loadingLevels.Contains(l.levelName));
        foreach (LevelSettings.LevelTransitionDefine preloadLevel in levelsToPreload)
        {
            LoadLevel(preloadLevel.levelName);
        }

        // Interior objects show only for the current level. Roots stay active for the current
        // level and, when it is in the world, for every other in-world level.
        foreach (LevelSettings l in _loadedLevels)
        {
            if(l._levelObjects != null)
            {
                l._levelObjects.SetActive(l._levelName == _currentLevel._levelName);
            }
            l.gameObject.SetActive(l._levelName == _currentLevel._levelName || (l._isInWorld && _currentLevel._isInWorld));

            if(l.gameObject.activeSelf == false)
            {
                if(_disabledLevels.Contains(l) == false)
                {
                    _disabledLevels.Add(l);
                }
            }
            else
            {
                _disabledLevels.Remove(l);
            }
        }

        if (LevelChanged != null)
        {
            LevelChanged();
        }
    }

    /// <summary>
    /// Recording the name blocks a second preload of the same level until its LevelSettings calls
    /// UpdateLevelPosition.
    /// </summary>
    private void LoadLevel(string levelName)
    {
        _loadingLevels.Add(levelName);
        SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Listeners hear of the unload before the level object is destroyed, so neighbours can make
    /// their transitions to it solid again.
    /// </summary>
    private void UnloadLevel(LevelSettings level)
    {
        if (LevelUnloaded != null)
        {
            LevelUnloaded(level._levelName);
        }

        _disabledLevels.Remove(level);
        _loadedLevels.Remove(level);

        if(level.gameObject != null)
            level.gameObject.SetActive(false);

        // The level's scene is unloaded along with its root object.
        Destroy(level.gameObject);
        SceneManager.UnloadSceneAsync(level._levelName);
    }

    private void UnloadLevel(string levelName)
    {
        LevelSettings level = _loadedLevels.FirstOrDefault(l => l._levelName == levelName);
        if (level != null)
        {
            UnloadLevel(level);
        }
    }

    void UpdateLevelList()
    {
        _loadedLevels.Clear();
        GameObject[] levels = GameObject.FindGameObjectsWithTag("Level");
        foreach (var level in levels)
        {
            _loadedLevels.Add(level.GetComponent<LevelSettings>());
        }

        foreach(var disabledLevel in _disabledLevels)
        {
            _loadedLevels.Add(disabledLevel);
        }
    }

    /// <summary>
    /// Called from each level's LevelSettings.Start once its scene is in. An empty level list means
    /// a clean load just finished, so that level becomes current and the player is placed.
    /// Otherwise a preloaded neighbour is aligned to the current level.
    /// </summary>
    public void UpdateLevelPosition(string levelName)
    {
        _loadingLevels.Remove(levelName);
        if(_loadedLevels.Count == 0)
        {
            UpdateLevelList();
            ChangeLevel(levelName);

            // The spawn defaults to the origin, is replaced by the level's start point, and then
            // by the start point of the transition back to the level the clean load came from.
            Vector3 playerSpawnLocation = Vector3.zero;
            Vector2 playerSpawnRotation = Vector3.down;
            if (_currentLevel._startPoint != null)
            {
                playerSpawnLocation = _currentLevel._startPoint.transform.position;
                playerSpawnRotation = _currentLevel._startPoint.transform.TransformDirection(Vector3.up);
            }

            if(_comingFromLevelName != string.Empty)
            {
                LevelSettings.LevelTransitionDefine levelFromDefine = _currentLevel._transitionDefines.First(l => l.levelName == _comingFromLevelName);
                if(levelFromDefine.transitionStartPoint != null)
                {
                    playerSpawnLocation = levelFromDefine.transitionStartPoint.transform.position;
                    playerSpawnRotation = levelFromDefine.transitionStartPoint.TransformDirection(Vector3.up);
                }
                _comingFromLevelName = string.Empty;
            }

            //Z wont match the level due to the layer splitting. We want to keep it always right.
            playerSpawnLocation.z = JotunUtil.PlayerObject.transform.position.z;

            JotunUtil.PlayerObject.transform.position = playerSpawnLocation;
            var behaviourManager = JotunUtil.PlayerObject.GetComponentInChildren<BehaviourManager>();
            behaviourManager.lastActiveDirection = playerSpawnRotation;
            if(behaviourManager._lastBehaviour != null)
                behaviourManager._lastBehaviour.LastActiveDirection = playerSpawnRotation;

            var cameras = FindObjectsOfType<CameraController>();
            foreach (var camera in cameras)
            {
                camera.UpdateCamera(true);
            }
        }
        else if (levelName != _currentLevel._levelName)
        {
            // Refreshing the list picks up the newly loaded scene's root before it is looked up by
            // name.
            UpdateLevelList();
            LevelSettings newLevelSettings = _loadedLevels.First(l => l._levelName == levelName);

            LevelSettings.LevelTransitionDefine nextLevelFromPreviousLevel = _currentLevel._transitionDefines.FirstOrDefault(l => l.levelName == levelName);
            if (nextLevelFromPreviousLevel == null)
            {
                // A neighbour of a level the player has already left is not linked from here.
                UnloadLevel(newLevelSettings);
                return;
            }
            LevelSettings.LevelTransitionDefine previousLevelFromNextLevel = newLevelSettings._transitionDefines.First(l => l.levelName == _currentLevel._levelName);
            // This moves the new level so that the two linked transition objects coincide. If the
            // current level's object is at (10, 0, 0) and the new level's link back is at (2, 5,
            // 0), the new level moves by (8, -5, 0).
            Vector3 differenceVector = nextLevelFromPreviousLevel.transitionObject.transform.position - previousLevelFromNextLevel.transitionObject.transform.position;
            newLevelSettings.gameObject.transform.position += differenceVector;

            // This uses the same visibility rule as ChangeLevelInternal: the level stays active
            // only if it is current or both levels are in the world, and otherwise it is recorded
            // as disabled.
            newLevelSettings.gameObject.SetActive(newLevelSettings._levelName == _currentLevel._levelName || (newLevelSettings._isInWorld && _currentLevel._isInWorld));
            if (newLevelSettings.gameObject.activeSelf == false)
            {
                if (_disabledLevels.Contains(newLevelSettings) == false)
                {
                    _disabledLevels.Add(newLevelSettings);
                }
            }
            else
            {
                _disabledLevels.Remove(newLevelSettings);
            }
        }

        // This is raised for every registration, and LevelSettings listeners turn the matching
        // transition colliders into triggers.
        if(LevelFinishedLoading != null)
        {
            LevelFinishedLoading(levelName);
        }
    }

    /// <summary>
    /// Ignored while a clean load is pending; otherwise it reloads the current level and refills
    /// the player when the new scene arrives.
    /// </summary>
    public void RestartLevel()
    {
        if (_cleanLoadNextLevel == string.Empty)
        {
            _restorePlayerWhenLoaded = true;
            CleanLoadLevel(_currentLevel._levelName);
        }
    }

    /// <summary>
    /// Discards all level bookkeeping and starts the fade in; the actual scene loads begin in
    /// TransitionCompleteIn once the fade covers the screen.
    /// </summary>
    public void CleanLoadLevel(string levelName, string comingFromLevelName = "")
    {
        _comingFromLevelName = comingFromLevelName;

        _loadedLevels.Clear();
        _disabledLevels.Clear();
        _loadingLevels.Clear();
        AudioManager.ClearGlobalSoundCooldown();

        Resources.UnloadUnusedAssets();

        _cleanLoadNextLevel = levelName;
        _forceLoadingOperation = null;

        // Everything is switched off before the fade in is switched on, so the fade's object is
        // re-enabled even if a fade was already showing.
        _whiteScreen.gameObject.SetActive(false);
        _whiteTransitionIn.gameObject.SetActive(false);
        _whiteTransitionOut.gameObject.SetActive(false);

        _whiteScreen.gameObject.SetActive(true);
        _whiteTransitionIn.gameObject.SetActive(true);

        if (!_hasLockedInput)
        {
            JotunUtil.Input.SetEnabled(false);
            _hasLockedInput = true;
        }

        // A load started while one is pending finds the event system already off, so the held one is kept.
        _eventSystem = EventSystem.current ?? _eventSystem;

        _loadEmptyScene = true;
        if (_eventSystem != null)
        {
            _eventSystem.enabled = false;
        }
    }

    /// <summary>
    /// Runs when the fade in finishes and again from Update after EmptyScene loads. With a clean
    /// load pending it starts, at most once each, EmptyScene and then the target, resetting the
    /// pawn and holding activation. Otherwise it completes a faded ChangeLevel.
    /// </summary>
    void TransitionCompleteIn(SequentiableBehaviour sequence)
    {
        if(_loadEmptyScene)
        {
            if (_forceLoadingOperation == null)
            {
                _forceLoadingOperation = SceneManager.LoadSceneAsync("EmptyScene", LoadSceneMode.Single);
            }
        }
        else
        {
            if (_cleanLoadNextLevel != string.Empty)
            {
                if (_forceLoadingOperation == null)
                {
                    JotunUtil.PlayerPawn.ResetPawn();

                    _forceLoadingOperation = SceneManager.LoadSceneAsync(_cleanLoadNextLevel, LoadSceneMode.Single);
                    _forceLoadingOperation.allowSceneActivation = false;
                }
            }
            else
            {
                ChangeLevelInternal();
            }
        }
    }

    void TransitionCompleteOut(SequentiableBehaviour sequence)
    {
        _whiteScreen.SetActive(false);
        _whiteTransitionOut.gameObject.SetActive(false);
    }

    public LevelSettings CurrentLevel
    {
        get
        {
            return _currentLevel;
        }
    }

    /// <summary>
    /// True while a level of that name is registered, whether it is active or disabled.
    /// </summary>
    public bool IsLevelLoaded(string levelName)
    {
        return _loadedLevels.FirstOrDefault(l => l._levelName == levelName) != null;
    }
}

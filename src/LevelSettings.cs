/*
 * Describes one level: its texts, audio, spawn point and transitions to neighbouring levels. On
 * Start it makes each transition's colliders relay to this level on a player-only layer, solid
 * where a seamless neighbour is not loaded. It then subscribes to the loader and registers through
 * UpdateLevelPosition. Load and unload events flip those colliders between trigger and wall.
 * Leaving a trigger on its up side asks the loader to switch level or clean load.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class LevelSettings : BaseOnCollide
{
    public string _levelName;
    public string _introText = "Change This Intro Text";
    public string _regionText = "CHANGE REGION NAME";

    public AudioClip _voiceoverClip;

    public UnityEngine.Audio.AudioMixerGroup _sfxMixerOverride;

    public GameObject _levelObjects;
    public GameObject _startPoint;

    [Serializable]
    public class LevelTransitionDefine
    {
        public string levelName;
        public GameObject transitionObject;
        public bool cleanLevelLoad;
        public Transform transitionStartPoint;
    }

    public List<LevelTransitionDefine> _transitionDefines = new List<LevelTransitionDefine>();

    public bool _isInWorld = true;

    public Vector2 _upDirection = Vector2.up;

    public bool _blockDifferentZCollisions = false;

    private void Awake()
    {
        // Hidden until the loader makes this the current level.
        if(_levelObjects != null) _levelObjects.SetActive(false);
    }

    protected override void InternalRelayedOnTriggerExit2D(Collider2D other, Collider2D self)
    {
        Vector3 selfUp = self.transform.TransformDirection(Vector3.up);
        // The define chosen is the one whose transition object contains the collider that the
        // relay reported.
        LevelTransitionDefine trigger = _transitionDefines.First(d => self.transform.IsChildOf(d.transitionObject.transform));

        // Example: with the collider's up along +x, a player to its right gives a positive dot
        // product and the switch happens; leaving on the left side does nothing.
        bool isOnUpSide = Vector2.Dot(JotunUtil.PlayerObject.transform.position - self.transform.position, selfUp) > 0.0f;

        if (isOnUpSide)
        {
            if (trigger.cleanLevelLoad)
            {
                // This level's name is passed as the origin so the target can spawn the player at
                // the transition that leads back here.
                LevelLoader.GetInstance().CleanLoadLevel(trigger.levelName, _levelName);
            }
            else
            {
                LevelLoader.GetInstance().ChangeLevel(trigger.levelName);
            }
        }
    }

    void Reset()
    {
        // UpdateLevelList finds levels by this tag.
        gameObject.tag = "Level";
    }

    void OnDestroy()
    {
        LevelLoader.GetInstance().LevelFinishedLoading -= LevelFinishedLoading;
        LevelLoader.GetInstance().LevelUnloaded -= LevelUnloaded;

        _transitionDefines.Clear();
    }

    void Start()
    {
        foreach(var define in _transitionDefines)
        {
            Collider2D[] colliders = define.transitionObject.GetComponentsInChildren<Collider2D>();
            foreach(var col in colliders)
            {
                if (col.gameObject.GetComponent<RelayTriggerToBaseOnCollide>() == null)
                {
                    var relay = col.gameObject.AddComponent<RelayTriggerToBaseOnCollide>();
                    relay.relayTarget = this.gameObject;

                    col.gameObject.layer = (int)LayerType.COLLIDE_THORA_ONLY;
                }

                // A seamless exit to a neighbour that is not loaded yet starts solid, and
                // LevelFinishedLoading opens it.
                if (define.cleanLevelLoad == false && LevelLoader.GetInstance().IsLevelLoaded(define.levelName) == false)
                {
                    col.isTrigger = false;
                }
            }
        }

        LevelLoader.GetInstance().LevelFinishedLoading += LevelFinishedLoading;
        LevelLoader.GetInstance().LevelUnloaded += LevelUnloaded;

        LevelLoader.GetInstance().UpdateLevelPosition(_levelName);
    }

    private void LevelUnloaded(string levelName)
    {
        foreach (var define in _transitionDefines)
        {
            if (define.levelName == levelName && !define.cleanLevelLoad)
            {
                Collider2D[] colliders = define.transitionObject.GetComponentsInChildren<Collider2D>();
                foreach (var col in colliders)
                {
                    // A seamless exit becomes a solid wall again because the level behind it is gone.
                    col.isTrigger = false;
                }
            }
        }
    }

    private void LevelFinishedLoading(string levelName)
    {
        foreach (var define in _transitionDefines)
        {
            if (define.levelName == levelName)
            {
                Collider2D[] colliders = define.transitionObject.GetComponentsInChildren<Collider2D>();
                foreach (var col in colliders)
                {
                    // Both seamless and clean transitions to the named level are opened.
                    col.isTrigger = true;
                }
            }
        }
    }

    Transform _spawnedObjectsHolder = null;

    /// <summary>
    /// Created lazily as a child named SpawnedObjects, so it is destroyed together with the level.
    /// </summary>
    public Transform spawnedObjectHolder
    {
        get
        {
            if (_spawnedObjectsHolder == null)
            {
                _spawnedObjectsHolder = new GameObject().transform;
                _spawnedObjectsHolder.name = "SpawnedObjects";
                _spawnedObjectsHolder.parent = transform;
            }

            return _spawnedObjectsHolder.transform;
        }
    }
}

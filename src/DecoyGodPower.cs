/*
 * A god power that, after the base step, spawns a decoy at the player's position under the current
 * level's spawned-object holder, facing the player's last direction and carrying _decoyDamage.
 */
using UnityEngine;

public class DecoyGodPower : BaseGodPower 
{
    public GameObject _decoyPrefab;
    public float _decoyDamage = 50.0f;
    private BehaviourManager _playerBehaviourManager;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so new instances
    /// default to the decoy type.
    /// </summary>
    private void Reset()
    {
        _type = GodPowerType.DECOY;
    }

    private void Awake()
    {
        _playerBehaviourManager = JotunUtil.PlayerObject.GetComponentInChildren<BehaviourManager>();
    }

    public override void ActivatePower()
    {
        base.ActivatePower();

        var go = Instantiate(_decoyPrefab) as GameObject;
        go.transform.parent = LevelLoader.GetInstance().CurrentLevel.spawnedObjectHolder;
        go.transform.position = JotunUtil.PlayerObject.transform.position;
        go.GetComponentInChildren<BehaviourManager>().lastActiveDirection = _playerBehaviourManager.lastActiveDirection;
        go.GetComponentInChildren<Pawn>().damage = _decoyDamage;
    }
}

/*
 * A god power that, after the base step, spawns a lance at the player under the level's
 * spawned-object holder. The lance moves along the player's last direction at _lanceSpeed, with
 * its up axis turned to that direction and damage set to _lanceDamage.
 */
using UnityEngine;

public class LanceGodPower : BaseGodPower 
{
    public GameObject _lancePrefab;
    public float _lanceSpeed = 20.0f;
    public float _lanceDamage = 200.0f;

    private BehaviourManager _playerBehaviourManager;

    private void Reset()
    {
        _type = GodPowerType.LANCE;
    }

    private void Awake()
    {
        _playerBehaviourManager = JotunUtil.PlayerObject.GetComponentInChildren<BehaviourManager>();
    }

    public override void ActivatePower()
    {
        base.ActivatePower();

        var go = Instantiate(_lancePrefab) as GameObject;
        go.transform.parent = LevelLoader.GetInstance().CurrentLevel.spawnedObjectHolder;
        go.transform.position = JotunUtil.PlayerObject.transform.position;
        // Normalizing keeps the speed independent of the direction vector's length.
        go.GetComponent<Rigidbody2D>().velocity = _playerBehaviourManager.lastActiveDirection.normalized * _lanceSpeed;
        go.transform.rotation = Quaternion.FromToRotation(Vector3.up, _playerBehaviourManager.lastActiveDirection);
        go.GetComponentInChildren<Pawn>().damage = _lanceDamage;
    }
}

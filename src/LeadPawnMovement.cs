/*
 * Extends LeadObjectMovement with a snap onto the closest target whenever the Pawn found there at
 * Awake raises Reinitialize, subscribed only while enabled.
 */
using UnityEngine;

public class LeadPawnMovement : LeadObjectMovement
{
    private Pawn _pawn;

    void Awake() {
        _pawn = _followObject.GetClosestTarget(transform).GetComponentInChildren<Pawn>();
    }

    protected override void OnEnable() {
        base.OnEnable();

        if (_pawn) {
            _pawn.Reinitialize += Reinitialize;
        }
    }

    void OnDisable() {
        if (_pawn) {
            _pawn.Reinitialize -= Reinitialize;
        }
    }

    private void Reinitialize() {
        transform.position = _followObject.GetClosestTarget(transform).transform.position;
    }
}

/*
 * Lists behaviour event kinds; JOTUN_SWARM is 0 and THORA_CHARGE_RELEASE is pinned at 10.
 */
using UnityEngine;

public enum BehaviourEventType
{
    JOTUN_SWARM,
    THORA_CHARGE_RELEASE = 10
};

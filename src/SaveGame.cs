using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.WiiU;

[Serializable]
public class SaveGame {
    public float characterHealth;
    public List<GodPowerType> availablePowers;
    public float damageTakenNature, damageTakenLoot, damageTakenWinter, damageTakenStorm, damageTakenFire, damageTakenOdin;
    public float timeNature, timeLoot, timeWinter, timeStorm, timeFire, timeOdin;
    public int powerNature, powerLoot, powerWinter, powerStorm, powerFire, powerOdin;
    public bool HasFlag(JotunFlag flag) => false;
    public void AddFlag(JotunFlag flag, bool arg) {}
    public void ClearTemporaryFlags() {}
    public int GetGodPowerCharges(GodPowerType type) => 0;
    public void AddGodPowerCharge(GodPowerType type) {}
}

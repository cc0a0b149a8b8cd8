/*
 * Fills three stat labels (damage taken, time, powers used) for one boss each time the box is
 * enabled. OnEnable picks the values for _bossType from the current save, or from the live stat
 * recorder when the type is NONE. It passes them to UpdateStatBox, which formats the text and
 * colours record-setting values yellow.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValhallaStatBox : MonoBehaviour {
	public ValhallaBoss _bossType;
	public Text _damageText;
	public Text _timeText;
	public Text _nbPowerText;

	private void OnEnable () {
		SaveGame save = SaveManager.GetInstance().currentSaveGame;
		// Each named boss reads its own saved values, while NONE shows the run the recorder has
		// just captured.
		switch (_bossType) {
			case ValhallaBoss.NATURE:
				UpdateStatBox(save.damageTakenNature, save.timeNature, save.powerNature);
				break;
			case ValhallaBoss.LOOT:
				UpdateStatBox(save.damageTakenLoot, save.timeLoot, save.powerLoot);
				break;
			case ValhallaBoss.WINTER:
				UpdateStatBox(save.damageTakenWinter, save.timeWinter, save.powerWinter);
				break;
			case ValhallaBoss.STORM:
				UpdateStatBox(save.damageTakenStorm, save.timeStorm, save.powerStorm);
				break;
			case ValhallaBoss.FIRE:
				UpdateStatBox(save.damageTakenFire, save.timeFire, save.powerFire);
				break;
			case ValhallaBoss.ODIN:
				UpdateStatBox(save.damageTakenOdin, save.timeOdin, save.powerOdin);
				break;
			case ValhallaBoss.NONE:
				UpdateStatBox(JotunUtil.CurrentValhallaStatRecorder.DamageTaken, JotunUtil.CurrentValhallaStatRecorder.KillTime, JotunUtil.CurrentValhallaStatRecorder.NbPowerUsed);
				break;
		}
	}

	private void UpdateStatBox (float damageTaken, float timeTaken, int powerUsed) {
    // A negative value means nothing is recorded and shows "--"; damage rounds up, so 12.2 shows
    // 13.
    _damageText.text = damageTaken < 0 ? "--" : Mathf.CeilToInt(damageTaken).ToString();
    // Seconds are truncated, then split into minutes and zero-padded seconds; for example, 125.7
    // gives "2:05".
    _timeText.text   = timeTaken < 0 ? "--" : string.Format("{0}:{1:00}", (int)timeTaken / 60, (int)timeTaken % 60);
    _nbPowerText.text   = powerUsed < 0 ? "--" : powerUsed.ToString();

		// With no recorder, the colours keep whatever they were last set to.
		if (JotunUtil.CurrentValhallaStatRecorder != null) {
			// Only the box for the boss the recorder tracks, or the live-run box, can show yellow
			// records; other boxes reset to white.
			if (_bossType == JotunUtil.CurrentValhallaStatRecorder.BossType || _bossType == ValhallaBoss.NONE) {
				_damageText.color = JotunUtil.CurrentValhallaStatRecorder.IsHighScoreDamage ? Color.yellow : Color.white;
				_timeText.color   = JotunUtil.CurrentValhallaStatRecorder.IsHighScoreTime ? Color.yellow : Color.white;
				_nbPowerText.color   = JotunUtil.CurrentValhallaStatRecorder.IsHighScorePower ? Color.yellow : Color.white;
			} else {
				_damageText.color = Color.white;
				_timeText.color   = Color.white;
				_nbPowerText.color   = Color.white;
			}
		}
	}
}

/*
 * Records a Valhalla boss fight's kill time, damage taken and god powers used, then folds them
 * into the save game's per-boss best records when the boss dies. The timer runs only while
 * recording and while the boss is vulnerable. Damage comes from the player's health events, and
 * power counts from PowerUsed. At boss health zero, recording stops and the player turns
 * invulnerable. The code then sets high-score flags, updates records, checks the all-bosses
 * achievements and writes the save. The recorder registers itself as
 * JotunUtil.CurrentValhallaStatRecorder.
 */
using UnityEngine;

public class ValhallaStatRecorder : MonoBehaviour 
{
	public ValhallaBoss _bossType;
	public Pawn _bossPawn;

	private float _killTimer;
	private float _playerDamage;
	private int _nbPowerUsed;
	private bool _highScoreTime;
	private bool _highScoreDamage;
	private bool _highScorePower;

	private void Start()
	{
		_bossPawn.HealthChanged += BossHealthChanged;
		JotunUtil.GodPowerManager.PowerUsed += PowerUsed;
		JotunUtil.PlayerPawn.HealthChanged += PlayerHealthChanged;
		JotunUtil.CurrentValhallaStatRecorder = this;
	}

	private bool _isRecording = true;

	private void Update()
	{
		if(_isRecording && !_bossPawn.isInvulnerable)
		{
			_killTimer += Time.deltaTime;
		}
	}

	private void OnDestroy()
	{
		JotunUtil.PlayerPawn.HealthChanged -= PlayerHealthChanged;
		JotunUtil.GodPowerManager.PowerUsed -= PowerUsed;
		if (!_isRecording)
		{
			// Lifts the invulnerability set at the boss's death once this recorder is destroyed.
			JotunUtil.PlayerPawn.isInvulnerable = false;
		}
	}



	private void PowerUsed(GodPowerType type)
	{
		if (_isRecording)
		{
			_nbPowerUsed ++;
		}
	}

	private void BossHealthChanged(float healthChange, float newHealth)
	{
		if (newHealth <= 0.0f)
		{
			// Stopping here freezes the timer, damage and power counts at their values for the
			// kill.
			_isRecording = false;
			JotunUtil.PlayerPawn.isInvulnerable = true;
			var saveGame = SaveManager.GetInstance().currentSaveGame;
			switch (_bossType)
			{
			case ValhallaBoss.NATURE:
				// Flags are computed before the record is overwritten, so they compare against the
				// previous best and are true only when it was strictly worse. The update treats a
				// negative stored value as unset and takes the new one, otherwise keeps the
				// minimum. Example: stored time -1 and kill 80 gives 80; stored 90 and kill 80
				// gives 80 with the time flag true.
				_highScoreDamage = saveGame.damageTakenNature > _playerDamage;
				_highScoreTime = saveGame.timeNature > _killTimer;
				_highScorePower = saveGame.powerNature > _nbPowerUsed;
				saveGame.damageTakenNature = saveGame.damageTakenNature < 0.0f ? _playerDamage : Mathf.Min(saveGame.damageTakenNature, _playerDamage);
				saveGame.timeNature = saveGame.timeNature < 0.0f ? _killTimer : Mathf.Min(saveGame.timeNature, _killTimer);
				saveGame.powerNature = saveGame.powerNature < 0 ? _nbPowerUsed : Mathf.Min(saveGame.powerNature, _nbPowerUsed);
				break;
			case ValhallaBoss.LOOT:
				_highScoreDamage = saveGame.damageTakenLoot > _playerDamage;
				_highScoreTime = saveGame.timeLoot > _killTimer;
				_highScorePower = saveGame.powerLoot > _nbPowerUsed;
				saveGame.damageTakenLoot = saveGame.damageTakenLoot < 0.0f ? _playerDamage : Mathf.Min(saveGame.damageTakenLoot, _playerDamage);
				saveGame.timeLoot = saveGame.timeLoot < 0.0f ? _killTimer : Mathf.Min(saveGame.timeLoot, _killTimer);
				saveGame.powerLoot = saveGame.powerLoot < 0 ? _nbPowerUsed : Mathf.Min(saveGame.powerLoot, _nbPowerUsed);
				break;
			case ValhallaBoss.WINTER:
				_highScoreDamage = saveGame.damageTakenWinter > _playerDamage;
				_highScoreTime = saveGame.timeWinter > _killTimer;
				_highScorePower = saveGame.powerWinter > _nbPowerUsed;
				saveGame.damageTakenWinter = saveGame.damageTakenWinter < 0.0f ? _playerDamage : Mathf.Min(saveGame.damageTakenWinter, _playerDamage);
				saveGame.timeWinter = saveGame.timeWinter < 0.0f ? _killTimer : Mathf.Min(saveGame.timeWinter, _killTimer);
				saveGame.powerWinter = saveGame.powerWinter < 0 ? _nbPowerUsed : Mathf.Min(saveGame.powerWinter, _nbPowerUsed);
				break;
			case ValhallaBoss.STORM:
				_highScoreDamage = saveGame.damageTakenStorm > _playerDamage;
				_highScoreTime = saveGame.timeStorm > _killTimer;
				_highScorePower = saveGame.powerStorm > _nbPowerUsed;
				saveGame.damageTakenStorm = saveGame.damageTakenStorm < 0.0f ? _playerDamage : Mathf.Min(saveGame.damageTakenStorm, _playerDamage);
				saveGame.timeStorm = saveGame.timeStorm < 0.0f ? _killTimer : Mathf.Min(saveGame.timeStorm, _killTimer);
				saveGame.powerStorm = saveGame.powerStorm < 0 ? _nbPowerUsed : Mathf.Min(saveGame.powerStorm, _nbPowerUsed);
				break;
			case ValhallaBoss.FIRE:
				_highScoreDamage = saveGame.damageTakenFire > _playerDamage;
				_highScoreTime = saveGame.timeFire > _killTimer;
				_highScorePower = saveGame.powerFire > _nbPowerUsed;
				saveGame.damageTakenFire = saveGame.damageTakenFire < 0.0f ? _playerDamage : Mathf.Min(saveGame.damageTakenFire, _playerDamage);
				saveGame.timeFire = saveGame.timeFire < 0.0f ? _killTimer : Mathf.Min(saveGame.timeFire, _killTimer);
				saveGame.powerFire = saveGame.powerFire < 0 ? _nbPowerUsed : Mathf.Min(saveGame.powerFire, _nbPowerUsed);
				break;
			case ValhallaBoss.ODIN:
				_highScoreDamage = saveGame.damageTakenOdin > _playerDamage;
				_highScoreTime = saveGame.timeOdin > _killTimer;
				_highScorePower = saveGame.powerOdin > _nbPowerUsed;
				saveGame.damageTakenOdin = saveGame.damageTakenOdin < 0.0f ? _playerDamage : Mathf.Min(saveGame.damageTakenOdin, _playerDamage);
				saveGame.timeOdin = saveGame.timeOdin < 0.0f ? _killTimer : Mathf.Min(saveGame.timeOdin, _killTimer);
				saveGame.powerOdin = saveGame.powerOdin < 0 ? _nbPowerUsed : Mathf.Min(saveGame.powerOdin, _nbPowerUsed);
				break;
			}
			CheckCompletionAchievements();
			SaveManager.GetInstance().SaveGameFile(false);

		}
	}

	private void CheckCompletionAchievements()
	{
		var saveGame = SaveManager.GetInstance().currentSaveGame;
		// Rounding counts under 0.5 damage as none, and all six bosses' records must qualify.
		if (Mathf.RoundToInt(saveGame.damageTakenNature) == 0 && 
			Mathf.RoundToInt(saveGame.damageTakenLoot) == 0 && 
			Mathf.RoundToInt(saveGame.damageTakenWinter) == 0 &&
			Mathf.RoundToInt(saveGame.damageTakenStorm) == 0 &&
			Mathf.RoundToInt(saveGame.damageTakenFire) == 0 &&
			Mathf.RoundToInt(saveGame.damageTakenOdin) == 0)
		{
			PlatformManager.Instance.AddAchievement("valhalla_no_damage");
		}
		// Power records must equal zero exactly; a negative record fails.
		if (saveGame.powerNature == 0 && 
			saveGame.powerLoot == 0 && 
			saveGame.powerWinter == 0 &&
			saveGame.powerStorm == 0 &&
			saveGame.powerFire == 0 &&
			saveGame.powerOdin == 0)
		{
			PlatformManager.Instance.AddAchievement("valhalla_no_power");
		}
	}

	private void PlayerHealthChanged(float healthChange, float newHealth)
	{
		if (_isRecording)
		{
			// Only health losses add. With damage 10 and a change of -15, the max of 10 and 25
			// gives 25; a heal of +5 gives the max of 10 and 5, leaving 10.
			_playerDamage = Mathf.Max(_playerDamage, _playerDamage - healthChange); 
		}
	}

	/// <summary>
	/// During the fight these return the running values and after the kill the frozen ones; the
	/// high-score flags stay false until the kill.
	/// </summary>
	public float KillTime { get { return _killTimer; } }
	public float DamageTaken { get { return _playerDamage; } }
	public int NbPowerUsed { get { return _nbPowerUsed; } }
	public ValhallaBoss BossType { get { return _bossType; } }

	public bool IsHighScoreDamage {	get	{ return _highScoreDamage; } }
	public bool IsHighScoreTime { get { return _highScoreTime; } }
	public bool IsHighScorePower { get { return _highScorePower; } }
}

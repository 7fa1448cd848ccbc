using System.Collections;
using UnityEngine;

/// <summary>
/// Ends a run (death or the level's low point reached), keeps its scores and stars, and restarts,
/// plays the next level or resets by reloading the scene. What the reload must keep is held in
/// static fields and handed to the new PlayerInfo in Awake. Score shows the grave during a run.
/// </summary>
public class GameFlowController : MonoBehaviour
{
	public ScoreController Score;

	private static bool _reloadLevel;
	private static int _levelNumber;
	private static bool _bossPlay;
	private static bool _playOnLoad;

	private bool _isEnded;

	void Awake()
	{
		PlayerData info = FindObjectOfType<PlayerController>().PlayerInfo;
		info.reload_level = _reloadLevel;
		info.curent_level_number = _levelNumber;
		info.boss_play = _bossPlay;
		_reloadLevel = false;
	}

	void Start()
	{
		if (_playOnLoad && HyperConnector.PLC.PlayerInfo.reload_level)
		{
			HyperConnector.GUI.Play(HyperConnector.MC.GameMenu);
		}
		_playOnLoad = false;
	}

	void Update()
	{
		if (!_isEnded && HyperConnector.PLC.InGame
			&& HyperConnector.PLC.CharacterController_.Position.y <= HyperConnector.ENV.LowPointOfLevel)
		{
			EndGame(0.5f, true);
		}
	}

	/// <summary>
	/// Ends the run once, after delay seconds: a win when isWin, else a death.
	/// </summary>
	public void EndGame(float delay, bool isWin)
	{
		if (_isEnded)
			return;
		_isEnded = true;
		StartCoroutine(EndGameCoroutine(delay, isWin));
	}

	private IEnumerator EndGameCoroutine(float delay, bool isWin)
	{
		yield return new WaitForSeconds(delay);
		PlayerData info = HyperConnector.PLC.PlayerInfo;
		WorldTypes world = HyperConnector.ENV.CurrentLevelPrefab.WorldType;
		int score = info.current_level_score;
		HyperConnector.PLC.EndGame();
		HyperConnector.BC.StopGameplay();
		HyperConnector.EV.ScoreReciever_I(score);
		info.BestScore = Mathf.Max(info.BestScore, score);
		switch (world)
		{
			case WorldTypes.FireHell:
				info.BestScoreFire = Mathf.Max(info.BestScoreFire, score);
				if (!isWin) info.LastDiedFireScore = score;
				break;
			case WorldTypes.TechnoHell:
				info.BestScoreTechno = Mathf.Max(info.BestScoreTechno, score);
				if (!isWin) info.LastDiedTechnoScore = score;
				break;
			case WorldTypes.Jungle:
				info.BestScoreJungle = Mathf.Max(info.BestScoreJungle, score);
				if (!isWin) info.LastDiedJungleScore = score;
				break;
		}
		if (isWin)
		{
			WinLevel(info, world);
		}
		else
		{
			info.ShowLastDiedPos = true;
			PlayerPrefs.SetInt("SuccessLevelPath", 0);
			HyperConnector.MC.ShowMenu(HyperConnector.MC.EndMenu);
			HyperConnector.GUI.ShowAPDFullBanner();
		}
	}

	/// <summary>
	/// Stars by the lives kept: 3 with at least two thirds, 2 with at least one third, else 1.
	/// </summary>
	private static int Stars(int lifes, int maxLifes)
	{
		if (lifes * 3 >= maxLifes * 2)
			return 3;
		return lifes * 3 >= maxLifes ? 2 : 1;
	}

	private void WinLevel(PlayerData info, WorldTypes world)
	{
		CharacterController_ character = HyperConnector.PLC.CharacterController_;
		int stars = Stars(character.CurrentLifes, character.MaxLifes);
		int n = info.curent_level_number;
		if (n >= 1 && n <= info.LevelsStars.Length)
			info.LevelsStars[n - 1] = Mathf.Max(info.LevelsStars[n - 1], stars);
		PlayerPrefs.SetInt("SuccessLevelPath", 1);
		HyperConnector.GUI.ShowEndLevelScore();
		HyperConnector.GUI.ShowStars(stars);
		HyperConnector.MC.ShowMenu(HyperConnector.MC.LevelWin);
		int boss = world == WorldTypes.FireHellBoss ? 0 : world == WorldTypes.TehnoHellBoss ? 1 : world == WorldTypes.JungleHellBoss ? 2 : -1;
		if (boss < 0)
			return;
		if (boss == 0) info._FireHellBossKilled = true;
		if (boss == 1) info._TechnoHellBossKilled = true;
		if (boss == 2) info._JungleHellBossKilled = true;
		HyperConnector.EV.BossDefeat_I(world, true);
		HyperConnector.RC.BossDefeatSay(boss);
	}

	/// <summary>
	/// Saves and reloads the scene; a level that was being played is loaded and played again.
	/// </summary>
	public void Restart()
	{
		PlayerData info = HyperConnector.PLC.PlayerInfo;
		_reloadLevel = info.reload_level;
		_levelNumber = info.curent_level_number;
		_bossPlay = info.boss_play;
		_playOnLoad = true;
		Time.timeScale = 1;
		info.Serialize();
		Application.LoadLevel(Application.loadedLevel);
	}

	public void PlayNextLevel()
	{
		HyperConnector.PLC.PlayerInfo.curent_level_number++;
		PlayerPrefs.SetInt("SuccessLevelPath", 1);
		Restart();
	}

	/// <summary>
	/// Forgets the level, so the next load opens the level choice.
	/// </summary>
	public void ResetLevel()
	{
		_reloadLevel = false;
		_levelNumber = 0;
		_bossPlay = false;
		_playOnLoad = false;
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the named sound groups and the menu and game music, at the player's volumes. It lives
/// across scene loads, so SetEvents subscribes it to each new scene's events.
/// </summary>
public class SoundController : MonoBehaviour
{
	public List<SoundsRandomly> Sounds = new List<SoundsRandomly>();
	public AudioSource MenuMusic;
	public AudioSource GameMusic;

	public void PlaySound(string sound_name, float delay = 0, bool noOverlap = true)
	{
		SoundsRandomly group = Sounds.Find(x => x.Name == sound_name);
		if (group == null)
		{
			Debug.LogWarning("No sound " + sound_name);
			return;
		}
		if (delay > 0)
			StartCoroutine(PlayLater(group, delay, noOverlap));
		else
			group.Play(noOverlap);
	}

	private IEnumerator PlayLater(SoundsRandomly group, float delay, bool noOverlap)
	{
		yield return new WaitForSeconds(delay);
		group.Play(noOverlap);
	}

	public void SetSound()
	{
		foreach (SoundsRandomly group in Sounds)
		{
			foreach (AudioSource source in group.Sounds)
				source.volume = HyperConnector.PLC.PlayerInfo.Sound;
		}
	}

	public void SetMusic()
	{
		MenuMusic.volume = HyperConnector.PLC.PlayerInfo.Music;
		GameMusic.volume = HyperConnector.PLC.PlayerInfo.Music;
	}

	/// <summary>
	/// The game menu has the game music; every other menu the menu music.
	/// </summary>
	public void PlayMusic(Menu menu)
	{
		bool game = menu == HyperConnector.MC.GameMenu;
		AudioSource music = game ? GameMusic : MenuMusic;
		(game ? MenuMusic : GameMusic).Stop();
		if (!music.isPlaying)
			music.Play();
	}

	public void SetEvents()
	{
		HyperConnector.EV.DeathRecive += OnDeath;
	}

	private void OnDeath(int count)
	{
		PlaySound("death", 0, true);
	}
}

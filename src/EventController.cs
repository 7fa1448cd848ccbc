/*
 * A central hub of game-wide events: each public event carries one kind of notice, such as damage,
 * money, score, shards, boss defeats or menu changes, and the matching method with the _I suffix
 * raises it for whoever has subscribed. Senders call the _I method rather than the event, because
 * outside its class a C# event can only be subscribed to or unsubscribed from, never invoked.
 * Reset removes the subscribers of the first four events only and leaves the rest attached.
 */
using System;
using UnityEngine;

public class EventController : MonoBehaviour
{
    #region INTERFACE EVENTS
    public event Action<int> DamadgeRecive;
    public event Action<int> FallDistance;
    public event Action<int> MoneyReciever;
    public event Action<int> ScoreReciever;
    public event Action<int> LastDiedDistanceReciever;
    public event Action<int> BestScoreDistanceReciever;
    public event Action<Quest> QuestComplete;
    public event Action<Groups> GroupAGet;
    public event Action<BonusTypes, int> BonusAGet;

    public event Action<int> DeathRecive;

    public event Action<Menu> MenuChangeRecieve;

    public event Action<int, bool> ShardReciever;
    public event Action DisableShards;
    public event Action<int> FullShardReciever;
    public event Action<int> BottlesReciever;
    public event Action<WorldTypes, bool> BossDefeat;
    public event Action<WorldTypes> SwitchLocationReciever;
	public event Action WurmEnter;
	public event Action ShowFilm;
    #endregion

    #region RECIEVERS
    public void DamadgeRecive_I(int amount)
    {
        // The null check stops a raise with no subscribers from throwing a NullReferenceException;
        // every _I method below uses the same pattern and passes its arguments on unchanged.
        if (DamadgeRecive != null)
            DamadgeRecive(amount);
    }

    public void FallDistance_I(int amount)
    {
        if (FallDistance != null)
            FallDistance(amount);
    }

    public void MoneyReciever_I(int amount)
    {
        if (MoneyReciever != null)
            MoneyReciever(amount);
    }

    public void ScoreReciever_I(int amount)
    {
        if (ScoreReciever != null)
            ScoreReciever(amount);
    }

    public void LastDiedDistanceReciever_I(int amount)
    {
        if (LastDiedDistanceReciever != null)
            LastDiedDistanceReciever(amount);
    }

    public void BestScoreDistanceReciever_I(int amount)
    {
        if (BestScoreDistanceReciever != null)
            BestScoreDistanceReciever(amount);
    }

    public void QuestComplete_I(Quest quest)
    {
        if (QuestComplete != null)
            QuestComplete(quest);
    }

    public void GroupAGet_I(Groups group)
    {
        if (GroupAGet != null)
            GroupAGet(group);
    }

    public void BonusAGet_I(BonusTypes bonus, int amount)
    {
        if (BonusAGet != null)
            BonusAGet(bonus, amount);
    }

    public void DeathRecive_I(int amount)
    {
        if (DeathRecive != null)
            DeathRecive(amount);
    }

    public void MenuChangeRecieve_I(Menu menu)
    {
        if (MenuChangeRecieve != null)
            MenuChangeRecieve(menu);
    }

    public void ShardReciever_I(int amount, bool value)
    {
        if(ShardReciever != null)
            ShardReciever(amount, value);
    }

    public void DisableShards_I()
    {
        if (DisableShards != null)
            DisableShards();
    }

    public void FullShardReciever_I(int amount)
    {
        if (FullShardReciever != null)
            FullShardReciever(amount);
    }

    public void BottlesReciever_I(int amount)
    {
        if (BottlesReciever != null)
            BottlesReciever(amount);
    }

    public void BossDefeat_I(WorldTypes type, bool value)
    {
        if (BossDefeat != null)
            BossDefeat(type, value);
    }

    public void SwitchLocationReciever_I(WorldTypes type)
    {
        if (SwitchLocationReciever != null)
            SwitchLocationReciever(type);
    }

	public void WurmEnter_I()
	{
		if (WurmEnter != null)
			WurmEnter();
	}

	public void ShowFilm_I()
	{
		if (ShowFilm != null)
			ShowFilm();
	}
    #endregion

    /// <summary>
    /// Clears the handlers of damage, fall distance, money and score only, so the other events keep
    /// their subscribers. Unity also calls a MonoBehaviour method named Reset when the component is
    /// added or reset in the editor.
    /// </summary>
    public void Reset()
    {
        DamadgeRecive = null;
        FallDistance = null;
        MoneyReciever = null;
        ScoreReciever = null;
    }
}

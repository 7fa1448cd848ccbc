/*
 * Groups quests under one name and, on Activate, subscribes only the quests not yet completed, so
 * finished ones restored from saved data stay detached.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QuestChain
{
	public string Name;
	public bool IsCompleted;
  	
  	public List<Quest> Quests = new List<Quest>();

    public QuestChain() { }


    public QuestChain(string name_in, List<Quest> quests)
    {
        Name = name_in;
        Quests = quests;
    }

    public void Activate()
	{
	foreach (var q in Quests)
		{
			if (!q.IsCompleted) q.Activate(true);
		}
	}
}

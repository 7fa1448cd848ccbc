using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Loads, runs and saves the quest chains. Mobile builds keep progress in persistentDataPath, while
/// other platforms read and write the StreamingAssets copy.
/// </summary>
public class AchivmentController : MonoBehaviour
{
	public List<QuestChain> QuestChains = new List<QuestChain>();
	
	void Awake()
	{
		LoadAchives();
	}
	
	public void LoadAchives()
	{
		List<QuestChain> quests;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On first launch on mobile, no saved file exists yet, so the empty template in
			// Resources is used.
			if (File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + "achivments.xml"))	quests = PlayerData.Deserialize<List<QuestChain>>(Application.persistentDataPath + Path.DirectorySeparatorChar + "achivments.xml");
			else quests = Utilities.DeserializeFromResources<List<QuestChain>>("Player/achivments_empty");
		}
		else
		{
			quests = PlayerData.Deserialize<List<QuestChain>>(Application.streamingAssetsPath + "/Player/achivments.xml");
		}

		
		// If deserialization returns null, the inspector-assigned list is kept.
		if (quests != null) QuestChains = quests;
		
		Reset();
	}
	
	/// <summary>
	/// Copies chain and quest names from the empty template onto the loaded progress, so renamed
	/// quests keep their progress. Indexes are matched by position, so the two lists must have the
	/// same order and shape.
	/// </summary>
	public void Reset()
	{
		var quests = Application.platform == RuntimePlatform.Android 
			                  || Application.platform == RuntimePlatform.IPhonePlayer ? 
				             Utilities.DeserializeFromResources<List<QuestChain>>("Player/achivments_empty") : 
				             PlayerData.Deserialize<List<QuestChain>>(Application.streamingAssetsPath + "/Player/achivments_empty.xml");
					
		// A differing chain count means positions no longer line up, so names are left alone.
		// Per-chain quest counts are not compared; names are copied up to the shorter list.
		if (quests != null && quests.Count != QuestChains.Count)
		{
			Debug.Log("Achieves reset failed! Count Mismatch! Resetting is not recommend");
			return;
		}
		
		bool save = false;// Mark that you need to update achievements.xml
		
		if (quests != null)
			for (int i = 0; i < QuestChains.Count; i++)
			{
				if (QuestChains[i].Name != quests[i].Name) // work as soon as you will edit name quest
				{ QuestChains[i].Name = quests[i].Name; save = true; } 
				
				for (int j = 0; j < QuestChains[i].Quests.Count && j < quests[i].Quests.Count; j++)
					if (QuestChains[i].Quests[j].Name != quests[i].Quests[j].Name) // work as soon as you will edit name quest
					{ QuestChains[i].Quests[j].Name = quests[i].Quests[j].Name; save = true; }
			}
		
		if (save) Save(); // Only one time save
	}
	
	void Start()
	{
		// Chains are activated in Start, after Awake has loaded them, so the subscriptions
		// attach to the loaded objects.
		HyperConnector.EV.QuestComplete += QuestComplete;
		
		foreach (var q in QuestChains) q.Activate();
	}
	
	void QuestComplete(Quest quest)
	{
		HyperConnector.SND.PlaySound("achive_get", 0, true);
		
		Debug.Log("QUESTTT  NAME  " + quest.Name);
		
		// This name is matched literally. Renaming the quest in the XML would move it to the
		// generic popup.
		if(quest.Name == "Get full crystal from chest")
		{
			HyperConnector.GUI.AUnlocked_treasure.GetComponent<Animator>().Play("AchivementUnlocked");
			HyperConnector.GUI.AUnlocked_treasure.transform.GetChild(1).GetComponentInChildren<UnityEngine.UI.Image>().overrideSprite = 
				(Sprite)Resources.Load(quest.Image, typeof(Sprite));
		}
		else
		{
			HyperConnector.GUI.AUnlocked.GetComponent<Animator>().Play("AchivementUnlocked");
			HyperConnector.GUI.AUnlocked.transform.GetChild(1).GetComponentInChildren<UnityEngine.UI.Image>().overrideSprite = 
				(Sprite)Resources.Load(quest.Image, typeof(Sprite));
		}
		
		Debug.Log("Quest " + quest.Name + " Complete!");
	}

	void OnDisable()
	{
		// Progress is written every time the component is disabled.
		Save();
	}
	
	void Save()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			PlayerData.Serialize(Application.persistentDataPath + Path.DirectorySeparatorChar + "achivments.xml", QuestChains);
		}
		else
		{
			PlayerData.Serialize(Application.streamingAssetsPath + "/Player/achivments.xml", QuestChains);	
		}
				
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's blackout: it darkens the screen, lifts a step's objects above the dark and shows
/// its text; a click on any enabled button among them runs the step's action.
/// </summary>
public class TrainingController : MonoBehaviour
{
	public List<TrainObjectsAssotiations> Trainings = new List<TrainObjectsAssotiations>();
	public CanvasGroup BLackOut;

	public event Action UsePowerReciever;

	private readonly Dictionary<GameObject, Transform> _parents = new Dictionary<GameObject, Transform>();

	public void UsePowerReciever_I()
	{
		if (UsePowerReciever != null)
			UsePowerReciever();
	}

	public void SetBlackout(GameObject[] objects, Action action, GameObject text)
	{
		BLackOut.alpha = 1;
		BLackOut.blocksRaycasts = true;
		foreach (GameObject o in objects)
		{
			_parents[o] = o.transform.parent;
			o.transform.SetParent(BLackOut.transform);
			Button button = o.GetComponent<Button>();
			if (button != null && button.enabled)
				o.AddComponent<TrainEventScript>().Init(action);
		}
		text.SetActive(true);
	}

	/// <summary>
	/// Puts the objects back under their parents with their buttons enabled again.
	/// </summary>
	public void ReturnToParent(GameObject[] objects)
	{
		foreach (GameObject o in objects)
		{
			Transform parent;
			if (_parents.TryGetValue(o, out parent))
			{
				o.transform.SetParent(parent);
				_parents.Remove(o);
				Button button = o.GetComponent<Button>();
				if (button != null)
					button.enabled = true;
			}
		}
	}

	/// <summary>
	/// Keeps the finished tutorial at once, not only when the game quits.
	/// </summary>
	public void AllTrainersPassed()
	{
		Debug.Log("All trainings passed");
		PlayerPrefs.Save();
	}
}

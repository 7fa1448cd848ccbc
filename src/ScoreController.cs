/*
 * Tracks where the player last died in the current world, shows that spot on a slider, and reacts
 * once when the player falls back to it. Init reads the world's best and last-death scores from
 * the player data and places the slider handle. Update checks the character's height each frame
 * outside boss worlds and calls GraveRecordBeat, which plays a sound, raises an event and hides
 * the handle.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScoreController : MonoBehaviour
{
	[HideInInspector]
	public int BestScore;
	[HideInInspector]
	public int LastDiedScore;
	public Text LastDiedScoreText;
	public RectTransform UI_Died_Pos;
	public RectTransform UI_Best_Score_Pos;
	public RectTransform CanvasRect;

	private CanvasGroup _ui_died_canvasGroup;
	private CanvasGroup _ui_best_score_canvasGroup;

	public Slider DiedSlider;
	[HideInInspector]
	public float StartPosition;

	private Vector3 _lastDiedPosition;

	private Vector3 _bestScorePosition;

	private bool _graveRecordBeat;
	private bool _bestScoreRecordBeat;
	// Use this for initialization
	public void Init(float StartPos)
	{

		// Worlds not listed here, such as the boss worlds, keep the previous BestScore and
		// LastDiedScore values.
		switch (HyperConnector.ENV.CurrentLevelPrefab.WorldType)
        {
            case WorldTypes.FireHell:
                BestScore = HyperConnector.PLC.PlayerInfo.BestScoreFire;
                LastDiedScore = HyperConnector.PLC.PlayerInfo.LastDiedFireScore;
                break;
            case WorldTypes.TechnoHell:
                BestScore = HyperConnector.PLC.PlayerInfo.BestScoreTechno;
                LastDiedScore = HyperConnector.PLC.PlayerInfo.LastDiedTechnoScore;
                break;
			case WorldTypes.Jungle:
				BestScore = HyperConnector.PLC.PlayerInfo.BestScoreJungle;
				LastDiedScore = HyperConnector.PLC.PlayerInfo.LastDiedJungleScore;
				break;
            default:
                break;
        }
        if (HyperConnector.PLC.PlayerInfo.ShowLastDiedPos)
        {
            var _pointIfStartLevel = HyperConnector.PLC.CharacterController_.ControllRigidbody.position.y;
            Debug.Log("_pointIfStartLevel " + _pointIfStartLevel);
            var _commonDistance = Mathf.Abs(HyperConnector.ENV.LowPointOfLevel - _pointIfStartLevel);
			Debug.Log ("_commonDistance " + _commonDistance);
			// Scores grow downward from StartPos, so the death point sits at negative height.
			// Example: start height 0, lowest point -200, LastDiedScore 50 and StartPos 0 give a
			// death y of -50 and a slider value of 50/200*100 = 25.
			_lastDiedPosition = new Vector3(0, -(LastDiedScore - StartPos), 0);
			DiedSlider.value = Mathf.Abs((_lastDiedPosition.y - _pointIfStartLevel)/_commonDistance*100);

			DiedSlider.handleRect.gameObject.SetActive (true);
            // The death position above already counts from StartPos; StartPosition keeps it for CalculatePlace.
            StartPosition = StartPos;
        }
	}

	void CalculatePlace()
	{
		_lastDiedPosition = new Vector3(0, -(LastDiedScore-StartPosition), 0);
		Debug.Log("LAST DIED POSITION IS: " + _lastDiedPosition);
		Debug.Log("START POSITION IS: " + StartPosition);
	}
	/// <summary>
	/// The _graveRecordBeat flag stops the beat from firing more than once per instance.
	/// </summary>
	void Update()
	{
        if (HyperConnector.PLC.PlayerInfo.ShowLastDiedPos
            && HyperConnector.ENV.CurrentLevelPrefab.WorldType != WorldTypes.FireHellBoss
            && HyperConnector.ENV.CurrentLevelPrefab.WorldType != WorldTypes.TehnoHellBoss
			&& HyperConnector.ENV.CurrentLevelPrefab.WorldType != WorldTypes.JungleHellBoss
            && !_graveRecordBeat)
		{
			// Reaching or dropping below the last death height counts as beating it.
			if(HyperConnector.PLC.CharacterController_._rigb.position.y <= _lastDiedPosition.y)
			{
				GraveRecordBeat();
			}
		}

	}

	void GraveRecordBeat()
	{

		_graveRecordBeat = true;
		HyperConnector.SND.PlaySound("result", 0, true);
		HyperConnector.EV.LastDiedDistanceReciever_I (1);
		DiedSlider.handleRect.gameObject.SetActive (false);
	}
}

/*
 * Runs one-time in-game tutorial steps: when the player's enabled controller enters this trigger,
 * gameplay stops and the training entry matching Type is shown behind a blackout, with a
 * completion callback. The completion handlers restore gameplay, and the Crystal step stores the
 * 'gameTrain' flag, which makes later triggers disable their colliders. TrainEventScript ties one
 * Button click to an action and then removes itself.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TTrigger : Obstacle
{
    #region Variales
    public TriggerTypes Type;

    private TrainObjectsAssotiations _training;
    private bool _passed = false;
    #endregion

    #region  EventHandlers
    //////DRIVE
    public event Action DriveTrainingReciever;
    public void DriveTrainingReciever_I()
    {
        if (DriveTrainingReciever != null)
        {
            DriveTrainingReciever();
        }
    }

    //////Crystal
    public event Action CrystalTrainingReciever;
    public void CrystalTrainingReciever_I()
    {
        if (CrystalTrainingReciever != null)
        {
            CrystalTrainingReciever();
        }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // The flag is written by CrystalPass; GetInt returns 0 for a missing key, so the trigger
        // stays active until that step is done.
        if (PlayerPrefs.GetInt("gameTrain") != 0)
            GetComponent<BoxCollider>().enabled = false;

        _training = HyperConnector.TC.Trainings.Find(x=> x.Type == Type);

    }

    void OnTriggerEnter(Collider col)
    {
        // _passed makes the trigger fire once; entries while the player controller is disabled are
        // ignored.
        if (!_passed && col.tag == "Player" && HyperConnector.PLC.CharacterController_.enabled)
        {
            HyperConnector.BC.StopGameplay();

            if(Type == TriggerTypes.Drive)
            {
                Debug.Log(HyperConnector.PLC.PlayerInfo.UseAcselerator);
                // Without the accelerometer, on-screen buttons are taught: objects 0 and 2 get
                // MoveLeft and 1 and 3 get MoveRight, so Objects needs at least four entries.
                if (!HyperConnector.PLC.PlayerInfo.UseAcselerator)
                {
                    DriveTrainingReciever += GameTrainingPassed;
                    DriveTrainingReciever += DrivePass;
                    HyperConnector.TC.SetBlackout(_training.Objects, DriveTrainingReciever_I, _training.TrainText);
                    TrainEventScript scr = _training.Objects[0].AddComponent<TrainEventScript>();
                    scr.Init(HyperConnector.GUI.MoveLeft);

                    TrainEventScript scr2 = _training.Objects[2].AddComponent<TrainEventScript>();
                    scr2.Init(HyperConnector.GUI.MoveLeft);

                    TrainEventScript scr1 = _training.Objects[1].AddComponent<TrainEventScript>();
                    scr1.Init(HyperConnector.GUI.MoveRight);

                    TrainEventScript scr3 = _training.Objects[3].AddComponent<TrainEventScript>();
                    scr3.Init(HyperConnector.GUI.MoveRight);

                }
                else
                {
                    // Switches to the accelerometer training entry; the new Type stays set on this
                    // component.
                    Type = TriggerTypes.DriceAcc;
                    _training = HyperConnector.TC.Trainings.Find(x => x.Type == Type);
                    DriveTrainingReciever += GameTrainingPassed;
                    DriveTrainingReciever += DrivePass;
                    HyperConnector.TC.SetBlackout(_training.Objects, DriveTrainingReciever_I, _training.TrainText);
                }

            }

            if (Type == TriggerTypes.Time)
            {
                // Completion comes from TC's UsePowerReciever event rather than from an event on
                // this trigger. The Buttons on objects 1 and 2 are disabled during this step, so
                // Objects needs at least three entries.
                HyperConnector.TC.UsePowerReciever += GameTrainingPassed;
                HyperConnector.TC.UsePowerReciever += TimePass;

                Debug.Log("a count: " + _training.Objects.Length);

                _training.Objects[1].GetComponent<Button>().enabled = false;
                _training.Objects[2].GetComponent<Button>().enabled = false;
 


                HyperConnector.TC.SetBlackout(_training.Objects, HyperConnector.TC.UsePowerReciever_I, _training.TrainText);


            }
            if (Type == TriggerTypes.Crystal)
            {
                CrystalTrainingReciever += GameTrainingPassed;
                CrystalTrainingReciever += CrystalPass;
                HyperConnector.TC.SetBlackout(_training.Objects, CrystalTrainingReciever_I, _training.TrainText);
            }

            _passed = true;
           
        }
    }

    #region Methods
    /// <summary>
    /// Shared completion handler: it moves the training objects back, resumes gameplay and timing,
    /// and hides the text and blackout, with raycast blocking turned off so input reaches the game.
    /// </summary>
    public void GameTrainingPassed()
    {
        Debug.Log("drive training passed");
        HyperConnector.TC.ReturnToParent(_training.Objects);
        HyperConnector.BC.ReturnGameplay();
        HyperConnector.BC.TimePlay();
        _training.TrainText.SetActive(false);

        HyperConnector.TC.BLackOut.alpha = 0;
        HyperConnector.TC.BLackOut.blocksRaycasts = false;
       
    }

    private void DrivePass()
    {
        // Unhooks the shared handler so that a later DriveTrainingReciever_I call does not restore
        // gameplay again.
        DriveTrainingReciever -= GameTrainingPassed;
       
    }

    public void TimePass()
    {
        // Only TimePass is removed; GameTrainingPassed stays subscribed to UsePowerReciever.
        HyperConnector.TC.UsePowerReciever -= TimePass;
    }

    public void CrystalPass()
    {
        // Treated as the final step: it writes the flag that Start checks and tells TC that all
        // training is done.
        CrystalTrainingReciever -= CrystalPass;

        PlayerPrefs.SetInt("gameTrain", 1);
        HyperConnector.TC.AllTrainersPassed();
      
        
    }
    #endregion

}

[Serializable]
public class TrainObjectsAssotiations
{
    public TriggerTypes Type;
    public GameObject[] Objects;
    public GameObject TrainText;
}
public class TrainEventScript : MonoBehaviour
{
    public event Action CallingActon;
    private string AcName;
    Button but;

    void DoAction()
    {
        // Runs only when Init has registered an action; afterwards this component removes itself.
        if (CallingActon != null)
        {
            CallingActon();
            // Removes the AddListener entry too, so later clicks do not run the action again.
            but.onClick.RemoveListener(DoAction);
            Destroy(this);
        }
    }
    public void Init(Action action)
    {
        // Needs a Button on the same object; each Init call adds another action and another click
        // listener.
        but = GetComponent<Button>();
        CallingActon += action;
        but.onClick.AddListener(DoAction);
    }
}

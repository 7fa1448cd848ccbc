/*
 * Attaches the player's body to this gear wheel with a CharacterJoint when it enters the trigger
 * outside a bonus, playing a death sound and starting a tremor.
 */
using UnityEngine;

public class GearWheel : Obstacle {

    private bool _isBeenTriggered = false;
    public GameObject Wheel2;
    [HideInInspector]
    public bool Connected = false;
    public bool isNeedBloodFX = true;

    private void OnTriggerEnter(Collider col)
    {
        if ((col.gameObject.tag == "Player") && (!HyperConnector.PLC.InBonus))
        {
            if(col.GetComponent<BodyPart>().Part == BodyParts.Body)
            {
                // Each wheel attaches at most once, and it skips attaching once the GearWheel on
                // Wheel2 has set its own Connected flag.
                if (!_isBeenTriggered && (!Wheel2.GetComponent<GearWheel>().Connected))
                {
                    HyperConnector.SND.PlaySound("death_from_wheel", 0, true);
                    HyperConnector.CTR.StartTremor();
                    _isBeenTriggered = true;
                    Connected = true;
                    CharacterJoint j = col.gameObject.AddComponent<CharacterJoint>();
                    j.connectedBody = gameObject.GetComponent<Rigidbody>();
                }
            }
        } 
    }
}

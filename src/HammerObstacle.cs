/*
 * Ends the run when the hammer smashes the player. On the first trigger entry after isHit is set,
 * it stops the player's tweens, pushes the player's rigidbody with a force built from the camera
 * position, hides the hammer's sprites and ends the game after two seconds. During a bonus it only
 * hides the sprites and zeroes the bonus time.
 */
using UnityEngine;

public class HammerObstacle : StaticObstacle {

    [HideInInspector]
    public bool isHit = false;
    public GameObject Boom;
    bool _enableSmash = true;

    private void OnTriggerEnter(Collider col)
    {       
        // isHit must be raised from outside before a smash counts, and _enableSmash is cleared at
        // once, so later trigger entries do nothing and the smash happens once per hammer.
        if (_enableSmash && isHit)
        {
            _enableSmash = false;
            isHit = false;
            // Multiplier for the camera's z when building the knock-back force: 80 for the Fat
            // character, 92 otherwise.
            int forceZMultiplier;
            if (HyperConnector.PLC.PlayerInfo.CurrentCharacter == CharacterTypes.Fat)
            {
                forceZMultiplier = 80;
            }
            else
            {
                forceZMultiplier = 92;
            }
            Debug.Log("!!!HAMMER SMASH!!!");

            // Any iTween tweens running on the two player rigidbody objects are stopped before
            // forces are applied.
            iTween.Stop(HyperConnector.PLC.CharacterController_._rigb.gameObject);
            iTween.Stop(HyperConnector.PLC.CharacterController_.ControllRigidbody.gameObject);

            if (!HyperConnector.PLC.InBonus)
            {
                HyperConnector.SND.PlaySound("Hammer fall", 0, true);
                HyperConnector.PLC.CharacterController_.ConstrainsRigidbody.constraints = RigidbodyConstraints.None;
                HyperConnector.ENV.EnviromentTransform.GetComponent<ObjectPositionLinker>().BlendoffsetY();
                Camera.main.GetComponent<BoxCollider>().enabled = true;

                HyperConnector.PLC.CharacterController_.isControlled = false;
                
                HyperConnector.PLC.CharacterController_.SetZeroForce();
                // The force goes to Empty's Rigidbody when Empty is set, otherwise to _rigb. Its z
                // is the camera's z scaled: a camera z of -10 gives -920, or -800 for the Fat
                // character.
                if (HyperConnector.PLC.CharacterController_.Empty != null)
                {
                    HyperConnector.PLC.CharacterController_.Empty.GetComponent<Rigidbody>().AddForce(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z * forceZMultiplier));   
                }
                else
                {
                    HyperConnector.PLC.CharacterController_._rigb.GetComponent<Rigidbody>().AddForce(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z * forceZMultiplier)); 
                }
            }

            foreach (SpriteRenderer s in GetComponentsInChildren<SpriteRenderer>())
            {
                s.enabled = false;
            }
            if (!HyperConnector.PLC.InBonus)
            {
                HyperConnector.PLC.CharacterController_.gameObject.GetComponent<Animator>().SetBool("HitHammer", true);
                HyperConnector.SND.PlaySound("hits", 0, false);
                HyperConnector.GFC.EndGame(2f, false);   
            }
            else
            {
                // In a bonus no force is applied and the game does not end; BonusTime is set to 0
                // instead.
                HyperConnector.PLC.CharacterController_.CurrentBonus.BonusTime = 0;
            }
        }
    }
}

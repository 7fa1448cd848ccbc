/*
 * A projectile that destroys itself three seconds after Start, or on its first collision after
 * pushing the hit ragdoll's pelvis sideways and dealing Stab damage to the player.
 */
using UnityEngine;
using System.Collections;

public class ProjectileObstacle : Obstacle 
{
    private void Start()
    {
        StartCoroutine(DestroyFromTime());
    }

    void OnCollisionEnter(Collision collision)
    {
        DoDamadge(collision.collider);
        Destroy(gameObject);
    }

    protected override void DoDamadge(Collider col)
    {
        Transform root = col.transform.root;
        Component[] objects = root.GetComponentsInChildren<Rigidbody>();

        for (int i = 0; i < objects.Length; i++)
        {
            // Only rigidbodies with one of these pelvis names get an impulse of 8. It points along
            // the root's right axis when the projectile's local x is greater than the root's, and
            // the opposite way otherwise.
            if (objects[i].name == "girl_pelvis" || objects[i].name == "mazo_low_skined_ragdoll:Mazo_mdl:girl_pelvis" || objects[i].name == "tolstij:girl_pelvis")
            {
                if (transform.localPosition.x > root.transform.localPosition.x)
                {
                    objects[i].GetComponent<Rigidbody>().AddForce(root.transform.right * 8f, ForceMode.Impulse);
                }
                else
                {
                    objects[i].GetComponent<Rigidbody>().AddForce(-root.transform.right * 8f, ForceMode.Impulse);
                }
            }
        }

        HyperConnector.PLC.CharacterController_.DoDamadgeToCharacter(Damadge, col.gameObject, DamageTypes.Stab, null);
        GetComponent<Collider>().enabled = false;
        StartCoroutine(ScaletoDestroyCorutine());
    }

    private IEnumerator ScaletoDestroyCorutine()
    {
        // This waits one frame's delta time before destroying the object, though OnCollisionEnter
        // already destroys it right after DoDamadge.
        yield return new WaitForSeconds(1f * Time.deltaTime);
        Destroy(gameObject);
    }

    private IEnumerator DestroyFromTime()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}

/*
 * A turret that turns to face the current character every frame. Every second it punches its own
 * position, spawns a copy of Projectile at itself aimed at the player, pushes the copy forward and
 * destroys it two seconds later.
 */
using UnityEngine;
using System.Collections;

public class ShootingObstacle : MonoBehaviour
{
    public GameObject Projectile;
    private Transform _player;
    private Transform _transform;
    private float _projectileSpeed = 20f;

    private void Start()
    {
        _player = HyperConnector.PLC.CurrentCharacterTransform;
        _transform = transform;
        _transform.LookAt(_player);
        StartCoroutine(ShootAtPlayerCorutine());
    }

    private void Update()
    {
        _transform.LookAt(_player);
    }

    private IEnumerator ShootAtPlayerCorutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            iTween.PunchPosition(gameObject, iTween.Hash("z", -0.5f, "y", -0.5f, "time", 0.5f));
            // The Projectile object is placed and rotated before Instantiate, so each copy starts
            // with that pose.
            Projectile.transform.position = _transform.position;
            Projectile.transform.LookAt(_player);
            GameObject p = Instantiate(Projectile);
            p.GetComponentInChildren<Rigidbody>().AddForce(p.transform.forward * 100f);
            StartCoroutine(DestroyShoot(p));
        }
    }

    private IEnumerator DestroyShoot(GameObject o)
    {
        yield return new WaitForSeconds(2f);
        Destroy(o);
    }
}

/*
 * When the player collides with the object, it waits 0.2 seconds, then disables its solid
 * colliders and an optional child collider, leaving trigger colliders on.
 */
using System.Collections;
using UnityEngine;

public class ColliderRemover : MonoBehaviour
{
    private Collider[] _colliders;
    public Collider child_collider;

    private void Start()
    {
        // The colliders are cached once here, so colliders added later are not disabled.
        _colliders = GetComponents<Collider>();
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            StartCoroutine(DisapearColliderCorutine());
        }
    }

    private IEnumerator DisapearColliderCorutine()
    {
        // The short delay lets the collision finish before the colliders go.
        yield return new WaitForSeconds(0.2f);
        foreach (Collider col in _colliders)
        {
            if (!col.isTrigger)
            {
                col.enabled = false;
            }
            if (child_collider != null)
            {
                child_collider.enabled = false;
            }
        }
    }
}

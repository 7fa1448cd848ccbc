/*
 * Drives a tentacle's Animator from keyboard input for testing: H and F fire triggers, and D
 * breaks the model into physics-driven pieces.
 */
using UnityEngine;

public class TentacleTest : MonoBehaviour
{
    private Animator _animator;

    // Start is called before the first frame update
    void Start()
    {
        // Cached once, so Update assumes an Animator sits on this same object.
        _animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            _animator.SetTrigger("Hit");
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            _animator.SetTrigger("Fire");
        }

        if(Input.GetKeyDown(KeyCode.D))
        {
            foreach (var m in GetComponentsInChildren<MeshRenderer>()) {
                // Unparenting lets each piece move on its own, apart from the parent's transform.
                m.transform.parent = null;
                var rb = m.gameObject.AddComponent<Rigidbody>();
                // Each piece gets a random direction but the same strength, so the pieces scatter
                // evenly.
                rb.AddForce(Random.onUnitSphere.normalized * 300);
                rb.AddTorque(Random.onUnitSphere.normalized * 180);
            }
        }
    }
}

/*
 * Moves a rigidbody back and forth between StartPos and EndPos under forces, keeping it on the
 * line between them and spinning it about its local z axis. Start aims it at StartPos, and each
 * FixedUpdate either swaps the target on arrival or steers toward it.
 */
using UnityEngine;

public class MoveRigidBody : MonoBehaviour {

	public Transform StartPos;
    public Transform EndPos;
    public float TargetRotateVelocity;
    public float RotateForce;
    private Vector3 _targetPos;
    private Vector3 _mousePos;
    private float toVel = 2.5f;
    private float maxVel = 10f;
    private float maxForce = 200f;
    private float gain = 50f;
    private Bounds _targetBounds;
    Rigidbody _r;
    private Vector3 _prevVelocity = Vector3.zero;

    Vector3 _direction;
    Vector3 _prevPos;


	// Use this for initialization
	void Start () 
    {
       _r = GetComponent<Rigidbody>();
       _targetPos = StartPos.position;
       // Arrival means being inside a 0.2-unit cube centred on the target, which is within 0.1 on
       // each axis.
       _targetBounds = new Bounds(_targetPos,Vector3.one*0.2f);
       _direction = _targetPos - transform.position;
	}

	// Update is called once per frame
	void Update ()
    {
                
    }

    void FixedUpdate()
    {
        if (_targetBounds.Contains(_r.position))
        {
            _r.velocity = Vector3.zero;

            _r.isKinematic = true;
            _r.isKinematic = false;

            if (_targetPos == StartPos.position)
            {
                _targetPos = EndPos.position;
                _direction = EndPos.position - StartPos.position;
            }
            else
            {
                _targetPos = StartPos.position;
                _direction = StartPos.position - EndPos.position;
            }
            _targetBounds = new Bounds(_targetPos, Vector3.one * 0.2f);
        }
        else
        {
            _r.isKinematic = true;
            _r.isKinematic = false;

            Vector3 dirFix = _targetPos - transform.position;

            // The desired velocity is 2.5 times the offset, capped at 10, and the force is 50
            // times the velocity error, capped at 200. For example, 2 units away at rest gives a
            // target speed of 5 and a force of 250, which is clamped to 200.
            Vector3 targetVel = Vector3.ClampMagnitude(toVel * dirFix, maxVel);
            Vector3 velDif = targetVel - _r.velocity;
            Vector3 targetDirForce = Vector3.ClampMagnitude(gain * velDif, maxForce);
            _r.AddForce(targetDirForce, ForceMode.Acceleration);
            // Velocity is projected onto the travel direction, so the body moves only along the
            // segment.
            _r.velocity = Vector3.Project(_r.velocity, _direction.normalized);
            float angle = Vector3.Angle(_direction, _targetPos - _r.position);

            // If the target lies 2 degrees or more off the travel direction, as after
            // overshooting, the body is made kinematic and moved back to its last on-course
            // position.
            if (Mathf.Abs(angle) < 2)
            {
                _prevPos = _r.position;
            }
            else
            {
                _r.isKinematic = true;
                _r.MovePosition(_prevPos);
            }

            // Torque is added only while the z spin is at most TargetRotateVelocity.
            if (Mathf.Abs(_r.angularVelocity.z) <= TargetRotateVelocity)
            {
                _r.AddRelativeTorque(0, 0, RotateForce);
            }
        }
    }
}

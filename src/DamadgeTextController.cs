using UnityEngine;

/// <summary>
/// Has no behaviour yet.
/// </summary>
public class DamadgeTextController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}

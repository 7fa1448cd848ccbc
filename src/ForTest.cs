/*
 * Empty Unity component with no fields or behaviour of its own.
 */
using UnityEngine;

public class ForTest : MonoBehaviour {
}

/*
 * Empty Unity component; attaching it adds no behaviour to the object.
 */
using UnityEngine;

public class ForTestTwo : MonoBehaviour {
}

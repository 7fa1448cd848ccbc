/*
 * Empty base component from which wall pieces such as WallObstacleDecor derive.
 */
using UnityEngine;

public class WallObject : MonoBehaviour {
}

/*
 * Marks a sublevel entrance; EnterPoint is where SublevelExit moves the character.
 */
using UnityEngine;

public class SublevelEnter : MonoBehaviour
{
    public Transform EnterPoint;
}

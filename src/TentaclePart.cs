/*
 * Tags a tentacle piece with its owning BossTentacle, which flamethrower hits damage.
 */
using UnityEngine;

public class TentaclePart : MonoBehaviour
{
    public BossTentacle BossTentacle;
}

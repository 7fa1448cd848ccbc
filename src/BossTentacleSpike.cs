/*
 * The spike tentacle's attack fires the animator's Fire trigger, then holds the coroutine for
 * three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossTentacleSpike :BossTentacle
{

    public override IEnumerator Attack()
    {
        _animator.SetTrigger("Fire");
        yield return new WaitForSeconds(3f);
    }
}

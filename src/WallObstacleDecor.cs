/*
 * On the player's first touch, turns on the effect objects, lets every child rigidbody fall under
 * gravity, plays a sound chosen by obstacle type and starts fading those children out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallObstacleDecor : WallObject {

    public GameObject[] Effects;

    public ObstaclesTypes obstacleType; // type of obstacle

    public float TimeBeforeDestroy; // time to start destroy object after touch

    //enables detection for this object to prevent bugs
    public bool EnableDestroy = true;

    /// <summary>
    /// EnableDestroy can turn off the reaction; the first hit sets it to false.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        // The player is matched by the Player tag. Clearing EnableDestroy first keeps later
        // touches from replaying the effects and sounds.
        if (col.tag == "Player" && EnableDestroy == true)
        {
            EnableDestroy = false;
            foreach (GameObject _eff in Effects)
            {
                _eff.SetActive(true);
            }

            Rigidbody[] rbs = transform.gameObject.gameObject.GetComponentsInChildren<Rigidbody>();

            foreach (Rigidbody _b in rbs)
            {
                _b.isKinematic = false;
                _b.useGravity = true;
            }

            // Obstacle types without a case here play no sound.
            switch (obstacleType)
            {
                case ObstaclesTypes.iron:

                    HyperConnector.SND.PlaySound("irons");

                    break;

                case ObstaclesTypes.wood:

                    HyperConnector.SND.PlaySound("woods");

                    break;

                case ObstaclesTypes.jungle:

                    HyperConnector.SND.PlaySound("trees");

                    break;
            }

            StartCoroutine(Opacity());

            StartCoroutine(DestroyWall());
        }
    }


    IEnumerator DestroyWall()
    {
        yield return new WaitForSeconds(TimeBeforeDestroy);

    }

  

    /// <summary>
    /// Sets each child rigidbody's material to black with the current alpha. The alpha drops by
    /// shift times the frame time once per body per frame, so more bodies fade faster; a single
    /// body at 0.1 needs about ten seconds.
    /// </summary>
    IEnumerator Opacity()
    {

        Rigidbody[] rbs = transform.gameObject.gameObject.GetComponentsInChildren<Rigidbody>();



        float shift = 0.1f;
        float opacity = 1;

        while (opacity >= 0)
        {

            foreach (Rigidbody _b in rbs)
            {
                _b.GetComponent<Renderer>().material.color = new Color(0, 0, 0, opacity);

                opacity -= shift * Time.deltaTime;
            }

            yield return new WaitForEndOfFrame();
        }


    }


}

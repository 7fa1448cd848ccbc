/*
 * An empty component: Start and Update do nothing.
 */
using UnityEngine;

public class Enviroment : MonoBehaviour 
{
    private void Start()
    {
    }

	private void Update () 
    {
		
	}
}

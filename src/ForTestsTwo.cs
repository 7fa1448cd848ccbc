/*
 * Each frame, writes a log line whenever Unity's Event.current is non-null.
 */
using UnityEngine;

public class ForTestsTwo : MonoBehaviour
{
    void Update()
    {
        if (Event.current != null)
        {
            Debug.Log("We have event!");
        }
    }
}

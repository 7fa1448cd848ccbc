using UnityEngine;

/// <summary>
/// The camera's blackout overlay, held by GUIController; it has no behaviour of its own.
/// </summary>
public class CameraBlackout : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// The pit lord's pill shown beside his face indicator; it has no behaviour of its own.
/// </summary>
public class Pill : MonoBehaviour
{
}

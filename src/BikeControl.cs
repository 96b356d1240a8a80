using UnityEngine;

/// <summary>
/// Drives a bike; GameController switches it on when the race starts.
/// </summary>
public class BikeControl : MonoBehaviour
{
}

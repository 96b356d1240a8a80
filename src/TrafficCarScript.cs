using UnityEngine;

/// <summary>
/// Steers an opponent bike; GameController switches it on when the race starts.
/// </summary>
public class TrafficCarScript : MonoBehaviour
{
}

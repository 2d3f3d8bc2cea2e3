using UnityEngine;

/// <summary>
/// Marks a spinning ring of a game wheel; the games only look it up.
/// </summary>
public class SpinWheelnew : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// Common base for the game's behaviours.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour {
}

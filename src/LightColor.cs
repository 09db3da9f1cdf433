using UnityEngine;

/// <summary>
/// GameController holds one and never uses it.
/// </summary>
public class LightColor : MonoBehaviour {
}

using UnityEngine;

/// <summary>
/// Follows the hero along the run at the distance it starts with; its height stays.
/// </summary>
public class MainCamera : MonoBehaviour {
	public static Vector3 position;
	float offset;

	void Start()
	{
		offset = transform.position.x - Player.instance.transform.position.x;
	}

	void Update()
	{
		transform.position = new Vector3 (Player.instance.transform.position.x + offset, transform.position.y, transform.position.z);
		position = transform.position;
	}
}

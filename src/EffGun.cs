using UnityEngine;

/// <summary>
/// A collected gun's effect: flies to its gun icon and hides on arrival.
/// </summary>
public class EffGun : MonoBehaviour {
	public Transform target;
	public float speed = 20f;

	void Update()
	{
		transform.position = Vector3.MoveTowards (transform.position, target.position, speed * Time.deltaTime);
		if (transform.position == target.position) {
			gameObject.SetActive (false);
		}
	}
}

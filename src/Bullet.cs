/*
 * Enemy projectile that flies straight toward a point two units right of where the player stood
 * when it was enabled, spinning as it goes; a player hit deals dame damage and leaves a gas
 * effect, and a PlayerAttack hit hands it to GameController.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float speed = 5f;
	public int dame = 10;
	Vector3 target;
	Vector3 direction;
	public GameObject effGas;
	float randrotate;

	void OnEnable()
	{
		 target = Player.instance.transform.position + Vector3.right*2;
		 direction = target - transform.position;
		 direction = direction.normalized;
		 randrotate = Random.Range (180f,360f);
	}

	// Update is called once per frame
	void Update () {
		// The target is one unit ahead along direction, so each frame moves speed*deltaTime along
		// that line and never stops.
		transform.position = Vector3.MoveTowards (transform.position, transform.position + direction, Time.deltaTime*speed);
		transform.Rotate (Vector3.forward * randrotate*Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.GetComponent<Player> () != null) {
						coll.GetComponent<Player> ().TakeDame (dame);
						gameObject.SetActive (false);
			Instantiate(effGas,transform.position,Quaternion.identity);
				} else if (coll.tag == "PlayerAttack") {
						GameController.instance.DestroyObject (gameObject, 1, 1);
				}
	}
}

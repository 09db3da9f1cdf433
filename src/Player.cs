using UnityEngine;

/// <summary>
/// The hero: runs right at the run's speed, jumps and double jumps, strikes the nearest enemy or
/// item ahead, takes damage and collects the items it strikes.
/// </summary>
public class Player : MonoBehaviour {
	public static Player instance;
	public static Hero hero;
	public static Gun gun1;
	public static Gun gun2;
	public static Gun gun3;

	public int health;
	public int maxHealth = 100;
	public float reach = 3f;
	public float jumpSpeed = 10f;
	public float gravity = 30f;

	public bool isPower;
	public bool isTank;
	public bool isCopter;
	public bool isMotor;
	public bool boostPower;
	public bool boostMotor;

	float ground;
	float velocity;
	int jumps;
	int hits;

	void Awake()
	{
		instance = this;
		hero = new Hero ();
		gun1 = new Gun (1);
		gun2 = new Gun (2);
		gun3 = new Gun (3);
		// The boosts bought in the shop arrive through Boost's static flags.
		boostPower = Boost.superpower;
		boostMotor = Boost.motor;
		if (Boost.moreHealth) {
			maxHealth += 50;
		}
		health = maxHealth;
		ground = transform.position.y;
	}

	void Update()
	{
		Vector3 position = transform.position + Vector3.right * GameController.instance.speed * Time.deltaTime;
		if (jumps > 0) {
			velocity -= gravity * Time.deltaTime;
			position.y += velocity * Time.deltaTime;
			if (position.y <= ground) {
				position.y = ground;
				jumps = 0;
			}
		}
		transform.position = position;
	}

	/// <summary>
	/// The jump tap: a second tap in the air jumps again.
	/// </summary>
	public void Jump()
	{
		if (jumps >= 2) {
			return;
		}
		jumps++;
		velocity = jumpSpeed;
		if (jumps == 1) {
			GameController.instance.tutorialJump = true;
		} else {
			GameController.instance.tutorialDoubleJump = true;
		}
	}

	/// <summary>
	/// The attack tap: strikes the nearest enemy or item ahead within reach. Strikes in a row count
	/// as hits and show a combo from the second on; a strike at nothing ends the row.
	/// </summary>
	public void Attack()
	{
		GameObject target = GameController.instance.GetNearestEnemy (transform.position, reach);
		if (target == null) {
			hits = 0;
			return;
		}
		hits++;
		GameController.instance.DestroyObject (target, 1, hits);
		if (hits > 1) {
			GameController.instance.Combo (hits, transform.position);
		}
	}

	public void TakeDame(int dame)
	{
		if (health <= 0) {
			return;
		}
		health -= dame;
		if (health <= 0) {
			health = 0;
			GameController.instance.Die ();
		}
	}

	public void CollectItem(GameObject item)
	{
		item.SetActive (false);
		switch (item.name) {
		case "health": health = maxHealth; break;
		case "tank": isTank = true; break;
		case "motor": isMotor = true; break;
		case "coper": isCopter = true; break;
		case "power": isPower = true; break;
		// The ten coins that GameController releases, twice as many with the doublecoin boost.
		case "Coin": GameController.instance.coin += Boost.doublecoin ? 20 : 10; break;
		case "characters": GameController.instance.ColectCharacters (); break;
		}
	}
}

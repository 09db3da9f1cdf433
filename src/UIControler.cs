using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GamePlay screen: tutorial text, the revive, game-over and next-stage panels, and the gun
/// icons that collected guns fly to.
/// </summary>
public class UIControler : MonoBehaviour {
	public Text txtTutorial;
	public GameObject panelRevive;
	public GameObject panelGameover;
	public GameObject panelNextStage;
	public GameObject gun1;
	public GameObject gun2;
	public GameObject gun3;
	// Set in the level; each scored kill raises it by 10.
	public int priceRevive;

	public void Combo(int hits, Vector3 position)
	{
		GameController.instance.CreateText (hits + " HITS", position);
	}

	public void CoinEff(int amount, Vector3 position)
	{
		Data.AddValue ("coin", amount);
	}

	/// <summary>
	/// The revive panel's button: pays the revive price from the wallet and goes on with full
	/// health, or opens the game-over panel when the wallet is short.
	/// </summary>
	public void Revive()
	{
		if (Data.GetValue ("coin") < priceRevive) {
			panelGameover.SetActive (true);
			return;
		}
		Data.AddValue ("coin", -priceRevive);
		panelRevive.GetComponent<Animation> ().Play ("ReiveClose");
		Player.instance.health = Player.instance.maxHealth;
		GameController.instance.ReSume ();
	}
}

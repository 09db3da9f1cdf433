using UnityEngine;

public class MainMenu : MonoBehaviour {
	public int coin;
	public GameObject panelCoinShop;

	/// <summary>
	/// Opens the coin shop, where coins are bought.
	/// </summary>
	public void MoreCoin()
	{
		panelCoinShop.SetActive (true);
	}

	/// <summary>
	/// A reward earned in the menu, such as a finished challenge, goes to the shown and the stored
	/// wallet.
	/// </summary>
	public void CoinEff(int amount, Vector3 position)
	{
		coin += amount;
		Data.AddValue ("coin", amount);
	}
}

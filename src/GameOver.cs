using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-over panel: shows the run's score and distance and the challenge mark, and moves the
/// run's coins to the wallet.
/// </summary>
public class GameOver : MonoBehaviour {
	public bool completeChallenges;
	public Text txtScore;
	public Text txtDistance;
	public GameObject challengeComplete;

	void OnEnable()
	{
		txtScore.text = GameController.instance.score.ToString ("N0");
		txtDistance.text = GameController.instance.distance.ToString ("N0") + " m";
		challengeComplete.SetActive (completeChallenges);
		Data.AddValue ("coin", GameController.instance.coin);
	}
}

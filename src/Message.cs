/*
 * Puts a given string into its linked Text, replacing the old text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour {
	public Text text;

	public void AddMessage(string message)
	{
		text.text = message;
	}
}

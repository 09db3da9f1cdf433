using UnityEngine;

/// <summary>
/// Whole numbers the game keeps between runs (the wallet "coin", the challenge's "progress" and
/// "starchallenges"), stored in PlayerPrefs. A key never stored reads 0.
/// </summary>
public static class Data
{
	public static int GetValue(string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	public static void SetValue(string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}

	public static void AddValue(string key, int amount)
	{
		SetValue (key, GetValue (key) + amount);
	}

	/// <summary>
	/// Stores a fresh value in place of the old one, as a new challenge's start time.
	/// </summary>
	public static void AddNewValue(string key, int value)
	{
		SetValue (key, value);
	}
}

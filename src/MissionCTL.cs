using UnityEngine;

/// <summary>
/// Mission progress: kills, combos and challenges count up, while SCORE and RUN keep the largest
/// run total they are sent. Saved in PlayerPrefs.
/// </summary>
public class MissionCTL : MonoBehaviour {
	public static MissionCTL Current;
	public int[] progress = new int[System.Enum.GetValues (typeof(EMission)).Length];

	public void Load()
	{
		Current = this;
		for (int i = 0; i < progress.Length; i++) {
			progress [i] = PlayerPrefs.GetInt ("mission" + (EMission)i);
		}
	}

	public void AddValue(EMission mission, int value)
	{
		if (mission == EMission.SCORE || mission == EMission.RUN) {
			progress [(int)mission] = Mathf.Max (progress [(int)mission], value);
		} else {
			progress [(int)mission] += value;
		}
	}

	public void SaveMission()
	{
		for (int i = 0; i < progress.Length; i++) {
			PlayerPrefs.SetInt ("mission" + (EMission)i, progress [i]);
		}
	}
}

/*
 * Runs a timed word challenge. A random word is kept in PlayerPrefs under "challenges", the
 * "progress" value counts letters collected, and "starchallenges" marks when the 12*60*60 window
 * opened. Update refreshes the time each frame, and Info then either replaces an expired
 * challenge, shows progress and time left, or shows the closed panel. GetCharacters supplies the
 * next letter to collect, and NewCharacters advances progress, playing a 1000-coin effect on
 * completion.
 */
using UnityEngine;
using UnityEngine.UI;
public class Challenge : MonoBehaviour {
	public Text characters;
	public Text timeLeft;
	public Text txtChallenge;
	int startTime;
	int currentTime;

	string text = "DEADPOOL" ;
	string[] texts = {"DEADPOOL","DEADSLASH","ROCKET","POWER","GANGSTER","SHOTGUN","SWORD","THEGAME","MISSION","SLASH","CHALLENGES","FIGHT","TANK","HERO"};

	#region private methods
	
	string GetChallenges()
	{
		if (!PlayerPrefs.HasKey ("challenges")) {NewChallenges();}
		return PlayerPrefs.GetString("challenges");
	}

	public void Load()
	{
		text = GetChallenges ();
		startTime = Data.GetValue ("starchallenges");
		currentTime = ExtensionMethods.TimeCurrent ();
		Info ();
	}
	void OnEnable()
	{
		startTime = Data.GetValue ("starchallenges");
		characters.text = ChallengesToString ();
	}
	
	public string ChallengesToString()
	{
		text = GetChallenges ();
		string complete;
		string uncomplete;
		int currentChallenges = Data.GetValue("progress");
		// Progress must stay within 0..word length for both Substring calls; with ROCKET and
		// progress 3, ROC is colored and KET left plain.
		complete = text.Substring (0, currentChallenges);
		uncomplete = text.Substring (currentChallenges, text.Length - currentChallenges);
		return "<color=#ffaa00ff>" + complete + "</color>" + uncomplete;
	}

	void Info()
	{
		if (currentTime > startTime + 12 * 60 * 60) {// new challenges
			NewChallenges ();} 
		else if (startTime > 50 * 24 * 60 * 60 && currentTime < startTime) {// time cheating
			NewChallenges();}
		else if (!CheckComplete() || Application.loadedLevel==1) {
			transform.GetChild(1).gameObject.SetActive(true);
			transform.GetChild(2).gameObject.SetActive(false);
			// Time left is 43200 minus elapsed; started at 1000 and now 1100 gives 43100.
			timeLeft.text = "End in <color=#ffaa00ff>" + ExtensionMethods.TimeToString (12 * 60 * 60 -  currentTime + startTime)+"</color>";
			txtChallenge.text = "Collect following words before deadline to  win challenge.";
			characters.gameObject.SetActive(true);
			characters.text = ChallengesToString ();
		}
		else{
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(true);
			transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "New challenge star in <color=#ffaa00ff>" + ExtensionMethods.TimeToString (startTime + 12 * 60 * 60 -  currentTime)+"</color>";
			txtChallenge.text = "Current challenge was closed!!";
		}				
	}
	void Update () {
		currentTime = ExtensionMethods.TimeCurrent ();
		Info ();
	}
	void NewChallenges()
	{
		int r = Random.Range (0, texts.Length);
		PlayerPrefs.SetString ("challenges", texts [r]);
		text = texts [r];
		Data.SetValue ("progress", 0);
		Data.AddNewValue ("starchallenges", ExtensionMethods.TimeStarmission ());
		// Read back from Data so the field matches the stored start.
		startTime = Data.GetValue ("starchallenges");
		currentTime = ExtensionMethods.TimeCurrent ();
	}


	public char GetCharacters()
	{
		int currentChallenges = Data.GetValue ("progress");
		text = PlayerPrefs.GetString("challenges");
		Debug.Log (text + "  " + currentChallenges);
		// Only valid while the word is unfinished, since indexing at progress past the end throws.
		return text [currentChallenges];
	}

	public void CheckNewChallenges()
	{
		startTime = Data.GetValue ("starchallenges");
		currentTime = ExtensionMethods.TimeCurrent ();
				if (currentTime > startTime + 12 * 60 * 60) {// new challenges
			NewChallenges ();
						} else if (startTime > 50 * 24 * 60 * 60 && currentTime < startTime) {// time cheating
			NewChallenges();
				}
	}

	public void NewCharacters()
	{
		 
		Data.AddValue ("progress", 1);
		if (CheckComplete ()) {
			// Level 1 uses UIControler for the coin effect; any other level uses MainMenu.
			if(Application.loadedLevel==1)
				FindObjectOfType<UIControler> ().CoinEff (1000,new Vector3(0,0,0));
			else
				FindObjectOfType<MainMenu> ().CoinEff (1000,new Vector3(0,0,0));
	}
	}

	public bool CheckComplete()
	{
		text = GetChallenges ();
		if (text.Length <= Data.GetValue ("progress")) {
			return true;
		}
		return false;
	}

	#endregion

	public void Close(){
		gameObject.SetActive (false);
	}
}

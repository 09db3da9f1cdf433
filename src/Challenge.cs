using UnityEngine;
using UnityEngine.UI;
public class Challenge : MonoBehaviour {
	public Text characters;
	public Text timeLeft;
	public Text txtChallenge;
	int ts;
	int tc;

	string text = "DEADPOOL" ;
	string[] texts = {"DEADPOOL","DEADSLASH","ROCKET","POWER","GANGSTER","SHOTGUN","SWORD","THEGAME","MISSION","SLASH","CHALLENGES","FIGHT","TANK","HERO"};

	#region private methods
	
	string GetChallenges()
	{
		// The first call creates a challenge, so the returned string exists from then on.
		if (PlayerPrefs.HasKey ("challenges")) {} else {NewChallenges();}
		return PlayerPrefs.GetString("challenges");
	}

	public void Load()
	{
		text = GetChallenges ();
		ts = Data.GetValue ("starchallenges");
		tc = ExtensionMethods.TimeCurrent ();
		Info ();
	}
	void OnEnable()
	{
		ts = Data.GetValue ("starchallenges");
		characters.text = ChallengesToString ();
	}
	
	public string ChallengesToString()
	{
		text = GetChallenges ();
		string complete;
		string uncomplete;
		int currentChallenges = Data.GetValue("progress");
		// The first progress letters are coloured as collected; progress above the word length
		// makes Substring throw.
		complete = text.Substring (0, currentChallenges);
		uncomplete = text.Substring (currentChallenges, text.Length - currentChallenges);
		string texts = "<color=#ffaa00ff>" + complete + "</color>" + uncomplete;
		
		return texts;
	}

	void Info()
	{
		// A challenge lasts 12*60*60 = 43200 seconds from its start time.
		if (tc > ts + 12 * 60 * 60) {// new challenges
			NewChallenges ();} 
		else if (ts > 50 * 24 * 60 * 60 && tc < ts) {// time cheating
			NewChallenges();}
		else if (!CheckComplete() || Application.loadedLevel==1) {
			transform.GetChild(1).gameObject.SetActive(true);
			transform.GetChild(2).gameObject.SetActive(false);
			timeLeft.text = "End in <color=#ffaa00ff>" + ExtensionMethods.TimeToString (12 * 60 * 60 -  tc + ts)+"</color>";
			txtChallenge.text = "Collect following words before deadline to  win challenge.";
			characters.gameObject.SetActive(true);
			characters.text = ChallengesToString ();
		}
		else{
			transform.GetChild(1).gameObject.SetActive(false);
			transform.GetChild(2).gameObject.SetActive(true);
			transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "New challenge star in <color=#ffaa00ff>" + ExtensionMethods.TimeToString (ts + 12 * 60 * 60 -  tc)+"</color>";
			txtChallenge.text = "Current challenge was closed!!";
		}				
	}
	void Update () {
		tc = ExtensionMethods.TimeCurrent ();
		Info ();
	}
	void NewChallenges()
	{
		int r = Random.Range (0, texts.Length);
		PlayerPrefs.SetString ("challenges", texts [r]);
		text = texts [r];
		// Progress resets to zero and the start time is stored for the new word.
		Data.SetValue ("progress", 0);
		Data.AddNewValue ("starchallenges", ExtensionMethods.TimeStarmission ());
		ts = Data.GetValue ("starchallenges");
		tc = ExtensionMethods.TimeCurrent ();
	}


	public char GetCharacters()
	{
		int currentChallenges = Data.GetValue ("progress");
		text = PlayerPrefs.GetString("challenges");
		Debug.Log (text + "  " + currentChallenges);
		// Returns the next letter to collect; once the word is complete this index is out of
		// range.
		return text [currentChallenges];
	}

	public void CheckNewChallenges()
	{
		ts = Data.GetValue ("starchallenges");
		tc = ExtensionMethods.TimeCurrent ();
				if (tc > ts + 12 * 60 * 60) {// new challenges
			NewChallenges ();
						} else if (ts > 50 * 24 * 60 * 60 && tc < ts) {// time cheating
			NewChallenges();
				}
	}

	public void NewCharacters()
	{
		 
		// The 1000-coin reward is given on the call that finishes the word, through the UI of the
		// current scene.
		Data.AddValue ("progress", 1);
		if (CheckComplete ()) {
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

/*
 * Runs the pre-game boost screen. Each of five static boosts costs 300 coins. Equip toggles one
 * boost, then Refresh recomputes the total and swaps each item's on/off visuals, while Update
 * keeps the coin and cost labels current. Play charges the total and loads the GamePlay scene
 * asynchronously, warming shaders and Spine skeleton data only on the first load in a session.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine.Unity;

public class Boost : MonoBehaviour {
	/// <summary>
	/// Static so the chosen boosts outlive this screen when the scene changes.
	/// </summary>
	public static bool doublecoin;
	public static bool moreHealth;
	public static bool shortgun;
	public static bool superpower;
	public static bool motor;
	public MainMenu menu;
	int cost=0;
	public Text txtCoin;
	public Text txtCost;
	public Text txtProgress;
	public Button go;
	public Transform items;
	public static bool loadAnimation;
    public SkeletonDataAsset[] skeletonDataAssets;

	void OnEnable()
	{
		menu.coin = Data.GetValue ("coin");
		Refresh ();
	}

	/// <summary>
	/// Items 1 to 5 follow the same order as the children of items, so item n toggles child n-1;
	/// any other number toggles doublecoin.
	/// </summary>
	public void Equip(int item)
	{
		switch(item)
		{
		case 1: doublecoin = !doublecoin; break;
		case 2: superpower = !superpower; break;
		case 3: shortgun = !shortgun; break; 
		case 4: motor = !motor; break;
		case 5: moreHealth = !moreHealth; break;
		default: doublecoin = !doublecoin;break;
		}

		Refresh ();
		SoundManager.instance.button.PlayClip();
	}

	void LoadItem(Transform item, bool status)
	{
		// Child 0 is the off look and child 1 the on look.
		item.GetChild (0).gameObject.SetActive (!status);
		item.GetChild (1).gameObject.SetActive (status);
	}

	void Update()
	{
		txtCoin.text = menu.coin.ToString ("N0");
		txtCost.text = cost.ToString ("N0");
	}

	void Refresh()
	{
		// Cost is rebuilt from zero each time; with doublecoin and motor on it comes to 600.
		cost = 0;
		cost += doublecoin ? 300 : 0;
		cost += moreHealth ? 300 : 0;
		cost += shortgun ? 300 : 0;
		cost += superpower ? 300 : 0;
        cost += motor ? 300 : 0;

		LoadItem (items.GetChild(0), doublecoin);
		LoadItem (items.GetChild(1), superpower);
		LoadItem (items.GetChild(2), shortgun);
		LoadItem (items.GetChild(3), motor);
		LoadItem (items.GetChild(4), moreHealth);
	}

	public void Play()
	{
		if (menu.coin < cost) {
			FindObjectOfType<MainMenu> ().MoreCoin ();
			return;
		}
		Data.AddValue ("coin", -cost);
		StartCoroutine(Loading ());
		SoundManager.instance.button.PlayClip();
    }

	void LoadGameData()
	{
		Shader.WarmupAllShaders ();
        for (int n = 0; n < skeletonDataAssets.Length; n++)
		{
            if (skeletonDataAssets[n] != null)
			{
                skeletonDataAssets[n].GetSkeletonData(false);
			}
		}
	}

	IEnumerator Loading()
	{
		// Static flag, so the warmup runs once per app session rather than on every return to this
		// screen.
		if (!loadAnimation) {
			LoadGameData ();
			loadAnimation = true;
		}
		AsyncOperation async = Application.LoadLevelAsync ("GamePlay");
		while (!async.isDone) {
			txtProgress.text = async.progress.ToString ("P2");
			yield return null;
		}
		Debug.Log ("loading complete");
	}
}

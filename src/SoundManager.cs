/*
 * Holds the game's audio sources, registers itself as instance in Awake, reads the stored sound
 * setting, and plays the kill sound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	public bool sound;
	public AudioSource button;
	public AudioSource enemyDie;
	public AudioSource enemymotoDie;
	public AudioSource rocket;
	public AudioSource gas;
	public AudioSource enemy6Die;
	public AudioSource ch;

	void Awake()
	{
		instance = this;
		sound = ExtensionMethods.Sound ();
	}

	public void PlayEnemyDie()
	{
		enemyDie.PlayClip ();
	}
}

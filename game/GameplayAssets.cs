/*
 * Holds shared gameplay prefabs and audio clips behind a static instance, which GM's Awake sets by
 * calling Init before anything reads it.
 */
using UnityEngine;

public class GameplayAssets : MonoBehaviour {

	[SerializeField] GameObject _starObject;
	public GameObject stars, dirt, doubleJump, grind, coinPlin;
	public AudioClip playerCollSoundWood;
	public Pair[] propulsion;

	public GameObject starObject { get { return _starObject; } }

	public static GameplayAssets instance { get; private set; }

	public void Init() {
		GameplayAssets.instance = this;
	}

	[System.Serializable]
	public class Pair {
		public string name;
		public AudioClip clip;
	}
}

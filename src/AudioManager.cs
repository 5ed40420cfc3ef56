/*
 * Holds the game's sound clips and plays them through the attached AudioSource with PlayOneShot,
 * so clips can overlap. Other scripts reach it through the static Instance, which is null until
 * the first Awake sets it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	private static AudioManager _instance;
	
	public static AudioManager Instance{
		get{return _instance;}
	}

	public AudioClip Died;
	public AudioClip Ouch;
	public AudioClip ShipDestroyed;
	public AudioClip LevelUp;

	public void PlayDied()
	{
		audio.PlayOneShot(Died);
	}

	public void PlayOuch()
	{
		audio.PlayOneShot(Ouch);
	}

	public void PlayShipDestroyed()
	{
		audio.PlayOneShot(ShipDestroyed);
	}

	public void PlayLevelUp()
	{
		audio.PlayOneShot(LevelUp);
	}

	void Awake() {
		_instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

/*
 * Makes the player's base react to OnDied while the object is enabled. It spawns the Exp explosion
 * at the base and drops the base to y -20 over one second with a bouncing ease.
 */
using UnityEngine;

public class PlayerBaseDestroyed : MonoBehaviour {

	public GameObject Exp;

	void OnEnable()
	{
		LevelController.OnDied += PlayerDied;
	}
	
	void OnDisable()
	{
		LevelController.OnDied -= PlayerDied;
	}
	
	void PlayerDied()
	{
		CreateExplosion();
	}

	void CreateExplosion()
	{
		Instantiate(Exp,transform.position,Quaternion.identity);
		iTween.MoveTo(gameObject,iTween.Hash("y",-20f, "time",1f,"easetype",iTween.EaseType.easeInBounce));
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}

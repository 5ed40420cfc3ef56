/*
 * Animates a one-off explosion. The orb's scale grows by 10 over 3 seconds. After one second a
 * coroutine lowers green, blue and alpha by 0.015 each frame, so the orb fades toward red and
 * transparent. The object removes itself after 4 seconds.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

	public tk2dSprite ExplosionOrb;
	Color explosionColor = Color.white;

	// Use this for initialization
	void Start () {
		iTween.ScaleAdd(ExplosionOrb.gameObject,iTween.Hash("x",10f, "y",10f, "time",3f));
		StartCoroutine(ColorAnimator());				
		Invoke("DestroyExplosion",4f);
	}

	void DestroyExplosion()
	{
		Destroy(gameObject);
	}

	IEnumerator ColorAnimator()
	{
		yield return new WaitForSeconds(1f);
		while(ExplosionOrb.color.g - .015f > -.05)
		{
			yield return new WaitForEndOfFrame();
			explosionColor = ExplosionOrb.color;
			explosionColor.g = explosionColor.g - .015f;
			explosionColor.b = explosionColor.b - .015f;
			explosionColor.a = explosionColor.a - .015f;
			ExplosionOrb.color = explosionColor;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}

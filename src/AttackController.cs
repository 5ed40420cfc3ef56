using UnityEngine;

/// <summary>
/// Empty component; it has no per-frame or start-up behaviour.
/// </summary>
public class AttackController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

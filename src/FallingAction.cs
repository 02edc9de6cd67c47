/*
 * Each time the object is enabled during play (state 2), it slides 2 units down over 0.14 s; in
 * other states it stays put.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FallingAction : MonoBehaviour {

	private float _during = 0.14f;

	// Use this for initialization
	void OnEnable () {
		StartCoroutine (Action());
	}
	
	private IEnumerator Action(){

		if (ClimbHeavens._gameState == 2) {				
			transform.DOMove (new Vector3 (transform.position.x , transform.position.y-2, transform.position.z), _during, false);
		}
		yield return 0;

	}

}

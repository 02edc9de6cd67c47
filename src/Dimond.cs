/*
 * On start, turns the diamond upright and grows it over 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Dimond : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.Rotate (new Vector3 (-90, 0, 0));
		transform.DOScale (new Vector3 (30, 30, 45), 0.3f);
	}
	

}

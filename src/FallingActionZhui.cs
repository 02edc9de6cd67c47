/*
 * When enabled during play, drops the object 2 units over 0.14 s, stretches its "zhui" child to Y
 * scale 1.1 and makes its rigidbody kinematic.
 */
using UnityEngine;
using DG.Tweening;
public class FallingActionZhui : MonoBehaviour {
	
	private float _during = 0.14f;
	
	// Use this for initialization
	void OnEnable () {
		if (ClimbHeavens._gameState == 2) {				
			transform.DOMove (new Vector3 (transform.position.x , transform.position.y-2, transform.position.z), _during, false);
			transform.Find ("zhui").DOScaleY (1.1f, 0.8f);
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
		
	}
	
}

/*
 * Points the camera once, at start, and does nothing after that. It looks at a fixed point, keeps
 * BGMusic alive across scene loads, then blends toward a point offset from HomeControl.character
 * and looks at that point shifted by a fixed amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFollowHome : MonoBehaviour {

	private Transform target;
	public GameObject BGMusic;
	public float heightDamping = 15.0f;
	private float wantedX;
    private float wantedY;
    private float wantedZ;
    private float currentX;
    private float currentY;
    private float currentZ;
    private Vector3 direcVec;

    private Text dimondNumT;

    // Use this for initialization
    void Start () {
		this.transform.LookAt(new Vector3(2.5f,0.0f,2.5f));
		DontDestroyOnLoad(BGMusic);

	    target= HomeControl.character.transform ;

		if (target) {
			wantedX = target.position.x+2f;
			wantedY= target.position.y + 4.8f;
			wantedZ = target.position.z-2f;

			// The blend factor is heightDamping times the frame time: 15 × 1/60 s is 0.25, so each
			// axis moves a quarter of the way toward its wanted value.
			currentX = Mathf.Lerp (this.transform.position.x, wantedX, heightDamping * Time.deltaTime);
			currentY =  Mathf.Lerp (this.transform.position.y,wantedY, heightDamping * Time.deltaTime);
			currentZ = Mathf.Lerp (this.transform.position.z, wantedZ, heightDamping * Time.deltaTime);

			// Only the look direction changes here, and the camera's own position is never
			// assigned.
			direcVec = new Vector3 (currentX-4.5f, currentY-5f, currentZ + 4.5f);
			this.transform.LookAt(direcVec);

		}
	}
}

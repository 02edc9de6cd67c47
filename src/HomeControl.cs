using UnityEngine;

/// <summary>
/// The home screen's controller. Copies its inspector reference into the static that
/// CameraFollowHome.Start reads; Awake runs before any Start, so it is set in time.
/// </summary>
public class HomeControl : MonoBehaviour {

	public GameObject _character;

	public static GameObject character;

	void Awake () {
		character = _character;
	}
}

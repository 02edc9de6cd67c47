using UnityEngine;

public class CloudMove2 : MonoBehaviour {
    public float xSpeed = 0f;
    public float ySpeed = 0f;
    float xOffset;
    float yOffset;
    Material material;
    bool forward = true;

    // Start is called before the first frame update
    void Start() {
        material = Resources.Load("cloud2") as Material;
        material.mainTextureOffset = new Vector2(-1, 0);
    }

    // Update is called once per frame
    void Update() {
        // The fraction is remapped to [-1, 1), so 0.75 gives 0.5*2-1 = 0.5.
        xOffset = ((Time.time * xSpeed - Mathf.Floor(Time.time * xSpeed)) * 2) - 1;
        // The vertical offset starts at -1 when Time.time is zero.
        yOffset = (Time.time * ySpeed) - 1;

        material.mainTextureOffset = new Vector2(xOffset, yOffset);
    }
}

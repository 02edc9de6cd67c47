using UnityEngine;

public class CloudMove : MonoBehaviour {
    public float xSpeed = 0f;
    public float ySpeed = 0f;
    float xOffset;
    float yOffset;
    Material material;
    bool forward = true;

    // Start is called before the first frame update
    void Start() {
        material = Resources.Load("cloud1") as Material;
    }

    // Update is called once per frame
    void Update() {
        // Before one full cycle the offset climbs from 0 to 1; after that the fraction maps to
        // [-1, 1), so 1.25 gives -0.5.
        if (Time.time * xSpeed >= 1) {
            xOffset = ((Time.time * xSpeed - Mathf.Floor(Time.time * xSpeed)) * 2) - 1;
        }
        else {
            xOffset = Time.time * xSpeed;
        }
        yOffset = Time.time * ySpeed;


        material.mainTextureOffset = new Vector2(xOffset, yOffset);
    }
}

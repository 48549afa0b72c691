using UnityEngine;

public class ShieldSpin : MonoBehaviour {

    public float spinX = 0;
    public float spinSpeed = 30;
    public float spinY = 20;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Rates are in degrees per second about z, y and x, scaled by deltaTime so they don't
        // depend on frame rate.
        transform.Rotate(Vector3.forward * spinSpeed * Time.deltaTime);
        transform.Rotate(Vector3.up * spinY * Time.deltaTime);
        transform.Rotate(Vector3.right * spinX * Time.deltaTime);
    }
}

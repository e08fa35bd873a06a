using UnityEngine;

public class SurfLogic : MonoBehaviour {

	// Update is called once per frame
	public float speed = 10f;

	void Update () {
		// Tilt and keyboard both steer, adding up to speed degrees per second.
		transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime * Input.acceleration.x));
		transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime * Input.GetAxis("Horizontal")));
	}
}

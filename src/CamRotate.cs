using UnityEngine;

public class CamRotate : MonoBehaviour {

	public Transform target;

	public float distance = 3.0f;

	public float speed = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.frameCount % 60 == 0) {System.GC.Collect();}

		// Angle is in degrees, so a speed of 0.5 turns half a degree per second.
		transform.RotateAround(target.position, Vector3.up, speed * Time.deltaTime);

	}
}

/*
 * Moves the object forward along its own facing each frame while turning it gradually toward the
 * current waypoint of a path. Once it is within reach distance, it picks the next waypoint, either
 * at random or in order, and in order mode it stops at the end.
 */
using UnityEngine;

public class PathFollowToScriptEditor : MonoBehaviour {
	public enum Mode{
		Random,Line
	}
	public Mode mode;
	public EditorPathScript pathtofollow;
	public int currentwaypointid;
	public float speed = 5f;
	public float rotationspeed = 1f;
	public float reachdistance = 5f;
	public float  S;
	public float  Respawn;
	public bool IsGround;
	// Use this for initialization
	void Start () {

		// Keeps the starting speed, because Line mode later sets speed to zero.
		S=speed;
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.frameCount % 60 == 0) {System.GC.Collect();}

		float distance = Vector3.Distance (pathtofollow.paths [currentwaypointid].position, transform.position);
		transform.Translate (0, 0, speed * Time.deltaTime);

		Quaternion lookrotation = Quaternion.LookRotation (pathtofollow.paths [currentwaypointid].position - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, lookrotation, Time.deltaTime * rotationspeed);

		if (distance <= reachdistance) {
			if (mode == Mode.Random) {
				currentwaypointid = UnityEngine.Random.Range (0, pathtofollow.paths.Count);
			} else if (mode == Mode.Line) {
				currentwaypointid++;
				// Past the last index, halt and disable this component so Update stops reading
				// paths.
				if (currentwaypointid == pathtofollow.paths.Count) {
					speed = 0;
					enabled = false;
				}
			}
		}
	}
}

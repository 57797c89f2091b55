/*
 * Tracks a car's progress around a looped list of waypoints and drives its lap, rank and wrong-way
 * UI. GetWaypoints must fill the waypoints list before Spawn or the waypoint tracking in Update
 * runs, because both index into it. Update's tracking runs only while Starts is true. Each frame
 * it either advances on reaching the target waypoint or relocks onto the nearest one, and copies
 * the index into RankManager. Trigger pickups set the flags i and J, which block repeats until a
 * coroutine restores the base speed (PlayerS or AIS) saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarsProperty : MonoBehaviour
{
    public Image Rank;
    public Text Name;
	public Text RankDisp;
	public GameObject waypointContainer;
	/// <summary>
	/// Every child transform under waypointContainer, in hierarchy order; its indices are the
	/// progress values used by Update and RankManager.
	/// </summary>
	public List<GameObject> waypoints;
	public int currentWaypoint;
	public int Spawnid;
	public int currentrank;
	public int currentLap;
    public bool lap;
	public GameObject GameOverCollider;
	public Text Lap;
	public Text MaxLap;
	/// <summary>
	/// Latest index accepted as forward progress; a currentWaypoint below it starts the backward
	/// check.
	/// </summary>
	public int LastWayPoint;
	public Image WrongWay;
	/// <summary>
	/// 0 means no backward movement is being tracked; otherwise the lowest backward index seen so
	/// far.
	/// </summary>
	public int wronpoint;
	/// <summary>
	/// Start and GetWaypoints overwrite this from PlayerPrefs "Lap", which gives 0 when the key is
	/// missing.
	/// </summary>
	public int maxlap = 3;
	public float direction;
	public string CarName;
	public int CarIndex;
	public bool AICar;
	public bool Starts;
	public bool Registered;
	public int R;

	/// <summary>
	/// A value of 1 activates g, 2 deactivates it, and any other value leaves it as it is.
	/// </summary>
	public void WheelWaterFunc(int i, GameObject g) {
		switch (i) {
		case 1:
			g.SetActive (true);
			break;
		case 2:
			g.SetActive (false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Repeats Start's UI setup, then rebuilds the waypoint list from scratch, discarding any
	/// earlier list.
	/// </summary>
	public void GetWaypoints()
	{
		maxlap = PlayerPrefs.GetInt ("Lap");

		if (MaxLap) {
			MaxLap.text = maxlap.ToString ();
		}

		if (Lap) {
			// currentLap is zero-based, so lap 0 is displayed as "1".
			Lap.text = (currentLap + 1).ToString();
		}

		if (GameOverCollider) {
			GameOverCollider.SetActive (false);
		}
		if (Name) {
			Name.text = transform.name;
		}

		Transform[] waypointArray = waypointContainer.GetComponentsInChildren<Transform> ();

		waypoints = new List<GameObject> ();

		foreach (Transform wp in waypointArray)
		{
			// GetComponentsInChildren also returns the container's own transform, so it is
			// skipped.
			if (wp != waypointContainer.transform)
			{
				waypoints.Add (wp.gameObject);
			}
		}

	}

	/// <summary>
	/// Lifts the car 3 units above waypoints[currentWaypoint] and faces it toward the next
	/// waypoint; with 10 waypoints and currentWaypoint 9, the modulo makes it face waypoint 0.
	/// </summary>
	public void Spawn()
	{
		transform.rotation = Quaternion.Euler (0, transform.rotation.y, 0);

		transform.position = new Vector3(waypoints[currentWaypoint].transform.position.x, waypoints[currentWaypoint].transform.position.y+3, waypoints[currentWaypoint].transform.position.z);

		transform.LookAt (waypoints [(currentWaypoint+1) % waypoints.Count].transform);

		R = 0;
	}

	void Start()
	{

		// Needs GameManager.GMInstance to exist by the time this Start runs.
		WrongWay = GameManager.GMInstance.WrongWayIndicator.GetComponent<Image> ();

		maxlap = PlayerPrefs.GetInt ("Lap");

		if (MaxLap) {
			MaxLap.text = maxlap.ToString ();
		}
	
		if (Lap) {
			Lap.text = (currentLap + 1).ToString ();
		}

		if (GameOverCollider) {
			GameOverCollider.SetActive (false);
		}
		if (Name) {
			Name.text = transform.name;
		}

		// Saves the base power: horsepower for the player, NavMeshAgent speed for AI. The boost
		// and slowdown coroutines restore these values instead of undoing their own changes.
		if (!AICar) {
			PlayerS = gameObject.GetComponent<FunCarController> ().horsepower;
		} else {
			AIS = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed;
		}
	}

	void Update()
	{
		if (Starts) {

			//Loading Rank position on UI
			if (RankDisp) {
				// currentrank is zero-based, so rank 0 shows as "1".
				RankDisp.text = (currentrank + 1).ToString ();
			}

			if (!AICar) {
				// For the player, a rank past 4th (currentrank 4 or more) switches the text colour
				// and enables the rank text's Animator; any other rank uses the other colour with
				// the Animator off.
				if (currentrank > 3) {

					RankDisp.color = new Color (255, 0, 0, 255);
					RankDisp.GetComponent<Animator> ().enabled = true;
					RankDisp.enabled = true;

				} else {

					RankDisp.color = new Color (255, 255, 255, 255);
					RankDisp.GetComponent<Animator> ().enabled = false;
					RankDisp.enabled = true;

				}
			}


			//Calculating the position of waypoint
			Vector3 nextWaypointPosition = transform.InverseTransformPoint (new Vector3 (waypoints [currentWaypoint].transform.position.x, transform.position.y, waypoints [currentWaypoint].transform.position.z));

			//Check if the car reach to the waypoint
			if (nextWaypointPosition.magnitude <= 2) {

				//if reached target equal to number of waypoints then reset target to start
				if (currentWaypoint == waypoints.Count - 1) {

					// Reach test: distance is measured in the car's local space with the waypoint
					// raised to the car's height, so only horizontal offset counts. Reaching the
					// last index wraps the target to 0.
					currentWaypoint = 0;

					// Copies the index into this car's RankManager entry at CarIndex.
					RankManager.RMInstance.CarsPropertys [CarIndex].CurrentWaypoint = currentWaypoint;

					//For WrongWay
					if (currentWaypoint >= LastWayPoint) {

						if (!AICar) {
							if (WrongWay) {
								WrongWay.enabled = false;
							}
						}

						// After the wrap currentWaypoint is 0, so this branch runs only when
						// LastWayPoint is 0 or less; otherwise the backward check runs.
						LastWayPoint = currentWaypoint;
					} else {

						if (WrongWay) {

							// First backward step: its index goes into wronpoint. Steps to the
							// same or a lower index compare the car's facing with the direction to
							// waypoints[LastWayPoint], and for the player a negative result shows
							// the indicator.
							if (wronpoint == 0) {
								wronpoint = currentWaypoint;

								Vector3 toOther = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
								// Dot of two unit vectors: 1 when the car points straight at that
								// waypoint, -1 when it points directly away.
								direction = Vector3.Dot(toOther, transform.forward);
								if (!AICar) {
									if (direction < 0) {
										WrongWay.enabled = false;
									} else {
										WrongWay.enabled = false;
									}
								}

							} else if (wronpoint >= currentWaypoint) {

								wronpoint = currentWaypoint;

								Vector3 toOther = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
								direction = Vector3.Dot(toOther, transform.forward);
								if (!AICar) {
									if (direction < 0) {
										WrongWay.enabled = true;

									} else {
										WrongWay.enabled = false;
									}
								}
							} else {
								// A step above wronpoint ends the backward episode: tracking
								// resets and the current index becomes LastWayPoint.
								wronpoint = 0;
								WrongWay.enabled = false;
								LastWayPoint = currentWaypoint;
							}
						}

					}


				} else {

					// Any other reached waypoint just advances the target by one.
					currentWaypoint++;
					RankManager.RMInstance.CarsPropertys [CarIndex].CurrentWaypoint = currentWaypoint;


				}


			} else {



				//Calculating Nearest Point
				float[] distance = new float[waypoints.Count];

				// With no waypoint within 2 units, the car relocks onto whichever waypoint is
				// horizontally nearest, so its index can jump forward or back.
				for (int i = 0; i < waypoints.Count; i++) {

					Vector3 waypointPosition = transform.InverseTransformPoint (new Vector3 (waypoints [i].transform.position.x, transform.position.y, waypoints [i].transform.position.z));

					distance [i] = waypointPosition.magnitude;
				}

				float minDistance = Mathf.Min (distance);

				// This uses currentWaypoint before the loop below updates it. While laps remain,
				// sitting at index Count / 2 (5 for 10 or 11 waypoints) arms lap. Once currentLap
				// equals maxlap, the flag is cleared and the game-over collider is enabled.
				if (currentLap != maxlap) {
					if (currentWaypoint == waypoints.Count / 2) {
						lap = true;
					}
				}
				else {
					lap = false;

					if (GameOverCollider) {
						GameOverCollider.SetActive (true);
					}
				}

				for (int i = 0; i < waypoints.Count; i++) {

					// Exact float comparison holds because minDistance came from this same array. On a
					// tie, each matching index runs in turn.
					if (minDistance == distance [i]) {

						//if reached target equal to number of waypoints then reset target to start
						if (i == waypoints.Count - 1) {

							// The nearest waypoint is the last index; no wrap to 0 happens on this
							// path.
							currentWaypoint = waypoints.Count - 1;
							RankManager.RMInstance.CarsPropertys[CarIndex].CurrentWaypoint = currentWaypoint;

							//For WrongWay
							if (currentWaypoint >= LastWayPoint) {

								LastWayPoint = currentWaypoint;

								if (!AICar) {

									if (WrongWay) {
										WrongWay.enabled = false;
									}
								}
							} else {

								if (WrongWay) {

									if (wronpoint == 0) {
										wronpoint = currentWaypoint;

										Vector3 toOther = (waypoints [LastWayPoint].transform.position - transform.position).normalized;
										direction = Vector3.Dot (toOther, transform.forward);
										if (!AICar) {

											if (direction < 0) {
												WrongWay.enabled = false;
											} else {
												WrongWay.enabled = false;
											}

										}

									} else if (wronpoint >= currentWaypoint) {

										wronpoint = currentWaypoint;

										Vector3 toOther = (waypoints [LastWayPoint].transform.position - transform.position).normalized;
										direction = Vector3.Dot (toOther, transform.forward);
										if (!AICar) {

											if (direction < 0) {
												WrongWay.enabled = true;

											} else {
												WrongWay.enabled = false;
											}
										}
									} else {
										wronpoint = 0;
										WrongWay.enabled = false;
										LastWayPoint = currentWaypoint;
									}



								}
							}

							//For Lap
							if (lap) {

								// Counts a lap only when it was armed at the halfway index.
								// Example with 10 waypoints: passing index 5 arms it, then nearest
								// becoming 9 moves currentLap from 0 to 1 and shows "2". Disarming
								// makes it count once.
								currentLap++;
								if (Lap) {
									Lap.text = (currentLap + 1).ToString ();
								}
								lap = false;

							}
						} else {

							// Any other nearest index is taken as is, even if lower than before;
							// the backward check below reacts to that drop.
							currentWaypoint = i;
							RankManager.RMInstance.CarsPropertys[CarIndex].CurrentWaypoint = currentWaypoint;

							//For WrongWay
							if (currentWaypoint >= LastWayPoint) {

								LastWayPoint = currentWaypoint;

								if (!AICar) {
									if (WrongWay) {
										WrongWay.enabled = false;
									}
								}
							} else {

								if (WrongWay) {

									if (wronpoint == 0) {
										wronpoint = currentWaypoint;

										Vector3 toOther = (waypoints [LastWayPoint].transform.position - transform.position).normalized;
										direction = Vector3.Dot (toOther, transform.forward);
										if (!AICar) {

											if (direction < 0) {
												WrongWay.enabled = false;
											} else {
												WrongWay.enabled = false;
											}
										}

									} else if (wronpoint >= currentWaypoint) {

										wronpoint = currentWaypoint;

										Vector3 toOther = (waypoints [LastWayPoint].transform.position - transform.position).normalized;
										direction = Vector3.Dot (toOther, transform.forward);
										if (!AICar) {

											if (direction < 0) {
												WrongWay.enabled = true;

											} else {
												WrongWay.enabled = false;
											}
										}
									} else {
										wronpoint = 0;
										WrongWay.enabled = false;
										LastWayPoint = currentWaypoint;
									}


								}

							}

						}
					}
				}
			}
		

		
		// For the player until finished, time accumulates while IsExit stays true and resets as
		// soon as it is false. Seven continuous seconds trigger Spawn at currentWaypoint.
		if(!AICar && !Done)	{
			if (IsExit) {
				TimeCounter += Time.deltaTime;
			}
			else {
				TimeCounter = 0;
			}
			if (TimeCounter >= 7) {
				Spawn ();
				TimeCounter = 0;
			}
		}

		// Once the player has completed, each car registers its name with GameManager once.
		// Registered is shared with the finish trigger, so a car is never stored twice.
		if (GameManager.GMInstance.IsPlayerComplete) {

			if (!Registered) {
				GameManager.GMInstance.StoreName (gameObject.name);
				Registered = true;
			}
		}
	}
}

/// <summary>
/// A "Finish" trigger counts only once currentLap equals maxlap. "PowerUp" and "PowerDecrease"
/// start timed boosts or slowdowns, guarded by i and J.
/// </summary>
private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Finish")
		{

			if(currentLap == maxlap) {

			if (!Registered)  {
				GameManager.GMInstance.StoreName (gameObject.name);
				Registered = true;
			}

			if (!AICar) {

				if (!Done) {
					GameManager.GMInstance.GameOver (currentrank);
					Done = true;
					// ad[2] is the third AudioSource that CarSound collects in its Start, so the
					// car needs at least three.
					gameObject.GetComponent<CarSound> ().ad [2].PlayOneShot (Finish);
					GameManager.GMInstance.IsPlayerComplete = true;
				}
			} else {
				gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
				gameObject.GetComponent<MoveTo> ().enabled = false;
				// The AI car stops steering: its agent and MoveTo are disabled. It then gets mass
				// 2 and a single forward force of 5000 in the default force mode.
				gameObject.GetComponent<Rigidbody> ().mass = 2;
				gameObject.GetComponent<Rigidbody> ().AddForce(transform.forward *5000);
				}
			}		



		} else if (other.gameObject.tag == "PowerUp")
		{
			
			//code for Boost
			if(!AICar) {
				// i is 1 while a boost is active, so repeat pickups add no horsepower and start no
				// second timer.
				if (i == 0)
				{

					gameObject.GetComponent<FunCarController> ().BoostOn = true;
					// The player's boost adds 300 horsepower for 10 seconds, enables motion blur
					// on the GameManager camera, and sets each boost particle's startSize to 1.
					gameObject.GetComponent<FunCarController> ().horsepower = gameObject.GetComponent<FunCarController> ().horsepower + 300;

					GameManager.GMInstance.Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur> ().enabled = true;

					// Only the player's pickup hides the object; AI pickups leave it active.
					other.gameObject.SetActive (false);
					for (int i = 0; i < gameObject.GetComponent<FunCarController> ().boostParticals.Length; i++)
					{

						// Saves the particle size so BoostTimer can restore it when the boost ends.
						Size = gameObject.GetComponent<FunCarController> ().boostParticals [i].GetComponent<ParticleSystem> ().startSize;
						// With several particle systems, Size ends up holding the last one's
						// original size, and BoostTimer applies that size to all of them.
						gameObject.GetComponent<FunCarController> ().boostParticals [i].GetComponent<ParticleSystem> ().startSize = 1;
					}

					i = 1;
					StartCoroutine(BoostTimer());
				}

			}
			//End of Code for Boost
			else{               //Start Of code for AI Boost
				
				if (i == 0) 
				{

					// The AI boost adds 1 to agent speed. AIBoostTimer later sets speed back to
					// AIS, which also cancels any slowdown that overlaps it.
					gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed + 1;

					i = 1;
					StartCoroutine (AIBoostTimer ());
				}

			}  
			//End of Code for AI Boost

		} else if (other.gameObject.tag == "PowerDecrease"){
		
			//Starts Of code Boost Decrese Power
			if (!AICar) 
			{ 
				
				// Slowdown for the player: plays PowerDown, drops any boost flag and motion blur,
				// and removes 100 horsepower for 5 seconds.
				if(J == 0)
					{
						gameObject.GetComponent<CarSound>().ad[2].PlayOneShot(PowerDown);
						// This does not stop a pending BoostTimer, which still restores PlayerS
						// and the particle sizes when it ends.
						gameObject.GetComponent<FunCarController>().BoostOn = false;
						gameObject.GetComponent<FunCarController>().horsepower = gameObject.GetComponent<FunCarController>().horsepower - 100;
						GameManager.GMInstance.Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
						J = 1;
						StartCoroutine(SlowdownTimer());
					}
			}
			//Ends Of code Boost Decrese Power
			else {			//Start Of code for AI Boost Decrease

				if (J == 0) {

					// AI slowdown removes 10 from agent speed for 5 seconds.
					gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed - 10;

					J = 1;
					StartCoroutine (AISlowdownTimer ());
				}

			}  
			//End of Code for AI Boost  Decrease



		}
	}
	public int i;
	/// <summary>
	/// J is 1 while SlowdownTimer or AISlowdownTimer is pending, so repeat slowdowns are ignored.
	/// </summary>
	public int J;
	public float Size;
	//Coroutine for AI for effective boost
	IEnumerator AIBoostTimer()
	{
		// After 10 seconds the speed is set back to the base saved in Start, not reduced by the 1
		// that was added.
		yield return new WaitForSeconds (10);

		GetComponent<UnityEngine.AI.NavMeshAgent>().speed = AIS;
			i = 0;

	}

	//Coroutine for AI for boost decrease
	IEnumerator AISlowdownTimer()
	{
		yield return new WaitForSeconds (5);

		GetComponent<UnityEngine.AI.NavMeshAgent>().speed = AIS;
		J = 0;

	}

	//Coroutine for boost
	IEnumerator BoostTimer ()
	{
		yield return new WaitForSeconds (10);
		// Restores the horsepower saved in Start, clearing the +300 and any slowdown in progress.
		GetComponent<FunCarController> ().horsepower = PlayerS;

		GameManager.GMInstance.Cam.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur> ().enabled = false;
		for (int i = 0; i < gameObject.GetComponent<FunCarController> ().boostParticals.Length; i++) {
	
			gameObject.GetComponent<FunCarController> ().boostParticals [i].GetComponent<ParticleSystem> ().startSize = Size;

		}
		gameObject.GetComponent<FunCarController> ().BoostOn = false;
		i = 0;
	}
	//Coroutine for boost decrease
	IEnumerator SlowdownTimer ()
	{
		yield return new WaitForSeconds(5);
		gameObject.GetComponent<FunCarController> ().horsepower = PlayerS;
		J = 0;
	}
	public float PlayerS;
	public float AIS;

	/// <summary>
	/// While this is true for the player, Update counts TimeCounter toward a respawn at 7 seconds.
	/// </summary>
	public bool IsExit;

	public AudioClip PowerDown;

	public AudioClip spark;

	public float T;
	public float TimeCounter;
	public AudioClip Finish;

	/// <summary>
	/// Set on the player's first finish; it stops the respawn timer and repeat GameOver calls.
	/// </summary>
	public bool Done;

	//Starting cameras At First
	IEnumerator StartCam ()
	{
		// After 2.5 seconds this turns off the first child's Animator and enables cam on that
		// child's first child, so the child order must stay fixed. It then sets StartCount.
		yield return new WaitForSeconds (2.5f);
		transform.GetChild(0).GetComponent<Animator>().enabled = false;
		transform.GetChild(0).GetChild(0).GetComponent<cam>().enabled = true;

		GameManager.GMInstance.StartCount = true;

	}
	/// <summary>
	/// Public entry point that starts StartCam.
	/// </summary>
	public void CamStart()
	{
		StartCoroutine (StartCam ());
	}
}

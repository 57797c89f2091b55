using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CarSound : MonoBehaviour {
	FunCarController fcc;
	Rigidbody rbody;
	public AudioSource[] ad;

	float rbodyvel;
	float difPitch;

	// Use this for initialization
	void Start () {
		//Assign The scripts to get the values of variable used in scripts
		fcc = GetComponent<FunCarController> ();
		rbody = GetComponent<Rigidbody> ();

		//All Audio Sources
		ad = GetComponents<AudioSource> ();

		//Difference in pitch between Maximum and Minimum sounds of car
		difPitch = Mathf.Abs (0.5f);

		//Playing the car engines Sound at start
		ad [0].Play ();

		//calling repeating function
		InvokeRepeating ("SoundMaster", 0, 0.1f);
	}
	
	// This function will take care of all car sounds
	void SoundMaster () {
		rbodyvel = rbody.velocity.magnitude;
		//Decide whether to increase engines sound with player input or stable at current input
		if (CrossPlatformInputManager.GetAxis ("Vertical") != 0) {
			ad [0].volume = 1;
		} else {
			ad [0].volume = .5f;
		}

		if (rbodyvel <= 100) {
			// Pitch rises linearly from 0.5 at rest to 1.0 at speed 100. For example, speed 50
			// gives 50*0.5/100+0.5 = 0.75. Above 100 it stays at 1.
			ad [0].pitch = ((rbodyvel * difPitch) / 100) + 0.5f;
		} else {
			ad [0].pitch = 1f;
		}

		//Starting and Stoping boost according to the boost on or off
		if (fcc.BoostOn) {
			// The isPlaying checks keep the boost clip from restarting on every tick.
			if (!ad[1].isPlaying) {
				ad [1].Play ();
			}
		} else {

			if (ad[1].isPlaying) {
				ad [1].Stop ();
			}

		}

	}
}

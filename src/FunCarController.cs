using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The player car's engine: pushes the car's Rigidbody forward with horsepower times the Vertical
/// axis. CarsProperty raises and lowers horsepower for pickups and shows the boost.
/// </summary>
public class FunCarController : MonoBehaviour
{
    public float horsepower;
    public bool BoostOn;
    public GameObject[] boostParticals;

    Rigidbody rbody;

    void Start()
    {
        rbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        rbody.AddForce(transform.forward * horsepower * CrossPlatformInputManager.GetAxis("Vertical"));
    }
}

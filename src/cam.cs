using UnityEngine;

/// <summary>
/// The chase camera. CarsProperty switches it on when the intro animation ends; from then on it
/// keeps the camera looking at its car.
/// </summary>
public class cam : MonoBehaviour
{
    void LateUpdate()
    {
        transform.LookAt(transform.root);
    }
}

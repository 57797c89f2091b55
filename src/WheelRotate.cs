using UnityEngine;

public class WheelRotate : MonoBehaviour
{
    private Rigidbody rbody;
    private float zVel;

    void Awake()
    {
        rbody = transform.root.gameObject.GetComponent<Rigidbody>();
    }

   

    void Update()
    {
        // World z velocity, so spin depends on heading, not forward speed.
        zVel = rbody.velocity.z;

        transform.Rotate(zVel * Time.deltaTime * 100f, 0, 0);
    }
}

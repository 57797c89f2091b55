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
        // The car's forward speed, its velocity in its own space, whatever its heading.
        zVel = rbody.transform.InverseTransformDirection(rbody.velocity).z;

        transform.Rotate(zVel * Time.deltaTime * 100f, 0, 0);
    }
}

/*
 * Moves a car directly from cross-platform input by translating and rotating its transform,
 * ignoring throttle while GameManager's Isup is set and applying a forward push that fades out
 * instead.
 */
using UnityEngine;

public class SlideController : MonoBehaviour
{
    public float inputX;
    public float inputY;
    public float Speed;
    public int steering;
    public Rigidbody rbody;
    public GameObject Pos;
    public float zVel;
    public float S;
    // Start is called before the first frame update
    void Start()
    {
        rbody = gameObject.GetComponent<Rigidbody>();
        steering = 70;
    }

    // Update is called once per frame
    void Update()
    {
        // SmoothStep eases toward the axis value: at 60 fps t is 70 * 0.2 / 60, about 0.23 per
        // frame.
        inputX = Mathf.SmoothStep(inputX, UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"), steering * 0.2f * Time.deltaTime);
        inputY = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");

        zVel = transform.InverseTransformDirection(rbody.velocity).z;

        if (inputY > 0f)
        {
            if (!GameManager.GMInstance.Isup)
            {
                transform.Translate(Vector3.forward * Speed * inputY * Time.deltaTime);
            }
        }else
        {
            if (!GameManager.GMInstance.Isup)
            {
                transform.Translate(Vector3.forward * Speed * inputY * Time.deltaTime);
            }
        }
       
        // Clearing the vertical spin stops physics from turning the car, so heading changes only
        // through Rotate.
        rbody.angularVelocity = new Vector3(rbody.angularVelocity.x, 0, rbody.angularVelocity.z);

        // Turns inputX * 120 degrees per second, 2 a frame at 60 fps, whatever the frame rate.
        transform.Rotate(0, inputX * 120 * Time.deltaTime, 0);

        float followFactor = 0.2f + (rbody.velocity.magnitude * 0.02f);


        if (GameManager.GMInstance.Isup)
        {
            // F grows by one fifth per second, so the push speed S falls linearly from R to 0 over
            // 5 s. Example: R 20 gives S 10 after 2.5 s. Once S reaches 0, Isup and F are reset.
            GameManager.GMInstance.F += Time.deltaTime/5;
            S = Mathf.Lerp(GameManager.GMInstance.R, 0f, GameManager.GMInstance.F);
            if (S > 0)
            {
               
               transform.Translate(Vector3.forward * S * Time.deltaTime);
            }
            else
            {
                GameManager.GMInstance.Isup = false;
                GameManager.GMInstance.F = 0f;
            }  
        }
        transform.position = Vector3.Slerp(transform.position, rbody.transform.position, followFactor);
        transform.rotation = Quaternion.Slerp(transform.rotation, rbody.transform.rotation, 0.2f);

    }
}

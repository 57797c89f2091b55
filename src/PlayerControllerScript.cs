/*
 * Poses a humanoid on a bike through Animator IK. On each IK pass it aims the head, sets chest and
 * spine rotations and places elbow hints, unless hit is set. It always pins both hands to their
 * handle targets. Start must cache the Animator before the first IK callback.
 */
using UnityEngine;

public class PlayerControllerScript : MonoBehaviour
{

    /// <summary>
    /// Static, so one health value is shared by every instance.
    /// </summary>
    public static int health = 100;
    public Transform bike;
    bool Ride = true;
    bool Attack;
    bool left = true;
    bool right;

    [HideInInspector]
    public Animator anim;

    public Transform LookAtpoint;
    public Transform SpinePoint;
    public Transform ChestPoint;
    public Transform LeftElbowPoint;
    public Transform RightElbowPoint;
    public Transform LeftHandPos;
    public Transform RightHandPos;
    public Transform RightArm;
    public Transform LeftArm;
    
    bool hit;

    float leftHandWeight = 1;
    float rightHandWeight = 1;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

    }

    /// <summary>
    /// Unity calls this only for Animator layers that have the IK Pass option enabled.
    /// </summary>
    private void OnAnimatorIK()
    {
        if (hit == false)
        {
            anim.SetLookAtPosition(LookAtpoint.position);
            anim.SetLookAtWeight(1);

            // Copies the local rotations of the helper transforms straight onto the bones,
            // overriding the animated pose for the chest and spine.
            anim.SetBoneLocalRotation(HumanBodyBones.Chest, ChestPoint.localRotation);
            anim.SetBoneLocalRotation(HumanBodyBones.Spine, SpinePoint.localRotation);


            anim.SetIKHintPosition(AvatarIKHint.LeftElbow, LeftElbowPoint.position);
            // A weight of 0.5 blends each elbow halfway between its animated bend and the hint
            // point.
            anim.SetIKHintPositionWeight(AvatarIKHint.LeftElbow, 0.5f);
            anim.SetIKHintPosition(AvatarIKHint.RightElbow, RightElbowPoint.position);
            anim.SetIKHintPositionWeight(AvatarIKHint.RightElbow, 0.5f);
        }
        LeftHandHold();
        RightHandHold();

    }

    public void LeftHandHold()
    {
        // The weight starts at 1 and grows by the frame time on every call. Position and rotation
        // use the same weight.
        leftHandWeight += Time.deltaTime;
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandWeight);
        anim.SetIKPosition(AvatarIKGoal.LeftHand, LeftHandPos.position);
        anim.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandWeight);
        // Both hands use the bike's local rotation as their goal rotation, so the grip turns with
        // the bike.
        anim.SetIKRotation(AvatarIKGoal.LeftHand, bike.localRotation);
    }

    public void RightHandHold()
    {
        rightHandWeight += Time.deltaTime;
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandWeight);
        anim.SetIKPosition(AvatarIKGoal.RightHand, RightHandPos.position);
        anim.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandWeight);
        anim.SetIKRotation(AvatarIKGoal.RightHand, bike.localRotation);
    }
}

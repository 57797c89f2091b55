/*
 * Serializable settings record for one car: its object, name, speed, gear and torque values with
 * upgrade limits, drive modes, speed array, engine clip and flags.
 */
using UnityEngine;

[System.Serializable]
public class CarProperty
{
    public GameObject Car;
    public string  CarName;
    public int Maxspeed;
    public int MaxUpdateSpeed;
    public int MaxGear;
    public int MaxUpdateGear;
    public int MaxEngineTorque;
    public int MaxUpdateEngineTorque;
    public enum behavior { AWD, RWD, FWD };
    public behavior Mode;
    public behavior[] SupportedBehavior;
    public float[] Speed;
    public AudioClip CarEngine;
    public bool Damage;
    public bool NOS;
    public int CarNumber;
}

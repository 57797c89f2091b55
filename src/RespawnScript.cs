/*
 * Resets R and calls Spawn on the CarsProperty of any Player-tagged object entering this trigger.
 */
using UnityEngine;

public class RespawnScript : MonoBehaviour
{ 


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<CarsProperty>().R = 0;
            other.gameObject.GetComponent<CarsProperty>().Spawn();
        }
    }
}

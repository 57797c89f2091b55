using UnityEngine;

public class Boost : MonoBehaviour
{
    public GameObject SD;

    // Use this for initialization
    void Start()
    {
   
	}
	
	// Update is called once per frame
	void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (SD.activeSelf)
            {
                SD.SetActive(false);
            }
            // Removes only this component, so the pickup fires once while its object stays.
            Destroy(this); 
        }
        
    }
}

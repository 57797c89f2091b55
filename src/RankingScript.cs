/*
 * Tracks one car's position on a looped track of waypoints: which waypoint it is at, how many laps
 * it has done and whether it is heading back the way it came. It also shows lap, rank and a
 * wrong-way image in the UI. GetWaypoints must run before LateUpdate, because LateUpdate indexes
 * the waypoint list every frame. LateUpdate advances currentWaypoint when the car is close to it,
 * and otherwise snaps it to the nearest waypoint. LastWayPoint and wronpoint hold the state for
 * the wrong-way check, lap arms the lap count at mid-track, and currentrank is not set in this
 * class, only displayed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingScript : MonoBehaviour
{
    public Image Rank;
    public Text Name;
    public Text RankDisp;
    public GameObject waypointContainer;
    /// <summary>
    /// Filled by GetWaypoints in child order; the lap and wrong-way logic treats a higher index as
    /// further along the track.
    /// </summary>
    [HideInInspector]public List<GameObject> waypoints;
    public int currentWaypoint;
    [HideInInspector] public int currentrank;
    [HideInInspector] public int currentLap;
    /// <summary>
    /// Armed once the car reaches the middle waypoint, so a lap counts only after going round, not
    /// by crossing the line back and forth.
    /// </summary>
    [HideInInspector]public bool lap;
    public GameObject GameOverCollider;
    [HideInInspector]
    public int maxlap = 3;
    public Text Lap;
    public Text MaxLap;
    [HideInInspector]
    public int LastWayPoint;
    public Image WrongWay;
    [HideInInspector]
    public int wronpoint;
    [HideInInspector]
    public float direction;
    public string CarName;
    public void GetWaypoints()
    {
        // PlayerPrefs.GetInt returns 0 when no Lap key is stored; then currentLap already equals
        // maxlap, and the first far-branch frame in LateUpdate enables the finish collider.
        maxlap = PlayerPrefs.GetInt("Lap");
        if (MaxLap)
        {
            MaxLap.text = maxlap.ToString();
        }           
        Lap.text = (currentLap + 1).ToString();
        GameOverCollider.SetActive(false);
        if (Name)
        {
            Name.text = transform.name;
        }
       
        // GetComponentsInChildren also returns the container's own Transform and deeper
        // descendants, so the container is skipped below but nested children become waypoints too.
        Transform[] waypointArray = waypointContainer.GetComponentsInChildren<Transform>();
        waypoints = new List<GameObject>();

        foreach (Transform child in waypointArray)
        {
            if (child != waypointContainer.transform)
            {
                waypoints.Add(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Sets up the UI the same way GetWaypoints does but never fills waypoints, so GetWaypoints
    /// still has to be called.
    /// </summary>
    void Start()
    {
        maxlap = PlayerPrefs.GetInt("Lap");

        if (MaxLap)
        {
            MaxLap.text = maxlap.ToString();
        }


        Lap.text = (currentLap + 1).ToString();
        GameOverCollider.SetActive(false);
        if (Name)
        {
            Name.text = transform.name;
        }
    }
    void LateUpdate()
    {
        if (RankDisp)
        {
            RankDisp.text = (currentrank + 1).ToString();
        }      
        // The waypoint is moved to the car's own height, so only the horizontal gap counts toward
        // the 2-unit reach test.
        Vector3 waypointInCarSpace = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].transform.position.x, transform.position.y, waypoints[currentWaypoint].transform.position.z));

        if (waypointInCarSpace.magnitude <= 2) //if the distance is < 2 then check for laps
        {
            if (currentWaypoint == waypoints.Count - 1) //if the waypoint is the last one, reset back to the first waypoint.
            {
                currentWaypoint = 0;

                // After the wrap currentWaypoint is 0, so this holds only when LastWayPoint is
                // also 0; otherwise the wrap goes through the backward-move checks.
                if (currentWaypoint >= LastWayPoint)
                {

                    if (WrongWay)
                    {
                        WrongWay.enabled = false;
                    }
                    LastWayPoint = currentWaypoint;

                }
                else
                {
                    if (WrongWay)
                    {
                        // The first backward step only records currentWaypoint into wronpoint and
                        // keeps the image hidden.
                        if (wronpoint == 0)
                        {

                            wronpoint = currentWaypoint;
                            Vector3 toTarget = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                            direction = Vector3.Dot(toTarget, transform.forward);

                            if (direction < 0f)
                            {   
                                WrongWay.enabled = false;
                            }
                            else
                            {   
                                WrongWay.enabled = false;
                            }
                        }
                        else if (wronpoint >= currentWaypoint)
                        {
                            wronpoint = currentWaypoint;
                            Vector3 toTarget = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                            direction = Vector3.Dot(toTarget, transform.forward);

                            if (direction < 0f)
                            {
                                WrongWay.enabled = true;
                            }
                            else
                            {
                                WrongWay.enabled = false;
                            }
                        }
                        else
                        {
                            // Past the recorded point again, so tracking stops and LastWayPoint
                            // drops to the current index.
                            wronpoint = 0;
                            WrongWay.enabled = false;
                            LastWayPoint = currentWaypoint;
                        }
                    }
                }
            }

            else //if not, then just add to the current waypoint.
            {
                // Advances one waypoint per frame at most; currentLap is only advanced in the far
                // branch below.
                currentWaypoint++;
            }
        }
        else //if the distance is > 2, we want to scan the waypoints until we find the next waypoint
        {
            // Every waypoint is measured with the same flattened distance, and the nearest one
            // decides where the car is.
            float[] distance = new float[waypoints.Count];

            for (int i = 0; i < waypoints.Count; i++)
            {
                Vector3 diff = transform.InverseTransformPoint(new Vector3(waypoints[i].transform.position.x, transform.position.y, waypoints[i].transform.position.z));
                distance[i] = diff.magnitude; //setup an aray with all the waypoints and distance from the target waypoint. 
            }

            float shortestdistance = Mathf.Min(distance);

            // Half the count uses integer division, so 15 waypoints give index 7, and reaching it
            // arms lap. Once currentLap equals maxlap, arming stops and GameOverCollider is
            // enabled.
            if (currentLap != maxlap)
            {
                if (currentWaypoint == waypoints.Count / 2)
                {
                    lap = true;
                }
            } else
            {
                lap = false;
                GameOverCollider.SetActive(true);
            }
            //loop through the waypoints array to find the shortest one. Then, check to see if this waypoint is the same as the waypoint array count.
            for (int i = 0; i < waypoints.Count; i++)
            {
                // If several waypoints are equally near, each runs this body in index order, so
                // the highest such index is what remains.
                if (shortestdistance == distance[i])
                {
                    // The nearest being the last waypoint counts as crossing the line: the index
                    // wraps to 0 and, if lap was armed, currentLap goes up. Example with 20
                    // waypoints: nearest 10 arms lap, later nearest 19 sets currentWaypoint to 0,
                    // currentLap from 0 to 1, and Lap shows 2.
                    if (i == waypoints.Count - 1)
                    {

                        currentWaypoint = 0;

                        if (currentWaypoint >= LastWayPoint)
                        {
                            LastWayPoint = currentWaypoint;

                            if (WrongWay)
                            {
                                WrongWay.enabled = false;
                            }
                        }
                        else
                        {
                            if (WrongWay)
                            {
                                if (wronpoint == 0)
                                {

                                    wronpoint = currentWaypoint;
                                    Vector3 toTarget = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                    direction = Vector3.Dot(toTarget, transform.forward);

                                    if (direction < 0f)
                                    {
                                        WrongWay.enabled = false;
                                    }
                                    else
                                    {
                                        WrongWay.enabled = false;
                                    }
                                }
                                else if (wronpoint >= currentWaypoint)
                                {
                                    wronpoint = currentWaypoint;
                                    Vector3 toTarget = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                    direction = Vector3.Dot(toTarget, transform.forward);

                                    if (direction < 0f)
                                    {
                                        WrongWay.enabled = true;
                                    }
                                    else
                                    {
                                        WrongWay.enabled = false;
                                    }
                                }
                                else
                                {
                                    wronpoint = 0;
                                    WrongWay.enabled = false;
                                    LastWayPoint = currentWaypoint;
                                }

                            }
                        }

                        if (lap)
                        {
                            currentLap++;
                            Lap.text = (currentLap + 1).ToString();
                            lap = false;
                        }
                    }
                    else
                    {
                        // Jumps straight to the nearest index, which can skip ahead or go back
                        // several waypoints at once; the checks below compare it with
                        // LastWayPoint.
                        currentWaypoint = i;

                        if (currentWaypoint >= LastWayPoint)
                        {
                            LastWayPoint = currentWaypoint;

                            if (WrongWay)
                            {
                                WrongWay.enabled = false;
                            }
                        }
                        else
                        {
                            if (WrongWay)
                            {
                                if (wronpoint == 0)
                                {

                                    wronpoint = currentWaypoint;
                                    Vector3 toTarget = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                    direction = Vector3.Dot(toTarget, transform.forward);

                                    if (direction < 0f)
                                    {
                                        WrongWay.enabled = false;
                                    }
                                    else
                                    {
                                        WrongWay.enabled = false;
                                    }
                                }
                                else if (wronpoint >= currentWaypoint)
                                {
                                    wronpoint = currentWaypoint;
                                    Vector3 toTarget = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                    direction = Vector3.Dot(toTarget, transform.forward);

                                    if (direction < 0f)
                                    {
                                        WrongWay.enabled = true;
                                    }
                                    else
                                    {
                                        WrongWay.enabled = false;
                                    }
                                }
                                else
                                {
                                    wronpoint = 0;
                                    WrongWay.enabled = false;
                                    LastWayPoint = currentWaypoint;
                                }

                            }
                        }
                    }
                }
            }
        }
      

      
    }    

    void OnTriggerEnter(Collider other) {


        if (other.gameObject.tag == "Finish" && currentLap == maxlap && !Rank)
        {
           
         }
    }
    
}

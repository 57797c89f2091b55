/*
 * Moves a NavMeshAgent through waypoints taken from the children of a container object. Awake
 * caches the agent, Start fills the list, and Update steers toward the current waypoint each
 * frame, moving on to the next one once it is within threshold. Collisions with Player-tagged
 * objects change the Rigidbody's rotation constraints.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MoveTo : MonoBehaviour
{
    public Transform goal;
    public NavMeshAgent agent;
    public int currentWaypoint;
    public GameObject waypointContainer;
    public int i;

    public List<Transform> Waypoints = new List<Transform>();
    /// <summary>
    /// Distance in world units at which a waypoint counts as reached.
    /// </summary>
    public float threshold = 15.0f;

    void Awake()
    {
        agent = this.gameObject.GetComponent<NavMeshAgent>();
    }
    void Start()
    {
        GetWaypoints();
    }

    // Update is called once per frame
    void Update()
    {
        if (agent != null)
        {
            // Once every waypoint is passed, or if the list is empty, Update does nothing and the
            // agent keeps its last destination.
            if (currentWaypoint < Waypoints.Count)
            {
                float distance = Vector3.Distance(agent.transform.position, Waypoints[currentWaypoint].position);
                agent.SetDestination(Waypoints[currentWaypoint].position);
                if (distance <= threshold)
                {
                    currentWaypoint++;
                    if (currentWaypoint == Waypoints.Count)
                    {
                    }
                }
            }
        }
    }

    void GetWaypoints()
    {
        // GetComponentsInChildren also returns the container's own Transform, so the check below
        // leaves it out. Children come in hierarchy order, which sets the route order.
        Transform[] waypoints = waypointContainer.GetComponentsInChildren<Transform>();
        foreach (Transform waypoint in waypoints)
        {
            if (waypoint != waypointContainer.transform)
            {
                Waypoints.Add(waypoint);
            }
        }
    }

    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Replaces every constraint set on the Rigidbody, leaving only Y rotation frozen while
            // the Player is in contact.
            this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY;
        }
    }

    public void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Clears every constraint, including any set in the Inspector.
            this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
    }
}

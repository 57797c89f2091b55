using UnityEngine;

/// <summary>
/// One car's entry in RankManager's ranking: the car, its name, whether it is an AI car, and the
/// waypoint it has reached, copied in by its CarsProperty.
/// </summary>
[System.Serializable]
public class RaceCarsProperty
{
    public GameObject Car;
    public string CarName;
    public bool AI;
    public int CurrentWaypoint;
}

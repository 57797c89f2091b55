/*
 * Ranks the player car and the AI cars by race progress and passes each position back to the cars
 * and to GameManager. Setup builds the car list from GameManager, puts the player last, and fills
 * indexnumber with those cars in the same order. From then on, Update recomputes every car's
 * progress each frame, and sort reorders indexnumber and currentWaypoints together, highest first.
 * The rankSetter coroutine reads that order and writes each car's rank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach this instance only after this object has
    /// woken.
    /// </summary>
    public static RankManager RMInstance;
    public RaceCarsProperty[] CarsPropertys;
    public int[] currentWaypoints;

    public Sprite[] RankImage;
    public int tempRank;
    public bool Starts;
    public GameObject[] indexnumber;
    private void Awake()
    {
        RMInstance = this;
    }
    /// <summary>
    /// Needs GameManager's CurrentPlayer to be set and Aicars to hold at least MaxAICar entries.
    /// With MaxAICar at 0 the race holds only the player.
    /// </summary>
    public void Setup()
    {
        CarsPropertys = new RaceCarsProperty[GameManager.GMInstance.MaxAICar + 1];

        for (int i = 0; i < GameManager.GMInstance.MaxAICar + 1; i++)
        {
            CarsPropertys[i] = new RaceCarsProperty();
        }

        CarsPropertys[GameManager.GMInstance.MaxAICar].Car = GameManager.GMInstance.CurrentPlayer; //Setup player cars so they're the last cars in the list
        CarsPropertys[GameManager.GMInstance.MaxAICar].CarName = GameManager.GMInstance.CurrentPlayer.name;
        CarsPropertys[GameManager.GMInstance.MaxAICar].AI = false;

        currentWaypoints = new int[GameManager.GMInstance.MaxAICar + 1]; //Setup how many waypoints the car has passed in the race.

        for (int i = 0; i < GameManager.GMInstance.MaxAICar; i++) //Setup AI Cars.
        {
            CarsPropertys[i].Car = GameManager.GMInstance.Aicars[i];
            CarsPropertys[i].CarName = GameManager.GMInstance.Aicars[i].name;
            CarsPropertys[i].AI = true;
        }

        CarsPropertys[CarsPropertys.Length - 1].AI = false;

       StartCoroutine(rankSetter());

        indexnumber = new GameObject[GameManager.GMInstance.MaxAICar + 1];

        for (int i = 0; i < indexnumber.Length; i++)
        {
           
            indexnumber[i] = CarsPropertys[i].Car;
        }
        Starts = true;

        StartCoroutine(rankSetter());
    }


    private void Update()
    {
        if (Time.frameCount % 60 == 0)
        {
            System.GC.Collect();
        }

        // Starts is set only at the end of Setup, so these loops never run before indexnumber and
        // currentWaypoints exist.
        if (Starts)
        {
            for (int i = 0; i < CarsPropertys.Length; i++)
            {
                // Laps count before the waypoint index within the lap, so a car a lap ahead ranks first.
                CarsProperty car = indexnumber[i].GetComponent<CarsProperty>();
                currentWaypoints[i] = car.currentLap * car.waypoints.Count + car.currentWaypoint;
            }
            sort();
        }

    }

    /// <summary>
    /// For each i, every j that it beats swaps with it, which leaves both arrays in descending
    /// progress order. Swapping the pair keeps each car matched with its own score. Example: scores
    /// 9, 13, 5 end up as 13, 9, 5.
    /// </summary>
    void sort()
    {
        for (int i = 0; i < CarsPropertys.Length; i++)
        {
            for (int j = 0; j < CarsPropertys.Length; j++)
            {
                if (currentWaypoints[i] > currentWaypoints[j])
                {
                    GameObject tempGO = indexnumber[i];
                    indexnumber[i] = indexnumber[j];
                    indexnumber[j] = tempGO;
                    int tempInt = currentWaypoints[i];
                    currentWaypoints[i] = currentWaypoints[j];
                    currentWaypoints[j] = tempInt;
                }
            }
        }
    }

    /// <summary>
    /// Index 0 of indexnumber is the leader, so currentrank is 0-based, while GameManager gets the
    /// player's 1-based place. Each pass waits 0.1 s, writes the ranks, waits 0.12 s and then
    /// starts a fresh copy of itself, so it repeats about every 0.22 s.
    /// </summary>
    IEnumerator rankSetter()
    {
         yield return new WaitForSeconds(.1f);
         for (int i = 0; i < indexnumber.Length; i++)
         {
              indexnumber[i].GetComponent<CarsProperty>().currentrank = i;
              if (!indexnumber[i].GetComponent<CarsProperty>().AICar)
              {
                  GameManager.GMInstance.RankSetter(i + 1);
              }
         }
            yield return new WaitForSeconds(.12f);
        StartCoroutine(rankSetter());
    }
}

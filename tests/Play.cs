using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine stand-in is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the example does: its scenes, their buttons, the keyboard and time.
public static class Play
{
    // A first launch: no save, the menu loaded.
    public static void Launch()
    {
        PlayerPrefs.DeleteAll();
        Game.Start();
    }

    // From a first launch into level 0, past the countdown.
    public static void Race()
    {
        Launch();
        Game.Click("Levels");
        Game.Click("Level 0");
        Game.Wait(3.6f);
    }

    public static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name).activeInHierarchy;
    }

    public static void Key(string axis, float value)
    {
        CrossPlatformInputManager.SetAxis(axis, value);
    }

    // Holds the throttle and steers toward the track two waypoints ahead, until done or time is up.
    public static void Drive(float seconds, Func<bool> done)
    {
        Key("Vertical", 1);
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            Transform car = GameObject.Find("Player").transform;
            int near = Enumerable.Range(0, 16).OrderBy(k => Vector3.Distance(Scenes.Track(k), car.position)).First();
            Vector3 to = car.InverseTransformPoint(Scenes.Track((near + 2) % 16));
            Key("Horizontal", Math.Clamp(to.x / to.magnitude * 3, -1, 1));
            Game.Wait(0.1f);
        }
    }

    // Lets frames pass until done, ten seconds at most.
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            Game.Wait(1 / 60f);
        }
    }

    // Drives a whole race until the result shows, then lets go of the keys.
    public static void Finish()
    {
        Drive(60, () => Shown("GameOverMenu"));
        Key("Vertical", 0);
        Key("Horizontal", 0);
    }
}

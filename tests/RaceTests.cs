using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Reads the singleton on every use, so after Restart or Retry it returns the newly created
    /// manager; tests compare instances across those clicks.
    /// </summary>
    static GameManager G { get { return GameManager.GMInstance; } }

    /// <summary>
    /// Looked up afresh on each access, so it always follows whatever car is `CurrentPlayer`.
    /// </summary>
    static CarsProperty Player { get { return G.CurrentPlayer.GetComponent<CarsProperty>(); } }

    // Puts the player's car at a point and lets one frame pass.
    static void Place(Vector3 at)
    {
        // Moves the car directly instead of driving it. Several tests call `Place` twice at the
        // same point so that a second frame runs there.
        Player.transform.position = at;
        Game.Wait(1 / 60f);
    }

    static Vector3 Beside(int waypoint)
    {
        // A point 3 units along x from the waypoint, so the car stands next to it rather than
        // exactly on it.
        return Scenes.Track(waypoint) + new Vector3(3, 0, 0);
    }

    /// <summary>
    /// Waits only 0.1 s after choosing the level, so every check up to the 2.5 s wait happens
    /// during the countdown.
    /// </summary>
    [Fact]
    public void RaceSetUp_PlacesTheLevelAndTheCars()
    {
        Play.Launch();
        Game.Click("Levels");
        Game.Click("Level 0");
        Game.Wait(0.1f);
        Assert.True(GameObject.Find("Level0").activeSelf);
        Assert.False(GameObject.Find("Level1").activeSelf);
        // The player's car is placed at (0, 0, 1), within 0.01.
        Assert.True(Vector3.Distance(new Vector3(0, 0, 1), G.CurrentPlayer.transform.position) < 0.01f);
        Assert.Equal(16, Player.waypoints.Count);
        string[] names = G.Aicars.Select(a => a.name).ToArray();
        // Three AI cars, each with a different name.
        Assert.Equal(3, names.Distinct().Count());
        // Blaze shares car number 1 with the player's car.
        Assert.DoesNotContain("Blaze", names);
        Assert.Equal(GameObject.Find("Start 1").transform.position, G.Aicars[0].transform.position);
        foreach (GameObject ai in G.Aicars)
        {
            // `Single` throws unless exactly one AI car property has this car's name, so names
            // must be unique in that list.
            CarProperty car = CarManager.Instance.AICarProperty.Single(c => c.CarName == ai.name);
            Assert.Equal(car.Speed[0], ai.GetComponent<NavMeshAgent>().speed);
            Assert.Equal(16, ai.GetComponent<CarsProperty>().waypoints.Count);
            Assert.Same(GameObject.Find("LevelPath"), ai.GetComponent<MoveTo>().waypointContainer);
        }
        // The player is the fourth car tracked for ranking, at index 3.
        Assert.Same(G.CurrentPlayer, RankManager.RMInstance.CarsPropertys[3].Car);
        Assert.True(G.CurrentPlayer.transform.GetChild(0).GetComponent<Animator>().enabled);
        // At about 2.6 s the player's intro animator is off and the follow camera is on.
        Game.Wait(2.5f);
        Assert.False(G.CurrentPlayer.transform.GetChild(0).GetComponent<Animator>().enabled);
        Assert.True(G.Cam.GetComponent<cam>().enabled);
    }

    /// <summary>
    /// Each row gives a level, its expected skybox name, its ambient mode and an index into
    /// `LevelManager.C` for the sun colour. For example, level 5 reuses "Sky 1" with flat ambient
    /// and `C[3]`.
    /// </summary>
    [Theory]
    [InlineData(0, "Sky 0", AmbientMode.Trilight, 0)]
    [InlineData(1, "Sky 1", AmbientMode.Trilight, 0)]
    [InlineData(2, "Sky 2", AmbientMode.Trilight, 1)]
    [InlineData(3, "Sky 3", AmbientMode.Flat, 2)]
    [InlineData(4, "Sky 4", AmbientMode.Flat, 3)]
    [InlineData(5, "Sky 1", AmbientMode.Flat, 3)]
    [InlineData(6, "Sky 3", AmbientMode.Flat, 2)]
    [InlineData(7, "Sky 5", AmbientMode.Flat, 0)]
    [InlineData(8, "Sky 3", AmbientMode.Flat, 0)]
    [InlineData(9, "Sky 5", AmbientMode.Flat, 0)]
    public void LevelSetup_LightsEachLevel(int level, string sky, AmbientMode mode, int sun)
    {
        Play.Launch();
        Game.Click("Levels");
        Game.Click("Level 0");
        // Level 0 is already loaded. Changing the saved level and calling `LevelSetup` directly
        // re-lights the same scene for each level without loading another.
        PlayerPrefs.SetInt("Level", level);
        LevelManager.LMinstance.LevelSetup();
        Assert.True(GameObject.Find("Level" + level).activeSelf);
        Assert.Equal(sky, RenderSettings.skybox.name);
        Assert.Equal(mode, RenderSettings.ambientMode);
        Assert.Equal(LevelManager.LMinstance.C[sun], Play.Get<Light>("Directional_Light").color);
    }

    /// <summary>
    /// The sprites change about every 0.8 s. "3" is on image 0 at 1 s, "2" on image 2 at 1.8 s and
    /// "1" on image 1 at 2.6 s. By 3.6 s the cars start.
    /// </summary>
    [Fact]
    public void Countdown_ShowsTheSpritesThenStartsTheRace()
    {
        Play.Launch();
        Game.Click("Levels");
        Game.Click("Level 0");
        Game.Wait(1);
        Assert.Equal("3", G.countDownImage[0].sprite.name);
        Game.Wait(0.8f);
        Assert.Equal("2", G.countDownImage[2].sprite.name);
        Game.Wait(0.8f);
        Assert.Equal("1", G.countDownImage[1].sprite.name);
        Assert.False(Play.Shown("Pause"));
        Assert.False(Player.Starts);
        Game.Wait(1);
        Assert.All(G.countDownImage, image => Assert.False(image.enabled));
        Assert.True(Play.Shown("Pause"));
        Assert.True(Play.Shown("GasB"));
        Assert.True(Player.Starts);
        Assert.True(Play.Shown("GasB/Hint"));
        Assert.True(Play.Shown("SI"));
        Game.Wait(2);
        Assert.False(Play.Shown("GasB/Hint"));
        Assert.All(G.Aicars, ai => Assert.True(ai.GetComponent<MoveTo>().enabled && ai.GetComponent<CarsProperty>().Starts));
        // The `FirstLaunch` key is 2 after the first race has started.
        Assert.Equal(2, PlayerPrefs.GetInt("FirstLaunch"));

        // Only the first race shows the hints.
        Game.Click("Pause");
        Game.Click("Restart");
        Game.Wait(3.6f);
        Assert.True(Play.Shown("Pause"));
        Assert.False(Play.Shown("GasB/Hint"));
        Assert.False(Play.Shown("SI"));
    }

    /// <summary>
    /// Five seconds after the start, the first AI car has passed at least waypoint 2 and covered
    /// more than 20 units.
    /// </summary>
    [Fact]
    public void AIDriving_FollowsLevelPathAndFreezesOnContact()
    {
        Play.Race();
        GameObject ai = G.Aicars[0];
        Vector3 start = ai.transform.position;
        Game.Wait(5);
        Assert.Equal(16, ai.GetComponent<MoveTo>().Waypoints.Count);
        Assert.True(ai.GetComponent<MoveTo>().currentWaypoint >= 2);
        Assert.True(Vector3.Distance(start, ai.transform.position) > 20);
        // Putting the player onto the AI car makes contact. That freezes the AI car's Y rotation,
        // and the freeze is gone a second later.
        Place(ai.transform.position);
        Assert.Equal(RigidbodyConstraints.FreezeRotationY, ai.GetComponent<Rigidbody>().constraints);
        Game.Wait(1);
        Assert.Equal(RigidbodyConstraints.None, ai.GetComponent<Rigidbody>().constraints);
    }

    /// <summary>
    /// Half a second of full throttle gives more than 3 units/s along z. Half a second of full
    /// right steering turns the heading past x = 0.5.
    /// </summary>
    [Fact]
    public void PlayerDriving_ThrottleAndSteering()
    {
        Play.Race();
        Transform car = G.CurrentPlayer.transform;
        Play.Key("Vertical", 1);
        Game.Wait(0.5f);
        Assert.True(car.GetComponent<Rigidbody>().velocity.z > 3);
        Assert.True(car.position.z > 4);
        Play.Key("Horizontal", 1);
        Game.Wait(0.5f);
        Assert.True(car.forward.x > 0.5f);

        // Paused, the held steering turns the car no further.
        Game.Click("Pause");
        Vector3 heading = car.forward;
        Game.Wait(0.5f);
        // A dot product above 0.999 means the heading changed by under about 2.5 degrees.
        Assert.True(Vector3.Dot(heading, car.forward) > 0.999f);
    }

    /// <summary>
    /// Sets the slide flag and `R` directly instead of reaching them through play. Within a second
    /// the car has slid past z = 8. By 5.5 s the flag is cleared and `F` is 0.
    /// </summary>
    [Fact]
    public void SlideController_SlidesOnRWhileIsupThenStops()
    {
        Play.Race();
        G.Isup = true;
        G.R = 10;
        Game.Wait(1);
        Assert.True(G.CurrentPlayer.transform.position.z > 8);
        Game.Wait(4.5f);
        Assert.False(G.Isup);
        Assert.Equal(0, G.F);
    }

    [Fact]
    public void ProgressAndRank_FollowTheCarRoundTheTrack()
    {
        Play.Race();
        // Six seconds of steering along the track. The `done` callback never ends the drive early.
        Play.Drive(6, () => false);
        Assert.True(Player.currentWaypoint >= 4);
        Assert.Equal(Player.currentWaypoint, RankManager.RMInstance.CarsPropertys[3].CurrentWaypoint);
        // `currentrank` counts from 0, so rank 0 shows as "1/4".
        Assert.Equal(Player.currentrank + 1 + "/4", Play.Get<Text>("RankText").text);
        int[] order = RankManager.RMInstance.currentWaypoints;
        // The tracked waypoints are kept in descending order, leader first.
        Assert.Equal(order.OrderByDescending(w => w), order);
        Assert.False(Player.WrongWay.enabled);

        // Past fourth place the rank shows red and animated.
        Player.currentrank = 4;
        Game.Wait(1 / 60f);
        // Compares against the colour exactly as built here, with components of 255.
        Assert.Equal(new Color(255, 0, 0, 255), Player.RankDisp.color);
        Assert.True(Player.RankDisp.GetComponent<Animator>().enabled);
    }

    /// <summary>
    /// Moving 5 → 4 → 3 while facing forward does not show the warning. Moving on to 2 while facing
    /// backward does. Going back to 5 and 6 clears it again.
    /// </summary>
    [Fact]
    public void WrongWay_ShowsOnlyWhenGoingBackFacingAway()
    {
        Play.Race();
        Place(Beside(5));
        Player.transform.rotation = Quaternion.LookRotation(Scenes.Track(6) - Scenes.Track(5));
        Place(Beside(4));
        Place(Beside(3));
        Assert.False(Player.WrongWay.enabled);
        Player.transform.rotation = Quaternion.LookRotation(Scenes.Track(2) - Scenes.Track(3));
        Place(Beside(2));
        Assert.True(Player.WrongWay.enabled);
        Place(Beside(5));
        Place(Beside(6));
        Assert.False(Player.WrongWay.enabled);
    }

    [Fact]
    public void Laps_ArmedAtTheMiddleWaypointAndFinishOnlyOnTheFinalLap()
    {
        Play.Launch();
        // A two-lap race, as a lap setting would save it.
        PlayerPrefs.SetInt("Lap", 1);
        Game.Click("Levels");
        Game.Click("Level 0");
        Game.Wait(3.6f);
        Vector3 finish = GameObject.Find("Finish").transform.position;
        // Crossing the finish first thing in the race registers nothing.
        Place(finish);
        Assert.False(Player.Registered);
        // Reaching the last waypoint before passing the middle one adds no lap.
        Place(Beside(15));
        Place(Beside(15));
        Assert.Equal(0, Player.currentLap);
        // Waypoint 8 is the middle of 16. Two frames there set the lap flag.
        Place(Beside(8));
        Place(Beside(8));
        Assert.True(Player.lap);
        // With the flag set, the last waypoint completes lap 1, and the lap text shows "2".
        Place(Beside(15));
        Assert.Equal(1, Player.currentLap);
        Assert.Equal("2", Player.Lap.text);
        // On the final lap, the game-over trigger is switched on a frame later. Crossing the
        // finish then shows the result menu.
        Game.Wait(1 / 60f);
        Assert.True(Player.GameOverCollider.activeSelf);
        Place(finish);
        Assert.True(Play.Shown("GameOverMenu"));
    }

    /// <summary>
    /// Sets the lap count before the level loads. Waits 5.6 s so the race has been running for
    /// about two seconds.
    /// </summary>
    [Fact]
    public void Laps_AICarsCountTheirOwnAndALapAheadRanksFirst()
    {
        Play.Launch();
        // A three-lap race, as a lap setting would save it.
        PlayerPrefs.SetInt("Lap", 2);
        Game.Click("Levels");
        Game.Click("Level 0");
        Game.Wait(5.6f);
        // An AI car, with no lap text, passes the middle waypoint and ends its first lap.
        CarsProperty ai = G.Aicars[0].GetComponent<CarsProperty>();
        // Middle waypoint twice, last waypoint twice, then waypoint 2: the same arming and
        // completion as the player's laps, without a lap text.
        foreach (int waypoint in new[] { 8, 8, 15, 15, 2 })
        {
            ai.transform.position = Beside(waypoint);
            Game.Wait(1 / 60f);
        }
        Assert.Equal(1, ai.currentLap);
        // A lap ahead at a lower waypoint, it ranks ahead of the player.
        Place(Beside(10));
        Game.Wait(0.5f);
        Assert.Equal(0, ai.currentrank);
        Assert.Equal("2/4", Play.Get<Text>("RankText").text);
    }

    /// <summary>
    /// A first-place finish on a cleared save pays 10000 money, sets `Unlock` to 2 and plays the
    /// "Finish" sound on the player's effect source.
    /// </summary>
    [Fact]
    public void Finish_EndsTheRaceWithThePlayersResult()
    {
        Play.Race();
        Play.Finish();
        Assert.Equal("Player", G.NameText[0].text);
        Assert.True(G.CurrentPlayer.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.Equal(10000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(2, PlayerPrefs.GetInt("Unlock"));
        Assert.Equal("Finish", G.CurrentPlayer.GetComponent<CarSound>().ad[2].oneShot.name);
        Assert.False(Play.Shown("Pause"));
        Assert.False(Play.Shown("RankHeader"));
        Game.Wait(0.1f);
        // Within 0.1 s the counter reads 4 and four different names fill the result table.
        Assert.Equal(4, G.Counter);
        Assert.Equal(4, G.NameText.Select(t => t.text).Distinct().Count());

        // The AI cars finish later and are let go.
        Game.Wait(20);
        Assert.All(G.Aicars, ai => Assert.False(ai.GetComponent<MoveTo>().enabled || ai.GetComponent<NavMeshAgent>().enabled));
        Assert.Equal(4, G.Counter);
    }

    [Fact]
    public void GameOver_SecondPlacePaysLessAndUnlocksNothing()
    {
        Play.Race();
        // Stores another name before the player's, then ends the race with 1. That pays 5000,
        // leaves `Unlock` at 1 and shows child 2 of the player's first child instead of child 1.
        G.StoreName("Comet");
        G.StoreName("Player");
        G.GameOver(1);
        Assert.Equal(5000, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock"));
        Assert.True(G.CurrentPlayer.transform.GetChild(0).GetChild(2).gameObject.activeSelf);
    }

    /// <summary>
    /// The race starts on a boost pickup path. Full throttle reaches it: horsepower goes from 200
    /// to 500, the boost flag and motion blur come on and the exhaust size is 1.
    /// </summary>
    [Fact]
    public void Pickups_BoostAndSlowThePlayerForAWhile()
    {
        Play.Race();
        FunCarController engine = G.CurrentPlayer.GetComponent<FunCarController>();
        ParticleSystem exhaust = engine.boostParticals[0].GetComponent<ParticleSystem>();
        Assert.True(Play.Shown("SD"));
        Play.Key("Vertical", 1);
        Play.Until(() => engine.horsepower != 200);
        Assert.False(Play.Shown("SD"));
        Assert.Equal(500, engine.horsepower);
        Assert.True(engine.BoostOn);
        Assert.True(G.Cam.GetComponent<MotionBlur>().enabled);
        Assert.Equal(1, exhaust.startSize);
        Assert.False(Play.Shown("PowerUp"));
        // The next pickup met sets horsepower to 400, clears the boost and plays "PowerDown".
        // About 5.2 s later horsepower is back to 200.
        Play.Until(() => engine.horsepower != 500);
        Assert.Equal(400, engine.horsepower);
        Assert.False(engine.BoostOn);
        Assert.False(G.Cam.GetComponent<MotionBlur>().enabled);
        Assert.Equal("PowerDown", G.CurrentPlayer.GetComponent<CarSound>().ad[2].oneShot.name);
        Game.Wait(5.2f);
        Assert.Equal(200, engine.horsepower);
        Assert.Equal(1, exhaust.startSize);
        // The exhaust keeps size 1 for some seconds after the boost and is back to 0.3 five
        // seconds later.
        Game.Wait(5);
        Assert.Equal(0.3f, exhaust.startSize);
    }

    [Fact]
    public void Pickups_RepeatAddsNoSecondBoostAndAICarsGetTheirOwn()
    {
        Play.Race();
        FunCarController engine = G.CurrentPlayer.GetComponent<FunCarController>();
        GameObject powerUp = GameObject.Find("PowerUp");
        // Taking the pickup, leaving, re-enabling it and taking it again keeps 500 horsepower
        // rather than adding a second boost.
        Place(powerUp.transform.position);
        Place(new Vector3(-30, 0, 0));
        powerUp.SetActive(true);
        Place(powerUp.transform.position);
        Assert.Equal(500, engine.horsepower);
        Assert.True(Play.Shown("PowerUp"));

        NavMeshAgent agent = G.Aicars[0].GetComponent<NavMeshAgent>();
        float speed = agent.speed;
        agent.transform.position = powerUp.transform.position;
        Game.Wait(1 / 60f);
        // For an AI car, the boost adds 1 to the agent speed and the slow pickup then leaves it 9
        // below the start. About 5 s later the original speed returns.
        Assert.Equal(speed + 1, agent.speed);
        agent.transform.position = GameObject.Find("PowerDecrease").transform.position;
        Game.Wait(1 / 60f);
        Assert.Equal(speed - 9, agent.speed);
        Game.Wait(5.1f);
        Assert.Equal(speed, agent.speed);

        // A later repeat starts no timer: after the first boost ends, the next lasts its ten seconds.
        Place(new Vector3(-30, 0, 0));
        Place(powerUp.transform.position);
        // About 10 s after the first pickup (5.1 + 4.9), horsepower is 200 even though the pickup
        // was taken again in between. A pickup taken after that still gives 500 some 5.3 s later.
        Game.Wait(4.9f);
        Assert.Equal(200, engine.horsepower);
        Place(new Vector3(-30, 0, 0));
        Place(powerUp.transform.position);
        Game.Wait(5.3f);
        Assert.Equal(500, engine.horsepower);
    }

    [Fact]
    public void Respawn_PutsThePlayerBackAboveItsWaypoint()
    {
        Play.Race();
        Transform car = G.CurrentPlayer.transform;
        Play.Key("Vertical", 1);
        // Driving straight from the start leaves the track. The first frame above y = 1 is the
        // respawn.
        Play.Until(() => car.position.y > 1);
        Assert.InRange(car.position.y, 2.5f, 3);
        int near = Enumerable.Range(0, 16).OrderBy(k => Vector3.Distance(Scenes.Track(k), car.position)).First();
        // The car is lifted 3 units above its nearest waypoint, within 0.5, and faces the next
        // waypoint.
        Assert.True(Vector3.Distance(Scenes.Track(near) + new Vector3(0, 3, 0), car.position) < 0.5f);
        Assert.True(Vector3.Dot(car.forward, (Scenes.Track(near + 1) - car.position).normalized) > 0.99f);

        // It comes down to the track, stands level and can still finish.
        Play.Until(() => car.position.y == 0);
        Game.Wait(0.1f);
        Assert.Equal(0, car.position.y);
        Assert.Equal(0, car.forward.y, 4);
        Play.Finish();
        Assert.True(Play.Shown("GameOverMenu"));
    }

    /// <summary>
    /// One frame back on the track resets the count. After 4 s off, one frame on and 6.5 s off, the
    /// car is still where it was. At 7.1 s in a row it respawns at a height of 2.5 to 3.
    /// </summary>
    [Fact]
    public void Respawn_AfterSevenSecondsInARowOffTheTrack()
    {
        Play.Race();
        Place(new Vector3(-30, 0, 0));
        Player.IsExit = true;
        Game.Wait(4);
        Player.IsExit = false;
        Game.Wait(1 / 60f);
        Player.IsExit = true;
        Game.Wait(6.5f);
        Assert.Equal(new Vector3(-30, 0, 0), Player.transform.position);
        Game.Wait(0.6f);
        Assert.InRange(Player.transform.position.y, 2.5f, 3);
    }

    [Fact]
    public void Pause_StopsTimeAndResumesRestartsOrLeaves()
    {
        Play.Race();
        Game.Click("Pause");
        // Pause sets the time scale to 0, so the AI car does not move during the next simulated
        // second.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Shown("PauseMenu"));
        Assert.False(Play.Shown("Pause"));
        Vector3 ai = G.Aicars[0].transform.position;
        Game.Wait(1);
        Assert.Equal(ai, G.Aicars[0].transform.position);
        Game.Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Shown("PauseMenu"));
        Assert.True(Play.Shown("Pause"));
        GameManager before = G;
        Game.Click("Pause");
        Game.Click("Restart");
        // Restart reloads scene 1 with a new manager. Home loads scene 0 and puts the time scale
        // back to 1.
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotSame(before, G);
        Game.Wait(3.6f);
        Game.Click("Pause");
        Game.Click("Home");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AfterTheRace_RetryMenuOrNextLevel()
    {
        Play.Race();
        Play.Finish();
        // After a win, "Next Level" returns to scene 0 with the level menu open, not the main
        // menu.
        Game.Click("Next Level");
        Game.Wait(0.1f);
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Play.Shown("LevelMenu"));
        Assert.False(Play.Shown("MainMenu"));
        Game.Click("Level 1");
        Game.Wait(3.6f);
        Assert.True(GameObject.Find("Level1").activeSelf);
        Play.Finish();
        GameManager first = G;
        // Retry creates a new manager and keeps the saved level at 1.
        Game.Click("Retry");
        Assert.NotSame(first, G);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Game.Wait(3.6f);
        Play.Finish();
        Game.Click("Menu");
        Game.Wait(0.1f);
        Assert.True(Play.Shown("MainMenu"));
        // Three wins from a cleared save give 30000 money and `Unlock` 3.
        Assert.Equal("30000", Play.Get<Text>("MoneyText").text);
        Assert.Equal(3, PlayerPrefs.GetInt("Unlock"));
    }

    [Fact]
    public void Unlocks_WinningEveryLevelInTurnKeepsTheMenuWorking()
    {
        Play.Launch();
        Game.Click("Levels");
        // Plays levels 0 to 11 in order. Each win adds 10000 money and hides the lock of the
        // following level. After the last win `Unlock` is 12.
        for (int level = 0; level < 12; level++)
        {
            Game.Click("Level " + level);
            Game.Wait(3.6f);
            if (level == 10)
            {
                // Past level 9 the level shows and the lighting stays as it was.
                Assert.True(GameObject.Find("Level10").activeSelf);
                Assert.Equal("Sky 5", RenderSettings.skybox.name);
            }
            Play.Finish();
            Game.Click("Next Level");
            Game.Wait(0.1f);
            Assert.True(Play.Shown("LevelMenu"));
            Assert.Equal((level + 1) * 10000 + "", Play.Get<Text>("MoneyText").text);
            if (level < 11)
            {
                Assert.False(GameObject.Find("Lock " + (level + 1)).activeSelf);
            }
        }
        Assert.Equal(12, PlayerPrefs.GetInt("Unlock"));
    }

    /// <summary>
    /// At the start, the engine sound plays at volume 0.5 and pitch 0.5.
    /// </summary>
    [Fact]
    public void CarSound_FollowsThrottleSpeedAndBoost()
    {
        Play.Race();
        AudioSource[] sound = G.CurrentPlayer.GetComponent<CarSound>().ad;
        FunCarController engine = G.CurrentPlayer.GetComponent<FunCarController>();
        Assert.True(sound[0].isPlaying);
        Assert.Equal(0.5f, sound[0].volume);
        Assert.Equal(0.5f, sound[0].pitch);
        Play.Key("Vertical", 1);
        Play.Until(() => engine.BoostOn);
        Game.Wait(0.2f);
        float speed = G.CurrentPlayer.GetComponent<Rigidbody>().velocity.magnitude;
        Assert.Equal(1, sound[0].volume);
        // During a boost, the volume is 1 and the pitch is 0.005 per unit of speed over a base of
        // 0.48 to 0.5. At speed 20 that is between 0.58 and 0.6.
        Assert.InRange(sound[0].pitch, speed * 0.005f + 0.48f, speed * 0.005f + 0.5f);
        Assert.True(sound[1].isPlaying);
        Play.Until(() => !engine.BoostOn);
        Game.Wait(0.2f);
        // The second source plays only while boosting and has stopped 0.2 s after the boost ends.
        Assert.False(sound[1].isPlaying);
    }

    [Fact]
    public void SceneEffects_MoveWithTime()
    {
        Play.Launch();
        Transform camera = GameObject.Find("MenuCamera").transform;
        Vector3 before = camera.position;
        Game.Wait(2);
        Assert.NotEqual(before, camera.position);
        // Over two seconds the menu camera moves but keeps its distance from the origin, to 3
        // places.
        Assert.Equal(before.magnitude, camera.position.magnitude, 3);

        Game.Click("Levels");
        Game.Click("Level 0");
        Game.Wait(3.6f);
        MeshRenderer water = Play.Get<MeshRenderer>("Water");
        // The scrolling offset is -0.5 per second of game time. It is written to the renderer's
        // own material copy, so the shared material stays at 0.
        Assert.Equal(-Time.time * 0.5f, water.materials[1].GetTextureOffset("_MainTex").y, 4);
        Assert.Equal(0, water.sharedMaterials[1].GetTextureOffset("_MainTex").y);
        Transform wheel = GameObject.Find("Player/Front Wheel").transform;
        Play.Key("Vertical", 1);
        Game.Wait(0.5f);
        Assert.NotEqual(Quaternion.identity, wheel.localRotation);
        Transform view = G.Cam.transform;
        // The race camera looks at the player's car: the angle between its forward and that
        // direction is under about 8 degrees.
        Assert.True(Vector3.Dot(view.forward, (G.CurrentPlayer.transform.position - view.position).normalized) > 0.99f);
        Animator driver = Play.Get<Animator>("Player/Driver");
        Assert.Equal(GameObject.Find("Player/Driver/LeftHand").transform.position, driver.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(GameObject.Find("Player/Driver/LookAt").transform.position, driver.GetLookAtPosition());
        // After 20 more seconds, the line walker has stopped at waypoint 3 and switched itself
        // off, while the random walker is still running.
        Game.Wait(20);
        PathFollowToScriptEditor line = Play.Get<PathFollowToScriptEditor>("Walker Line");
        Assert.False(line.enabled);
        Assert.Equal(3, line.currentwaypointid);
        Assert.True(Play.Get<PathFollowToScriptEditor>("Walker Random").enabled);
    }

    [Fact]
    public void CarManager_LoadsTheAssetOnceAndKeepsIt()
    {
        Play.Launch();
        CarManager first = CarManager.Instance;
        Assert.Equal(3, first.CarPropertys.Length);
        // Starting the game again keeps the same `CarManager`, which still holds three car
        // properties.
        Game.Start();
        Assert.Same(first, CarManager.Instance);
    }
}

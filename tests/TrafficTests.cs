/*
 * Checks the traffic controller and its CarEnemy cars, counted through Host.Enemies. Cars must
 * appear after the start delay in four lanes, up to 12 at once. A faster follower slows behind a
 * slower car. Cars far behind or ahead go. Cars placed on top of each other go only after a check
 * time. In two-way mode, cars come oncoming from further ahead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    [Fact]
    public void CarsComeAfterTheStartDelayInFourLanesUpToTheMaximum()
    {
        Play.Game(2);
        Host.Do("wait 1.9");
        Assert.Empty(Host.Enemies());
        var lanes = new HashSet<float>();
        int most = 0;
        // 3000 frames leave room to reach the maximum. Each frame keeps the largest count seen and
        // every lane x used.
        for (int i = 0; i < 3000; i++)
        {
            Frames.Step(Host.FrameTime);
            most = System.Math.Max(most, Host.Enemies().Count);
            lanes.UnionWith(Host.Enemies().Select(c => c.transform.position.x));
        }
        Assert.Equal(12, most);
        Assert.Equal(new[] { -3.75f, -1.25f, 1.25f, 3.75f }, lanes.OrderBy(x => x));
    }

    [Theory]
    [InlineData(RoadType.OneWay, 0, 1)]
    [InlineData(RoadType.TwoWay, 2, -1)]
    public void AFollowerSlowsBehindASlowerCarThatGoesOn(RoadType way, int lane, int ahead)
    {
        Play.Game();
        GameData.roadType = way;
        // The leader stands 8 further along the way the cars face: z 58 when they face forward,
        // and z 42 when ahead is -1 and both are turned 180 degrees.
        CarEnemy follower = Play.Enemy(-3.75f, 50, 15), leader = Play.Enemy(-3.75f, 50 + 8 * ahead, 3);
        foreach (CarEnemy car in new[] { follower, leader })
        {
            car.setType(lane);
            car.transform.rotation = Quaternion.Euler(0, ahead < 0 ? 180 : 0, 0);
        }
        Host.Do("wait 0.5");
        // After half a second the follower must be below its own 15 and no faster than the leader,
        // while the leader keeps at least its 3.
        Assert.True(follower.m_Speed < 15);
        Assert.True(follower.m_Speed <= leader.m_Speed);
        Assert.True(leader.m_Speed >= 3);
    }

    [Fact]
    public void CarsTooFarBehindOrAheadGo()
    {
        Play.Game(0);
        Host.Do("wait 1");
        List<CarEnemy> cars = Host.Enemies();
        // Cars 11 behind and 201 ahead are expected to be removed within 0.1 s, while the third
        // car, left where the traffic put it, stays.
        cars[0].transform.position = new Vector3(0, 0, Play.PlayerZ - 11);
        cars[1].transform.position = new Vector3(0, 0, Play.PlayerZ + 201);
        Host.Do("wait 0.1");
        Assert.DoesNotContain(cars[0], Host.Enemies());
        Assert.DoesNotContain(cars[1], Host.Enemies());
        Assert.Contains(cars[2], Host.Enemies());
    }

    [Fact]
    public void ComputerCarsThatMeetGoOnlyAfterTheCheckTime()
    {
        Play.Game();
        // Cars 1 apart overlap. Placed early, both survive. Placed after 5 s, both must be gone
        // within 0.1 s.
        CarEnemy a = Play.Enemy(-3.75f, 100, 1), b = Play.Enemy(-3.75f, 101, 1);
        Host.Do("wait 0.1");
        Assert.Contains(a, Host.Enemies());
        Assert.Contains(b, Host.Enemies());
        Host.Do("wait 5");
        CarEnemy c = Play.Enemy(3.75f, 100, 1), d = Play.Enemy(3.75f, 101, 1);
        Host.Do("wait 0.1");
        Assert.DoesNotContain(c, Host.Enemies());
        Assert.DoesNotContain(d, Host.Enemies());
    }

    [Fact]
    public void InTwoWayModeLanesTwoAndThreeFaceBackAndStart100FurtherAhead()
    {
        Play.Start();
        Host.Do("way TwoWay");
        Host.Do("play");
        var seen = new HashSet<CarEnemy>();
        int oncoming = 0;
        for (int i = 0; i < 150; i++)
        {
            Frames.Step(Host.FrameTime);
            // seen.Add is true only the first time a car appears, so each car is checked once, in
            // the frame it shows up.
            foreach (CarEnemy car in Host.Enemies().Where(seen.Add))
            {
                bool back = car.m_Type >= 2;
                Assert.Equal(back, (car.transform.rotation * Vector3.forward).z < 0);
                // Types 2 and up must face negative z and start at least 179 ahead of the player,
                // and other types at least 79 ahead.
                Assert.True(car.transform.position.z - Play.PlayerZ >= (back ? 179 : 79));
                oncoming += back ? 1 : 0;
            }
        }
        Assert.True(oncoming > 0);
    }
}

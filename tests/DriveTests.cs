/*
 * Drives the player's car with key holds, UPButton clicks and tilt, starting each time from a run
 * whose traffic is delayed out of reach. The tests compare the resulting km/h from Play.Kmh, or
 * the sideways x, with values the speed curve and road width give.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DriveTests
{
    [Fact]
    public void HoldingUpReaches100AtT100WhenMaxSpeedIs200()
    {
        Play.Game();
        Assert.Equal(30f, Play.Kmh, 2);
        // From 30 km/h the curve stands at tan(30/200 * pi/2) * 8.4 = 2.02 s of its 8.4.
        Host.Do("hold up 6.4");
        // 2.02 + 6.4 s puts the curve at its 8.4 s T100 point, where the speed is expected to be
        // 100, rounded to a whole km/h.
        Assert.Equal(100f, Play.Kmh, 0);
    }

    [Fact]
    public void BrakingTakes100OverBrakingASecondDownToTheStartingSpeedAndCoastingTakesReduce()
    {
        Play.Game();
        Host.Do("hold up 4");
        float kmh = Play.Kmh;
        Host.Do("hold down 1");
        // A second of braking is expected to take 100 / 8 = 12.5 km/h and a second of coasting 3.6
        // km/h. Ten seconds of braking then stop at the starting 30, never below.
        Assert.Equal(kmh - 100f / 8, Play.Kmh, 1);
        Host.Do("wait 1");
        Assert.Equal(kmh - 100f / 8 - 3.6f, Play.Kmh, 1);
        Host.Do("hold down 10");
        Assert.Equal(30f, Play.Kmh, 2);
    }

    [Fact]
    public void TheTouchButtonsTurnAcceleratingOnAndOff()
    {
        Play.Game();
        Host.Do("click UPButton");
        Host.Do("wait 1");
        float kmh = Play.Kmh;
        Assert.True(kmh > 40);
        Host.Do("click UPButton");
        Host.Do("wait 1");
        // The second click turns accelerating off, so this second is pure coasting and loses the
        // same 3.6 km/h.
        Assert.Equal(kmh - 3.6f, Play.Kmh, 1);
    }

    [Fact]
    public void TiltOrTheArrowsMoveTheCarSidewaysWithinTheRoad()
    {
        Play.Game();
        Host.Do("tilt 0.33");
        Host.Do("wait 1");
        float x = Scenes.Player.m_Car.transform.position.x;
        Assert.InRange(x, 0.1f, 4.9f);
        Host.Do("wait 10");
        // The car creeps toward the edge while tilted and is held at x = 5. A long hold on left
        // stops it at -5.
        Assert.Equal(5f, Scenes.Player.m_Car.transform.position.x);
        Host.Do("tilt 0");
        Host.Do("hold left 20");
        Assert.Equal(-5f, Scenes.Player.m_Car.transform.position.x);
    }
}

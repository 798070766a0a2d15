/*
 * Checks how a run ends in a collision. Play.Crash drives the player into a van placed ahead and
 * steps frames until BonusScore gets text. The first test recomputes the three score labels from
 * the returned time and z, then checks the delayed game-over dialog, the money saved once, and the
 * traffic standing still. The theory checks that a hit counts only at the collision speed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrashTests
{
    [Fact]
    public void HittingACarEndsTheRunAndTheMoneyGainsTheBonusOnce()
    {
        Play.Game(0.5f);
        Scenes.Player.DistanceScoreK = 10000;
        (float time, float zBefore) = Play.Crash();
        // With DistanceScoreK at 10000, a zBefore of 8.3 gives (int)83. Half a second of frames
        // gives 2. The bonus is expected to be their sum.
        int distance = (int)(zBefore / 1000f * 10000), seconds = (int)(time * 5);
        Assert.Equal(new[] { distance, seconds, distance + seconds }.Select(n => n.ToString()),
            new[] { Scenes.Player.DistanceScore.text, Scenes.Player.TimeScore.text, Scenes.Player.BonusScore.text });
        Assert.False(Host.Shown(Scenes.Player.GameOverDialog));

        Host.Do("wait 2.1");
        Assert.True(Host.Shown(Scenes.Player.GameOverDialog));
        Assert.Equal(distance + seconds, GameData.Money);
        Assert.Equal(distance + seconds, Play.Saved<int>("MainMoney"));
        float[] traffic = Host.Enemies().Select(c => c.transform.position.z).ToArray();
        // Money is read again one second later to show that the bonus is added only once, and no
        // enemy may move after the run is over.
        Host.Do("wait 1");
        Assert.Equal(traffic, Host.Enemies().Select(c => c.transform.position.z));
        Assert.Equal(distance + seconds, GameData.Money);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AHitCountsOnlyAtTheCollisionSpeedOrMore(bool speedUp)
    {
        Play.Start();
        Host.Do("play");
        Frames.Step(Host.FrameTime);
        // The speed is forced to 10 km/h. Only a one-second hold on up lifts it above
        // CarMinCollSpeed, and the assert ties each case to that.
        Scenes.Player.m_CarSpeedkmh = 10;
        if (speedUp)
        {
            Host.Do("hold up 1");
        }
        Assert.Equal(speedUp, Play.Kmh > GameData.CarMinCollSpeed);
        // The van stands still 6 ahead in the player's lane, so it is reached within 3 s either
        // way.
        Play.Enemy(0, Play.PlayerZ + 6, 0);
        Host.Do("wait 3");
        Assert.Equal(speedUp, Scenes.Player.BonusScore.text != string.Empty);
    }
}

/*
 * Clicks the in-game buttons and checks the effect of each. Pause stops the player and the
 * camera's audio and is ignored after a crash. Sound flips GameData.IsSound and its saved tag.
 * TryAgain resets the run. Garage and Upload print handler messages that Play.Said captures from
 * the console. The last test checks that the wheels of the driven car turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void PauseHoldsTheGameUntilResumedButNotAfterACrash()
    {
        Play.Game();
        Host.Do("click Pause");
        float z = Play.PlayerZ;
        Host.Do("wait 1");
        // Equal z after a whole second shows that no frame moved the player while the game was
        // paused.
        Assert.Equal(z, Play.PlayerZ);
        Assert.True(Host.Shown(Scenes.Player.PauseDialog));
        Assert.False(Scenes.MainCamera.GetComponent<AudioSource>().isPlaying);
        Host.Do("click Pause");
        Host.Do("wait 1");
        Assert.False(Host.Shown(Scenes.Player.PauseDialog));
        Assert.True(Play.PlayerZ > z);

        Play.Crash();
        Host.Do("click Pause");
        Assert.False(Host.Shown(Scenes.Player.PauseDialog));
    }

    [Fact]
    public void SoundIsSwitchedAndSaved()
    {
        Play.Game();
        Host.Do("click Sound");
        Assert.False(GameData.IsSound);
        Assert.False(Play.Saved<bool>("MainSound"));
        Assert.False(Scenes.MainCamera.GetComponent<AudioSource>().isPlaying);
        Host.Do("click Sound");
        Assert.True(Play.Saved<bool>("MainSound"));
        Assert.True(Scenes.MainCamera.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TryAgainStartsANewRun()
    {
        // Traffic starts at once so that TryAgain has cars to clear. The 2.1 s wait lets the
        // game-over dialog appear before it is clicked.
        Play.Game(0);
        Play.Crash();
        Host.Do("wait 2.1");
        Host.Do("click TryAgain");
        Assert.Equal(0f, Play.PlayerZ);
        // Only the car the test put on the road stays: the traffic never listed it.
        Assert.Single(Host.Enemies());
        Assert.False(Host.Shown(Scenes.Player.GameOverDialog));
        Assert.Equal(string.Empty, Scenes.Player.BonusScore.text);
        Host.Do("wait 1");
        // A second at the starting 30 km/h covers about 8.3, so a z above 8 shows the new run is
        // driving.
        Assert.True(Play.PlayerZ > 8);
    }

    [Fact]
    public void GarageSendsSevenAndOpensTheGarageThroughLoading()
    {
        Play.Game();
        // The click first leads to the Loading level, and SelectCar follows a tenth of a second
        // later with the first car in the garage.
        Assert.Contains("sendHandlerMessage(7)", Play.Said(() => Host.Do("click Garage")));
        Assert.Equal("Loading", Application.loadedLevelName);
        Host.Do("wait 0.1");
        Assert.Equal("SelectCar", Application.loadedLevelName);
        Assert.Equal("Car01(Clone)", Scenes.GarageCar.name);
    }

    [Fact]
    public void UploadSignsInReportsTheBonusAndSendsTen()
    {
        Play.Game();
        Play.Crash();
        string said = Play.Said(() => Host.Do("click Upload"));
        // The stub's ReportScore prints the score it gets, so the reported number must match the
        // bonus label's text.
        Assert.Contains("Score " + Scenes.Player.BonusScore.text + " reported", said);
        Assert.Contains("sendHandlerMessage(10)", said);
        Assert.False(Host.Shown(Scenes.Player.Sign.gameObject));
    }

    [Fact]
    public void AFailedSignInShowsItsMessageAndReportsNothing()
    {
        Play.Game();
        // With refuses set, the stub's Authenticate answers false. The Sign panel must then show
        // its failure message, and nothing is reported.
        Social.localUser.refuses = true;
        Assert.DoesNotContain("reported", Play.Said(() => Host.Do("click Upload")));
        Assert.True(Host.Shown(Scenes.Player.Sign.gameObject));
        Assert.Equal("Authentication failed", Scenes.Player.Sign.MegLabel.text);
    }

    [Fact]
    public void TheWheelsOfTheCarOnTheRoadTurn()
    {
        Play.Game();
        Transform wheel = Play.Part(Scenes.Player.m_Car.gameObject, "Car", "LBwheel").transform.Cast<Transform>().Single();
        Assert.Equal("Sport(Clone)", wheel.gameObject.name);
        Host.Do("wait 0.2");
        // A wheel turned about its axle gets a y part in its forward vector, so a y that is
        // non-zero to two decimals shows rolling.
        Assert.NotEqual(0f, (wheel.localRotation * Vector3.forward).y, 2);
    }
}

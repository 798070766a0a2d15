// Runs the game through the host's scenes, each test with a save file of its own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A fresh save file and a fresh start: the garage is open.</summary>
    public static void Start()
    {
        GameData.CarDataFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sa");
        GameData.Money = 0;
        GameData.IsSound = true;
        GameData.roadType = RoadType.OneWay;
        GameData.roadItle = RoadItle.One;
        Input.held.Clear();
        Input.acceleration = Vector3.zero;
        Social.localUser = new Social.LocalUser();
        Host.Start();
    }

    /// <summary>Starts a run; delay is the traffic's start delay.</summary>
    public static void Game(float delay = 1000)
    {
        Start();
        Host.Do("play");
        Frames.Step(Host.FrameTime);
        Scenes.Traffic.m_addEnemyTime = delay;
        Frames.Step(Host.FrameTime);
    }

    public static float Kmh => GameData.FMStoKMH(Scenes.Player.m_CarSpeed);

    public static float PlayerZ => Scenes.Player.transform.position.z;

    public static T Saved<T>(string tag) => ES2.Load<T>(GameData.CarDataFilePath + "?tag=" + tag);

    public static CarEnemy Enemy(float x, float z, float speed)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Traffic/Van"), new Vector3(x, 0, z), Quaternion.identity);
        CarEnemy car = go.GetComponent<CarEnemy>();
        car.setSpeed(speed);
        car.controller = Scenes.Traffic;
        go.transform.parent = Scenes.Traffic.transform;
        return car;
    }

    /// <summary>Drives into a car ahead and steps until the run is over; answers the frames driven and the z before the last.</summary>
    public static (float time, float zBefore) Crash()
    {
        Enemy(0, PlayerZ + 8, 1);
        float time = Host.FrameTime, zBefore = 0;
        while (Scenes.Player.BonusScore.text == string.Empty)
        {
            zBefore = PlayerZ;
            Frames.Step(Host.FrameTime);
            time += Host.FrameTime;
        }
        return (time, zBefore);
    }

    public static string Said(Action act)
    {
        var said = new StringWriter();
        TextWriter before = Console.Out;
        Console.SetOut(said);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(before);
        }
        return said.ToString();
    }

    public static GameObject Part(GameObject root, params string[] path)
    {
        return path.Aggregate(root.transform, (t, name) => t.FindChild(name)).gameObject;
    }
}

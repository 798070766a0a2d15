// The host: starts the game as Unity and its main screen would, and plays it from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Start must run before Run or Do, because it fills the scene builders and loads the garage screen
/// that State reads. Every call shares the static state of GameData, Scenes and the frame loop.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each stepped frame advances time by this fixed 1/30 s, so a run is the same however fast it
    /// executes.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>
    /// A key name not in this table throws KeyNotFoundException, which Do reports as a "can't do"
    /// reply.
    /// </summary>
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }
    };

    /// <summary>
    /// Each entry runs what the named button runs on screen. An unknown button name throws, and Do
    /// reports it.
    /// </summary>
    static readonly Dictionary<string, Action> Clicks = new Dictionary<string, Action>
    {
        { "UPButton", () => GameData.SendMeg("UPButton") },
        { "DOWNButton", () => GameData.SendMeg("DOWNButton") },
        { "Pause", () => GameData.playerCar.GamePause() },
        { "Sound", () => GameData.playerCar.OnSound() },
        { "TryAgain", () => GameData.playerCar.TryAgain() },
        { "Garage", () => GameData.playerCar.Garage() },
        { "Upload", () => GameData.playerCar.UploadBoard() },
    };

    // The screen each command's buttons are on.
    static readonly Dictionary<string, string> SceneOf = new Dictionary<string, string>
    {
        { "car", "SelectCar" }, { "paint", "SelectCar" }, { "wheel", "SelectCar" }, { "click", "Game" }, { "cars", "Game" }
    };

    /// <summary>
    /// Restores what the game's main screen would (the money and the sound), prints the save file's path
    /// and opens the garage.
    /// </summary>
    public static void Start()
    {
        // Register comes first because the scene load that Frames.End carries out looks up its
        // builder by name in the table Register fills.
        Scenes.Register();
        // Each value is read only if its tag is stored, so a first run with no save file keeps
        // whatever GameData already held.
        if (ES2.Exists(GameData.CarDataFilePath + "?tag=MainMoney"))
        {
            GameData.Money = ES2.Load<int>(GameData.CarDataFilePath + "?tag=MainMoney");
        }
        if (ES2.Exists(GameData.CarDataFilePath + "?tag=MainSound"))
        {
            GameData.IsSound = ES2.Load<bool>(GameData.CarDataFilePath + "?tag=MainSound");
        }
        Console.WriteLine("save file: " + GameData.CarDataFilePath);
        GameData.LoadScene("SelectCar");
        // End carries out the queued load and builds the garage. The following Step then gives its
        // behaviours their Start and first Update.
        Frames.End();
        Frames.Step(FrameTime);
    }

    public static void Run(float seconds)
    {
        // The frame count is seconds / FrameTime rounded. For example, 1 s gives 30 frames, 0.01 s
        // gives 0, and a negative time gives none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Frames.Step(FrameTime);
        }
    }

    /// <summary>Carries out one command and answers with the state line, or with a short error.</summary>
    public static string Do(string line)
    {
        // Empty entries are dropped, so "  wait   2 " gives the two words "wait" and "2".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string reply = string.Empty;
        if (words.Length == 0)
        {
            return State();
        }
        // A command tied to a screen is refused elsewhere; for example, "car 1" during the race
        // answers "car: only in SelectCar". Commands missing from SceneOf run on any screen.
        if (SceneOf.TryGetValue(words[0], out string scene) && scene != Application.loadedLevelName)
        {
            return words[0] + ": only in " + scene;
        }
        // A missing second word (IndexOutOfRangeException), a bad number (FormatException) and any
        // other exception become a one-line reply. In that case Frames.End is skipped.
        try
        {
            switch (words[0])
            {
                case "car":
                    // The new car is built before the old one is queued for destruction. Destroy
                    // only takes effect at Frames.End below, so both cars are in the scene until
                    // then.
                    GameObject car = GameData.carFectory.SelectCar(int.Parse(words[1]));
                    UnityEngine.Object.Destroy(Scenes.GarageCar);
                    Scenes.GarageCar = car;
                    GameData.carFectory.SelectModelChangeCar(Scenes.GarageCar);
                    break;
                case "paint":
                    GameData.carFectory.ChangeCarBodyMaterial(words[1]);
                    break;
                case "wheel":
                    GameData.carFectory.ChangeCarWheels(words[1]);
                    break;
                case "road":
                    // The word must equal a RoadItle name exactly, such as "Two". Anything else
                    // makes First throw InvalidOperationException.
                    GameData.roadItle = new[] { RoadItle.One, RoadItle.Two, RoadItle.Three }.First(r => r.ToString() == words[1]);
                    break;
                case "way":
                    // Enum.Parse is case-sensitive here and also accepts a numeric string, even
                    // one that names no member.
                    GameData.roadType = Enum.Parse<RoadType>(words[1]);
                    break;
                case "play":
                    // This only queues the load; the scene is built at Frames.End below.
                    GameData.LoadScene("Game");
                    break;
                case "wait":
                    Run(Number(words[1]));
                    break;
                case "hold":
                    // The first frame sees the key as newly down because it was not held the frame
                    // before. The release only shows as GetKeyUp on the next frame stepped, by a
                    // later wait or hold.
                    Input.held.Add(Keys[words[1]]);
                    Run(Number(words[2]));
                    Input.held.Remove(Keys[words[1]]);
                    break;
                case "tilt":
                    // The tilt stays until the next tilt command. Only x is set; y and z are reset
                    // to 0.
                    Input.acceleration = new Vector3(Number(words[1]), 0, 0);
                    break;
                case "click":
                    Clicks[words[1]]();
                    break;
                case "cars":
                    // Each car gets one line in invariant culture: x with two decimals, z with
                    // one, and the speed from GameData.FMStoKMH rounded to a whole number.
                    reply = string.Concat(Enemies().Select(c => string.Format(CultureInfo.InvariantCulture,
                        "lane {0} x {1:0.00} z {2:0.0} {3:0} km/h\n", c.m_Type, c.transform.position.x, c.transform.position.z, GameData.FMStoKMH(c.m_Speed))));
                    break;
                default:
                    return "unknown command: " + words[0];
            }
        }
        catch (Exception e)
        {
            return "can't do \"" + line + "\": " + e.Message;
        }
        // A command acts as a click does within a frame: its destroys and scene load follow at the end.
        Frames.End();
        // Any listing from the command comes before the state line.
        return reply + State();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on every system locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    public static List<CarEnemy> Enemies()
    {
        // This lists every direct child of the traffic object. A child without a CarEnemy gives a
        // null entry, and that entry is still counted.
        return Scenes.Traffic.transform.Cast<Transform>().Select(t => t.GetComponent<CarEnemy>()).ToList();
    }

    /// <summary>One line of what the current screen shows.</summary>
    public static string State()
    {
        string scene = Application.loadedLevelName;
        // The loading screen has no player or car info, so only the slider's value is shown.
        if (scene == "Loading")
        {
            return string.Format(CultureInfo.InvariantCulture, "[Loading] bar {0:0.00}", Scenes.LoadingBar.value);
        }
        CarInfo info = GameData.carInfo;
        if (scene == "SelectCar")
        {
            return string.Format(CultureInfo.InvariantCulture, "[SelectCar] {0} body {1} wheel {2} | speed {3} T100 {4} handing {5} braking {6}",
                info.CarPrefabName, info.CarBodyMaterial, info.CarWheel, info.CurrentSpeed, info.CurrentT100, info.CurrentHanding, info.CurrentBraking);
        }
        PlayerCar player = Scenes.Player;
        // These are the z positions of the Road-tagged children. DefaultIfEmpty turns an empty
        // list into 0, so "road 0..0" means none.
        List<float> roads = Scenes.Road.transform.Cast<Transform>().Where(t => t.tag == "Road").Select(t => t.position.z).ToList();
        // A player with no m_Car shows x 0.
        return string.Format(CultureInfo.InvariantCulture,
            "[Game] {0} {1} {2} | x {3:0.00} | cars {4} | road {5}..{6} | terrain {7} | paused {8} | over {9} | score {10}/{11}/{12} | money {13} | sound {14}",
            player.SpeedLabel.text, player.DistanceLabel.text, player.MoneyTimeLabel.text, player.m_Car?.transform.position.x ?? 0, Enemies().Count,
            roads.DefaultIfEmpty().Min(), roads.DefaultIfEmpty().Max(), Scenes.Road.transform.Cast<Transform>().Count(t => t.tag == "Terrain"),
            Shown(player.PauseDialog) ? "yes" : "no", Shown(player.GameOverDialog) ? "yes" : "no", player.DistanceScore.text, player.TimeScore.text, player.BonusScore.text,
            GameData.Money, GameData.IsSound ? "on" : "off");
    }

    /// <summary>Whether a dialog is tweened to the origin, on screen.</summary>
    public static bool Shown(GameObject dialog) => dialog.transform.localPosition.x == 0;
}

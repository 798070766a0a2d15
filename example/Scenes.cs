// The host's scenes, built as Unity would load them, with blank placeholder art and the values the
// inspector would hold.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each scene build overwrites these fields. After a load, the fields of earlier scenes still point
/// at objects that are no longer in GameObject.all.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are the two car templates. Resources.Add takes them out of the scene, so they get no
    /// frames.
    /// </summary>
    public static List<GameObject> Cars;
    public static GameObject GarageCar;
    public static UISlider LoadingBar;
    public static PlayerCar Player;
    public static RoadScript Road;
    public static CarEnemyController Traffic;
    public static GameObject MainCamera;

    /// <summary>Fills the Resources table with the placeholders and registers the scene builders.</summary>
    public static void Register()
    {
        // The names "Red", "Blue", "Sport" and "Classic" match the CarBodyMaterial and CarWheel
        // values given in Car below. For example, Car01 starts with Red and Sport.
        Resources.Add("CarMaterial/Red", new Material("Red"));
        Resources.Add("CarMaterial/Blue", new Material("Blue"));
        Resources.Add("CarWheel/Sport", new GameObject("Sport"));
        Resources.Add("CarWheel/Classic", new GameObject("Classic"));
        Cars = new List<GameObject> { Car("Car01", "Red", "Sport", 200, 8.4f, 9, 8), Car("Car02", "Blue", "Classic", 180, 10, 10, 5) };
        // Each car is stored under "Game/" plus its name, such as "Game/Car01".
        Cars.ForEach(car => Resources.Add("Game/" + car.name, car));
        // These templates are built once and captured by the Game builder. Since they are out of
        // GameObject.all, they survive every scene load.
        GameObject road = Prefab("Road/One", "Road", "Road"), roadTwo = Prefab("Road/Two", "RoadTwo", "Road");
        GameObject grass = Prefab("Terrain/One", "Grass", "Terrain"), sand = Prefab("Terrain/Two", "Sand", "Terrain"), snow = Prefab("Terrain/Three", "Snow", "Terrain");
        var traffic = new GameObject[] { Enemy("Traffic/Van", "Van"), Enemy("Traffic/Sedan", "Sedan") };

        // Application.LoadNext runs a builder after it has removed the previous scene's root
        // objects that were not kept.
        Application.sceneBuilders["Loading"] = () =>
        {
            var bar = new GameObject("ProgressBar");
            LoadingBar = bar.AddComponent<UISlider>();
            // The slider is kept in LoadingBar so that State can show its value, while Loading is
            // handed the bar object.
            new GameObject("Loading").AddComponent<Loading>().progress = bar;
        };
        Application.sceneBuilders["SelectCar"] = () =>
        {
            CarFectory factory = new GameObject("CarFectory").AddComponent<CarFectory>();
            factory.CarPrefab = Cars;
            // GarageCar holds the car on show, and Host's car command replaces it.
            GarageCar = factory.LoadCar();
            factory.SelectModelChangeCar(GarageCar);
        };
        Application.sceneBuilders["Game"] = () =>
        {
            // The tag is what Camera.main searches for.
            MainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
            MainCamera.AddComponent<Camera>();
            MainCamera.AddComponent<AudioSource>();

            Road = new GameObject("Road").AddComponent<RoadScript>();
            Road.m_Roads = road;
            Road.m_Roads_two = roadTwo;
            Road.m_Terrains_One = new[] { grass };
            Road.m_Terrains_Two = new[] { sand };
            Road.m_Terrains_Three = new[] { snow };
            Road.m_RoadOffset = 10;
            Road.m_TerrainOffset = 30;
            Road.m_RoadInitCount = 20;
            Road.m_TerrainInitCount = 8;

            Traffic = new GameObject("Traffic").AddComponent<CarEnemyController>();
            // There are four lanes at x = -3.75, -1.25, 1.25 and 3.75. They are 2.5 apart and
            // symmetric about 0.
            Traffic.tmpCarPos = new[] { new Vector3(-3.75f, 0, 0), new Vector3(-1.25f, 0, 0), new Vector3(1.25f, 0, 0), new Vector3(3.75f, 0, 0) };
            Traffic.m_CarPrefab = traffic;
            Traffic.m_MaxEnemy = 12;
            Traffic.m_addEnemyTime = 3;

            Player = new GameObject("Player").AddComponent<PlayerCar>();
            Player.gameObject.AddComponent<AudioSource>();
            Player.m_CarSpeedkmh = 30;
            Player.AddCoinSpeed = 30;
            // The player and the traffic controller refer to each other, so both links are set
            // here.
            Player.carEnemyController = Traffic;
            Traffic.playerCar = Player;
            // Every UI object starts at the origin, so both dialogs count as shown (local x 0)
            // until PlayerCar moves them.
            var ui = new GameObject("UI Root");
            Player.SpeedLabel = Ui<UILabel>(ui, "Speed");
            Player.DistanceLabel = Ui<UILabel>(ui, "Distance");
            Player.MoneyTimeLabel = Ui<UILabel>(ui, "Time");
            Player.SoundToggle = Ui<UIToggle>(ui, "Sound");
            Player.PauseDialog = Child(ui, "PauseDialog");
            Player.ResumeButton = Ui<UIButton>(Player.PauseDialog, "Resume");
            Player.GameOverDialog = Child(ui, "GameOverDialog");
            Player.TryAgainButton = Ui<UIButton>(Player.GameOverDialog, "TryAgain");
            Player.DistanceScore = Ui<UILabel>(Player.GameOverDialog, "DistanceScore");
            Player.TimeScore = Ui<UILabel>(Player.GameOverDialog, "TimeScore");
            Player.BonusScore = Ui<UILabel>(Player.GameOverDialog, "BonusScore");
            Player.Sign = Ui<SignInDialog>(ui, "SignInDialog");
            Player.Sign.MegLabel = Ui<UILabel>(Player.Sign.gameObject, "Message");
            // In the NGUI stub, Hide moves the dialog to x 1000 at once, so it starts off screen.
            Player.Sign.Hide();
            Player.backAudio = Ui<AudioSource>(Player.gameObject, "BackAudio");
            Player.EngineAudio = Ui<AudioSource>(Player.gameObject, "EngineAudio");
            Player.BrakAudio = Ui<AudioSource>(Player.gameObject, "BrakAudio");
            Player.OverAudio = Ui<AudioSource>(Player.gameObject, "OverAudio");
        };
    }

    /// <summary>
    /// Setting the parent keeps the world position. Because both objects are new at the origin, the
    /// child's local position also stays at the origin.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static T Ui<T>(GameObject parent, string name) where T : Component, new() => Child(parent, name).AddComponent<T>();

    /// <summary>
    /// Resources.Add drops the object from the scene, so it is only a template to clone.
    /// </summary>
    static GameObject Prefab(string path, string name, string tag)
    {
        var go = new GameObject(name) { tag = tag };
        Resources.Add(path, go);
        return go;
    }

    static GameObject Car(string name, string material, string wheel, float speed, float t100, float handing, float braking)
    {
        // The root is tagged Player and given a 2 × 1.5 × 4 box collider.
        var root = new GameObject(name) { tag = "Player" };
        root.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        CarInfo info = root.AddComponent<CarInfo>();
        info.CarBodyMaterial = material;
        info.CarWheel = wheel;
        // Each car has two paints and two wheel sets but only one upgrade entry.
        info.Paint = new[] { 0, 1 };
        info.Upgrad = new[] { 0 };
        info.Wheels = new[] { 0, 1 };
        info.CurrentSpeed = speed;
        info.CurrentT100 = t100;
        info.CurrentHanding = handing;
        info.CurrentBraking = braking;
        Car car = root.AddComponent<Car>();
        // The hierarchy is root → Car → CarFrame, which holds CarBody (the only part with a
        // Renderer), CarWindow and CarDeng. The four wheels sit under Car.
        car.CarObject = Child(root, "Car");
        car.CarBodyObject = Child(car.CarObject, "CarFrame");
        Child(car.CarBodyObject, "CarBody").AddComponent<Renderer>();
        Child(car.CarBodyObject, "CarWindow");
        Child(car.CarBodyObject, "CarDeng");
        car.LFWheel = Wheel(car.CarObject, "LFwheel", true);
        car.RFWheel = Wheel(car.CarObject, "RFwheel", true);
        Wheel(car.CarObject, "LBwheel", false);
        Wheel(car.CarObject, "RBwheel", false);
        return root;
    }

    static GameObject Wheel(GameObject car, string name, bool front)
    {
        GameObject node = Child(car, name);
        // A front wheel has an extra "offset" node, giving LFwheel/offset/wheel1 against
        // LBwheel/wheel1. Only the two front wheel nodes are stored on Car.
        node.AddComponent<WheelRotateAround>().wheel = Child(front ? Child(node, "offset") : node, "wheel1").transform;
        return node;
    }

    static GameObject Enemy(string path, string name)
    {
        // An enemy gets the same 2 × 1.5 × 4 collider as a player car.
        GameObject go = Prefab(path, name, "CarEnemy");
        go.AddComponent<CarEnemy>();
        go.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        return go;
    }
}

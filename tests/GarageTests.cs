/*
 * Checks the car data that the garage keeps in the ES2 file at GameData.CarDataFilePath, read back
 * through Play.Saved tags. A fresh start writes the first car's prefab values. A chosen car, paint
 * and wheel are written and return after Host.Start reloads. Each car factory save method writes
 * the tag of the field it names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests
{
    [Fact]
    public void ANewCarIsSeededFromItsPrefabAndLoadedBack()
    {
        Play.Start();
        Assert.Equal("Car01", GameData.carInfo.CarPrefabName);
        Assert.Equal(200f, Play.Saved<float>("Car01Speed"));
        Assert.Equal(new[] { 0, 1 }, Play.Saved<int[]>("Car01Paint"));
        Assert.Equal("Red", Play.Part(Scenes.GarageCar, "Car", "CarFrame", "CarBody").GetComponent<Renderer>().material.name);

        // Only the current speed tag is overwritten before the restart, so CurrentSpeed must come
        // from the file while MaxSpeed still reads 200.
        ES2.Save(150f, GameData.CarDataFilePath + "?tag=Car01Speed");
        Host.Start();
        Assert.Equal(150f, GameData.carInfo.CurrentSpeed);
        Assert.Equal(200f, GameData.carInfo.MaxSpeed);
    }

    [Fact]
    public void TheChosenCarPaintAndWheelAreSavedAndOutliveAReload()
    {
        Play.Start();
        Host.Do("car 1");
        Host.Do("paint Red");
        Host.Do("wheel Sport");
        Assert.Equal(1, Play.Saved<int>("MainCurrentCar"));
        // Car index 1 is the second car, so its tags use the Car02 prefix, while MainCurrentCar
        // keeps the index 1.
        Assert.Equal("Red", Play.Saved<string>("Car02CarBodyMaterial"));

        Host.Start();
        Assert.Equal("Car02", GameData.carInfo.CarPrefabName);
        Assert.Equal("Red", Play.Part(Scenes.GarageCar, "Car", "CarFrame", "CarBody").GetComponent<Renderer>().material.name);
        // After the reload the chosen wheel is expected to be built as a Sport clone under the
        // RBwheel part.
        Assert.NotNull(Play.Part(Scenes.GarageCar, "Car", "RBwheel", "Sport(Clone)"));
    }

    [Fact]
    public void TheSaveMethodsWriteWhatTheyName()
    {
        Play.Start();
        CarInfo info = GameData.carInfo;
        info.CurrentT100 = 7;
        info.CurrentBrakingLv = 3;
        info.Wheels = new[] { 4 };
        info.Lock = true;
        info.WheelsPos = new Vector3(1, 2, 3);
        // Each field set above belongs to a different save method, so all four run before any tag
        // is read. Car01 is the car of a fresh start.
        GameData.carFectory.SaveCarProperty();
        GameData.carFectory.SaveCarColorAndWheels();
        GameData.carFectory.PayCar();
        GameData.carFectory.SavePos();
        Assert.Equal(7f, Play.Saved<float>("Car01T100"));
        Assert.Equal(3, Play.Saved<int>("Car01BrakingLv"));
        Assert.Equal(new[] { 4 }, Play.Saved<int[]>("Car01Wheels"));
        Assert.True(Play.Saved<bool>("Car01Lock"));
        Assert.Equal(2f, Play.Saved<Vector3>("Car01WheelsPos").y);
    }
}

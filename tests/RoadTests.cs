/*
 * Checks the recycled road. After ten seconds at the starting speed, the Road-tagged segments and
 * the Terrain-tagged chunks under Scenes.Road must sit at an exact z spacing. Each track choice
 * must build its parts from its own prefabs, known by their clone names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoadTests
{
    static List<Transform> Parts(string tag) => Scenes.Road.transform.Cast<Transform>().Where(t => t.tag == tag).ToList();

    [Fact]
    public void PassingASegmentMovesTheFrontOnePastTheLastAndTheTerrainFollows()
    {
        Play.Game();
        Host.Do("wait 10");
        // About 83 m at 30 km/h: eight segments of 10 passed, and the first of the 30 m chunks.
        Assert.Equal(Enumerable.Range(8, 20).Select(i => i * 10f), Parts("Road").Select(t => t.position.z).OrderBy(z => z));
        Assert.Equal(Enumerable.Range(1, 8).Select(i => i * 30f), Parts("Terrain").Select(t => t.position.z).OrderBy(z => z));
    }

    [Theory]
    [InlineData("One", "Road(Clone)", "Grass(Clone)")]
    [InlineData("Two", "RoadTwo(Clone)", "Sand(Clone)")]
    [InlineData("Three", "RoadTwo(Clone)", "Snow(Clone)")]
    public void TheTrackPicksItsPrefabs(string track, string road, string terrain)
    {
        Play.Start();
        Host.Do("road " + track);
        Host.Do("play");
        // A tenth of a second is enough to build the road. Tracks Two and Three share RoadTwo and
        // differ only in terrain.
        Host.Do("wait 0.1");
        Assert.All(Parts("Road"), t => Assert.Equal(road, t.gameObject.name));
        Assert.All(Parts("Terrain"), t => Assert.Equal(terrain, t.gameObject.name));
    }
}

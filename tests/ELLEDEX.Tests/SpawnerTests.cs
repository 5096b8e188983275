/*
 * Checks that RandomSpawner, given three spawn points and an inactive prefab, lowers its item
 * count to the number of points and puts exactly one clone on each point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    public class SpawnerTests : EngineTest
    {
        [Fact]
        public void RandomSpawnerUsesDistinctPointsAndCapsTheCount()
        {
            var prefab = new GameObject("Crate");
            prefab.SetActive(false);
            var points = Enumerable.Range(0, 3).Select(i => new GameObject("P" + i) { transform = { position = new Vector3(i, 2 * i, 0) } }.transform).ToList();
            var spawner = new GameObject("Spawner").AddComponent<RandomSpawner>();
            spawner.spawnPoints = points;
            spawner.itemPrefab = prefab;
            spawner.itemCount = 5;
            Engine.Step();

            var spawned = Object.FindObjectsOfType<Transform>(true).Where(t => t.name == "Crate(Clone)").ToList();
            // The spawner rewrites its own itemCount from the requested 5 down to the 3 points it
            // has.
            Assert.Equal(3, spawner.itemCount);
            Assert.Equal(3, spawned.Count);
            // Point i sits at (i, 2i, 0), so sorting both lists by x pairs each point with one
            // clone; a point used twice would break the match.
            Assert.Equal(points.Select(p => p.position).OrderBy(p => p.x), spawned.Select(s => s.position).OrderBy(p => p.x));
        }
    }
}

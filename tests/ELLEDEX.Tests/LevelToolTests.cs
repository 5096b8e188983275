/*
 * Tests the level-building tools: the Builder scene's camera and tile painter, the per-cell sprite
 * choice of WeightedRandomTile, prop placement by TileObjectGenerator, and the Steam task
 * achievement object. The camera and painter tests start the Builder scene through the host and
 * drive it with simulated mouse input, one Engine.Step per frame. The other tests build their own
 * tilemap with Floor and call the components directly. Two generators share one list of occupied
 * bounds, and that list is how the second generator avoids what the first placed.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Tilemaps;
using Xunit;

namespace ELLEDEX.Tests
{
    /// <summary>The level builder's camera and painter, random tiles, prop placement and achievement objects.</summary>
    public class LevelToolTests : EngineTest
    {
        /// <summary>
        /// Fills cells (0,0) to (width-1,height-1) with one tile; for example, Floor(6, 6, t) gives
        /// 36 cells.
        /// </summary>
        static Tilemap Floor(int width, int height, TileBase tile)
        {
            var floor = new GameObject("Floor").AddComponent<Tilemap>();
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++) floor.SetTile(new Vector3Int(x, y, 0), tile);
            return floor;
        }

        /// <summary>The host's Builder scene: its camera (at z 0, so that screen points land on the tilemap's layer: the
        /// painter does not flatten them), its floor tilemap and the painter with its weighted floor tile.</summary>
        static Camera StartBuilder()
        {
            Host.Start(Host.FindRoot(System.AppContext.BaseDirectory), "Builder");
            return Camera.main;
        }

        /// <summary>
        /// z 0 puts the point on the tilemap's layer, which is why StartBuilder keeps the camera
        /// there.
        /// </summary>
        static void MouseAt(Camera camera, float x, float y) => Mouse.current.position.Set(camera.WorldToScreenPoint(new Vector3(x, y, 0)));

        [Fact]
        public void TheBuilderCameraZoomsWithinItsLimitsAndPansByMiddleDrag()
        {
            var camera = StartBuilder();
            Engine.Step();

            Mouse.current.scroll.Set(new Vector2(0, 10));
            Engine.Step();
            // A scroll of +10 zooms in to size 4.5, compared to 3 decimals.
            Assert.Equal(4.5f, camera.orthographicSize, 3);
            Mouse.current.scroll.Set(new Vector2(0, -1000));
            Engine.Step();
            // A large scroll down stops at the upper limit 10 instead of going past it.
            Assert.Equal(10f, camera.orthographicSize, 3);

            Mouse.current.position.Set(new Vector2(400, 300));
            Mouse.current.middleButton.Set(true);
            Engine.Step();
            // The world point under the cursor is taken after the press frame, where the drag
            // starts.
            var grabbed = camera.ScreenToWorldPoint(new Vector3(400, 300, 0));
            Mouse.current.position.Set(new Vector2(500, 300));
            // The camera moves by the gap between the grabbed point and the point now under the
            // cursor, scaled by 0.1 in one frame. Dragging right by 100 pixels therefore moves the
            // camera left, hence x < 0.
            var expected = camera.transform.position + (grabbed - camera.ScreenToWorldPoint(new Vector3(500, 300, 0))) * 0.1f;
            Engine.Step();
            // Vector3 == compares within Unity's small tolerance, not as exact floats.
            Assert.True(camera.transform.position == expected);
            Assert.True(expected.x < 0f);
        }

        [Fact]
        public void ThePainterPaintsEachCellTheDragCrossesWhileTheButtonIsHeld()
        {
            var camera = StartBuilder();
            var grass = AssetData.Load<WeightedRandomTile>("Tiles/Floor");
            var map = Object.FindObjectOfType<Tilemap>();

            // World (2.5, 1.5) is the centre of cell (2,1). The drag to (4.5, 1.5) must also fill
            // cell (3,1), which the cursor skips between frames.
            MouseAt(camera, 2.5f, 1.5f);
            Mouse.current.leftButton.Set(true);
            Engine.Step();
            MouseAt(camera, 4.5f, 1.5f);
            Engine.Step();
            Mouse.current.leftButton.Set(false);
            Engine.Step();
            // After release, moving to (6.5, 1.5) must paint nothing.
            MouseAt(camera, 6.5f, 1.5f);
            Engine.Step();

            Assert.Same(grass, map.GetTile(new Vector3Int(2, 1, 0)));
            Assert.Same(grass, map.GetTile(new Vector3Int(4, 1, 0)));
            Assert.Same(grass, map.GetTile(new Vector3Int(3, 1, 0)));
            Assert.Null(map.GetTile(new Vector3Int(6, 1, 0)));
            // The painted cell shows one of the floor tile's two weighted sprites.
            Assert.Contains(map.GetSprite(new Vector3Int(2, 1, 0)).name, new[] { "Art/Tiles/Grass", "Art/Tiles/Flowers" });
        }

        [Fact]
        public void AWeightedTileGivesEachCellAFixedSpritePickedByWeight()
        {
            var (moss, stone, sand) = (new Sprite { name = "Moss" }, new Sprite { name = "Stone" }, new Sprite { name = "Sand" });
            var tile = ScriptableObject.CreateInstance<WeightedRandomTile>();
            // With weights 0, 1 and 3, moss never appears and about a quarter of 400 cells (100)
            // should be stone. The test checks this loosely as 60 to 140.
            tile.Sprites = new[]
            {
                new WeightedSprite { Sprite = moss, Weight = 0 },
                new WeightedSprite { Sprite = stone, Weight = 1 },
                new WeightedSprite { Sprite = sand, Weight = 3 },
            };
            var floor = Floor(20, 20, tile);
            // Seeding, reading one value, then reseeding makes next the value the game would draw
            // if sprite picks took nothing from UnityEngine.Random.
            Random.InitState(7);
            float next = Random.value;
            Random.InitState(7);

            var cells = Enumerable.Range(0, 400).Select(i => new Vector3Int(i % 20, i / 20, 0)).ToList();
            var sprites = cells.Select(floor.GetSprite).ToList();

            // The game's own random sequence goes on as if no tile had been drawn.
            Assert.Equal(next, Random.value);
            // Reading the same cells again gives the same sprites, so each cell's choice is fixed
            // and not redrawn per read.
            Assert.Equal(sprites, cells.Select(floor.GetSprite));
            Assert.DoesNotContain(moss, sprites);
            Assert.InRange(sprites.Count(s => s == stone), 60, 140);
            Assert.Equal(400, sprites.Count(s => s == stone || s == sand));
        }

        [Fact]
        public void AGeneratorPlacesItsPropsOnFloorCellsWithoutOverlap()
        {
            // A 6x6 floor, with 1x1 crates and a 2x2 barrel in the pool; props asks for exactly 3.
            var floor = Floor(6, 6, ScriptableObject.CreateInstance<Tile>());
            var level = new GameObject("Level").transform;
            var crate = new GameObject("Crate");
            var barrel = new GameObject("Barrel");
            var props = new TileObjectGenerator
            {
                m_pool = new List<ObjectGenerator> { new ObjectGenerator { m_prefab = crate, m_size = Vector2.one }, new ObjectGenerator { m_prefab = barrel, m_size = Vector2.one * 2 } },
                m_minCount = 3,
                m_maxCount = 3,
            };
            // The doors generator uses only the crate and a count range of 1 to 2.
            var doors = new TileObjectGenerator { m_isRandom = true, m_pool = props.m_pool.Take(1).ToList(), m_minCount = 1, m_maxCount = 2 };
            var occupied = new List<Bounds>();

            // Both calls share occupied, so the doors must also avoid the props' bounds. The
            // string names the parent each call creates under level.
            props.SpawnObjects(floor, level, "Destroyable", occupied);
            doors.SpawnObjects(floor, level, "Door", occupied);

            var placed = level.Find("Destroyable").Cast<Transform>().Concat(level.Find("Door").Cast<Transform>()).ToList();
            Assert.Equal(3, level.Find("Destroyable").childCount);
            Assert.InRange(level.Find("Door").childCount, 1, 2);
            // Each placed object adds one bounds entry.
            Assert.Equal(placed.Count, occupied.Count);
            Assert.All(placed, p => Assert.NotNull(floor.GetTile(floor.WorldToCell(p.position))));
            // Checks every pair of recorded bounds for overlap.
            for (int i = 0; i < occupied.Count; i++)
                for (int j = i + 1; j < occupied.Count; j++) Assert.False(occupied[i].Intersects(occupied[j]));
        }

        [Fact]
        public void TheThirteenthTaskObjectUnlocksTheTaskAchievement()
        {
            // Stats are reset so the task counter starts at zero.
            Steamworks.SteamUserStats.ResetAllStats(true);
            GameSetup.GameManager();
            // Each object counts one task when it goes live. The achievement must stay locked
            // through 12 and unlock only on the 13th.
            for (int i = 1; i <= 13; i++)
            {
                var task = GameSetup.Inactive<SteamAchievementObject>("Task" + i);
                task.m_type = SteamAchievementManager.Achievement.ACH_TASK_COMPLETE_13;
                task.Live();
                Engine.Step();
                Steamworks.SteamUserStats.GetAchievement("ACH_TASK_COMPLETE_13", out bool done);
                Assert.Equal(i == 13, done);
            }
            Steamworks.SteamUserStats.GetStat("TASK_COMPLETE", out int tasks);
            Assert.Equal(13, tasks);
            Assert.Contains((LogType.Log, "Task13 增加成就ACH_TASK_COMPLETE_13"), Log);
        }
    }
}

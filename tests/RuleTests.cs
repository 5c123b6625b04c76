/*
 * Checks the rules under the jobs directly on game objects. It covers Region geometry and paths on
 * small hand-built maps, the generator's counts, spacing and reachability, recovery from a failed
 * map and reaction-tree order. It also covers the recon cap, shop costs and the beast's sighting.
 * Most tests call Start first, because the helpers reach the generator, region and reaction tree
 * through the game instance it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Example;
using BeastBreaker.Expedition;
using BeastBreaker.RegionObjects;
using RSG;
using UnityEngine;
using Xunit;
using static BeastBreaker.Tests.Play;

namespace BeastBreaker.Tests
{
    // The rules that the jobs rest on.
    public class RuleTests
    {
        static T Prefab<T>() => game.generator.objects.Select(o => o.objectPrefab).OfType<T>().First();

        [Fact]
        public void RegionRangesDistancesAndPaths()
        {
            Start();
            var map = new Region(2);
            // A Region of size 2 has 19 cells. The centre has 6 neighbours plus itself, (2, -2, 0)
            // has only 3 plus itself, and (2, -2, 0) lies 4 steps from (-2, 2, 0).
            Assert.Equal(19, map.allCells.Count);
            Assert.Equal(7, map.GetCellsInRange(Vector3.zero, 1).Count);
            Assert.Equal(4, map.GetCellsInRange(new Vector3(2, -2, 0), 1).Count);
            Assert.Equal(4, map.GetDistance(new Vector3(2, -2, 0), new Vector3(-2, 2, 0)));

            // Walls off the x = 0 column except (0, 2, -2). The only way from (-1, 0, 1) to (1, 0,
            // -1) then runs through that cell, and the path includes both ends with each step one
            // apart.
            foreach (var cell in map.allCells.Where(c => c.coords.x == 0 && c.coords.y != 2))
                map.SpawnObject(Prefab<Obstacle>(), cell.coords);
            var from = map.GetCell(new Vector3(-1, 0, 1));
            var to = map.GetCell(new Vector3(1, 0, -1));
            var path = map.GetPath(from, to);
            Assert.Equal(from, path[0]);
            Assert.Equal(to, path.Last());
            Assert.Contains(map.GetCell(new Vector3(0, 2, -2)), path);
            Assert.All(path.Zip(path.Skip(1)), step => Assert.Equal(1, map.GetDistance(step.First.coords, step.Second.coords)));
            // The shortest ways around two obstacles: four steps each.
            var around = new Region(2);
            around.SpawnObject(Prefab<Obstacle>(), Vector3.zero);
            around.SpawnObject(Prefab<Obstacle>(), new Vector3(1, -1, 0));
            // Counts include both ends, so 5 cells make four steps. (-1, -1, 2) and (1, 0, -1) are
            // 3 apart, but with (0, 0, 0) and (1, -1, 0) blocked the detour takes 4. The second
            // pair is already 4 apart.
            Assert.Equal(5, around.GetPath(around.GetCell(new Vector3(-1, -1, 2)), around.GetCell(new Vector3(1, 0, -1))).Count);
            Assert.Equal(5, around.GetPath(around.GetCell(new Vector3(-2, 1, 1)), around.GetCell(new Vector3(2, -1, -1))).Count);

            // The opening becomes a settlement. Plain GetPath still crosses it, but passing
            // typeof(Settlement) makes the path avoid settlements, and with no other way it
            // returns null.
            map.SpawnObject(Prefab<Settlement>(), new Vector3(0, 2, -2));
            Assert.NotNull(map.GetPath(from, to));
            Assert.Null(map.GetPath(from, to, typeof(Settlement)));
        }

        [Fact]
        public void GeneratedMapsKeepTheirSpacingAndReachEveryFreeCell()
        {
            Start();
            var full = new HashSet<RegionObject>();
            for (var i = 0; i < 20; i++)
            {
                var map = game.generator.Generate();
                // For each of the twenty maps, each rule's count must lie within its min and max.
                // Each spacing must also hold between every placed object and every other object
                // of the named type.
                foreach (var rule in game.generator.objects)
                {
                    var placed = map.allCells.Where(c => c.regionObject?.GetType() == rule.objectPrefab.GetType()).ToList();
                    Assert.InRange(placed.Count, rule.minCount, rule.maxCount);
                    // full gathers the prefabs of rules that hit their max in at least one map.
                    // The last assert needs all of them, so a max that no map reaches fails.
                    if (placed.Count == rule.maxCount)
                        full.Add(rule.objectPrefab);
                    foreach (var spacing in rule.objectPrefab.relationships)
                        Assert.All(placed, a => Assert.DoesNotContain(map.allCells, b => b != a &&
                            b.regionObject?.GetType() == spacing.otherObject.GetType() && map.GetDistance(a.coords, b.coords) < spacing.minDist));
                }

                var reached = new HashSet<RegionCell> { map.GetCell(map.GetAllObjectsOfType<Settlement>()[0].coords) };
                // Flood fill from the settlement: each pass takes the neighbours of the last edge
                // and keeps those that are not blocking and are new to reached. It stops when a
                // pass adds none. Empty cells count as open, since blocksPath != true holds when
                // regionObject is null.
                for (var edge = reached.ToList(); edge.Count > 0; edge = edge.SelectMany(c => c.neighbors).Where(c => c.regionObject?.blocksPath != true && reached.Add(c)).ToList()) { }
                Assert.Equal(map.allCells.Count(c => c.regionObject?.blocksPath != true), reached.Count);
            }
            // Every count reaches its max in some map.
            Assert.Equal(game.generator.objects.Count, full.Count);
        }

        [Fact]
        public void AMapWithNoRoomForTheBeastFailsAndCanGrow()
        {
            // Builds without Start so the grid can shrink to 2 before Test Setup generates, which
            // makes generation fail.
            Program.Build(1);
            game.generator.gridSize = 2;
            Click("Test Setup");
            Assert.Contains("Choice: Map Generation Failed", screen);
            Click("Try Again");
            Assert.Equal(new[] { "[Try Again]", "[Increase Grid Size]" }, Lines("["));
            for (var i = 0; i < 20 && screen.Contains("Map Generation Failed"); i++)
                Click("Increase Grid Size");
            Assert.Contains("Turns: 1", screen);
            // Clicks Increase Grid Size up to 20 times until a map generates; the grown map prints
            // one line per cell.
            Assert.Equal(region.allCells.Count, Lines("  (").Length);
        }

        [Fact]
        public void ReactionsRunChildrenFirstWaitTheirDelayAndStopAtARejection()
        {
            Start();
            var tree = game.reactionTree;
            var order = new List<string>();
            IPromise Note(string name)
            {
                order.Add(name);
                return Promise.Resolved();
            }
            // The first reaction adds a child while it runs. The child resolves right after its
            // parent and before the later siblings, giving first then child.
            tree.Add(() => { tree.Add(() => Note("child"), "child"); return Note("first"); }, "first");
            // The 0.5 second delay holds the tree: only two reactions have run and isResolving
            // stays true until "wait 1" lets time pass.
            tree.Add(() => Note("delayed"), 0.5f, "delayed");
            tree.Add(() => Note("last"), "last");
            game.ResolveReactionTree();
            Assert.Equal(new[] { "first", "child" }, order);
            Assert.True(tree.isResolving);
            Run("wait 1");
            Assert.Equal(new[] { "first", "child", "delayed", "last" }, order);
            Assert.False(tree.isResolving);

            // A rejection stops resolving, so the reaction queued after it never runs, and the
            // game still plays the next turn.
            tree.Add(() => Promise.Rejected(new Exception("broken")), "broken");
            tree.Add(() => Note("dropped"), "dropped");
            game.ResolveReactionTree();
            Assert.DoesNotContain("dropped", order);
            Tap(Free());
            Assert.Contains("Turns: 2", screen);

            // A RegionCompleteException rejection ends the expedition with the game-over text for
            // its condition, read back with show.
            tree.Add(() => Promise.Rejected(new RegionCompleteException(RegionEndCondition.SettlementDestroyed)), "end");
            game.ResolveReactionTree();
            Assert.Contains("Game Over: The beast has destroyed the settlement. You lose.", Run("show"));
        }

        [Fact]
        public void ReconLearnsEachTraitOnceUpToItsMax()
        {
            Start();
            for (var i = 0; i < 4; i++)
            {
                // Four recon taps beside the beast, away from crystals: the first three learn one
                // trait each and the fourth learns none. A tap there may open the sneak choice,
                // which Avoid closes before the next tap.
                Tap(region.allCells.First(c => c.regionObject == null && Distance(c.coords, beast.coords) == 1 && !region.IsObjectInRange<Crystal>(c.coords, 1)));
                Assert.Equal(i < 3 ? 1 : 0, Lines("Stamp: Learned").Length);
                if (screen.Contains("[Avoid]"))
                    Click("Avoid");
            }
            Assert.Contains("Recon: 3/3", screen);
            Assert.Contains("Beast: Element: Earth", screen);
            Assert.DoesNotContain("Beast: Modifier: ?", screen);

            UseDebugTool("Reveal Map");
            // With recon full, researching tracks teaches nothing, and the fight hands on Beast
            // Traits Discovered as 3.
            Tap(Free());
            Click("Researcher");
            Tap(Cells<Tracks>().Last());
            Assert.Empty(Lines("Stamp: Learned"));
            Tap(beast.coords);
            Click("Fight");
            Assert.Contains("{displayName=Beast Traits Discovered, weight=0.05, isPositive=True, value=3}", screen);
        }

        [Fact]
        public void TheSettlementChargesForWhatItCraftsAndHoldsThreeItems()
        {
            Start();
            var settlement = avatar;
            // Twenty materials come from the debug tool. Strong Defense at 5 and three Smoke Bombs
            // at 3 leave 20 - 5 - 9 = 6.
            UseDebugTool("Set Materials", "type 20", "click Apply");
            Tap(Free());
            Tap(settlement);
            Click("Craft Essence");
            Click("Strong Defense (5 materials)");
            Assert.Contains("Items: Essence: Defense+", screen);
            for (var i = 0; i < 3; i++)
            {
                Click("Craft Items");
                Click("Smoke Bomb (3 materials)");
            }
            Assert.Equal(new[] { "Items: Item 1: Smoke Bomb (1)", "Items: Item 2: Smoke Bomb (1)", "Items: Item 3: Smoke Bomb (1)" }, Lines("Items: Item"));
            Assert.Contains("Materials: 6", screen);
            Click("Craft Items");
            Assert.Contains("Choice: You cannot carry more items!", screen);
            Click("Back");
            Assert.Contains("Choice: Settlement", screen);
        }

        [Fact]
        public void TheBeastSeesYouWithTheShareOfCrystalsItAte()
        {
            Start();
            // Stands on the second cell of the beast's settlement-avoiding path to its closest
            // crystal or lure. The beast comes onto that cell, as the later equality shows, while
            // distracted.
            var target = region.GetClosestObject(beast.coords, typeof(Crystal), typeof(Lure));
            Tap(region.GetPath(region.GetCell(beast.coords), region.GetCell(target.coords), typeof(Settlement))[1]);
            Assert.Contains("Choice: The Beast is distracted and does not see you.", screen);
            Click("Avoid");
            Assert.Empty(Lines("Choice:"));
            Assert.Equal(avatar, beast.coords);

            var settlement = Cells<Settlement>()[0].coords;
            PlayUntil(() => Cells<Crystal>().Count == 0);
            // After every crystal is gone, visits to the settlement, each closed, pass up to 50
            // turns until the beast charges. Then only Fight is offered, and the duel records that
            // the player did not start it.
            for (var turn = 0; turn < 50 && !screen.Contains("It charges!"); turn++)
            {
                Tap(settlement);
                Click("Close");
            }
            Assert.Contains("Choice: The Beast sees you! It charges!", screen);
            Assert.Contains("[Fight]", screen);
            Assert.DoesNotContain("[Avoid]", screen);
            Click("Fight");
            Assert.StartsWith("== BeastsVisionDuel", screen);
            Assert.Contains("didPlayerStartFight=False", screen);
        }
    }
}

/*
 * Plays each main job from a fresh Start as a player would, from the opening screen through
 * walking, crystals, the shop, the beast's advance, the fight hand-off, companions and debug
 * tools. Every check reads Play.screen, the text the last command returned, either whole or
 * through Lines and Cell. The tests share Play's static state and run one at a time, as the
 * assembly attribute in Play sets.
 */
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Expedition;
using BeastBreaker.RegionObjects;
using UnityEngine;
using Xunit;
using static BeastBreaker.Tests.Play;

namespace BeastBreaker.Tests
{
    // One test a job of the jobs list, played as a player would.
    public class JobTests
    {
        /// <summary>
        /// Kept in button order. StartAnExpedition and DebugTools compare Lines("[") against this
        /// array, and DebugTools also indexes into it.
        /// </summary>
        static readonly string[] companions = { "Perfumer", "Researcher", "Scout", "Climber", "Courier", "Forager", "Miner", "Mail Carrier" };

        [Fact]
        public void StartAnExpedition()
        {
            Start();
            var crystals = Cells<Crystal>().Count;
            // Each cell prints one line starting with two spaces and "(", and this map has 91 of
            // them.
            Assert.Equal(91, Lines("  (").Length);
            Assert.Equal(Cells<Settlement>()[0].coords, avatar);
            // Only the avatar's cell and its neighbours start visible; every other cell starts
            // unexplored. Later tests rely on this when they pick far cells.
            Assert.All(region.allCells, c => Assert.StartsWith(Distance(c.coords, avatar) <= 1 ? "visible" : "unexplored", Cell(c.coords)));
            Assert.Contains("Materials: 0", screen);
            Assert.Contains("Recon: 0/3", screen);
            Assert.Contains($"Crystals: 0/{crystals}", screen);
            Assert.Contains("Turns: 1", screen);
            Assert.Equal(crystals, Lines("Bonus:").Count(l => l.Contains("???")));
            Assert.Equal(new[] { "Beast: Crystal Wyrm", "Beast: Level ? Strength ? Defense ? Aggro ?", "Beast: Element: ?", "Beast: Modifier: ?", "Beast: Modifier: ?" }, Lines("Beast:"));
            Assert.Equal(companions.Select(c => $"[{c}]"), Lines("["));
        }

        [Fact]
        public void Walk()
        {
            Start();
            var from = avatar;
            var to = Free(c => Distance(c.coords, from) >= 3).coords;
            Tap(to);
            Assert.Equal(to, avatar);
            Assert.Contains("Turns: 2", screen);
            Assert.All(region.GetCellsInRange(to, 1), c => Assert.StartsWith("visible", Cell(c.coords)));
            // Cells left behind go to fog, not back to unexplored. The settlement's own cell is
            // left out of that check.
            Assert.All(region.GetCellsInRange(from, 1).Where(c => c.regionObject is not Settlement), c => Assert.StartsWith("fog", Cell(c.coords)));

            // Neither the tapped obstacle nor a tap at (9, 0, -9) moves the avatar or spends a
            // turn, so Turns stays 2.
            Tap(Cells<Obstacle>()[0]);
            Run("tap 9 0 -9");
            Assert.Equal(to, avatar);
            Assert.Contains("Turns: 2", screen);
        }

        [Fact]
        public void Materials()
        {
            Start();
            var material = Cells<RegionObjects.Material>()[0].coords;
            Tap(material);
            Assert.Contains("Stamp: +3 materials!", screen);
            Assert.Contains("Materials: 3", screen);
            // Split(';')[0] keeps the visibility part of the cell's line, which goes on with more
            // fields such as the decor.
            Assert.Equal("visible", Cell(material).Split(';')[0]);
        }

        [Fact]
        public void TowerRevealsItsLinesUpToABlockingObject()
        {
            Start(2);
            var tower = Cells<Tower>()[0].coords;
            Tap(tower);
            var lines = new List<Vector3>();
            // Walks each direction out from the tower until the cell falls off the map. seen
            // starts true and is cleared after the first cell whose object blocks paths, so that
            // cell is still listed and visible while every cell past it must be unexplored. For
            // example, with an obstacle at tower + 2d, both tower + d and tower + 2d are seen, and
            // tower + 3d onward is not.
            foreach (var dir in Region.neighborDirs)
            {
                var seen = true;
                for (var c = tower + dir; region.GetCell(c) != null; c += dir)
                {
                    if (Distance(c, tower) > 1)
                        Assert.StartsWith(seen ? "visible" : "unexplored", Cell(c));
                    if (seen)
                        lines.Add(c);
                    seen &= region.GetCell(c).regionObject?.blocksPath != true;
                }
            }
            Assert.Contains(lines, c => Distance(c, tower) > 2);
            var far = Free(c => Distance(c.coords, tower) >= 3).coords;
            Tap(far);
            // After the avatar walks off, the line cells over one step from the new spot are fog,
            // settlements aside.
            Assert.All(lines.Where(c => Distance(c, far) > 1 && region.GetCell(c).regionObject is not Settlement), c => Assert.StartsWith("fog", Cell(c)));
        }

        [Fact]
        public void CrystalSeenTeachesItsBonus()
        {
            Start();
            var crystal = (Crystal)Cells<Crystal>()[0].regionObject;
            Tap(Free(c => Distance(c.coords, crystal.coords) == 1));
            Assert.Contains("Stamp: Learned Bonus!", screen);
            // The bonus shown is the buff at the crystal's index, numbered from 1, so index 0
            // shows as "1:".
            Assert.Contains($"Bonus: <color=white>{crystal.crystalIndex + 1}: {region.stats.beastBuffs[crystal.crystalIndex].type}</color>", screen);
        }

        [Fact]
        public void ReconNextToTheBeast()
        {
            Start();
            // A free cell next to the beast with no crystal within one step. The single Learned
            // stamp then comes from recon and not from a crystal's bonus.
            Tap(region.allCells.First(c => c.regionObject == null && Distance(c.coords, beast.coords) == 1 && !region.IsObjectInRange<Crystal>(c.coords, 1)));
            Assert.Single(Lines("Stamp: Learned "));
            Assert.Matches("Stamp: Learned (Element|Strength|Weakness)!", screen);
            Assert.Contains("Recon: 1/3", screen);
            Assert.Contains("Beast: Level 1 Strength 5 Defense 3 Aggro 2", screen);
        }

        [Fact]
        public void SettlementShop()
        {
            Start();
            var settlement = avatar;
            // Gathering one material gives 3. Strong Attack at 5 is refused, then Heal at 2 and
            // Snare at 1 spend exactly those 3.
            Tap(Cells<RegionObjects.Material>().First(c => Distance(c.coords, beast.coords) >= 2));
            Tap(settlement);
            Assert.Contains("Choice: Settlement", screen);
            Click("Craft Essence");
            Click("Strong Attack (5 materials)");
            Assert.Contains("Choice: You can't afford to craft that!", screen);
            Click("OK");
            Click("Craft Essence");
            Click("Heal (2 materials)");
            Assert.Contains("Items: Essence: Heal", screen);
            Click("Craft Items");
            Click("Snare (1 materials)");
            Assert.Contains("Items: Item 1: Snare (3)", screen);
            Assert.Contains("Materials: 0", screen);
            Click("Close");
            Assert.Empty(Lines("Choice:"));
        }

        [Fact]
        public void BeastEatsTheCrystalsThenDestroysTheSettlement()
        {
            Start();
            var from = beast.coords;
            Tap(Free());
            Assert.Equal(1, Distance(from, beast.coords));
            // One turn moves the beast one step and leaves Tracks where it stood.
            Assert.IsType<Tracks>(region.GetCell(from).regionObject);

            var crystals = Cells<Crystal>().Count;
            PlayUntil(() => Cells<Crystal>().Count == 0);
            Assert.Contains($"Crystals: {crystals}/{crystals}", screen);
            Assert.Equal(crystals, Lines("Bonus: <color=yellow>").Count(l => l.EndsWith("*</color>")));
            PlayUntil(() => screen.Contains("Game Over: The beast has destroyed the settlement. You lose."));
        }

        [Fact]
        public void SneakUpOnTheBeastAndFight()
        {
            Start();
            // Tapping the beast's cell while unseen offers Fight or Avoid. Fight switches to the
            // duel scene, whose header then starts the screen, and prints the data handed to it.
            Tap(beast.coords);
            Assert.Contains("Choice: You sneak up on the beast.", screen);
            Assert.Contains("[Avoid]", screen);
            Click("Fight");
            Assert.StartsWith("== BeastsVisionDuel", screen);
            Assert.Contains("Handed on: ExpeditionData {beast={identity=Crystal Wyrm, level=1}}", screen);
            Assert.Contains("Handed on: TrackingData {beastIdentity=Crystal Wyrm, beastStats={strength=5, defense=3, level=1, aggro=2, modifiers=", screen);
            // Nothing was crafted, so the essence is None and all three item slots are none.
            Assert.Contains("essenceType=None, essenceStrength=0, consumables=[none, none, none], didPlayerStartFight=True", screen);
        }

        [Fact]
        public void CompanionsShowTheirHintAndServeOnce()
        {
            Start();
            Click("Perfumer");
            Assert.Contains("Companion: Perfumer", screen);
            Assert.Contains("Hint: Send to a visible cell to leave a lure for the beast.", screen);
            Assert.Equal(new[] { "[Cancel]" }, Lines("["));
            Click("Cancel");
            Assert.Equal(companions.Select(c => $"[{c}]"), Lines("["));

            var material = Cells<RegionObjects.Material>()[0];
            // The Forager gives 3 for each material cell within one step of the tapped one, the
            // tapped cell included, so two in range give 6.
            var gathered = 3 * region.GetCellsInRange(material.coords, 1).Count(c => c.regionObject is RegionObjects.Material);
            Click("Forager");
            Tap(material);
            Assert.Contains($"Stamp: +{gathered} materials!", screen);
            Assert.Contains($"Materials: {gathered}", screen);
            Assert.Contains("[~~Forager~~] (can't click)", screen);
            // For a missing button, Click returns the runner's message, and that message also
            // replaces Play.screen.
            Assert.Equal("No button 'Forager' to click.", Click("Forager"));
        }

        [Fact]
        public void StatTrackingIsHandedOn()
        {
            Start();
            var material = Cells<RegionObjects.Material>()[0];
            var gathered = 3 * region.GetCellsInRange(material.coords, 1).Count(c => c.regionObject is RegionObjects.Material);
            Click("Forager");
            Tap(material);
            // A second material, walked onto, adds 3, so Resources Collected reads gathered + 3.
            Tap(Cells<RegionObjects.Material>().First(c => Distance(c.coords, beast.coords) >= 2));
            Tap(beast.coords);
            Click("Fight");
            Assert.Contains("stats=[{displayName=Companions Used, weight=0.03, isPositive=True, value=1}, " +
                "{displayName=Beast Traits Discovered, weight=0.05, isPositive=True, value=1}, " +
                $"{{displayName=Resources Collected, weight=0.01, isPositive=True, value={gathered + 3}}}]", screen);
        }

        [Fact]
        public void DebugTools()
        {
            Start();
            Run("key BackQuote");
            // BackQuote toggles the tools, whose four buttons are listed after the companion
            // buttons.
            Assert.Equal(new[] { "[Set Materials]", "[Reveal Map]", "[Switch Companion]", "[Reactivate Companion]" }, Lines("[").Skip(companions.Length));
            Click("Set Materials");
            Assert.Contains("Value: _", Click("Apply"));
            Run("type 12");
            Click("Apply");
            Assert.Contains("Materials: 12", screen);

            Click("Reveal Map");
            Assert.All(region.allCells, c => Assert.StartsWith("visible", Cell(c.coords)));

            Click("Switch Companion");
            // Switch Companion takes the slot first and then the companion, so the Perfumer's
            // first slot now holds the Miner.
            Click("Perfumer");
            Click("Miner");
            Assert.Equal("[Miner]", Lines("[")[0]);

            Click("Forager");
            Tap(Cells<RegionObjects.Material>()[0]);
            Click("Reactivate Companion");
            Click("Forager");
            // The Forager comes back usable at index 5, its place in companions.
            Assert.Equal("[Forager]", Lines("[")[5]);

            Run("key BackQuote");
            Assert.DoesNotContain("[Set Materials]", screen);
        }

        [Fact]
        public void ResolutionHackTakesTheLargestResolution()
        {
            Start();
            Assert.StartsWith("== Expedition: 2560x1440 full screen, vSync 0 ==", screen);
        }

        [Fact]
        public void RandomSpriteDecoratesEachCell()
        {
            Start();
            UseDebugTool("Reveal Map");
            // After Reveal Map every cell line carries "; decor " and its sprite. Some cells must
            // be bare, and each sprite must appear both plain and flipped.
            var decor = Lines("  (").Select(l => l.Split("; decor ")[1]).ToList();
            Assert.Contains("none", decor);
            Assert.All(new[] { "Grass", "Rocks", "Flowers" }, sprite => Assert.Contains(sprite, decor));
            Assert.All(new[] { "Grass", "Rocks", "Flowers" }, sprite => Assert.Contains(sprite + " flipped", decor));
        }
    }
}

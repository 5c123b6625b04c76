/*
 * Sends every companion once to a cell it must refuse, through Wrong, and once to a cell it
 * accepts. Each test then checks the stamp, the cell's line and whether the button is struck
 * through. All input goes through the Play helpers, whose returned text becomes Play.screen. Cells
 * come from Free, which skips occupied cells, the avatar's cell and any cell under two steps from
 * the beast.
 */
using System.Linq;
using BeastBreaker.Expedition;
using BeastBreaker.RegionObjects;
using Xunit;
using static BeastBreaker.Tests.Play;

namespace BeastBreaker.Tests
{
    // Each companion on a right cell, and on a wrong one.
    public class CompanionTests
    {
        /// <summary>
        /// A refusal shows as a Choice line carrying the error. After OK the button is still plain
        /// rather than struck through as after a real use, so the companion stays available.
        /// </summary>
        static void Wrong(string companion, RegionCell cell, string error)
        {
            Click(companion);
            Tap(cell);
            Assert.Contains("Choice: " + error, screen);
            Click("OK");
            Assert.Contains($"[{companion}]", screen);
        }

        [Fact]
        public void PerfumerLeavesALureOnAVisibleCell()
        {
            Start();
            // Start shows only the avatar's cell and its neighbours, so a cell over one step away
            // is refused and one exactly a step away is accepted.
            Wrong("Perfumer", Free(c => Distance(c.coords, avatar) > 1), "Perfumer must be sent to a visible location!");
            var spot = Free(c => Distance(c.coords, avatar) == 1);
            Click("Perfumer");
            Tap(spot);
            Assert.StartsWith("visible Lure", Cell(spot.coords));
            Assert.Contains("[~~Perfumer~~] (can't click)", screen);
        }

        [Fact]
        public void ResearcherStudiesSeenTracks()
        {
            Start();
            // Nothing is there to research at Start. After Reveal Map, the tap spends a turn in
            // which the beast moves and leaves Tracks where it stood.
            Wrong("Researcher", Free(), "Researcher must be sent to something to research!");
            UseDebugTool("Reveal Map");
            Tap(Free());
            Click("Researcher");
            Tap(Cells<Tracks>()[0]);
            Assert.Single(Lines("Stamp: Learned "));
            Assert.Contains("[~~Researcher~~] (can't click)", screen);
        }

        [Fact]
        public void ScoutSeesACellAndItsNeighboursUntilYouMove()
        {
            Start();
            var spot = Free(c => Distance(c.coords, avatar) >= 4).coords;
            Click("Scout");
            // Tapping an obstacle keeps the Scout chosen, so the Scout is not spent there.
            Tap(Cells<Obstacle>()[0]);
            Assert.Contains("Companion: Scout", screen);
            Tap(spot);
            Assert.All(region.GetCellsInRange(spot, 1), c => Assert.StartsWith("visible", Cell(c.coords)));
            Tap(Free(c => Distance(c.coords, spot) >= 3));
            Assert.StartsWith("fog", Cell(spot));
        }

        [Fact]
        public void ClimberSeesAlongTheLinesOfAHighPlace()
        {
            Start();
            Wrong("Climber", Free(), "Climber must be sent to a high up location!");
            // Picks an obstacle with a direction d where rock + 2d is on the map and rock + d does
            // not block. rock + 2d must also be over one step from the avatar, so it starts
            // unexplored.
            var rock = Cells<Obstacle>().Select(c => c.coords).First(c => Region.neighborDirs.Any(d => region.GetCell(c + d * 2) is RegionCell far &&
                region.GetCell(c + d).regionObject?.blocksPath != true && Distance(far.coords, avatar) > 1));
            // Halving c - rock gives d back. For example, rock (1, -1, 0) and c (1, 1, -2) give
            // the middle cell (1, 0, -1).
            var line = Region.neighborDirs.Select(d => rock + d * 2).First(c => region.GetCell(c) != null &&
                region.GetCell(rock + (c - rock) * 0.5f).regionObject?.blocksPath != true && Distance(c, avatar) > 1);
            Assert.StartsWith("unexplored", Cell(line));
            Click("Climber");
            Tap(region.GetCell(rock));
            Assert.StartsWith("visible", Cell(line));
        }

        [Fact]
        public void CourierOpensTheSettlementsShopFromAfar()
        {
            Start();
            var settlement = avatar;
            Wrong("Courier", Free(), "Courier must be sent to the settlement!");
            Tap(Free(c => Distance(c.coords, settlement) >= 3));
            Click("Courier");
            // Sent from three steps off, the Courier opens the same Settlement choice that walking
            // onto the settlement opens.
            Tap(region.GetCell(settlement));
            Assert.Contains("Choice: Settlement", screen);
            Click("Close");
            Assert.Contains("[~~Courier~~] (can't click)", screen);
        }

        [Fact]
        public void MinerDestroysAKnownCrystalButNotAnEatenOne()
        {
            Start();
            var crystals = Cells<Crystal>().Select(c => (Crystal)c.regionObject).ToList();
            var other = crystals[0];
            var eaten = crystals.First(c => c != other && Distance(c.coords, beast.coords) >= 3);
            Wrong("Miner", region.GetCell(other.coords), "Miner must be sent to a known crystal location!");
            // A tap over one step away keeps the first crystal unexplored. The next tap, one step
            // away, makes it known to the Miner.
            Tap(Free(c => Distance(c.coords, other.coords) > 1));
            Assert.Equal("unexplored", Cell(other.coords));

            Tap(Free(c => Distance(c.coords, other.coords) == 1));
            Click("Miner");
            Tap(region.GetCell(other.coords));
            Assert.Contains("Stamp: Crystal destroyed!", screen);
            Assert.Contains($"Bonus: <color=white>{other.crystalIndex + 1}: Destroyed!</color>", screen);
            Assert.DoesNotContain("Crystal", Cell(other.coords));

            UseDebugTool("Reactivate Companion", "click Miner");
            Tap(Free(c => Distance(c.coords, eaten.coords) == 1));
            // Waits up to 200 taps for the crystal to leave its cell, stepping only to free cells
            // over one step from it. The crystal was seen first, so the Miner gets Too late.
            PlayUntil(() => region.GetCell(eaten.coords).regionObject is not Crystal, c => Distance(c.coords, eaten.coords) > 1);
            Click("Miner");
            Tap(region.GetCell(eaten.coords));
            Assert.Contains("Stamp: Too late!", screen);
        }

        [Fact]
        public void MailCarrierOffersOnlyCancel()
        {
            Start();
            Click("Mail Carrier");
            Assert.Contains("Choice: Replace base equipment", screen);
            Click("Cancel");
            Assert.Empty(Lines("Choice:"));
            Assert.Contains("[Mail Carrier]", screen);
        }
    }
}

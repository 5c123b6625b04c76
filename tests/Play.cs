using System;
using System.Collections.Generic;
using System.Linq;
using BeastBreaker.Example;
using BeastBreaker.Expedition;
using BeastBreaker.RegionObjects;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeastBreaker.Tests
{
    // Plays the scene that the start builds, through the start's own commands.
    static class Play
    {
        /// <summary>
        /// Holds only the output of the last command; Cell and Lines read from it.
        /// </summary>
        public static string screen;

        public static RegionViewController game => RegionViewController.I;
        public static Region region => game.region;
        public static Vector3 avatar => game.avatarCoords;
        /// <summary>
        /// Single throws unless the region holds exactly one beast.
        /// </summary>
        public static Beast beast => region.GetAllObjectsOfType<Beast>().Cast<Beast>().Single();

        public static string Start(int seed = 1)
        {
            Program.Build(seed);
            return Run("click Test Setup");
        }

        public static string Run(string command) => screen = Program.Run(command);
        public static string Click(string label) => Run("click " + label);
        public static string Tap(Vector3 c) => Run($"tap {c.x} {c.y} {c.z}");
        public static string Tap(RegionCell cell) => Tap(cell.coords);

        // Opens the debug tools, clicks the tool, runs the commands that follow and closes them.
        public static void UseDebugTool(string tool, params string[] commands)
        {
            Run("key BackQuote");
            Click(tool);
            foreach (var command in commands)
                Run(command);
            Run("key BackQuote");
        }

        public static List<RegionCell> Cells<T>() => region.allCells.Where(c => c.regionObject is T).ToList();

        // A cell with nothing on it, off the beast's next steps, that passes the test.
        public static RegionCell Free(Func<RegionCell, bool> where = null) => region.allCells.First(c =>
            c.regionObject == null && region.GetDistance(c.coords, beast.coords) >= 2 && c.coords != avatar && (where == null || where(c)));

        public static int Distance(Vector3 a, Vector3 b) => region.GetDistance(a, b);

        // The screen's line of a cell, without its coordinates.
        public static string Cell(Vector3 c) =>
            screen.Split('\n').Single(l => l.StartsWith($"  ({(int)c.x}, {(int)c.y}, {(int)c.z}) ")).Trim().Split(") ", 2)[1];

        /// <summary>
        /// Trimming '\r' lets exact comparisons hold on CRLF output.
        /// </summary>
        public static string[] Lines(string prefix) => screen.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(prefix)).ToArray();

        // Moves away from the beast, out of its way, until the test holds; closes what opens.
        public static void PlayUntil(Func<bool> done, Func<RegionCell, bool> where = null)
        {
            // The 200-turn cap makes a goal that is never reached fail the assert instead of
            // looping forever.
            for (var turn = 0; turn < 200 && !done(); turn++)
                Tap(Free(where));
            Assert.True(done());
        }
    }
}

// Stand-in for UnityAsync's Await: waits in game time, resumed by the frame loop.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityAsync
{
    public static class Await
    {
        public static WaitForSeconds Seconds(float seconds) => new WaitForSeconds(seconds);
    }

    public readonly struct WaitForSeconds
    {
        readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }

        public TaskAwaiter GetAwaiter() => PlayerLoop.Delay(seconds).GetAwaiter();

        // The owner is the object the wait belongs to; this stand-in does not cancel with it.
        public Task ConfigureAwait(Object owner) => PlayerLoop.Delay(seconds);
    }
}

// Stand-in for Unity's player loop, which the start calls: one frame runs Start, Update and OnGUI of
// the active behaviours, then what became due (timers, continuations), on one thread with a
// SynchronizationContext so that await resumes there. Exceptions are logged and play goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        sealed class FrameContext : SynchronizationContext
        {
            public readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => posted.Enqueue((callback, state));
            public override void Send(SendOrPostCallback callback, object state) => callback(state);
        }

        static readonly FrameContext context = new FrameContext();
        static readonly List<(float due, TaskCompletionSource done)> timers = new List<(float, TaskCompletionSource)>();

        // input runs first, as Unity's event system hands clicks on before Update.
        public static void RunFrame(Action input = null)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Time.time += Time.deltaTime;
            context.Post(_ => input?.Invoke(), null);
            Drain();

            var behaviours = GameObject.Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
                Send(behaviour, "Update");
            // This stub sends OnGUI once per frame, while Unity can call it several times a frame,
            // once per GUI event such as layout and repaint. Unity also sends FixedUpdate and
            // LateUpdate, which this stub never does.
            foreach (var behaviour in behaviours)
                Send(behaviour, "OnGUI");
            Input.EndFrame();
            GUI.EndFrame();

            foreach (var timer in timers.Where(t => t.due <= Time.time + 0.001f).ToArray())
            {
                timers.Remove(timer);
                context.Post(_ => timer.done.SetResult(), null);
            }
            Drain();
        }

        public static void Run(float seconds)
        {
            for (var t = 0f; t < seconds - 0.001f; t += Time.deltaTime)
                RunFrame();
        }

        public static Task Delay(float seconds)
        {
            var done = new TaskCompletionSource();
            timers.Add((Time.time + seconds, done));
            return done.Task;
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                behaviour.Send(message);
        }

        static void Drain()
        {
            while (context.posted.TryDequeue(out var post))
            {
                try
                {
                    post.Item1(post.Item2);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

// Every test that needs the game shares one GameLoop, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Engine.Tests
{
    /// <summary>
    /// Runs one GameLoop on its own thread, as Main does; tests hand it work that runs in its
    /// Update, on the game's thread.
    /// </summary>
    public static class GameHost
    {
        static readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();
        static GameLoop game;

        public static GameLoop Game
        {
            get { Start(); return game; }
        }

        static void Start()
        {
            lock (work)
            {
                if (game != null)
                    return;
                ManualResetEventSlim created = new ManualResetEventSlim();
                Thread thread = new Thread(() =>
                {
                    game = new GameLoop();
                    new Pump(game);
                    created.Set();
                    game.Run();
                });
                thread.IsBackground = true;
                thread.Start();
                created.Wait();
            }
        }

        /// <summary>
        /// Runs the action in the next Update and rethrows what it throws.
        /// </summary>
        public static void Run(Action action)
        {
            Start();
            ExceptionDispatchInfo error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Enqueue(() =>
            {
                try { action(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the game stopped updating");
            if (error != null)
                error.Throw();
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// Lets the game run the given number of updates.
        /// </summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Run(() => { });
        }

        /// <summary>
        /// Makes a component on the game's thread and takes it out of the game's updates, so a
        /// test drives it by hand.
        /// </summary>
        public static T Detached<T>(Func<T> create) where T : IGameComponent
        {
            return Run(() =>
            {
                T component = create();
                game.Components.Remove(component);
                return component;
            });
        }

        /// <summary>
        /// Checks the condition in each update, for up to the given number of updates; true once
        /// it holds.
        /// </summary>
        public static bool Until(Func<bool> condition, int updates = 30)
        {
            bool held = false;
            Action check = null;
            check = () =>
            {
                held = condition();
                if (!held && --updates > 0)
                    work.Enqueue(check);
            };
            Run(check);
            while (!held && updates > 0)
                Thread.Sleep(5);
            return held;
        }

        class Pump : GameComponent
        {
            public Pump(Game game) : base(game)
            {
                game.Components.Add(this);
            }

            public override void Update(GameTime gameTime)
            {
                // Only what was queued before this update; work queued now waits for the next.
                Action action;
                for (int count = work.Count; count > 0 && work.TryDequeue(out action); count--)
                    action();
            }
        }
    }
}

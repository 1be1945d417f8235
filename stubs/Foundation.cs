// Stand-in for Xamarin.iOS's Foundation framework: only the members the game calls. On the
// desktop the "main thread" is the thread that ran UIApplication.Main, which is the game's thread.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;

namespace Foundation
{
    /// <summary>Names a class for the host, as UIApplication.Main looks delegates up by it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    public class NSObject : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class NSDictionary : NSObject
    {
    }

    /// <summary>
    /// The host's main-thread dispatch for the MonoGame game: an action from the game's thread runs
    /// at once, one from another thread runs at the game's next update.
    /// </summary>
    public static class MainThread
    {
        static readonly ConcurrentQueue<Action> _pending = new ConcurrentQueue<Action>();
        static Game _dispatchingGame;

        public static Thread Thread { get; internal set; }

        extension(Game game)
        {
            /// <summary>The running game, as MonoGame keeps it.</summary>
            public static Game Instance => (Game)typeof(Game).GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

            public void InvokeOnMainThread(Action action)
            {
                if (Thread.CurrentThread == MainThread.Thread)
                {
                    action();
                    return;
                }
                _pending.Enqueue(action);
                lock (_pending)
                {
                    if (_dispatchingGame != game)
                    {
                        _dispatchingGame = game;
                        game.Components.Add(new Dispatcher(game));
                    }
                }
            }
        }

        class Dispatcher : GameComponent
        {
            public Dispatcher(Game game) : base(game) { }

            public override void Update(GameTime gameTime)
            {
                while (_pending.TryDequeue(out var action))
                    action();
            }
        }
    }
}

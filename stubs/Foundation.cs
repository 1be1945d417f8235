// Stand-in for Xamarin.iOS's Foundation framework: only the members the game calls. On the
// desktop the "main thread" is the thread that ran UIApplication.Main, which is the game's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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

        public void InvokeOnMainThread(Action action) { Game.Instance.InvokeOnMainThread(action); }
    }

    public class NSString : NSObject
    {
        readonly string _value;

        public NSString(string value) { _value = value; }

        public static implicit operator NSString(string value) { return value == null ? null : new NSString(value); }

        public static implicit operator string(NSString value) { return value?._value; }

        public override string ToString() { return _value; }

        public override bool Equals(object obj) { return obj is NSString other && other._value == _value; }

        public override int GetHashCode() { return _value == null ? 0 : _value.GetHashCode(); }
    }

    public class NSNumber : NSObject
    {
        public NSNumber(int value) { FloatValue = value; }

        protected NSNumber(float value) { FloatValue = value; }

        public float FloatValue { get; }

        public override string ToString() { return FloatValue.ToString(CultureInfo.InvariantCulture); }
    }

    public class NSDecimalNumber : NSNumber
    {
        public NSDecimalNumber(string value) : base(float.Parse(value, CultureInfo.InvariantCulture)) { }
    }

    public class NSData : NSObject
    {
        readonly byte[] _bytes;

        public NSData(byte[] bytes) { _bytes = bytes; }

        public System.IO.Stream AsStream() { return new System.IO.MemoryStream(_bytes, false); }

        public bool Save(string path, bool atomically)
        {
            System.IO.File.WriteAllBytes(path, _bytes);
            return true;
        }
    }

    public class NSDictionary : NSObject
    {
        readonly List<NSObject> _values = new List<NSObject>();

        /// <summary>
        /// Only the values are read back; the key is not kept.
        /// </summary>
        public static NSDictionary FromObjectAndKey(NSObject obj, NSObject key)
        {
            var dictionary = new NSDictionary();
            dictionary._values.Add(obj);
            return dictionary;
        }

        public NSObject[] Values { get { return _values.ToArray(); } }
    }

    public class NSSet : NSObject
    {
        internal string[] Strings { get; private set; }

        public static NSSet MakeNSObjectSet<T>(IEnumerable<string> values) where T : NSObject
        {
            return new NSSet { Strings = values.Distinct().ToArray() };
        }
    }

    public class NSError : NSObject
    {
        public NSError(string localizedDescription) { LocalizedDescription = localizedDescription; }

        public string LocalizedDescription { get; }

        public override string ToString() { return LocalizedDescription; }
    }

    public class NSUrl : NSObject
    {
        readonly string _urlString;

        public NSUrl(string urlString) { _urlString = urlString; }

        public override string ToString() { return _urlString; }
    }

    public class NSDate : NSObject
    {
        public DateTime Value { get; private set; }

        public static explicit operator NSDate(DateTime value) { return new NSDate { Value = value.ToUniversalTime() }; }

        public static explicit operator DateTime(NSDate value) { return value.Value; }
    }

    public class NSTimeZone : NSObject
    {
        public static NSTimeZone LocalTimeZone { get { return new NSTimeZone(); } }
    }

    public class NSLocale : NSObject
    {
        public NSLocale(string countryCode, string currencyCode, string currencySymbol)
        {
            CountryCode = countryCode;
            CurrencyCode = currencyCode;
            CurrencySymbol = currencySymbol;
        }

        public string CountryCode { get; }

        public string CurrencyCode { get; }

        public string CurrencySymbol { get; }
    }

    public class NSNotification : NSObject
    {
    }

    /// <summary>
    /// Nothing on the desktop posts the application's notifications (it never goes to the
    /// background), so an observer is never called.
    /// </summary>
    public class NSNotificationCenter : NSObject
    {
        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        public NSObject AddObserver(NSString name, Action<NSNotification> handler)
        {
            return new NSObject();
        }

        public void RemoveObserver(NSObject observer)
        {
        }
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
                _Post(game, action);
            }
        }

        /// <summary>
        /// Runs the action at the game's next update, as the host delivers its callbacks later on
        /// the main thread; with no game running it is dropped.
        /// </summary>
        internal static void Post(Action action)
        {
            var game = Game.Instance;
            if (game != null)
                _Post(game, action);
        }

        static void _Post(Game game, Action action)
        {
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

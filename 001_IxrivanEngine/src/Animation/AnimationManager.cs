using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Gui;

namespace Ixrivan.Engine.Animation
{
    public partial class AnimationManager : GameComponent
    {
        /// <summary>
        /// Name of the animation slot a sprite plays its animation in unless it names another.
        /// </summary>
        public const string DEFAULT_ANIMATION_NAME = "default";

        /// <summary>
        /// The manager last created; windows play their actions through it.
        /// </summary>
        public static AnimationManager Instance { get; private set; }

        public AnimationManager(Game game)
            : base(game)
        {
            Instance = this;
        }

        #region Public Methods
        /// <summary>
        /// Process the specified player.
        /// </summary>
        /// <param name="player">The player to process.</param>
        public void Play(AnimationPlayerBase player)
        {
            // Playback is deferred: the player joins the active list on the next Update.
            _AddPlayerToAdd(player);
        }

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Adds the specified player.
        /// </summary>
        /// <param name="player">Player.</param>
        private void _AddPlayerToAdd(AnimationPlayerBase player)
        {
            // A player must not be queued or active twice; only debug builds check this.
            Debug.Assert(!(_activePlayers.Contains(player) || _playersToAdd.Contains(player)));

            _playersToAdd.Add(player);
        }
        #endregion Private Methods

        #region Overrides
        public override void Update(GameTime gameTime)
        {
            // Ended players are collected first and removed afterwards, because removing from
            // _activePlayers while enumerating it would throw.
            var endedPlayers = _GetListFromPool<AnimationPlayerBase>();

            foreach (var player in _activePlayers)
            {
                player.Update(gameTime);

                if (player.IsEnded)
                {
                    endedPlayers.Add(player);
                }
            }

            if (endedPlayers.Count > 0)
            {
                foreach (var player in endedPlayers)
                {
                    _activePlayers.Remove(player);
                }
            }

            ReturnListToPool(endedPlayers);

            // Queued players are activated after the ended ones are culled, so a new player is
            // first updated on the following frame.
            foreach (var playerToAdd in _playersToAdd)
            {
                Debug.Assert(_activePlayers.Contains(playerToAdd) == false);
                _activePlayers.Add(playerToAdd);
            }
            _playersToAdd.Clear();
        }
        #endregion

        #region Public Auxiliary Methods
        /// <summary>
        /// Stop all animations.
        /// </summary>
        public void StopAllAnimations()
        {
            // Both lists are cleared, so the ToList snapshot handed to the pool is always empty.
            _playersToAdd.Clear();
            _activePlayers.Clear();
            ReturnListToPool(_activePlayers.ToList());
        }
        #endregion Public Auxiliary Methods

        /// <summary>
        /// Stops the player: it is not updated again.
        /// </summary>
        public void Stop(AnimationPlayerBase player)
        {
            _playersToAdd.Remove(player);
            _activePlayers.Remove(player);
        }

        #region List Pool
        /// <summary>
        /// An empty list, reused from the pool when one is there.
        /// </summary>
        private static List<T> _GetListFromPool<T>()
        {
            return ListPool<T>.Lists.Count > 0 ? ListPool<T>.Lists.Pop() : new List<T>();
        }

        /// <summary>
        /// Clears the list and keeps it for a later _GetListFromPool.
        /// </summary>
        private static void ReturnListToPool<T>(List<T> list)
        {
            list.Clear();
            ListPool<T>.Lists.Push(list);
        }

        private static class ListPool<T>
        {
            public static readonly Stack<List<T>> Lists = new Stack<List<T>>();
        }
        #endregion

        #region Private Fields
        private readonly List<AnimationPlayerBase> _activePlayers = new List<AnimationPlayerBase>(128);
        private readonly List<AnimationPlayerBase> _playersToAdd = new List<AnimationPlayerBase>(128);
        #endregion
    }
}

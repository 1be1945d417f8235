/*
 * Adapts a Game Center GKPlayer to the game's Friend type. The id and display name are copied from
 * the player when it is constructed, and the name falls back to a fixed default when empty. The
 * picture is fetched through the shared GcPicCache.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GameKit;
using Foundation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine;
using UIKit;
using ParkingMania.Services.Leaderboards;

namespace ParkingMania.Services.Friends
{
    /// <summary>
    /// Inner data wrapper around <see cref="GKPlayer"/> implementing interface <see cref="Friend"/>.
    /// </summary>
    public partial class FriendGameCenter : Friend
    {
        const string DEFAULT_NAME = "Game Center user";
        string _gcId;
        GKPlayer _player;

        string _realName;

        public string GcId
        {            
            get {return _gcId;}
        }        

        public FriendGameCenter(GKPlayer player) : base(FriendType.GameCenter, false)
        {
            _player = player;
            _gcId = player.PlayerID;
            _realName = player.DisplayName;
        }

        public override Task<string> GetUserNameAsync(CancellationToken ct)
        {
            // The name is already known, so the task completes at once; a null or empty name gives
            // DEFAULT_NAME.
            return Task.FromResult(string.IsNullOrEmpty(_realName) ? DEFAULT_NAME : _realName);
        }

        /// <summary>
        /// The picture comes through GcPicCache; null when the player has none.
        /// </summary>
        public override async Task DownloadPictureAsync(Action<AtlasImage> action, CancellationToken ct, bool skipCache = false)
        {
            // The action receives whatever the cache returns, including null when no photo was
            // found.
            action(await GcPicCache.Instance.GetPicture(_player, ct, skipCache));
        }

        protected override void DisposeManaged()
        {
            // Each disposed friend lowers the cache's skip counter by one.
            GcPicCache.Instance.UnregisterCacheSkip();
        }
    }
}

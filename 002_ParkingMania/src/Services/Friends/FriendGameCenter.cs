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

        protected override void DisposeManaged()
        {
            GcPicCache.Instance.UnregisterCacheSkip();
        }
    }
}

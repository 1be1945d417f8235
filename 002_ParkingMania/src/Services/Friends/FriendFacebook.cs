/*
 * A Facebook friend gets its name and gender from the game server's api/user endpoint and keeps
 * them on the object after the first usable reply. Its picture comes from FbPicCache for the
 * friend's FbId. Disposing releases the owned profile picture.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Shared.Services;
using ParkingMania.Network;
using System.Net.Http;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Threading;
using ParkingMania.Services.Facebook;

namespace ParkingMania.Services.Friends
{
    public class FriendFacebook : Friend
    {
         public FriendFacebook(ulong fbId ) : base(FriendType.Facebook, false) {
            FbId = fbId ;
            _logger = LoggerFactory.CreateLogger(typeof(FriendFacebook)) ;
        }

        public ulong FbId {
            private set;
            get;
        }

        ILogger _logger;

        /// <summary>
        /// The reference is cleared after disposing, so a second Dispose finds null and does
        /// nothing.
        /// </summary>
        protected override void DisposeManaged() {
            OwnedProfilePicture?.Dispose() ;
            OwnedProfilePicture = null ;
        }

        /// <summary>
        /// Retrieves FB user name if it is not available locally.
        /// </summary>
        /// <returns>The user name, or an empty string if it could not be retrieved.</returns>
        public override async Task<string> GetUserNameAsync(CancellationToken ct) {
            // An empty name counts as missing, so a reply with an empty username makes the next
            // call ask the server again.
            if( string.IsNullOrEmpty(this.Name) ) {
                ulong userId = this.FbId ;
                _logger.LogEvent("GetUserNameAsync, did not have the name, will retrieve it " + this.Name);
                // Uses the shared client of CoreService.RequestsManager; the lambda returns the
                // body text, or null for a non-success status.
                var rq = new HttpRequestWithReauth(CoreService.RequestsManager?.HttpClient, "Userinfo");
                var r = await rq.SendAsync(
                    async (client) => {
                        var sb = new System.Text.StringBuilder();
                        // A relative address, for example api/user?user=1234 for FbId 1234,
                        // resolved against the client's base address.
                        sb.Append("api/user?user=").Append(userId.ToString());
                        var message = new HttpRequestMessage(HttpMethod.Get, sb.ToString());
                        var response = await client.SendAsync(message);
                        if (response.IsSuccessStatusCode == false) {
                            return null;
                        }
                        return await response.Content.ReadAsStringAsync();
                    }
                );
                if (r.content == null) {
                    _logger.LogEvent("GetUserNameAsync, will retrieve it, info not available from server");
                    return "" ;
                }

                // Expected shape is {data: {username, gender}} or {error: message}; gender is an
                // integer cast to FriendGender.
                var json = JObject.Parse(r.content);
                var data = json["data"];
                if (data == null) {
                    var val = (string)json["error"];
                    _logger.LogEvent("GetUserNameAsync, server return error: " + (val == null ? "null" : val) + ", raw message: " + r.content) ;
                    return "" ;
                }

                var name = (string)data["username"];
                var gender = (int)data["gender"];

                //Cache info
                Name = name ;
                Gender = (FriendGender)gender ;
                return name ;
            }

            //Already has the name
            _logger.LogEvent("GetUserNameAsync, already has the name " + this.Name);
            return this.Name;
        }

        /// <summary>
        /// If ct is cancelled, the awaited task ends cancelled and its exception propagates, so
        /// action is not called.
        /// </summary>
        public override async Task DownloadPictureAsync(Action<AtlasImage> action, CancellationToken ct, bool skipCache = false) {
            var pic = await FbPicCache.Instance.GetPicture( FbId, ct, skipCache ) ;
            action.Invoke( pic );
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Friends;
using Xunit;

namespace ParkingMania.Tests
{
    public class MiscFacebookPicturesTests
    {
        /// <summary>
        /// A Facebook friend's picture is downloaded from the graph (its stand-in gives the blank
        /// placeholder), kept in memory and not on disk; the name of a friend asks the game's
        /// server, and is empty with no server connected. Pictures of friends asked together are
        /// each read from their own file.
        /// </summary>
        [Fact]
        public void FriendsPictureIsDownloadedOnceAndKept()
        {
            var game = new TestGame().Game;
            var file = System.IO.Path.Combine(GameEnvironment.DirOrPackageToRead, GameEnvironment.GetFbPicCachePath(4242));
            File.Delete(file);
            var friend = new FriendFacebook(4242);
            AtlasImage first = null;
            AtlasImage second = null;
            var name = friend.GetUserNameAsync(CancellationToken.None);
            var download = friend.DownloadPictureAsync(p => first = p, CancellationToken.None);
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!download.IsCompleted && DateTime.UtcNow < deadline)
                game.RunOneFrame();
            var again = new FriendFacebook(4242).DownloadPictureAsync(p => second = p, CancellationToken.None);
            while (!again.IsCompleted && DateTime.UtcNow < deadline)
                game.RunOneFrame();

            Assert.Equal("", name.Result);
            Assert.NotNull(first);
            Assert.NotSame(_Placeholder(), first);
            Assert.Equal(64, first.Texture.Width);
            Assert.Same(first, second);
            Assert.False(File.Exists(file));

            var ids = new ulong[] { 4244, 4245 };
            foreach (var id in ids)
                File.WriteAllBytes(System.IO.Path.Combine(GameEnvironment.DirOrPackageToRead, GameEnvironment.GetFbPicCachePath(id)), Enumerable.Repeat((byte)id, 64 * 64 * 4).ToArray());
            var pictures = ids.Select(id => FbPicCache.Instance.GetPicture(id, CancellationToken.None)).ToArray();
            while (!Task.WaitAll(pictures, 10) && DateTime.UtcNow < deadline.AddSeconds(10))
                game.RunOneFrame();
            var pixels = new Color[64 * 64];
            Assert.All(ids.Zip(pictures), p => { Assert.True(p.Second.IsCompleted); p.Second.Result.Texture.GetData(pixels); Assert.Equal((byte)p.First, pixels[0].R); });
        }

        private static AtlasImage _Placeholder()
        {
            return Ixrivan.Engine.GE.ImageManager[AtlasDescriptor.FRIENDS_DEFAULT_PICTURE_NAME];
        }
    }
}

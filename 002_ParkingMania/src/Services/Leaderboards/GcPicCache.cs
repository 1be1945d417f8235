/*
 * Serves Game Center player photos as AtlasImage, taken from an in-memory dictionary, from a PNG
 * saved under the user catalog, or from GKPlayer.LoadPhotoAsync, which then also writes that PNG.
 * Requests queue in _requests, and only _currentRequest is worked on. GetPicture starts processing
 * when the cache is idle; when its request ends or is cancelled, it removes the request and moves
 * on if that request was current. Results are applied on the main thread and dropped if the
 * current request changed meanwhile. A failed load is retried by queuing it alone and ending all
 * others with null, and _cacheSkipsCount limits how often that happens.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Foundation;
using GameKit;
using UIKit;
using System.IO;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Tools;


namespace ParkingMania.Services.Leaderboards
{
    /// <summary>
    /// Temporary solution to textures not obtained with Player.LoadPhoto
    /// </summary>
    public class GcPicCache
    {
        /// <summary>
        /// The single shared cache; the private constructor allows no other instance.
        /// </summary>
        static readonly GcPicCache _instance = new GcPicCache();

        public const int PIC_SIZE = 64;
        
        public static GcPicCache Instance { get { return _instance; } }

        /// <summary>
        /// Keys are "gcId_" + PlayerID, the same name the saved PNG file takes.
        /// </summary>
        Dictionary<string, AtlasImage> _pictures;
        /// <summary>
        /// With one skip allowed, the first failure retries the request and a second failure in a
        /// row ends it with null.
        /// </summary>
        const int MAX_CACHE_SKIPS = 1;
        // Temporary - problem with GKPlayer.LoadPhoto()
        int _cacheSkipsCount;

        class Request
        {
            GKPlayer _player;
            bool _skipCache;            

            TaskCompletionSource<AtlasImage> _tcs;

            public Request(GKPlayer player, CancellationToken ct, bool skipCache)
            {
                _player = player;
                _skipCache = skipCache;
                _tcs = new TaskCompletionSource<AtlasImage>();
                // Cancelling the token cancels the task, which makes GetPicture's finally block
                // remove the request and go on to the next.
                ct.Register(_OnCancel);
            }

            private void _OnCancel()
            {
                _tcs.TrySetCanceled();
            }

            public void SetResult(AtlasImage image)
            {
                // TrySetResult means a result arriving after cancellation, or a second result, is
                // ignored.
                _tcs.TrySetResult(image);
            }

            public Task<AtlasImage> Task { get { return _tcs.Task; } }
            public GKPlayer Player { get { return _player; } private set { _player = value; } }
            public bool SkipCache { get { return _skipCache; } private set { _skipCache = value; } }
        }

        List<Request> _requests;
        Request _currentRequest;

        ILogger _logger;

        GcPicCache()
        {           
            _pictures = new Dictionary<string, AtlasImage>();
            _requests = new List<Request>();
            _logger = LoggerFactory.CreateLogger(typeof(GcPicCache));
        }

        async void _ProcessNextRequest()
        {
            // With the queue empty, current becomes null, so the next GetPicture call starts
            // processing again.
            if (_requests.Count == 0)
            {
                _currentRequest = null;
                return;
            }

            // The head of the queue becomes current but stays in the list; GetPicture's finally
            // block removes it.
            _currentRequest = _requests[0];
            // Kept in a local so the main-thread callbacks can tell whether this request is still
            // the current one.
            var request = _currentRequest;

            var player = _currentRequest.Player;

            var key = "gcId_" + player.PlayerID;
            var pathPic = System.IO.Path.Combine(FileStorage.PersonalUserCatalogPath, key + ".png");

            if (File.Exists(pathPic))
            {
                Game.Instance.InvokeOnMainThread(() =>
                {
                    // If another request became current meanwhile, this one was cancelled or
                    // finished, so its result is dropped without being stored.
                    if (_currentRequest != request)
                        return;
                    var texture = UIKit.UIImage.FromFile(pathPic).CGImage;

                    AtlasImage img = null;
                    if(texture != null)
                    {
                        img = new AtlasImage(ImagePool.OneTimeCache.GetXnaTexture(_ =>  texture));
                    }

                    if (img == null)
                    {
                        _NotifyNoImage(player, false);
                        return;
                    }

                    _pictures[key] = img;

                    if (_currentRequest == null)
                    {
                        return;
                    }

                    // _currentRequest must be the same, otherwise it would have been cleared
                    _currentRequest.SetResult(img);                        
                    // A success resets the skip counter, so later failures get their retry again.
                    _cacheSkipsCount = 0;
                });
            }
            else
            {
                UIImage uiImage;
                try
                {
                    // Any exception from loading counts the same as having no photo.
                    uiImage = await player.LoadPhotoAsync(GKPhotoSize.Small);
                }
                catch (Exception)
                {
                    uiImage = null;
                }

                Game.Instance.InvokeOnMainThread(() =>
                {
                    if (_currentRequest != request)
                        return;
                    AtlasImage img;

                    try
                    {
                        if (uiImage == null)
                        {
                            // Thrown so that the no-photo case goes through the same catch as a
                            // failed conversion or save.
                            throw new Exception();
                        }

                        var texture = uiImage.CGImage;
                        img = new AtlasImage(ImagePool.OneTimeCache.GetXnaTexture(_ => texture));
                        // Saved only after the texture is made; a failed save also counts as a
                        // failure, so that photo is neither cached nor returned.
                        uiImage.AsPNG().Save(pathPic, true);
                    }
                    catch
                    {
                        _NotifyNoImage(player, false);
                        return;
                    }

                    _pictures[key] = img;

                    // _currentRequest must be the same, otherwise it would have been cleared
                    _currentRequest.SetResult(img);                            
                    _cacheSkipsCount = 0;
                });
            }
        }

        void _NotifyNoImage(GKPlayer player, bool store)
        {
            // Trace with MAX_CACHE_SKIPS = 1: the first failure finds the count at 0, raises it to
            // 1 and retries; a second failure finds 1 >= 1 and ends the request with null. store
            // is false at every call in this class, so no dictionary entry is removed here.
            if (_cacheSkipsCount >= MAX_CACHE_SKIPS)
            {
                if(store)
                    _pictures.Remove("gcId_" + player.PlayerID);

                _logger.LogWarning("Unregister cache skip - store:" + store);
                _logger.Log("Friend's pic hasn't been found. Good time for a party! (Kidding). Replacing with matter.");
                _currentRequest.SetResult(null);
                return;
            }

            _RegisterCacheSkip();

            // Skip-cache or not, the requests behind the failed one end with no photo and the
            // failed one is tried again.
            _requests.Remove(_currentRequest);
            foreach (var r in _requests.ToArray())
            {
                r.SetResult(null);
            }
            _requests.Clear();
            _requests.Add(_currentRequest);
            // Processing restarts at once with the failed request, now the only one queued.
            _ProcessNextRequest();
        }

        /// <summary>
        /// The player's photo from memory, from the file kept of it, or from Game Center; null
        /// when there is none. Requests are served one at a time.
        /// </summary>
        public async Task<AtlasImage> GetPicture(GKPlayer player, CancellationToken ct, bool skipCache = false)
        {
            AtlasImage picture;
            // skipCache bypasses only this memory lookup; a saved PNG file is still used if one
            // exists.
            if (!skipCache && _pictures.TryGetValue("gcId_" + player.PlayerID, out picture))
                return picture;

            var request = new Request(player, ct, skipCache);
            _requests.Add(request);
            // Processing starts only when the cache is idle; otherwise the request waits in the
            // queue.
            if (_currentRequest == null)
                _ProcessNextRequest();
            try
            {
                return await request.Task;
            }
            finally
            {
                // Runs whether the request ends with a picture, with null or by cancellation, so
                // the queue never keeps a finished request, and the next one starts if this one
                // was being worked on.
                _requests.Remove(request);
                if (_currentRequest == request)
                    _ProcessNextRequest();
            }
        }

        void _RegisterCacheSkip()
        {
            _cacheSkipsCount++;
        }

        internal void UnregisterCacheSkip()
        {
            // Lowers the count with no floor, so a negative count allows more retries before a
            // failed request ends with null.
            _cacheSkipsCount--;
        }
    }
}

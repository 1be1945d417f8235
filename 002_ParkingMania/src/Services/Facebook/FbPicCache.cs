/*
 * GetPicture appends a Request and starts, once, a loop that answers the head of the list and
 * drops it when its task is complete, whether answered or cancelled. A download first asks the
 * graph endpoint for JSON and then fetches the picture itself. Its PNG channels are swapped into
 * blue-green-red-alpha order and written to the id's file, and the loop reads that file back,
 * turns it into a texture on the game thread, and deletes it. Every non-null answer raises a skip
 * counter. While that counter is above MAX_CACHE_SKIPS, ids found neither in memory nor on disk
 * get the default picture without a download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Gui;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using ParkingMania.Network;
using System.Threading;
using System.Text;
using Foundation;
using Ixrivan.Engine;

namespace ParkingMania.Services.Facebook
{
    using Path = System.IO.Path;

    /// <summary>
    /// Serves friends' profile pictures one request at a time from a FIFO queue, checking memory,
    /// then the picture's file on disk, then downloading. Each picture is PIC_SIZE x PIC_SIZE (64x64).
    /// </summary>
    public class FbPicCache
    {
        public const int PIC_SIZE = 64;

        /// <summary>
        /// Pictures by Facebook id, including ids mapped to the default picture; nothing in this
        /// class removes an entry.
        /// </summary>
        private Dictionary<ulong, AtlasImage> _pictures;

        /// <summary>
        /// Created with the type, and the constructor is private, so all callers share this one
        /// queue and dictionary.
        /// </summary>
        private static readonly FbPicCache _instance = new FbPicCache();
        public static FbPicCache Instance { get { return _instance; } }

        /// <summary>
        /// Example: once two pictures have been handed out the count is 2, which is above 1, so the
        /// next id with no memory copy and no file is stored as the default picture instead of
        /// being downloaded.
        /// </summary>
        const int MAX_CACHE_SKIPS = 1;
        int _cacheSkipsCount;
        internal void UnregisterCacheSkip(){
            _cacheSkipsCount--;
        }

        /// <summary>
        /// Pending requests in arrival order; the head is the one being worked on.
        /// </summary>
        List<Request> _requests;
        /// <summary>
        /// The head being processed; on the failure paths it still refers to the request after
        /// RemoveAt(0), which _NotifyNoImage relies on.
        /// </summary>
        Request _currentRequest;
        /// <summary>
        /// Set by the first GetPicture so the loop is started only once.
        /// </summary>
        bool _workStarted;

        ILogger _logger;

        FbPicCache() {

            _cacheSkipsCount = 0;
            _pictures = new Dictionary<ulong, AtlasImage>() ;
            _requests = new List<Request>();
            _currentRequest = null;

            _logger = LoggerFactory.CreateLogger(typeof(FbPicCache));
        }

        /// <summary>
        /// The picture of a friend who has none.
        /// </summary>
        AtlasImage _noPicture;

        /// <summary>
        /// The action runs through Game.Instance.InvokeOnMainThread and the Task it returns is not
        /// awaited, so the loop carries on by itself from there.
        /// </summary>
        void _StartAsyncTask(Func<Task> action) {
            Game.Instance.InvokeOnMainThread(() => action()) ;
        }

        /// <summary>
        /// Worker loop that never exits. The first GetPicture call starts it, so one loop drains
        /// the queue.
        /// </summary>
        private async Task _AsyncFbPicCacheWork() {
            while( true ) {
                if( _currentRequest == null ) {
                    _currentRequest = _requests.FirstOrDefault() ;
                }
                // A request answered on the previous pass, or cancelled through its token, is
                // complete; this drops it and any completed ones queued behind it before work
                // starts.
                while(_currentRequest != null && _currentRequest.Task.IsCompleted ) {
                    _requests.RemoveAt(0);
                    _currentRequest = _requests.FirstOrDefault() ;
                }
                if( _currentRequest != null ) {
                    // With SkipCache the memory copy is bypassed, but a successful file read below
                    // still refreshes _pictures.
                    if( _currentRequest.SkipCache == false
                        &&
                        _pictures.TryGetValue(_currentRequest.FacebookId, out var picFromCache)
                      ) {
                        _currentRequest.SetResult(picFromCache) ;
                        // No removal here: the next pass sees the completed task and drops the
                        // request.
                        continue ;
                    }

                    var picFromFile = await _ReadPicFromFileAsync(_currentRequest.FacebookId);
                    if( picFromFile != null ) {
                        _currentRequest.SetResult( picFromFile );
                        continue ;
                    }

                    // Over the limit nothing is downloaded, and the id is stored with the default
                    // picture, so later requests for it are answered from memory.
                    if( _cacheSkipsCount > MAX_CACHE_SKIPS) {
                        _requests.RemoveAt(0);
                        _NotifyNoImage(_currentRequest.FacebookId, true) ;
                        _currentRequest = _requests.FirstOrDefault() ;
                        continue ;
                    }

                    // False covers an unsuccessful request result, no data from either address, or
                    // an exception.
                    bool downloadOk = await _DownloadPicAsync(_currentRequest.FacebookId) ;
                    if( downloadOk == false ) {
                        _requests.RemoveAt(0);
                        _NotifyNoImage(_currentRequest.FacebookId, true);
                        _currentRequest = _requests.FirstOrDefault();
                        continue ;
                    }

                    //Should read pic from the file now
                    var downloadedPic = await _ReadPicFromFileAsync(_currentRequest.FacebookId);
                    // The file is deleted right after reading. The image stays in _pictures, so
                    // later requests are served from memory.
                    await _DeletePicFileAsync( _currentRequest.FacebookId ) ;

                    // A file that is not exactly 64x64x4 bytes reads as null; for example, a
                    // 100x100 PNG saved as 40000 bytes. The id is not stored, so a later request
                    // tries the download again.
                    if( downloadedPic == null ) {
                        _requests.RemoveAt(0);
                        _NotifyNoImage(_currentRequest.FacebookId, false);
                        _currentRequest = _requests.FirstOrDefault() ;
                        continue ;
                    } else {
                        _currentRequest.SetResult( downloadedPic );
                        continue;
                    }
                }

                //_currentRequest == null
                await Task.Delay(100) ;
            }
        }

        /// <summary>
        /// Answers the current request with the default picture; store also records that picture
        /// for the id so later requests skip the lookup.
        /// </summary>
        private void _NotifyNoImage(ulong facebookId, bool store) {
            if ( store ) {
                _pictures[facebookId] = _noPicture ;
            }
            _currentRequest.SetResult(_noPicture) ;
        }


        /// <summary>
        /// Returns null if there is no file for this id or it holds no picture. On success it
        /// also adds the picture to _pictures.
        /// </summary>
        async Task<AtlasImage> _ReadPicFromFileAsync(ulong facebookId) {
            // Download, read and delete all build this same path from DirOrPackageToRead and the
            // id's cache path.
            var path = Path.Combine(GameEnvironment.DirOrPackageToRead, GameEnvironment.GetFbPicCachePath(facebookId));
            if( !File.Exists(path) ) {
                return null ;
            }
            var pic = await _LoadPictureAsync(await File.ReadAllBytesAsync(path));
            if (pic == null)
                return null;

            _logger.LogEvent("Pic for " + facebookId.ToString() + " loaded from file, texture is  " + pic.Texture.Width + "x" + pic.Texture.Height);
            _pictures[facebookId] = pic ;
            return pic ;
        }

        /// <summary>
        /// The picture of PIC_SIZE square pixels (blue, green, red, alpha), made on the game's
        /// thread; null for pixels of another size.
        /// </summary>
        Task<AtlasImage> _LoadPictureAsync(byte[] pixels) {
            var tcs = new TaskCompletionSource<AtlasImage>();
            // 64 * 64 * 4 = 16384 bytes; any other length is refused without touching the graphics
            // device.
            if (pixels.Length != PIC_SIZE * PIC_SIZE * 4) {
                tcs.SetResult(null);
                return tcs.Task;
            }
            // The texture takes red first.
            var rgba = new byte[pixels.Length];
            // Bytes 0 and 2 of each pixel trade places: a file pixel (10, 20, 30, 255) becomes
            // (30, 20, 10, 255) in the texture.
            for (int i = 0; i < pixels.Length; i += 4) {
                rgba[i] = pixels[i + 2];
                rgba[i + 1] = pixels[i + 1];
                rgba[i + 2] = pixels[i];
                rgba[i + 3] = pixels[i + 3];
            }
            // The texture is created and filled inside this callback, and the returned task
            // completes only once the callback has run.
            Game.Instance.InvokeOnMainThread(() => {
                var texture = new Texture2D(GE.Game.GraphicsDevice, PIC_SIZE, PIC_SIZE);
                texture.SetData(rgba);
                tcs.SetResult(new AtlasImage(texture));
            });
            return tcs.Task;
        }
        async Task _DeletePicFileAsync(ulong facebookId) {
            // Errors are logged, not thrown, so the worker loop continues after a failed delete.
            try {
                var fName = GameEnvironment.GetFbPicCachePath(facebookId);
                var path = Path.Combine(GameEnvironment.DirOrPackageToRead, fName);

                //Delete file
                if ( File.Exists(path) ) {
                    File.Delete(path);
                    _logger.LogEvent("Pic for " + facebookId.ToString() + " deleted from cache");
                }
            }
            catch (Exception e) {
                _logger.LogError("Failed to delete FB pic from cache for " + facebookId.ToString() + " (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Two steps: the graph endpoint with redirect=false answers JSON whose data holds url and
        /// is_silhouette, then url is fetched and written in the file format. It returns true once
        /// the file is written.
        /// </summary>
        async Task<bool> _DownloadPicAsync(ulong facebookId) {
            //Pic does not exist - download it
            var client = new HttpClient();

            // The second address is used only when the first answer has no data field or throws;
            // an unsuccessful request result returns false at once.
            string[] urls = {
                "http://graph.facebook.com/" + facebookId + "/picture?redirect=false&type=normal&width=" + PIC_SIZE.ToString() + "&height=" + PIC_SIZE.ToString() ,
                "graph.facebook.com/" + facebookId + "/picture?redirect=false&type=normal&width=" + PIC_SIZE.ToString() + "&height=" + PIC_SIZE.ToString()
            } ;

            foreach (var url in urls) {
                try {
                    _logger.LogEvent("Downloading profile picture (try 1)...");

                    var r = await RequestsManager.SendRequestWithoutReauthAsync(client, HttpMethod.Get, url);
                    if (r.Result != HttpResponseResult.Success) {
                        _logger.LogError("Could not download profile picture (try 1, result: " + r.Result + ")");
                        return false ;
                    }

                    var response = r.Response;
                    var s = Encoding.Default.GetString(response, 0, response.Length);

                    var result = JObject.Parse(s);
                    var data = result["data"];
                    if (data == null) {
                        _logger.LogError("Could not download profile picture (try 1, data is null)");
                    }
                    else {
                        var picUrlStr = (string)data["url"];
                        var picUrl = new Uri(picUrlStr);

                        _logger.LogEvent("Downloading profile picture (try 2)...");
                        var r2 = await RequestsManager.SendRequestWithoutReauthAsync(client, HttpMethod.Get, picUrl);
                        if (r2.Result != HttpResponseResult.Success) {
                            _logger.LogError("Could not download profile picture (try 2, result: " + r2.Result + ")");
                            return false;
                        }
                        var picData = r2.Response;
                        var isSilhouette = (bool)data["is_silhouette"];

                        byte[] modifiedPicData;
                        // A silhouette is written as a zero-filled buffer of exactly 16384 bytes
                        // instead of the fetched image.
                        if (isSilhouette) {
                            modifiedPicData = new byte[PIC_SIZE * PIC_SIZE * 4];
                            for (int i = 0; i < PIC_SIZE * PIC_SIZE * 4; ++i)
                                modifiedPicData[i] = 0;
                        }
                        else {
                            using(var ms = new MemoryStream(picData)) {
                                byte[] rgbaBytes;
                                UInt32 w ;
                                UInt32 h ;

                                // PngFileLoader yields width, height and RGBA bytes; the loop
                                // below swaps red and blue, the same swap _LoadPictureAsync
                                // applies on read.
                                PngFileLoader.Load( ms, out w, out h, out rgbaBytes);

                                // Sized by the PNG's own dimensions rather than PIC_SIZE, so a
                                // picture of another size is still written but is refused when
                                // read.
                                modifiedPicData = new byte[w * h * 4];
                                for (UInt32 i = 0; i < w * h; ++i) {
                                    modifiedPicData[i * 4] = rgbaBytes[i * 4 + 2];
                                    modifiedPicData[i * 4 + 1] = rgbaBytes[i * 4 + 1];
                                    modifiedPicData[i * 4 + 2] = rgbaBytes[i * 4];
                                    modifiedPicData[i * 4 + 3] = rgbaBytes[i * 4 + 3];
                                }
                            }
                        }

                        _logger.LogEvent("Pic for " + facebookId.ToString() + " downloaded");
                        using(var modifiedPicDataStream = new MemoryStream(modifiedPicData)) {
                            await File.WriteAllBytesAsync(Path.Combine(GameEnvironment.DirOrPackageToRead, GameEnvironment.GetFbPicCachePath(facebookId)), modifiedPicDataStream.ToArray());
                        }
                        _logger.LogEvent("Pic for " + facebookId.ToString() + " written to file");
                        return true ;
                    }
                }
                catch {
                    // Any exception, such as a JSON parse failure or a missing url or
                    // is_silhouette field, moves on to the next address.
                    _logger.LogError("Could not download profile picture (try 1, exception)");
                }
            }
            return false ;
        }

        /// <summary>
        /// Request.SetResult calls this for every non-null image; UnregisterCacheSkip is the only
        /// call that lowers the count.
        /// </summary>
        void _RegisterCacheSkip() {
            ++_cacheSkipsCount;
        }


        /// <summary>
        /// The returned task ends when every request queued before this one has been handled;
        /// cancelling ct ends it as cancelled, and the loop later drops the request.
        /// </summary>
        public async Task<AtlasImage> GetPicture(ulong facebookId, CancellationToken ct, bool skipCache = false) {
            // The default picture is fetched on the first call, before any request can need it.
            if (_noPicture == null)
                _noPicture = GE.ImageManager[AtlasDescriptor.FRIENDS_DEFAULT_PICTURE_NAME];
#pragma warning disable 4014
            var rq = new Request(facebookId, ct, skipCache);
            _requests.Add( rq );
            if( !_workStarted ) {
                _workStarted = true ;
                _StartAsyncTask( _AsyncFbPicCacheWork );
            }
#pragma warning restore 4014
            return await rq.Task;
        }

        /// <summary>
        /// Wraps a TaskCompletionSource; whichever of SetResult or cancellation comes first wins,
        /// and the Try methods ignore later attempts.
        /// </summary>
        class Request {
            TaskCompletionSource<AtlasImage> _tcs ;
            public Request(ulong facebookId, CancellationToken ct, bool skipCache) {
                _tcs = new TaskCompletionSource<AtlasImage>() ;
                FacebookId = facebookId ;
                SkipCache = skipCache ;

                // False asks for the callback to run without capturing a synchronization context.
                ct.Register( _OnCancel, false );
            }
            void _OnCancel() {
                _tcs.TrySetCanceled() ;
            }
            public ulong FacebookId { get ; private set ; }
            public bool SkipCache { get ; private set ; }
            public Task<AtlasImage> Task { get { return _tcs.Task; } }
            public void SetResult(AtlasImage image) {
                this._tcs.TrySetResult(image);

                // A null image adds nothing to the skip count.
                if (image == null)
                    return;

                //Register cache skip to cache this profile picture for the session
                FbPicCache.Instance._RegisterCacheSkip() ;
            }
        }
    }
}

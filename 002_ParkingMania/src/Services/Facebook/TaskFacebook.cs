/*
 * Facebook operations each own an HttpClient, report start and completion to RequestsManager, and
 * end by invoking their TaskCompletedCallback with a TaskFacebookResult carrying the task's name.
 * _SendGraphRequestAsync signs a graph path with the session's access token and sends it through
 * SendRequestWithoutReauthAsync, which routes the outcome to _OnRequestCompleted.
 * TaskRequestPermissions instead asks the session to reauthorize, waits for SessionStateChanged,
 * and reports whether every requested permission was granted.
 */
using System;
using System.Linq;
using System.Net.Http;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine;
using Ixrivan.Engine.Services;
using System.Threading.Tasks;
using ParkingMania.Network;
using ParkingMania.SocialNetwork.Platforms;

namespace ParkingMania.Services.Facebook
{
    /// <summary>
    /// Each instance has its own HttpClient, so CancelRequests stops only this task's requests.
    /// </summary>
    public abstract class TaskFacebook
    {
        protected TaskCompletedCallback _taskCmplCallback;
        protected HttpClient _httpClient;
        protected ILogger _logger;

        public abstract Task StartAsync() ;
        public TaskFacebook(string name, TaskCompletedCallback callback) {
            _httpClient = new HttpClient() ;

            Name = name;
            _taskCmplCallback = callback;
            _logger = LoggerFactory.CreateLogger(GetType()) ;
        }
        public string Name { get;
            private set ; }
        public TaskFacebookResult CompletionResult {
            get;
            protected set ;
        }

        /// <summary>
        /// Goes through RequestsManager.CancelAll rather than this task's own client.
        /// </summary>
        public void Cancel() {
            RequestsManager.CancelAll() ;
        }

        /// <summary>
        /// Stops the requests this task's client has under way.
        /// </summary>
        internal void CancelRequests() {
            _httpClient.CancelPendingRequests() ;
        }

        /// <summary>
        /// Sends one request of the open session to a path of Facebook's graph, the task ending
        /// with its answer; with no session open the task ends at once, failed.
        /// </summary>
        protected Task _SendGraphRequestAsync(HttpMethod method, string path, string query) {
            var token = FbManager.Facebook.AccessToken;
            if (token == null) {
                _OnRequestCompleted(false, null, 0);
                return Task.CompletedTask;
            }
            // The escaped token is appended last. Example: path me/friends with query limit=10
            // gives me/friends?limit=10&access_token=... before RequestsManager.FacebookGraph
            // builds the address.
            var uri = RequestsManager.FacebookGraph(path + "?" + query + "&access_token=" + Uri.EscapeDataString(token));
            return SendRequestWithoutReauthAsync(method, uri.ToString(), null, _OnRequestCompleted);
        }

        protected delegate void HttpRequestCallback(bool isSuccess, byte[] data, int responseCode);
        /// <summary>
        /// Tells RequestsManager first, then the callback; any non-null data is reported as a
        /// success, otherwise isSuccess is passed through.
        /// </summary>
        protected void _OnRequestCompleted(bool isSuccess, byte[] data, int responseCode) {
            RequestsManager.OnFacebookRequestCompleted(this);

            if (data == null) {
                _taskCmplCallback?.Invoke(new TaskFacebookResult(
                    isSuccess,
                    Name,
                    null
                ));
            } else {
                _taskCmplCallback?.Invoke(new TaskFacebookResult(
                    true, Name, data
                ));
            }
        }

        /// <summary>
        /// A failed send does not throw: a non-success status or an exception gives null data and
        /// isSuccess false, with responseCode 0 when no response arrived. The callback runs before
        /// the data is returned.
        /// </summary>
        protected async Task<byte[]> SendRequestWithoutReauthAsync(HttpMethod method, string requestUri,
            HttpContent content = null, HttpRequestCallback cb = null) {

            RequestsManager.OnFacebookRequestStarted(this);
            var message = new HttpRequestMessage(method, requestUri);
            if (content != null)
                message.Content = content;

            var isSuccess = false;
            byte[] result = null;
            var responseCode = 0;
            try {
                var response = await _httpClient.SendAsync(message);
                responseCode = (int)response.StatusCode;
                if (response.IsSuccessStatusCode == false) {
                    _logger.LogError("Facebook request error (no data or success status code was returned from Fuse server)");
                }
                else {
                    result = await response.Content.ReadAsByteArrayAsync();
                    isSuccess = true;
                }
            }
            catch {
                _logger.LogError("Facebook request error (connection failed)");
            }

            cb?.Invoke(isSuccess, result, responseCode);
            return result ;
        }
    }

    public partial class TaskRequestPermissions : TaskFacebook  {

        /// <summary>
        /// WaitingForStart after construction, WaitingForReauthCallback while subscribed to
        /// SessionStateChanged, Idle once the answer is handled.
        /// </summary>
        enum TaskState {
            Idle,
            WaitingForStart,
            WaitingForReauthCallback
        };

        TaskState _state;

        string _readPermissions;
        string _publishPermissions;

        bool _doReloginOnError;

        public TaskRequestPermissions(string readPermissions, string publishPermissions, TaskCompletedCallback callback)
            : base("RequestPermissions", callback) {
            _readPermissions = readPermissions;
            _publishPermissions = publishPermissions;
            _state = TaskState.WaitingForStart;
        }

        /// <summary>
        /// Asks the open session for the permissions; the task ends once the session answers,
        /// with success when each of them is granted, at once when no session is open.
        /// </summary>
        public override Task StartAsync() {
            var facebook = FbManager.Facebook;
            if (!facebook.IsActiveSessionOpen) {
                _OnGetPermissionsRequestCompleted(false, null, 0);
                return Task.CompletedTask;
            }
            // The state is set before subscribing so the first session change is accepted.
            _state = TaskState.WaitingForReauthCallback;
            facebook.SessionStateChanged += _OnSessionStateChanged;
            facebook.ReauthorizeWithPermissions(_readPermissions, _publishPermissions);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only the first change while waiting is handled; the handler unsubscribes itself so later
        /// changes cannot report twice.
        /// </summary>
        void _OnSessionStateChanged() {
            if (_state != TaskState.WaitingForReauthCallback)
                return;
            _state = TaskState.Idle;
            var facebook = FbManager.Facebook;
            facebook.SessionStateChanged -= _OnSessionStateChanged;
            // Both lists are comma-separated, with entries trimmed and blanks dropped. Example:
            // read "email, user_friends" and publish "" give email and user_friends. With both
            // lists empty nothing is left, and All over nothing reports success.
            var permissions = (_readPermissions + "," + _publishPermissions).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0);
            _OnGetPermissionsRequestCompleted(permissions.All(facebook.HasPermission), null, 0);
        }
        void _Relogin() {
            _doReloginOnError = false;
            _state = TaskState.WaitingForReauthCallback;
        }
        
        /// <summary>
        /// Reports like _OnRequestCompleted, except that a failure while _doReloginOnError is set
        /// returns to waiting instead of reporting.
        /// </summary>
        void _OnGetPermissionsRequestCompleted(bool isSuccess, byte[] data, int responseCode) {
            if (isSuccess == false && _doReloginOnError) {
                _Relogin();
                return ;
            }

            RequestsManager.OnFacebookRequestCompleted(this);

            if (data == null) {
                _taskCmplCallback?.Invoke(new TaskFacebookResult(
                    isSuccess,
                    Name,
                    null
                ));
            } else {
                _taskCmplCallback?.Invoke(new TaskFacebookResult(
                    true, Name, data
                ));
            }
            return ;
        }
    }
}

// Stand-in for Facebook's Graph API on the desktop: a server on this machine that answers a
// user's picture request with where the picture is, and then the picture itself, the game's blank
// placeholder (Content/Images/user_no_fb_pic.png); what the signed-in user publishes or takes back
// (scores, achievements, actions) it accepts and keeps nowhere. The Facebook SDK stand-in starts
// it and names its address in the setting FACEBOOK_GRAPH_URL, where the game then asks the graph.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace XmnFacebookSDK
{
    public static class FacebookGraph
    {
        const string SETTING = "FACEBOOK_GRAPH_URL";
        const string PICTURE_FILE = "Content/Images/user_no_fb_pic.png";

        static HttpListener _listener;
        static string _url;

        /// <summary>
        /// Starts the server once, on a free port of this machine.
        /// </summary>
        public static void Start()
        {
            if (_listener != null)
                return;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _url = "http://localhost:" + port + "/";
            // The game asks here even where the server cannot listen: it then finds nobody.
            Environment.SetEnvironmentVariable(SETTING, _url);
            _listener = new HttpListener();
            _listener.Prefixes.Add(_url);
            try
            {
                _listener.Start();
            }
            catch (HttpListenerException)
            {
                return;
            }
            Task.Run(_ServeAsync);
        }

        /// <summary>
        /// /{user}/picture tells where the user's picture is, /pictures/{user}.png gives it; a post
        /// or a delete of the user's (/me/...) with an access token succeeds.
        /// </summary>
        static async Task _ServeAsync()
        {
            while (true)
            {
                var context = await _listener.GetContextAsync();
                var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                var response = context.Response;
                byte[] body = new byte[0];
                if (path.Length == 2 && path[1] == "picture")
                {
                    response.ContentType = "application/json";
                    body = Encoding.UTF8.GetBytes("{\"data\":{\"url\":\"" + _url + "pictures/" + path[0] + ".png\",\"is_silhouette\":false}}");
                }
                else if (path.Length == 2 && path[0] == "pictures")
                {
                    response.ContentType = "image/png";
                    body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, PICTURE_FILE));
                }
                else if (path[0] == "me" && context.Request.HttpMethod != "GET" && !string.IsNullOrEmpty(context.Request.QueryString["access_token"]))
                {
                    response.ContentType = "application/json";
                    body = Encoding.UTF8.GetBytes("{\"success\":true}");
                }
                else
                    response.StatusCode = 404;
                await response.OutputStream.WriteAsync(body, 0, body.Length);
                response.Close();
            }
        }
    }
}

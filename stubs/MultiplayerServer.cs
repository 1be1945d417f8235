// Stand-in for ParkingMania's multiplayer game server, which cannot be had: an HTTP handler that
// answers the game's requests under the server's address (the MP_SERVER_URL setting) on this
// machine and sends any other request on to the network. Its replays are the files of a folder:
// POST <server>replays?level=N keeps the replay of level N there, GET <server>match?mode=M&level=N
// finds the opponent, the replay of level N, else answers 404 (nobody found).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace MultiplayerServer
{
    public class MultiplayerServerStandIn : DelegatingHandler
    {
        private readonly Uri _baseUri;
        private readonly string _folder;

        /// <summary>
        /// Answers the requests under baseUrl from the replays of the folder.
        /// </summary>
        public MultiplayerServerStandIn(string baseUrl, string folder)
            : base(new HttpClientHandler())
        {
            _baseUri = new Uri(baseUrl);
            _folder = folder;
        }

        /// <summary>
        /// The file of the replay of a level in the folder.
        /// </summary>
        private static string _ReplayPath(string folder, int level)
        {
            return Path.Combine(folder, "level" + level + ".replay");
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!_baseUri.IsBaseOf(request.RequestUri))
                return await base.SendAsync(request, cancellationToken);
            var path = _baseUri.MakeRelativeUri(request.RequestUri).OriginalString.Split('?')[0];
            var query = request.RequestUri.Query.TrimStart('?').Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
            int level;
            if (!query.ContainsKey("level") || !int.TryParse(query["level"], out level))
                return new HttpResponseMessage(HttpStatusCode.BadRequest) { RequestMessage = request };
            if (path == "replays" && request.Method == HttpMethod.Post && request.Content != null)
            {
                Directory.CreateDirectory(_folder);
                File.WriteAllBytes(_ReplayPath(_folder, level), await request.Content.ReadAsByteArrayAsync());
                return new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request };
            }
            if (path == "match" && request.Method == HttpMethod.Get)
            {
                var file = _ReplayPath(_folder, level);
                if (!File.Exists(file))
                    return new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request };
                return new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request, Content = new ByteArrayContent(File.ReadAllBytes(file)) };
            }
            return new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request };
        }
    }
}

using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixrivan.Engine.Services;

namespace Shared.Services
{
    /// <summary>
    /// One request to the game's server, named for the log: the content it brought, none when no
    /// server is connected or the connection failed.
    /// </summary>
    public class HttpRequestWithReauth
    {
        private readonly HttpClient _client;
        private readonly string _name;
        private static readonly ILogger _logger = LoggerFactory.CreateLogger(typeof(HttpRequestWithReauth));

        public HttpRequestWithReauth(HttpClient client, string name)
        {
            _client = client;
            _name = name;
        }

        public async Task<(string content, bool isSent)> SendAsync(Func<HttpClient, Task<string>> send)
        {
            if (_client == null)
                return (null, false);
            try
            {
                return (await send(_client), true);
            }
            catch (HttpRequestException e)
            {
                _logger.LogError(_name + " request failed: " + e.Message);
                return (null, false);
            }
        }
    }
}

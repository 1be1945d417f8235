using System.Net.Http;

namespace Shared.Services
{
    /// <summary>
    /// The game's connection to its server: none until the game connects to one.
    /// </summary>
    public static class CoreService
    {
        public static ServerRequestsManager RequestsManager { get; set; }
    }

    /// <summary>
    /// Sends the game's requests to its server, through a client of the server's address.
    /// </summary>
    public class ServerRequestsManager
    {
        public ServerRequestsManager(HttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        public HttpClient HttpClient { get; private set; }
    }
}

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ParkingMania.Services.Facebook;

namespace ParkingMania.Network
{
    /// <summary>
    /// Sends requests once, with no new sign-in on failure; keeps the Facebook tasks with
    /// requests under way, so that they can be cancelled together.
    /// </summary>
    public static class RequestsManager
    {
        private static readonly List<TaskFacebook> _tasks = new List<TaskFacebook>();

        public static void OnFacebookRequestStarted(TaskFacebook task)
        {
            lock (_tasks)
                _tasks.Add(task);
        }

        public static void OnFacebookRequestCompleted(TaskFacebook task)
        {
            lock (_tasks)
                _tasks.Remove(task);
        }

        /// <summary>
        /// Where Facebook's graph is asked, when the setting FACEBOOK_GRAPH_URL (an environment
        /// variable) names another place than its own.
        /// </summary>
        public const string FACEBOOK_GRAPH_SETTING = "FACEBOOK_GRAPH_URL";
        private const string FACEBOOK_GRAPH_HOST = "graph.facebook.com";

        /// <summary>
        /// The address of a path of Facebook's graph, where the setting says.
        /// </summary>
        public static Uri FacebookGraph(string pathAndQuery)
        {
            var graph = Environment.GetEnvironmentVariable(FACEBOOK_GRAPH_SETTING);
            return new Uri(new Uri(string.IsNullOrEmpty(graph) ? "https://" + FACEBOOK_GRAPH_HOST + "/" : graph), pathAndQuery);
        }

        public static Task<HttpResponse> SendRequestWithoutReauthAsync(HttpClient client, HttpMethod method, string url)
        {
            return SendRequestWithoutReauthAsync(client, method, new Uri(url, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// A connection that fails ends ConnectionFailed, an answer other than a success
        /// ServerError; an address the client cannot send to throws.
        /// </summary>
        public static async Task<HttpResponse> SendRequestWithoutReauthAsync(HttpClient client, HttpMethod method, Uri uri)
        {
            if (uri.IsAbsoluteUri && uri.Host == FACEBOOK_GRAPH_HOST)
                uri = FacebookGraph(uri.PathAndQuery.TrimStart('/'));
            HttpResponseMessage response;
            try
            {
                response = await client.SendAsync(new HttpRequestMessage(method, uri));
            }
            catch (HttpRequestException)
            {
                return new HttpResponse(HttpResponseResult.ConnectionFailed, null);
            }
            if (!response.IsSuccessStatusCode)
                return new HttpResponse(HttpResponseResult.ServerError, null);
            return new HttpResponse(HttpResponseResult.Success, await response.Content.ReadAsByteArrayAsync());
        }

        public static void CancelAll()
        {
            TaskFacebook[] tasks;
            lock (_tasks)
                tasks = _tasks.ToArray();
            foreach (var task in tasks)
                task.CancelRequests();
        }
    }
}

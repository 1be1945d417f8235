/*
 * Sends one HTTP request and packs the outcome into an HttpSendResult: the status code, the raw
 * body bytes, and a success flag with an error message. Send uses the given HttpClient or a new
 * one, and logs the request and the body as UTF-8. It marks the result failed with "code --
 * reason" when the status is not a success. Exceptions from the send itself propagate to the
 * caller.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Logger;
using Newtonsoft.Json;

namespace ParkingMania.Network
{
    public class HttpSendResult
    {
        public bool IsSuccess;
        public string ErrorMsg;
	    public byte[] Data;
	    public int DataSize {
		    get
		    {
			    if (Data == null)
				    return 0;

			    return Data.Length;
		    }
        }
		public int ResponseCode;
	    public string UTF8String {
		    get
		    {
			    // With no data the decode throws and the exception is caught, so the string is
			    // null rather than empty.
			    try {
				    return Encoding.UTF8.GetString(Data, 0, DataSize);
			    }
			    catch (Exception) {
				    return null;
			    }
		    }
	    }
    }

    public static class HttpUtils
    {
        private static ILogger _logger;

        private class HttpUtilsLogger
        {
        }

        static HttpUtils()
        {
            _logger = Logger.AddLogger<HttpUtilsLogger>();
        }


        public static async Task<HttpSendResult> Send(HttpMethod method, string requestUri, HttpContent content = null, System.Net.Http.HttpClient client = null)
        {
            // Cancellation comes after 20000 ms in debug mode, otherwise after the app's default
            // HTTP timeout. The token goes to the continuation, so if it fires before the send
            // completes, awaiting the continuation throws.
            var ct = new CancellationTokenSource((ApplicationContext.ApplicationMode == ApplicationMode.Debug) ? 20000 : PmConstants.Http.DefaultHttpTimeoutMs).Token;
            var result = new HttpSendResult();
            result.ErrorMsg = "";
			result.ResponseCode = 0;
            result.IsSuccess = false;

            _logger.Debug(string.Format("[HttpUtils] try connect... for sending --> uri {0}, content {1}", requestUri, content));
			
			_logger.Debug("http timeout: {0}", ct.CanBeCanceled);

            var request = new HttpRequestMessage();
            request.Method = method;
            request.RequestUri = new System.Uri(requestUri);
            request.Content = content;
            HttpClient c = client != null ? client : new HttpClient();
            using (var response = await c.SendAsync(request).ContinueWith((t) =>
            {
                result.ErrorMsg = "ok";
                result.IsSuccess = true;
                return t.Result;
            },
          ct))
            {
                if (!result.IsSuccess)
                {
                    throw new Exception(string.Format("[HttpUtils] {0}: FAILED: task isn't finished", requestUri));
                }


				result.ResponseCode = (int)response.StatusCode;

                _logger.Debug("[HttpUtils] Response received: " + response.ToString());

                // read body
                result.Data = await response.Content.ReadAsByteArrayAsync();

                _logger.Info(result.UTF8String);

                // The body is still read and kept for error statuses, so callers can inspect it.
                if (!response.IsSuccessStatusCode)
                {
                    result.ErrorMsg = response.StatusCode + " -- " + response.ReasonPhrase;
                    result.IsSuccess = false;
                }
            }

            return result;
        }
    }
}

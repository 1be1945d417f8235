namespace ParkingMania.Network
{
    /// <summary>
    /// What a request sent once brought: how it ended and the body of a successful answer.
    /// </summary>
    public class HttpResponse
    {
        public HttpResponse(HttpResponseResult result, byte[] response)
        {
            Result = result;
            Response = response;
        }

        public HttpResponseResult Result { get; private set; }

        public byte[] Response { get; private set; }
    }
}

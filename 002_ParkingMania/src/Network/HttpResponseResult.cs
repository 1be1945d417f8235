namespace ParkingMania.Network
{
    /// <summary>
    /// How a request sent once ended.
    /// </summary>
    public enum HttpResponseResult
    {
        Success,
        ServerError,
        ConnectionFailed
    }
}

namespace ParkingMania.Services.Store
{
    /// <summary>
    /// Static factory for in-app store objects.
    /// </summary>
    internal static class InAppFactory
    {
    }
}

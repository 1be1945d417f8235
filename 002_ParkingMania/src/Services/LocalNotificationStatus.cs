namespace ParkingMania.Services
{
    /// <summary>
    /// Where the app stands with the notifications the user allows.
    /// </summary>
    public enum LocalNotificationStatus
    {
        IsSupported,
        NotAuthorized,
        AutomaticSyncDisabled
    }
}

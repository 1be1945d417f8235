/*
 * Carries the type of a leaderboard error to AuthenticationChanged listeners.
 */
namespace ParkingMania.Services.Leaderboards
{
    public class LBError
    {
        public LBError(LBErrorType type)
        {
            ErrorType = type;
        }

        public LBErrorType ErrorType { get; set; }
    }
}

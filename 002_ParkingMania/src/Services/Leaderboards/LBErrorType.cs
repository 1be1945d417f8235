/*
 * Error kinds, with None first so that zero means no error. Most of the others are service
 * failures such as authentication, turn-based match and player-status problems, with Unknown and
 * Internal near the end.
 */
namespace ParkingMania.Services.Leaderboards
{
	public enum LBErrorType
	{
		None,
		AuthenticationInProgress,
		Cancelled,
		ChallengeInvalid,
		CommunicationsFailure,
		GameUnrecognized,
		InvalidCredentials,
		InvalidParameter,
		InvalidPlayer,
		InvitationsDisabled,
		MatchRequestInvalid,
		NotAuthenticated,
		NotSupported,
		ParentalControlsBlocked,
		PlayerStatusExceedsMaximumLength,
		PlayerStatusInvalid,
		ScoreNotSet,
		TurnBasedInvalidParticipant,
		TurnBasedInvalidState,
		TurnBasedInvalidTurn,
		TurnBasedMatchDataTooLarge,
		TurnBasedTooManySessions,
		Underage,
		UnexpectedConnection,
		Unknown,
		UserDenied,
		Internal
	}
}

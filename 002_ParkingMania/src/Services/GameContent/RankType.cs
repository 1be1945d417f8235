/*
 * Ranks take their numbers, one to eighteen, from their names. RankTypeNULL is minus one, and no
 * member is zero. RankTypeCount, nineteen, is one past the last rank.
 */
namespace ParkingMania.Services.GameContent
{
	public enum RankType
	{
		RankTypeNULL = -1,
		RankType01ReservedParker = 1,
		RankType02CarefulParker = 2,
		RankType03PrivateParker = 3,
		RankType04SmoothParking = 4,
		RankType05UndergroundParker = 5,
		RankType06MasterParker = 6,
		RankType07FreeParking = 7,
		RankType08ReverseParker = 8,
		RankType09PrecisionParker = 9,
		RankType10CentralPark = 10,
		RankType11MultiStoreyParker = 11,
		RankType12ValetParker = 12,
		RankType13Speedster = 13,
		RankType14ParkingOfficer = 14,
		RankType15PowerParker = 15,
		RankType16ParkingChampion = 16,
		RankType17PerfectParker = 17,
		RankType18ParkingAttendant = 18,
		RankTypeCount = 19
	}
}

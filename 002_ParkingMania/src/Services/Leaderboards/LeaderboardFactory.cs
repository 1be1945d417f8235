/*
 * Picks the leaderboard backend for a social network. It also holds two record types that pair a
 * leaderboard type with its id strings for each build variant.
 */
using ParkingMania.Platform;
using ParkingMania.Services.Friends;
using System;

namespace ParkingMania.Services.Leaderboards
{
    static class LeaderboardFactory
    {
        /// <summary>
        /// The leaderboards of a social network on this platform: Game Center on iOS; the others
        /// are not on iOS and get the stub.
        /// </summary>
        public static ILeaderboard Create(FriendType network)
        {
            // Both conditions must hold, so a GameCenter request on any other platform also gets
            // the stub.
            if (network == FriendType.GameCenter && Ixrivan.Engine.Platform.IsIOS)
                return new GameCenter();
            return new StubLeaderboard();
        }

        /// <summary>
        /// One leaderboard type with an id for each of five named variants. The struct is private
        /// to this factory.
        /// </summary>
        private struct IdsIOS
        {
            public LeaderboardType Type;

            public string Pm;
            public string PmFree;
            public string PmHD;
            public string PmHDFree;
            public string PmTest;

            public IdsIOS(
                LeaderboardType type, 
                string pm,
                string pmFree, 
                string pmHD,
                string pmHDFree,
                string pmTest)
            {
                Type = type;
                Pm = pm;
                PmFree = pmFree;
                PmHD = pmHD;
                PmHDFree = pmHDFree;
                PmTest = pmTest;
            }
        }

        /// <summary>
        /// The same pairing, with ids for three named variants.
        /// </summary>
        private struct IdsAndroid
        {
            public LeaderboardType Type;

            public string Aja;
            public string Row;
            public string Test;

            public IdsAndroid(
                LeaderboardType type,
                string aja,
                string row,
                string test)
            {
                Type = type;
                Aja = aja;
                Row = row;
                Test = test;
            }
        }
    }
}

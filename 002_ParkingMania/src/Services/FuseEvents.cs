/*
 * Static hooks for reporting single-player and multiplayer level completions, in-app purchases,
 * coin spending and daily-challenge completions. Every method here has an empty body, so a call
 * only evaluates its arguments.
 */
using System.Net.Http;
using Microsoft.Xna.Framework;
using Newtonsoft.Json.Linq;

using Fuse.iOS;
using Fuse;

namespace ParkingMania.Services
{
    public static class FuseEvents
    {
        public static void RegisterSPLevelComplete(
            int levelNumber, 
            int coinsAwarded,
            bool isSuccess, 
            int coinBonusNumCollected, 
            int starsEarned, 
            int coinsSpent
        ) {
        }

        public static void RegisterMPLevelComplete(
            Multiplayer.MultiplayerMode mode, 
            int levelNumber, 
            GameContent.Car car
        ) {
        }

        public static void RegisterIAPCompleted(Store.InApp inApp) {
        }

        public static void RegisterCoinSpend(Store.InApp inApp) {
        }

        public static void RegisterDailyChallengeCompletion(
            int levelNumber, 
            int coinsAwarded
        ) {
        }
    }
}

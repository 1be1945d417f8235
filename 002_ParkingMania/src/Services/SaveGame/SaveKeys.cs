namespace ParkingMania.Services.SaveGame
{
    /// <summary>
    /// Item names shared by the saveables that write the same value to the local and the server
    /// profile.
    /// </summary>
    public static class SaveKeys
    {
        public const string CurrentLevelOfTheDay = "CurrentLevelOfTheDay";
        public const string LevelOfTheDayIsFinished = "LevelOfTheDayIsFinished";
        public const string LevelOfTheDayPlayedLevelsNum = "LevelOfTheDayPlayedLevelsNum";
        public const string DailyRewardCurIndex = "DailyRewardCurIndex";
    }
}

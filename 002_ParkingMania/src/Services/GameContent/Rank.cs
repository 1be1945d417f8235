namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// A player rank, earned with the stars of all levels.
    /// </summary>
    public class Rank
    {
        public RankType Type;
        public string Name;
        public int Stars;
    }
}

namespace Ixrivan.Engine.Services
{
    /// <summary>
    /// The engine's service for bunches (game objects). GE only names its type; nothing calls
    /// a member of it, so it has none.
    /// </summary>
    public class BunchService
    {
    }
}

namespace Ixrivan.Engine.Services
{
    /// <summary>
    /// The engine's fixed timings.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Seconds between two updates of the game (MonoGame's fixed step, 60 a second).
        /// </summary>
        public const float IXRIVAN_STORYBOARD_UPDATE_TIME = 1f / 60;
    }
}

namespace Ixrivan.Engine.Animation
{
    // How to interpolate a value changing while animation plays.
    public enum InterpolationType
    {
        /// <summary>
        /// Easing curves applied between keyframes.
        /// </summary>
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }
}

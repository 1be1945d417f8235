namespace Ixrivan.Engine.Animation
{
    // Animation type.
    public enum AnimationType
    {
        /// <summary>
        /// Plays animation from first keyframe to last one once or more times. 
        /// After animation ends, player value becomes equals to the last keyframe's value and stays this way.
        /// </summary>
        Forward,
        /// <summary>
        /// Plays animation from first keyframe to last one once or more times. 
        /// After animation ends, player value reset to original (before animation play) and animation repeats.
        /// </summary>
        Looped,
        /// <summary>
        /// Plays animation from first keyframe to last one and then reverse back once or more times.
        /// After animation ends, player value reset to original (before animation play).
        /// </summary>
        PingPong
    }
}

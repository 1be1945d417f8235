using Microsoft.Xna.Framework.Audio;

namespace Ixrivan.Engine.Audio
{
    /// <summary>
    /// The game's effects and music, by the names of their files under Content/Sounds.
    /// </summary>
    public interface ISound
    {
        /// <summary>
        /// Plays the effect at the volume (0 to 1) and returns it; while the sounds are off it
        /// stays stopped.
        /// </summary>
        SoundEffectInstance PlaySfx(string name, float volume);

        /// <summary>
        /// Plays the music at once, in place of any other; the caller asks whether music is on.
        /// </summary>
        void ForcePlayMusic(string name);

        void StopLoopingSound(string name);
    }
}

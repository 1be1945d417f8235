using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Ixrivan.Engine.Audio
{
    /// <summary>
    /// Effects are WAV files (".wav" is added to a name without an extension), each read once and
    /// kept as one instance of its name; music is an OGG file played by MediaPlayer.
    /// </summary>
    public class SoundService : ISound
    {
        public const string FOLDER = "Content/Sounds";

        private readonly Dictionary<string, SoundEffectInstance> _effects = new Dictionary<string, SoundEffectInstance>();

        /// <summary>
        /// Asked at each effect: the game points it at its sound setting.
        /// </summary>
        public Func<bool> IsSoundEnabled = () => true;

        public SoundEffectInstance PlaySfx(string name, float volume)
        {
            SoundEffectInstance effect;
            if (!_effects.TryGetValue(name, out effect))
            {
                using (var stream = TitleContainer.OpenStream(Path.Combine(FOLDER, Path.HasExtension(name) ? name : name + ".wav")))
                    effect = SoundEffect.FromStream(stream).CreateInstance();
                _effects.Add(name, effect);
            }
            if (IsSoundEnabled())
            {
                effect.Stop();
                effect.Volume = volume;
                effect.Play();
            }
            return effect;
        }

        public void ForcePlayMusic(string name)
        {
            MediaPlayer.Play(Song.FromUri(name, new Uri(Path.Combine(AppContext.BaseDirectory, FOLDER, name), UriKind.Relative)));
        }

        public void StopLoopingSound(string name)
        {
            SoundEffectInstance effect;
            if (_effects.TryGetValue(name, out effect))
                effect.Stop();
        }
    }
}

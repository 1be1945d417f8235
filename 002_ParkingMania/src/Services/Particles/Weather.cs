/*
 * Groups the particle systems that make up one level's weather. WeatherForecast adds them, Init
 * starts each one with the level model, and Dispose ends them.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace ParkingMania.Services.Particles
{
    public class Weather : IDisposable
    {
        private List<ParticlesSystem> _weatherSystems;

        /// <summary>
        /// How much the clouds hide, from 0 to 1.
        /// </summary>
        public float Cloudiness { get; set; } = 0.6f;

        public static Weather SunnyWeather {
            get
            {
                // Returns a new, empty Weather on each read. It has no systems, so its Init and
                // Dispose do nothing.
                return new Weather();
            }
        }

        public Weather()
        {
            _weatherSystems = new List<ParticlesSystem>();
        }

        public void Init(ParkingMania.Model.LevelModel levelModel)
        {
            foreach (ParticlesSystem system in _weatherSystems)
            {
                system.Init(levelModel);
            }
        }

        public void AddWeatherSystem(ParticlesSystem system)
        {
            _weatherSystems.Add(system);
        }

        public void Dispose()
        {
            // Disposes from last to first, removing each system. A system whose Dispose throws
            // stays in the list, and the rest are still disposed.
            for (int i = _weatherSystems.Count - 1; i >= 0; --i)
            {
                try
                {
                    _weatherSystems[i].Dispose();
                    _weatherSystems.RemoveAt(i);
                }
                catch {}
            }
        }
    }
}

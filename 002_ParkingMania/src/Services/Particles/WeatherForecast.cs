/*
 * Builds the weather for the current level. Generate picks a builder by the level's environment.
 * When the level and the player allow weather, the builder adds cloud and downfall systems to a
 * new Weather, and Generate stores that Weather on the level model. Snow levels get snow with the
 * no-rain cloud chance. Sand levels get only clouds, with the rain cloud chance. Every other
 * environment rolls once for rain, when its builder is made. Nothing here starts the systems;
 * Weather.Init does that.
 */
using Ixrivan.Engine.Gui.Element;
using Fuse;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Model.LevelModels;
using ParkingMania.Services.GameContent;
using ParkingMania.Parts;
using ParkingMania.States.MapMenu;
using System;

namespace ParkingMania.Services.Particles
{
    public class WeatherForecast
    {
        /// <summary>
        /// Shared builder base. Generate sets _weather before calling either method.
        /// </summary>
        abstract class WeatherBuilder
        {
            protected internal Weather _weather;

            abstract public void CreateClouds();
            abstract public void CreateDownfall();

            protected void _CreateClouds(GameConfigParam cloudsChance, GameConfigParam cloudsMin, GameConfigParam cloudsMax, Color color)
            {
                Random random = new Random();
                // A roll of Next(100) below the configured percentage adds one cloud system. With
                // a chance of 30, clouds appear when the roll is under 30.
                bool isClouds = random.Next(100) < cloudsChance.internalVal;
                if (isClouds)
                {
                    _weather.AddWeatherSystem(new ParticlesClouds());
                }
            }
        }

        class WeatherBuilderRain : WeatherBuilder
        {
            bool _isRain;

            public WeatherBuilderRain()
            {
                // The rain roll happens once per builder, so clouds and downfall agree on whether
                // it rains.
                _isRain = (new Random()).Next(100) < GameConfigParam.GetInt("weatherForecast.raining.chance").internalVal;
            }

            public override void CreateClouds()
            {
                if (_isRain)
                {
                    // Rainy levels use the forRain cloud settings, and dry ones the forNoRain
                    // settings.
                    _CreateClouds(
                        GameConfigParam.GetInt("weatherForecast.clouds.forRain.chance.%"),
                        GameConfigParam.GetInt("weatherForecast.clouds.forRain.min"),
                        GameConfigParam.GetInt("weatherForecast.clouds.forRain.max"),
                        new Color(0.5f, 0.5f, 0.5f)
                    );
                }
                else
                {
                    _CreateClouds(
                        GameConfigParam.GetInt("weatherForecast.clouds.forNoRain.chance.%"),
                        GameConfigParam.GetInt("weatherForecast.clouds.forNoRain.min"),
                        GameConfigParam.GetInt("weatherForecast.clouds.forNoRain.max"),
                        new Color(1f, 1f, 1f)
                    );
                }
            }

            public override void CreateDownfall()
            {
                if (_isRain)
                {
                    _weather.AddWeatherSystem(new ParticlesRain());
                }
            }
        }

        class WeatherBuilderSnow : WeatherBuilder
        {
            public WeatherBuilderSnow()
            {
                
            }

            public override void CreateClouds()
            {
                _CreateClouds(
                    GameConfigParam.GetInt("weatherForecast.clouds.forNoRain.chance.%"),
                    GameConfigParam.GetInt("weatherForecast.clouds.forNoRain.min"),
                    GameConfigParam.GetInt("weatherForecast.clouds.forNoRain.max"),
                    new Color(1f, 1f, 1f)
                );
            }

            public override void CreateDownfall()
            {
                // Snow falls on every snow level that has weather; no roll is made.
                _weather.AddWeatherSystem(new ParticlesSnow());
            }
        }

        class WeatherBuilderSand : WeatherBuilder
        {
            public WeatherBuilderSand()
            {

            }

            public override void CreateClouds()
            {
                _CreateClouds(
                    GameConfigParam.GetInt("weatherForecast.clouds.forRain.chance.%"),
                    GameConfigParam.GetInt("weatherForecast.clouds.forRain.min"),
                    GameConfigParam.GetInt("weatherForecast.clouds.forRain.max"),
                    new Color(133f / 255, 200f / 255, 243f / 255)
                );
            }

            public override void CreateDownfall()
            {

            }
        }

        class WeatherBuilderDebug : WeatherBuilder
        {
            public WeatherBuilderDebug()
            {

            }

            public override void CreateClouds()
            {
                // Uses fixed values instead of config, with a cloud chance of 100 and no downfall.
                _CreateClouds(
                    new GameConfigParam(100),
                    new GameConfigParam(3),
                    new GameConfigParam(3),
                    new Color(0.5f, 0.5f, 0.5f)
                );
            }

            public override void CreateDownfall()
            {

            }
        }

        WeatherBuilder _builder;

        public WeatherForecast()
        {

        }

        public void Generate()
        {
            LevelModel levelModel = LevelService.Instance.LevelModel;
            Weather weather = new Weather();
            // Snow and Sand have their own builders; every other environment gets the rain
            // builder.
            switch (levelModel.CoordEnvironment)
            {
                case CoordEnvironmentType.Snow:
                    _builder = new WeatherBuilderSnow();
                    break;
                case CoordEnvironmentType.Sand:
                    _builder = new WeatherBuilderSand();
                    break;
                default:
                    _builder = new WeatherBuilderRain();
                    break;
            }
            // The builder writes into the same Weather object that is stored on the level below.
            _builder._weather = weather;
            // With HasWeather off, or the player's weather off, the level gets an empty Weather,
            // although the rain roll has already happened.
            if (levelModel.LevelData.HasWeather && PMApplication.Preferences.IsWeatherAvailable)
            {
                _builder.CreateClouds();
                _builder.CreateDownfall();
            }

            // Stored even when empty, so after Generate the level always has a Weather.
            levelModel.Weather = weather;
        }
    }
}

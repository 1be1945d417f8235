/*
 * Static hub that builds the engine's managers and services for one Game and exposes them as
 * static properties. Initialize creates them in a fixed order: resource managers, then standalone
 * services, then game components. It registers six of the components with the game, which updates
 * them in the order they were added. Dispose runs the other way: it takes the components out of
 * the game, disposes the disposable services, then clears the properties. Code elsewhere reaches
 * the services through these properties; for example, UiSystem reads GE.RenderService when it sets
 * up and tears down its scene.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Managers;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Controller;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Schedule;
using Ixrivan.Engine.Services.Trigger;
using Ixrivan.Engine.Tools;

namespace Ixrivan.Engine
{
    public static class GE
    {
        /// <summary>
        /// Hidden from the debugger's variable view, so only the Game property shows there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Game s_game;
        public static Game Game { get { return s_game; } private set { s_game = value; } }

        /// <summary>
        /// Service properties have private setters: Initialize creates each of these and Dispose
        /// sets them back to null, so they read null before Initialize and after Dispose.
        /// </summary>
        public static RenderService2D RenderService { get; private set; }
        public static UiSystem UiSystem { get; private set; }
        public static ControllerService ControllerService { get; private set; }

        public static TextureManager TextureManager { get; private set; }
        public static ImageManager ImageManager { get; private set; }
        public static AtlasManager AtlasManager { get; private set; }
        public static FontManager FontManager { get; private set; }
        public static BitmapFontManager BitmapFontManager { get; private set; }
        public static UiXmlLoader UiXmlLoader { get; private set; }

        public static AnimationStorage AnimationStorage { get; private set; }
        public static AnimationManager AnimationManager { get; private set; }

        public static InputService InputService { get; private set; }

        public static TriggerService TriggerService { get; private set; }
        public static SchedulerService SchedulerService { get; private set; }
        public static LocalizationService LocalizationService { get; private set; }

        public static DebugService DebugService { get; private set; }
        public static BunchService BunchService { get; private set; }
        public static SoundService Sound { get; private set; }

        /// <summary>
        /// game.GraphicsDevice is read at once for TextureManager, so it should exist before this
        /// runs. A second call without Dispose leaves the first set of components in
        /// game.Components beside the new ones.
        /// </summary>
        public static void Initialize(Game game)
        {
            // Game is set first; Dispose checks it before taking the components out of the game.
            Game = game;

            // Resources are read from Content through the managers, each building on the ones
            // before it.
            TextureManager = new TextureManager(game.GraphicsDevice);
            AtlasManager = new AtlasManager(TextureManager);
            ImageManager = new ImageManager(AtlasManager, TextureManager);
            BitmapFontManager = new BitmapFontManager(TextureManager);
            // FontManager is built over BitmapFontManager, so that one must exist first.
            FontManager = new FontManager(BitmapFontManager);

            LocalizationService = new LocalizationService();
            DebugService = new DebugService();
            BunchService = new BunchService();
            Sound = new SoundService();
            // RenderService is created before UiSystem, whose Initialize and Dispose call
            // GE.RenderService to add and remove the GUI scene.
            RenderService = new RenderService2D();
            AnimationStorage = new AnimationStorage(game);
            // The UI system updates the animation manager after its windows.
            AnimationManager = new AnimationManager(game);

            // The game updates its components each frame in the order they are added: input
            // first, then timed work, the controller and the UI.
            InputService = new InputService(game);
            SchedulerService = new SchedulerService(game);
            TriggerService = new TriggerService(game);
            ControllerService = new ControllerService(game);
            UiSystem = new UiSystem(game);
            // UiXmlLoader takes the UiSystem, so it has to come after it.
            UiXmlLoader = new UiXmlLoader(UiSystem);
            // AnimationManager is left out. UiSystem.Update already calls
            // AnimationManager.Instance.Update each frame, so registering it here too would run
            // its update twice.
            foreach (var component in new IGameComponent[] { InputService, SchedulerService, TriggerService, ControllerService, UiSystem, AnimationStorage })
                game.Components.Add(component);
        }

        /// <summary>
        /// Takes the services out of the game and disposes them; the GE members read null again.
        /// </summary>
        public static void Dispose()
        {
            // Skipped when Initialize never ran. The service properties are then null as well, and
            // the null-conditional Dispose below passes over them.
            if (Game != null)
            {
                foreach (var component in new IGameComponent[] { InputService, SchedulerService, TriggerService, ControllerService, UiSystem, AnimationStorage })
                    Game.Components.Remove(component);
            }
            // UiSystem is disposed first, and all disposal happens before the properties are
            // cleared, because UiSystem.Dispose reads GE.RenderService to remove its scene. Only
            // these seven are disposed; the other members are just dropped below.
            foreach (var service in new IDisposable[] { UiSystem, ControllerService, TriggerService, SchedulerService, InputService, AnimationManager, AnimationStorage })
                service?.Dispose();

            // Game keeps its value; every other property is set to null, so a later Initialize
            // starts from new instances.
            RenderService = null;
            UiSystem = null;
            ControllerService = null;
            TextureManager = null;
            ImageManager = null;
            AtlasManager = null;
            FontManager = null;
            BitmapFontManager = null;
            UiXmlLoader = null;
            AnimationStorage = null;
            AnimationManager = null;
            InputService = null;
            TriggerService = null;
            SchedulerService = null;
            LocalizationService = null;
            DebugService = null;
            BunchService = null;
            Sound = null;
        }
    }
}

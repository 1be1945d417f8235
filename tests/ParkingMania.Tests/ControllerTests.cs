/*
 * Checks the order in which ControllerService drives its current controller's hooks. A controller
 * is entered when set, updated and rendered by the service, then left and unloaded when another
 * controller replaces it.
 */
using System.Collections.Generic;
using Ixrivan.Engine.Services.Controller;
using Microsoft.Xna.Framework;
using Xunit;

namespace ParkingMania.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// Records each overridden hook's name in call order, so the test can compare whole
        /// sequences.
        /// </summary>
        private class RecordingController : Controller
        {
            public readonly List<string> Calls = new List<string>();

            public RecordingController(string name) : base(name) { }

            protected override void OnEnter() { Calls.Add("enter"); }
            protected override void OnLeave() { Calls.Add("leave"); }
            protected override void OnUnload() { Calls.Add("unload"); }
            protected override void OnUpdate(GameTime gameTime) { Calls.Add("update"); }
            protected override void OnRender(GameTime gameTime) { Calls.Add("render"); }
        }

        [Fact]
        public void CurrentControllerIsEnteredDrivenAndLeftWhenReplaced()
        {
            var service = new ControllerService(null);
            var menu = new RecordingController("menu");
            var game = new RecordingController("game");
            var entered = new List<string>();
            game.Entered += c => entered.Add(c.Name);

            service.Current = menu;
            service.Update(new GameTime());
            service.Draw(new GameTime());
            service.Current = game;
            service.Update(new GameTime());

            // Replacing the current controller calls leave and then unload on the old one before
            // the new one is entered. The old one gets no further update.
            Assert.Equal(new[] { "enter", "update", "render", "leave", "unload" }, menu.Calls);
            Assert.Equal(new[] { "enter", "update" }, game.Calls);
            Assert.Equal(new[] { "game" }, entered);
            Assert.False(menu.IsLoaded);
            Assert.True(game.IsEntered);
        }
    }
}

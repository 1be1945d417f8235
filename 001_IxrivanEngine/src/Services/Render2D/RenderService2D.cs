using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine.Services.Render2D.Scenes;

namespace Ixrivan.Engine.Services.Render2D
{
    /// <summary>
    /// Draws the registered scenes, the lowest Order first, so a scene of a higher Order (the GUI)
    /// covers the ones below it.
    /// </summary>
    public class RenderService2D
    {
        private readonly List<IRenderScene2D> _scenes = new List<IRenderScene2D>();

        public void AddScene(IRenderScene2D scene)
        {
            _scenes.Add(scene);
        }

        public void RemoveScene(IRenderScene2D scene)
        {
            _scenes.Remove(scene);
        }

        /// <summary>
        /// A BasicRenderScene2D that is not enabled is skipped.
        /// </summary>
        public void Render()
        {
            foreach (var scene in _scenes.OrderBy(s => s.Order).ToList())
            {
                var basicScene = scene as BasicRenderScene2D;
                if (basicScene == null || basicScene.IsEnabled)
                    scene.Render();
            }
        }
    }
}

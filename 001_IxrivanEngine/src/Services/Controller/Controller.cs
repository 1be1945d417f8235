/*
 * Base for a named controller with a load-and-enter lifecycle: Enter marks it loaded and entered,
 * calls OnEnter, then raises Entered; Leave clears the entered flag and calls OnLeave. Update and
 * Render reach their hooks only while entered, so a left controller stays loaded but idle until
 * Unload clears it.
 */
using Microsoft.Xna.Framework;
using System;

namespace Ixrivan.Engine.Services.Controller
{
    public abstract class Controller
    {
        private readonly string _name;

        protected Controller(string name)
        {
            _name = name;
        }

        public bool IsLoaded { private set; get; }

        public bool IsEntered { private set; get; }

        public event Action<Controller> Entered = delegate { };

        public string Name { get { return _name; } }

        /// <summary>
        /// Leaves the controller if it is entered, then unloads what it loaded.
        /// </summary>
        internal void Unload()
        {
            // Leaving first means an entered controller gets OnLeave before OnUnload.
            Leave();
            // A controller never entered was never loaded, so OnUnload is skipped and a second
            // Unload does nothing.
            if (!IsLoaded)
                return;
            IsLoaded = false;
            OnUnload();
        }

        internal void Update(GameTime gameTime)
        {
            if (IsEntered)
                OnUpdate(gameTime);
        }

        internal void Render(GameTime gameTime)
        {
            if (IsEntered)
                OnRender(gameTime);
        }

        /// <summary>
        /// The first Enter marks the controller loaded; entering twice does nothing.
        /// </summary>
        public void Enter()
        {
            if (IsEntered)
                return;
            IsLoaded = true;
            IsEntered = true;
            OnEnter();
            // Entered is raised after OnEnter, so subscribers see the subclass's setup already
            // done.
            Entered(this);
        }

        public void Leave()
        {
            if (!IsEntered)
                return;
            IsEntered = false;
            OnLeave();
        }

        protected virtual void OnUnload()
        {
        }

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnLeave()
        {
        }

        protected virtual void OnUpdate(GameTime gameTime)
        {
        }

        protected virtual void OnRender(GameTime gameTime)
        {
        }
    }
}

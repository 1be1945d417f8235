using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Gui
{
    public class RootWindow : Window
    {
        /// <summary>
        /// Modal windows are split into two lists by the isHighPriority flag passed to
        /// AddModalWindow.
        /// </summary>
        private readonly List<Window> _modalWindowsNormalPriority = new List<Window>();
        private readonly List<Window> _modalWindowsHighPriority = new List<Window>();

        public RootWindow(string name) : base(name) 
        { }

        public RootWindow() 
        { }

        /// <summary>
        /// Shows the window above the root's other windows; while it is shown, touches go to the
        /// topmost modal window alone. High-priority modals stay above the normal ones.
        /// </summary>
        public void AddModalWindow(Window modalWindow, bool isHighPriority)
        {
            _modalWindowsNormalPriority.Remove(modalWindow);
            _modalWindowsHighPriority.Remove(modalWindow);
            (isHighPriority ? _modalWindowsHighPriority : _modalWindowsNormalPriority).Add(modalWindow);
            AddChild(modalWindow);
            _BringModalWindowsToFront();
            modalWindow.Show();
        }

        public void RemoveModalWindow(Window modalWindow)
        {
            if (_modalWindowsNormalPriority.Remove(modalWindow) | _modalWindowsHighPriority.Remove(modalWindow))
            {
                RemoveChild(modalWindow);
            }
        }

        /// <summary>
        /// The modal windows from the bottom to the top one.
        /// </summary>
        internal List<Window> ModalWindows
        {
            get { return _modalWindowsNormalPriority.Concat(_modalWindowsHighPriority).ToList(); }
        }

        /// <summary>
        /// Keeps the modal windows above windows added to the root after them.
        /// </summary>
        public override void Update(TimeSpan totalGameTime)
        {
            if (_modalWindowsNormalPriority.Count + _modalWindowsHighPriority.Count > 0 && !_children.Skip(_children.Count - ModalWindows.Count).SequenceEqual(ModalWindows))
            {
                _BringModalWindowsToFront();
            }
            base.Update(totalGameTime);
        }

        private void _BringModalWindowsToFront()
        {
            foreach (var window in ModalWindows)
            {
                window.BringToFront();
            }
        }

        private float RootChildrenDepthSum { get { return -1; } }
    }
}

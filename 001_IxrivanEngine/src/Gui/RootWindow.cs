using System.Collections.Generic;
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

        public void AddModalWindow(Window modalWindow, bool isHighPriority)
        {
        }

        public void RemoveModalWindow(Window modalWindow)
        {
        }

        private float RootChildrenDepthSum { get { return -1; } }
    }
}

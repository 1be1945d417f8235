using System;
using System.Collections.Generic;
using Ixrivan.Engine.Gui;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Shows info plates one at a time over the menus, each on a darkened modal window, the next
    /// once the shown one is closed (its OK button or Back).
    /// </summary>
    public class InfoWindowsQueue
    {
        private const float BKG_ALPHA = 0.6f;

        private readonly Queue<InfoImage> _infos = new Queue<InfoImage>();
        private InfoWindow _shown;

        /// <summary>
        /// Raised with each window closed.
        /// </summary>
        public event Action<Window> InfoWindowClosed = delegate { };

        /// <summary>
        /// No plate is shown or waits.
        /// </summary>
        public bool IsEmpty { get { return _shown == null; } }

        public void Add(InfoImage info)
        {
            _infos.Enqueue(info);
            if (_shown == null)
                _ShowNext();
        }

        private void _ShowNext()
        {
            _shown = _infos.Count == 0 ? null : new InfoWindow(_infos.Dequeue());
            if (_shown == null)
                return;
            _shown.WindowClosed += _OnWindowClosed;
            LayoutManager.Instance.AddWindow(_shown);
        }

        private void _OnWindowClosed(ClosableModalWindow window)
        {
            window.WindowClosed -= _OnWindowClosed;
            _ShowNext();
            InfoWindowClosed(window);
        }

        private class InfoWindow : ClosableModalWindow
        {
            public InfoWindow(InfoImage info)
                : base("InfoWindow", BKG_ALPHA)
            {
                AddChild(info);
                info.PlaceInCenterOfParent();
                info.Closed += Close;
            }
        }
    }
}

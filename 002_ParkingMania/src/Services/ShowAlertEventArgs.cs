using System;

namespace ParkingMania.Services
{
    /// <summary>
    /// The answer to an alert: whether its negative button was tapped.
    /// </summary>
    class ShowAlertEventArgs : EventArgs
    {
        public ShowAlertEventArgs(bool isCancelled)
        {
            IsCancelled = isCancelled;
        }

        public bool IsCancelled { get; private set; }
    }
}

/*
 * Forwards URL opening and alerts to the platform's IPlatformCommands, and relays the alert's
 * answer back as events. The platform side calls RaiseAlertOKClicked or RaiseAlertCancelClicked,
 * and the subscribers of AlertOKClicked or AlertCancelClicked hear it. One lazily created instance
 * is shared through Instance. Init must give it the commands before OpenUrl or ShowAlert is used.
 */
using ParkingMania.Platform;

namespace ParkingMania.Services
{
    public class PlatformCommandsService
    {
        #region event handlers
        
        public delegate void AlertOKClickedHandler();
        public delegate void AlertCancelClickedHandler();

        #endregion

        private IPlatformCommands _commands;
                
        #region events
        
        /// <summary>
        /// These handler fields start null, unlike the empty delegates elsewhere, so each raise
        /// checks for null first.
        /// </summary>
        private AlertOKClickedHandler _alertOKClicked;
        public event AlertOKClickedHandler AlertOKClicked
        {
            add
            {
                _alertOKClicked += value;
            }
            remove
            {
                _alertOKClicked -= value;
            }
        }
        private AlertCancelClickedHandler _alertCancelClicked;
        public event AlertCancelClickedHandler AlertCancelClicked
        {
            add
            {
                _alertCancelClicked += value;
            }
            remove
            {
                _alertCancelClicked -= value;
            }
        }
        
        #endregion

        #region ********************* Singleton ********************

        private static PlatformCommandsService _instance = null;

        private PlatformCommandsService()
        {
        }

        #endregion

        #region ********************* Methods ********************

        public static PlatformCommandsService Instance
        {
            get
            {
                // Created on the first read; later reads return the same instance.
                if (_instance == null)
                    _instance = new PlatformCommandsService();
                return _instance;
            }
        }

        /// <summary>
        /// The platform's commands, which OpenUrl and ShowAlert call.
        /// </summary>
        public void Init(IPlatformCommands commands)
        {
            _commands = commands;
        }

        public void OpenUrl(string url)
        {
            // Before Init, _commands is null, so this throws NullReferenceException.
            _commands.OpenUrl(url);
        }

        /// <param name="msg">message</param>
        public void ShowAlert(string msg, bool isNeedNegativeButton = false,
            string positiveButtonCaption = "OK", string negativeButtonCaption = "Cancel")
        {
            // The answer comes back through RaiseAlertOKClicked or RaiseAlertCancelClicked.
            _commands.ShowAlert(msg, isNeedNegativeButton, positiveButtonCaption, negativeButtonCaption);

        }


        #endregion

        #region ********************* IAlertDelegate Implementation *********************

        /// <summary>
        /// The handler gets no argument, so listeners cannot tell which alert was answered.
        /// </summary>
        public void RaiseAlertOKClicked()
        {
            if (_alertOKClicked != null)
                _alertOKClicked();
        }

        public void RaiseAlertCancelClicked()
        {
            if (_alertCancelClicked != null)
                _alertCancelClicked();
        }
        #endregion
    }
}

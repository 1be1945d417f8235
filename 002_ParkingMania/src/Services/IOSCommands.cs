/*
 * Platform commands for iOS: opens URLs through the shared application and shows alerts with one
 * or two buttons. It then reports which button was pressed to PlatformCommandsService as an OK or
 * a cancel.
 */
using Foundation;
using UIKit;
using Microsoft.Xna.Framework;

namespace ParkingMania.Services
{
    class IOSCommands : NSObject, IPlatformCommands
    {
        public IOSCommands()
        {
        }

        public void OpenUrl(string url)
        {
            UIApplication.SharedApplication.OpenUrl(new NSUrl(url));
        }
        
        public void ShowAlert(string msg, bool isNeedNegativeButton, string positiveButtonCaption,
                              string negativeButtonCaption)
        {
            Game.Instance.InvokeOnMainThread(() =>
            {
                UIAlertView alert;

                if (isNeedNegativeButton)
                {
                    // With two buttons the positive caption takes index 0 and the negative caption
                    // index 1.
                    alert = new UIAlertView("", msg, null, positiveButtonCaption, negativeButtonCaption);
                }
                else
                    alert = new UIAlertView("", msg, null, null, positiveButtonCaption);

                alert.Clicked += AlertButtonClicked;
                alert.Show();
            });
        }

        private void AlertButtonClicked(object sender, UIButtonEventArgs e)
        {
            var alert = sender as UIAlertView;
            var isNeedNegativeButton = alert.ButtonsCount > 1;

            var buttonIndex = (int)e.ButtonIndex;
            // Index 1 means cancel only when the alert has two buttons; the single button of a
            // one-button alert is index 0 and always counts as OK.
            var cancel = isNeedNegativeButton && buttonIndex == 1;
            OnFinishShowAlert(new ShowAlertEventArgs(cancel));
        }

        /// <summary>
        /// Hands the answer to the alert on to PlatformCommandsService.
        /// </summary>
        void OnFinishShowAlert(ShowAlertEventArgs e)
        {
            if (e.IsCancelled)
                PlatformCommandsService.Instance.RaiseAlertCancelClicked();
            else
                PlatformCommandsService.Instance.RaiseAlertOKClicked();
        }
    }
}

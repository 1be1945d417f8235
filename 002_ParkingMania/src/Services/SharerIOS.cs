using UIKit;
using Foundation;
using MessageUI;
using ParkingMania.Utils;

namespace ParkingMania.Services
{
    internal class SharerIOS : ISharer
    {
        bool _isSharing;

        public SharerIOS()
        {
        }

        public override void Init()
        {
        }

        private void _ShareItems(NSObject[] activityItems)
        {            
            var excludedActivityTypes = new[] { UIActivityType.AirDrop };
                        
            var activityController = new UIActivityViewController(activityItems, null);
            activityController.CompletionHandler = OnCompletion;
            activityController.ExcludedActivityTypes = excludedActivityTypes;

            _isSharing = true;

            IOSUtils.MainViewController.PresentViewController(activityController, true, null);
        }
    }
}

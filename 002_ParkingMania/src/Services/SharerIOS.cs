/*
 * Shares text, an optional link and an optional screenshot through the iOS activity sheet, with
 * AirDrop excluded. ShareAsync gathers the items, presents the sheet on the main view controller
 * and returns a task that ends with whether the user completed the share. Each call replaces the
 * pending task, so only the latest share receives a result.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UIKit;
using Foundation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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

        TaskCompletionSource<bool> _sharing;

        /// <summary>
        /// Shares the text and the link, with a screenshot of the game when withImage is set.
        /// </summary>
        public override Task ShareAsync(string text, string link, bool withImage)
        {
            var items = new List<NSObject> { new NSString(text) };
            // A null or empty link adds no URL item.
            if (!string.IsNullOrEmpty(link))
                items.Add(new NSUrl(link));
            if (withImage)
                items.Add(_TakeScreenshot());
            _sharing = new TaskCompletionSource<bool>();
            _ShareItems(items.ToArray());
            return _sharing.Task;
        }

        static UIImage _TakeScreenshot()
        {
            var device = ParkingManiaGame.Instance.GraphicsDevice;
            int width = device.PresentationParameters.BackBufferWidth;
            int height = device.PresentationParameters.BackBufferHeight;
            var pixels = new Color[width * height];
            // Reads the back buffer's current contents, which is whatever was last drawn.
            device.GetBackBufferData(pixels);
            // The screenshot is written to a fixed temp file, which each new screenshot replaces,
            // and then loaded back as a UIImage.
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ParkingMania_share.png");
            using (var texture = new Texture2D(device, width, height))
            using (var file = File.Create(path))
            {
                texture.SetData(pixels);
                texture.SaveAsPng(file, width, height);
            }
            return UIImage.FromFile(path);
        }

        void OnCompletion(NSString activityType, bool completed)
        {
            _isSharing = false;
            // TrySetResult means a second completion of the same task is ignored.
            _sharing.TrySetResult(completed);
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

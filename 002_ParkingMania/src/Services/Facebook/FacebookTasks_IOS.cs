/*
 * Two Facebook tasks that each send one POST graph request through the base class. One publishes
 * an action on an object and the other an achievement, each with its URL escaped into a form-style
 * parameter.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ParkingMania.Services.Facebook
{
    public class TaskPublishGraphAction : TaskFacebook
    {
        string _graphPath;
        string _objectName;
        string _objectUrl;

        /// <summary>
        /// An action of the game's graph path (such as a level completed), on an object named by
        /// its URL.
        /// </summary>
        public TaskPublishGraphAction(string graphPath, string objectName, string objectUrl, TaskCompletedCallback callback)
            : base("PublishGraphAction", callback)
        {
            _graphPath = graphPath;
            _objectName = objectName;
            _objectUrl = objectUrl;
        }

        public override Task StartAsync()
        {
            // The body is name=escapedUrl. For example, objectName "level" with the URL "a/b?c"
            // gives level=a%2Fb%3Fc.
            return _SendGraphRequestAsync(HttpMethod.Post, _graphPath, _objectName + "=" + Uri.EscapeDataString(_objectUrl));
        }
    }

    public class TaskPublishAchievement : TaskFacebook
    {
        string _achUrl;

        public TaskPublishAchievement(string achUrl, TaskCompletedCallback callback)
            : base("PublishAchievement", callback)
        {
            _achUrl = achUrl;
        }

        public override Task StartAsync()
        {
            // Same shape with the fixed path me/achievements and the parameter name achievement.
            return _SendGraphRequestAsync(HttpMethod.Post, "me/achievements", "achievement=" + Uri.EscapeDataString(_achUrl));
        }
    }
}

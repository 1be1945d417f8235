using System.Collections.Generic;
using ParkingMania.Services.Facebook;

namespace ParkingMania.Network
{
    /// <summary>
    /// The Facebook tasks with requests under way, so that they can be cancelled together.
    /// </summary>
    public static class RequestsManager
    {
        private static readonly List<TaskFacebook> _tasks = new List<TaskFacebook>();

        public static void OnFacebookRequestStarted(TaskFacebook task)
        {
            lock (_tasks)
                _tasks.Add(task);
        }

        public static void OnFacebookRequestCompleted(TaskFacebook task)
        {
            lock (_tasks)
                _tasks.Remove(task);
        }

        public static void CancelAll()
        {
            TaskFacebook[] tasks;
            lock (_tasks)
                tasks = _tasks.ToArray();
            foreach (var task in tasks)
                task.CancelRequests();
        }
    }
}

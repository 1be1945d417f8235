using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.SaveGame;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// The tasks of the day, drawn each new day from the templates of Content/Data/DailyTasks.json.
    /// Play events reach them through Visit; a task completed pays its reward once. The new day
    /// also brings a new level of the day and a new sign-in reward.
    /// </summary>
    public class DailyTasksService : ISaveable
    {
        private static readonly DateTime EPOCH = new DateTime(2000, 1, 1);
        private readonly Random _random = new Random();
        private readonly JObject _content;
        private int _day;

        public DailyTasksService()
        {
            _content = GCSContentLoader.Load<JObject>("DailyTasks.json");
            Tasks = new List<DailyTask>();
        }

        public List<DailyTask> Tasks { get; private set; }

        public event Action<DailyTask> TaskCompleted;

        /// <summary>
        /// Starts a new day when the date of now is not the day of the tasks.
        /// </summary>
        public void CheckNewDay(DateTime now)
        {
            int day = (int)(now.Date - EPOCH).TotalDays;
            if (day == _day)
                return;
            _day = day;
            Generate();
            GCS.LevelOfTheDayService.NewDay();
            GCS.SignInRewardsService.NewDay();
        }

        /// <summary>
        /// Draws TasksPerDay tasks of different templates.
        /// </summary>
        public void Generate()
        {
            var templates = ((JArray)_content["Tasks"]).Cast<JObject>().OrderBy(t => _random.Next()).Take((int)_content["TasksPerDay"]);
            Tasks = new List<DailyTask>();
            foreach (var template in templates)
            {
                var task = DailyTask.Create((DailyTaskType)Enum.Parse(typeof(DailyTaskType), (string)template["Type"]));
                task.NumToComplete = (int)template["NumToComplete"];
                task.Reward = GCSContentLoader.CreateReward((JObject)template["Reward"]);
                task.Setup(template, _random);
                Tasks.Add(task);
            }
        }

        /// <summary>
        /// Shows a play event to every task, then pays the tasks it completed.
        /// </summary>
        public void Visit(IDailyTaskVisitor visitor)
        {
            foreach (var task in Tasks.ToList())
                task.Accept(visitor);
            foreach (var task in Tasks.Where(t => t.IsCompleted() && !t.IsRewardGiven).ToList())
            {
                task.IsRewardGiven = true;
                task.Reward.Give();
                PMApplication.GameStats.TotalDailyTasksCompleted++;
                TaskCompleted?.Invoke(task);
            }
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer)
        {
            saverLocal.Save("DailyTasksDay", _day);
            saverLocal.Save("DailyTasksNum", Tasks.Count);
            for (int i = 0; i < Tasks.Count; i++)
            {
                saverLocal.EnterSubtree("DailyTask" + i);
                Tasks[i].OnSave(saverLocal);
                saverLocal.LeaveSubtree();
            }
        }

        public void OnLoad(ILoader loader)
        {
            _day = loader.Load("DailyTasksDay", 0);
            int num = loader.Load("DailyTasksNum", 0);
            Tasks = new List<DailyTask>();
            for (int i = 0; i < num; i++)
            {
                loader.EnterSubtree("DailyTask" + i);
                var task = DailyTask.Create(loader.Load("Type", DailyTaskType.CollectCoins));
                task.OnLoad(loader);
                loader.LeaveSubtree();
                Tasks.Add(task);
            }
        }
    }
}

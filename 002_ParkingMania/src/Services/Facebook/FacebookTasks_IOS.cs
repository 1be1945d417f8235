namespace ParkingMania.Services.Facebook
{
    public class TaskPublishGraphAction : TaskFacebook
    {
        string _graphPath;
        string _objectName;
        string _objectUrl;
    }

    public class TaskPublishAchievement : TaskFacebook
    {
        string _achUrl;
    }
}

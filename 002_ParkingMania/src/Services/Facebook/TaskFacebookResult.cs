namespace ParkingMania.Services.Facebook
{
	/// <summary>
	/// How a task ended: whether it succeeded, the task's name and the data it received.
	/// </summary>
	public class TaskFacebookResult
	{
		public TaskFacebookResult(bool isSuccess, string name, byte[] data)
		{
			IsSuccess = isSuccess;
			Name = name;
			Data = data;
		}

		public bool IsSuccess { get; private set; }
		public string Name { get; private set; }
		public byte[] Data { get; private set; }
	}
}

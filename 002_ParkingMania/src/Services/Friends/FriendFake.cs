using System;
using System.Threading;
using System.Threading.Tasks;
using Ixrivan.Engine.Gui;

namespace ParkingMania.Services.Friends
{
	/// <summary>
	/// Friend entry for the Fake friend type.
	/// </summary>
	public class FriendFake : Friend
	{
		public FriendFake(string name) : base(FriendType.Fake, false)
		{
			Name = name;
		}

		public override Task<string> GetUserNameAsync(CancellationToken ct)
		{
			return Task.FromResult(Name);
		}

		/// <summary>
		/// A fake friend has no picture: the action gets null.
		/// </summary>
		public override Task DownloadPictureAsync(Action<AtlasImage> action, CancellationToken ct, bool skipCache = false)
		{
			action(null);
			return Task.CompletedTask;
		}
	}
}

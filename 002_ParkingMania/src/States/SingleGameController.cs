using Ixrivan.Engine.Services.Controller;

namespace ParkingMania.States
{
	public partial class SingleGameController : Controller
	{
	}
}

// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	/// <summary>
	/// Operating mode of the controller.
	/// </summary>
	public enum ControllerMode
	{
		Manual,
		ManualFullSpeed,
		Automatic
	}
}

// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	/// <summary>
	/// A condition for the automatic mode, reported with a mode change.
	/// </summary>
	public class AutoConditionRequest
	{
	}
}

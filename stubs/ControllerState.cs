// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	/// <summary>
	/// State of the controller's motors.
	/// </summary>
	public enum ControllerState
	{
		MotorsOn,
		MotorsOff
	}
}

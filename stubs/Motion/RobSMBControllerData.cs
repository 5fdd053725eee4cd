// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion
{
	/// <summary>
	/// Where SMB data is set or cleared.
	/// </summary>
	public enum RobSMBControllerData
	{
		Controller,
		SMBBoard
	}
}

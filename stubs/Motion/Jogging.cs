// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion
{
	/// <summary>
	/// What is being jogged.
	/// </summary>
	public class Jogging
	{
		internal Jogging(string mechanicalUnit)
		{
			this.MechanicalUnit = mechanicalUnit;
		}

		/// <summary>
		/// Name of the mechanical unit being jogged.
		/// </summary>
		public string MechanicalUnit { get; private set; }
	}
}

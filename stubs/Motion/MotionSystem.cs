// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	/// <summary>
	/// The motion system of the controller: its mechanical units.
	/// </summary>
	public class MotionSystem
	{
		internal MotionSystem(Controller controller, XElement element)
		{
			this.Jogging = new Jogging((string)element.Attribute("Jogging"));
			this.MechanicalUnits = element.Elements("MechanicalUnit").Select(unit => new MechanicalUnit(controller, unit)).ToList();
		}

		/// <summary>
		/// The mechanical units.
		/// </summary>
		public List<MechanicalUnit> MechanicalUnits { get; private set; }

		/// <summary>
		/// What is being jogged.
		/// </summary>
		public Jogging Jogging { get; private set; }

		/// <summary>
		/// The mechanical unit of a name, null when none has it.
		/// </summary>
		public MechanicalUnit GetMechanicalUnit(string name)
		{
			return this.MechanicalUnits.Find(unit => unit.Name == name);
		}
	}
}

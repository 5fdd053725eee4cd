// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	/// <summary>
	/// A mechanical unit of the controller and its axes.
	/// </summary>
	public class MechanicalUnit
	{
		internal MechanicalUnit(Controller controller, XElement element)
		{
			this.Controller = controller;
			this.Name = (string)element.Attribute("Name");
			this.Status = (RobMechUnitStatus)Enum.Parse(typeof(RobMechUnitStatus), (string)element.Attribute("Status"));
			this.Axes = element.Elements("Axis").Select(axis => new Axis(this, axis)).ToList();
		}

		internal Controller Controller { get; private set; }

		/// <summary>
		/// Name of the unit.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Calibration status of the unit: the status of the axis calibrated last.
		/// </summary>
		public RobMechUnitStatus Status { get; internal set; }

		/// <summary>
		/// The axes of the unit.
		/// </summary>
		public IList<Axis> Axes { get; private set; }

		/// <summary>
		/// Sets the SMB data of the controller or of the SMB board.
		/// </summary>
		/// <returns> The controller's return code</returns>
		public uint SetSMBData(RobSMBControllerData data)
		{
			return this.Controller.Command(null);
		}

		/// <summary>
		/// Clears the SMB data of the controller or of the SMB board.
		/// </summary>
		/// <returns> The controller's return code</returns>
		public uint ClearSMBData(RobSMBControllerData data)
		{
			return this.Controller.Command(null);
		}
	}
}

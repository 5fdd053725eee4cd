// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion
{
	using System;
	using System.Xml.Linq;

	/// <summary>
	/// An axis of a mechanical unit.
	/// </summary>
	public class Axis
	{
		private readonly MechanicalUnit mechanicalUnit;

		internal Axis(MechanicalUnit mechanicalUnit, XElement element)
		{
			this.mechanicalUnit = mechanicalUnit;
			this.Name = (string)element.Attribute("Name");
			this.Offset = (int)element.Attribute("Offset");
			this.Status = (RobMechUnitStatus)Enum.Parse(typeof(RobMechUnitStatus), (string)element.Attribute("Status"));
		}

		/// <summary>
		/// Name of the axis.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Number of the axis.
		/// </summary>
		public int Offset { get; private set; }

		/// <summary>
		/// Calibration status of the axis.
		/// </summary>
		public RobMechUnitStatus Status { get; private set; }

		/// <summary>
		/// Fine calibrates the axis.
		/// </summary>
		/// <returns> The controller's return code</returns>
		public uint FineCalibrate()
		{
			return this.SetStatus(RobMechUnitStatus.Calibrated);
		}

		/// <summary>
		/// Updates the revolution counter of the axis.
		/// </summary>
		/// <returns> The controller's return code</returns>
		public uint Syncronize()
		{
			return this.SetStatus(RobMechUnitStatus.Synched);
		}

		/// <summary>
		/// Synchronizes the revolution counter of the axis, in the way the sync type names.
		/// </summary>
		/// <returns> The controller's return code</returns>
		public uint SyncRevCounter(int syncType)
		{
			return this.SetStatus(RobMechUnitStatus.Synched);
		}

		private uint SetStatus(RobMechUnitStatus status)
		{
			return this.mechanicalUnit.Controller.Command(delegate
			{
				this.Status = status;
				this.mechanicalUnit.Status = status;
			});
		}
	}
}

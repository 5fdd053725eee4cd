// Stand-in for the robot controller, a device that isn't here: a controller loaded from a plain
// XML file, whose commands succeed only in a manual mode with the motors on.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	using System;
	using System.Threading;
	using System.Xml.Linq;
	using DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion;

	/// <summary>
	/// The robot controller.
	/// </summary>
	public class Controller
	{
		/// <summary>
		/// Return code of a command carried out.
		/// </summary>
		public const uint Success = 0x48000;

		/// <summary>
		/// Return code of a command refused outside a manual mode with the motors on.
		/// </summary>
		public const uint Refused = 0x4801E;

		private ControllerMode mode;
		private ControllerState state;

		/// <summary>
		/// Told, off the UI thread, when the state changes.
		/// </summary>
		public event Handler<Controller, ControllerState> StateChanged;

		/// <summary>
		/// Told, off the UI thread, when the mode changes.
		/// </summary>
		public event Handler<Controller, ControllerMode, AutoConditionRequest[]> ModeChanged;

		/// <summary>
		/// The motion system: the mechanical units.
		/// </summary>
		public MotionSystem Motion { get; private set; }

		/// <summary>
		/// The operating mode.
		/// </summary>
		public ControllerMode Mode
		{
			get { return this.mode; }
			set
			{
				this.mode = value;
				Handler<Controller, ControllerMode, AutoConditionRequest[]> handler = this.ModeChanged;
				if (handler != null)
					ThreadPool.QueueUserWorkItem(delegate { handler(this, value, new AutoConditionRequest[0]); });
			}
		}

		/// <summary>
		/// Motors on or off.
		/// </summary>
		public ControllerState State
		{
			get { return this.state; }
			set
			{
				this.state = value;
				Handler<Controller, ControllerState> handler = this.StateChanged;
				if (handler != null)
					ThreadPool.QueueUserWorkItem(delegate { handler(this, value); });
			}
		}

		/// <summary>
		/// Loads a controller from a file.
		/// </summary>
		public static Controller Load(string file)
		{
			XElement element = XElement.Load(file);
			Controller controller = new Controller();
			controller.mode = (ControllerMode)Enum.Parse(typeof(ControllerMode), (string)element.Attribute("Mode"));
			controller.state = (ControllerState)Enum.Parse(typeof(ControllerState), (string)element.Attribute("State"));
			controller.Motion = new MotionSystem(controller, element);
			return controller;
		}

		/// <summary>
		/// Does the work of a command in a manual mode with the motors on.
		/// </summary>
		/// <returns> Success, or Refused when the work isn't done</returns>
		internal uint Command(Handler work)
		{
			if ((this.mode != ControllerMode.Manual && this.mode != ControllerMode.ManualFullSpeed) || this.state != ControllerState.MotorsOn)
				return Refused;
			if (work != null)
				work();
			return Success;
		}
	}
}

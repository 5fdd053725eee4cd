namespace DRAVEVIO.Robotics.Paint.TPU.Screens.RobotBase
{
	using System;
	using DRAVEVIO.Robotics.Paint.Logging;
	using Controllers = DRAVEVIO.Robotics.Paint.Controller.IRC5;

	/// <summary>
	/// Declaration of the AccessibilityRestrictorControllerState class: allows the view of a
	/// window while the controller is in one state.
	/// </summary>
	public class AccessibilityRestrictorControllerState
	{
		private readonly Controllers.Controller controller;
		private readonly Controllers.ControllerState state;

		/// <summary>
		/// Told, off the UI thread, when the controller's state changes.
		/// </summary>
		public event Handler AccessibilityChanged;

		/// <summary>
		/// Allows the view while the controller is in the state.
		/// </summary>
		public AccessibilityRestrictorControllerState(Controllers.Controller controller, Controllers.ControllerState state)
		{
			this.controller = controller;
			this.state = state;
			controller.StateChanged += new Handler<Controllers.Controller, Controllers.ControllerState>(this.Controller_StateChanged);
		}

		/// <summary>
		/// True while the controller is in the state.
		/// </summary>
		public bool Allowed
		{
			get { return this.controller.State == this.state; }
		}

		private void Controller_StateChanged(Controllers.Controller sender, Controllers.ControllerState value)
		{
			try
			{
				if (this.AccessibilityChanged != null)
					this.AccessibilityChanged();
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
	}
}

// Stand-in for the robot controller's operator panel, a device that isn't here: sets the
// operating mode and the motors of the controller stand-in.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5
{
	using System;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.Logging;

	/// <summary>
	/// The operator panel: the operating mode and a Motors on box.
	/// </summary>
	public class OperatorPanel : Form
	{
		private readonly Controller controller;

		/// <summary>
		/// The panel of a controller.
		/// </summary>
		public OperatorPanel(Controller controller)
		{
			this.controller = controller;

			ComboBox mode = new ComboBox();
			mode.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (object value in Enum.GetValues(typeof(ControllerMode)))
				mode.Items.Add(value);
			mode.SelectedItem = controller.Mode;
			mode.SetBounds(10, 10, 160, 24);
			mode.SelectedIndexChanged += new EventHandler(this.Mode_SelectedIndexChanged);

			CheckBox motorsOn = new CheckBox();
			motorsOn.Text = "Motors on";
			motorsOn.Checked = controller.State == ControllerState.MotorsOn;
			motorsOn.SetBounds(10, 40, 160, 24);
			motorsOn.CheckedChanged += new EventHandler(this.MotorsOn_CheckedChanged);

			this.Controls.Add(mode);
			this.Controls.Add(motorsOn);
			this.ClientSize = new System.Drawing.Size(180, 74);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "Operator panel";
		}

		private void Mode_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				this.controller.Mode = (ControllerMode)((ComboBox)sender).SelectedItem;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		private void MotorsOn_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.controller.State = ((CheckBox)sender).Checked ? ControllerState.MotorsOn : ControllerState.MotorsOff;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
	}
}

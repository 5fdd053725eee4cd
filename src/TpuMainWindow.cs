namespace DRAVEVIO.Robotics.Paint.TPU
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.Logging;
	using DRAVEVIO.Robotics.Paint.TPU.Controls;
	using DRAVEVIO.Robotics.Paint.TPU.Screens;

	/// <summary>
	/// Declaration of the TpuMainWindow class, the TPU's screen: the shortcuts of the front window
	/// at the left, the windows one above the other beside them, and the popups over them.
	/// </summary>
	public class TpuMainWindow : Form
	{
		private readonly TpuShortcutBar shortcutBar = new TpuShortcutBar();
		private readonly List<TpuWindowBaseRobot> windows = new List<TpuWindowBaseRobot>();

		#region Constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TpuMainWindow()
		{
			this.shortcutBar.Name = "shortcutBar";
			this.shortcutBar.SetBounds(0, 0, 120, 240);
			this.shortcutBar.ShortcutPressed += new Handler<TpuShortcutBar.TpuShortcut>(this.ShortcutBar_ShortcutPressed);
			this.Controls.Add(this.shortcutBar);
			this.ClientSize = new Size(440, 240);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Text = "TPU";
		}

		#endregion

		private TpuWindowBaseRobot FrontWindow
		{
			get { return this.windows[this.windows.Count - 1]; }
		}

		#region Internal methods

		/// <summary>
		/// Shows a window in front of the others.
		/// </summary>
		internal void ShowWindow(TpuWindowBaseRobot window)
		{
			if (this.windows.Count > 0)
			{
				this.FrontWindow.Deactivate();
				this.FrontWindow.Visible = false;
			}
			window.MainWindow = this;
			window.Location = new Point(this.shortcutBar.Right, 0);
			window.EnabledChanged += new EventHandler(this.Window_EnabledChanged);
			this.windows.Add(window);
			this.Controls.Add(window);
			this.ActivateFrontWindow();
		}

		/// <summary>
		/// Closes a window and brings the one below it back.
		/// </summary>
		internal void FinishWindow(TpuWindowBaseRobot window)
		{
			window.Deactivate();
			this.windows.Remove(window);
			this.Controls.Remove(window);
			window.Dispose();
			if (this.windows.Count > 0)
				this.ActivateFrontWindow();
		}

		/// <summary>
		/// Shows a popup over the windows.
		/// </summary>
		internal void ShowPopup(TpuPopupBase popup)
		{
			popup.Location = new Point(this.shortcutBar.Right + (this.ClientSize.Width - this.shortcutBar.Right - popup.Width) / 2, (this.ClientSize.Height - popup.Height) / 2);
			this.Controls.Add(popup);
			popup.BringToFront();
			popup.Focus();
		}

		/// <summary>
		/// Closes the open message that has no buttons.
		/// </summary>
		internal void HideMessage()
		{
			foreach (Control control in this.Controls)
			{
				TpuPopupMessage message = control as TpuPopupMessage;
				if (message != null && !message.HasButtons)
				{
					message.Close();
					return;
				}
			}
		}

		#endregion

		#region Private methods

		private void ActivateFrontWindow()
		{
			TpuWindowBaseRobot window = this.FrontWindow;
			window.Visible = true;
			// Behind the popups, which stay until the operator answers them.
			window.SendToBack();
			this.shortcutBar.Show(window.Menu);
			this.shortcutBar.Enabled = window.Enabled;
			window.Activate();
		}

		private void ShortcutBar_ShortcutPressed(TpuShortcutBar.TpuShortcut item)
		{
			try
			{
				this.FrontWindow.OnTpuCommand(item);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		private void Window_EnabledChanged(object sender, EventArgs e)
		{
			try
			{
				if (sender == this.FrontWindow)
					this.shortcutBar.Enabled = this.FrontWindow.Enabled;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		#endregion
	}
}

namespace DRAVEVIO.Robotics.Paint.TPU.Screens
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Xml.Linq;
	using DRAVEVIO.Robotics.Paint.Logging;
	using DRAVEVIO.Robotics.Paint.TPU.Controls;
	using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;
	using Controllers = DRAVEVIO.Robotics.Paint.Controller.IRC5;

	/// <summary>
	/// Declaration of the TpuWindowBaseRobot class, the base of the TPU windows. The main window
	/// shows one window at a time in front and drives its life through Activate and Deactivate.
	/// </summary>
	public class TpuWindowBaseRobot : TpuGuiBase
	{
		#region Fields

		private static readonly string resourceFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources") + Path.DirectorySeparatorChar;
		private static XElement resources;

		private readonly TpuShortcutBar.TpuShortcut menu;
		private readonly List<RobotBase.AccessibilityRestrictorControllerState> accessibilityHandlers = new List<RobotBase.AccessibilityRestrictorControllerState>();
		private bool viewEnabled = true;

		/// <summary>
		/// The main window showing this window.
		/// </summary>
		internal TpuMainWindow MainWindow;

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor: loads the shortcuts of the window from the resource file.
		/// </summary>
		public TpuWindowBaseRobot()
		{
			if (resources == null)
				resources = XElement.Load(resourceFolder + "TpuResources.xml");
			this.menu = new TpuShortcutBar.TpuShortcut(resources.Elements("Shortcut").First(e => (string)e.Attribute("ID") == this.GetType().Name), null);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The controller the program connected at start, null when none is connected.
		/// </summary>
		public static Controllers.Controller Controller { get; set; }

		/// <summary>
		/// The shortcuts of the window.
		/// </summary>
		public TpuShortcutBar.TpuShortcut Menu
		{
			get { return this.menu; }
		}

		/// <summary>
		/// The folder of the resources, ending in a separator.
		/// </summary>
		protected string ResourceFolder
		{
			get { return resourceFolder; }
		}

		#endregion

		#region Life of the window

		/// <summary>
		/// The window comes to the front.
		/// </summary>
		protected virtual void TpuActivate()
		{
		}

		/// <summary>
		/// Reads the data of the window after TpuActivate.
		/// </summary>
		/// <returns> The data handed to TpuInitializeDataFinished</returns>
		protected virtual object TpuInitializeData()
		{
			return null;
		}

		/// <summary>
		/// Shows the data that TpuInitializeData read; posted after the calls it posted.
		/// </summary>
		protected virtual void TpuInitializeDataFinished(object data)
		{
		}

		/// <summary>
		/// Another window is shown above this one, or this one finishes.
		/// </summary>
		protected virtual void TpuDeactivate()
		{
		}

		/// <summary>
		/// Lets go of what TpuInitializeData and TpuInitializeDataFinished took, after
		/// TpuDeactivate.
		/// </summary>
		protected virtual void TpuDeinitializeData()
		{
		}

		/// <summary>
		/// A popup that this window showed has been answered.
		/// </summary>
		protected virtual void TpuPopupFinished(TpuPopupBase tpuPopup)
		{
		}

		/// <summary>
		/// A shortcut of the window has been pressed.
		/// </summary>
		public virtual void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
		{
		}

		internal void Activate()
		{
			this.TpuActivate();
			object data = this.TpuInitializeData();
			this.BeginInvoke(new Handler<object>(this.TpuInitializeDataFinished), new object[] { data });
		}

		internal void Deactivate()
		{
			this.TpuDeactivate();
			this.TpuDeinitializeData();
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// The text of a key in the resource file.
		/// </summary>
		protected string GetString(string key)
		{
			XElement text = resources.Elements("Text").FirstOrDefault(e => (string)e.Attribute("Key") == key);
			return text == null ? key : text.Value;
		}

		/// <summary>
		/// The text keyed by the name of a value.
		/// </summary>
		protected string GetString(Enum value)
		{
			return this.GetString(value.ToString());
		}

		/// <summary>
		/// Enables or disables the view, its controls and its shortcuts; the view stays disabled
		/// while an accessibility handler does not allow it.
		/// </summary>
		protected void EnableView(bool enable)
		{
			this.viewEnabled = enable;
			this.UpdateView();
		}

		/// <summary>
		/// Adds a handler that must allow the view for it to be enabled.
		/// </summary>
		protected void AddAccessibilityHandler(RobotBase.AccessibilityRestrictorControllerState handler)
		{
			this.accessibilityHandlers.Add(handler);
			handler.AccessibilityChanged += new Handler(this.AccessibilityHandler_AccessibilityChanged);
		}

		/// <summary>
		/// Shows a window above this one.
		/// </summary>
		protected void TpuShowWindow(TpuWindowBaseRobot window)
		{
			this.MainWindow.ShowWindow(window);
		}

		/// <summary>
		/// Closes this window and brings the one below back.
		/// </summary>
		protected void TpuFinishWindow()
		{
			this.MainWindow.FinishWindow(this);
		}

		/// <summary>
		/// Shows a popup; its answer comes to TpuPopupFinished.
		/// </summary>
		protected void TpuShowPopup(TpuPopupBase popup)
		{
			popup.Finished = new Handler<TpuPopupBase>(this.TpuPopupFinished);
			this.MainWindow.ShowPopup(popup);
		}

		/// <summary>
		/// Shows a text to the operator with its type and an OK button.
		/// </summary>
		protected void TpuShowMessage(string text, enumIndicatorType type)
		{
			TpuPopupMessage message = new TpuPopupMessage(text, Buttons.Ok, Buttons.Ok);
			message.BackColor = type == enumIndicatorType.Error ? Color.MistyRose : Color.LemonChiffon;
			this.MainWindow.ShowPopup(message);
		}

		/// <summary>
		/// Shows the return code of a controller command as an error.
		/// </summary>
		protected void TpuShowRobReturnCode(uint code)
		{
			this.TpuShowMessage(string.Format(this.GetString("RobReturnCode"), code), enumIndicatorType.Error);
		}

		/// <summary>
		/// Closes the open message that has no buttons.
		/// </summary>
		protected void TpuHideMessage()
		{
			this.MainWindow.HideMessage();
		}

		#endregion

		#region Private methods

		private void UpdateView()
		{
			this.Enabled = this.viewEnabled && this.accessibilityHandlers.All(handler => handler.Allowed);
		}

		private void AccessibilityHandler_AccessibilityChanged()
		{
			try
			{
				this.BeginInvoke(new Handler(this.UpdateView));
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		#endregion
	}
}

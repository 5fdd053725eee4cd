[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Threading;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.TPU.Controls;
	using DRAVEVIO.Robotics.Paint.TPU.Screens;
	using DRAVEVIO.Robotics.Paint.TPU.Screens.Calibrate;
	using Xunit;
	using Controllers = DRAVEVIO.Robotics.Paint.Controller.IRC5;

	/// <summary>
	/// The program started on a controller file, worked as the operator works it.
	/// </summary>
	public sealed class Tpu : IDisposable
	{
		public readonly TpuMainWindow Main;

		/// <summary>
		/// Starts the program on the sample controller, or on a controller file of the given text.
		/// </summary>
		public Tpu(string controllerXml = null)
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "controller.xml");
			if (controllerXml != null)
				File.WriteAllText(file = Path.GetTempFileName(), controllerXml);
			this.Main = Program.Start(file);
			this.WaitFor(() => this.Front.Enabled);
			this.Run();
		}

		public Controllers.Controller Controller
		{
			get { return TpuWindowBaseRobot.Controller; }
		}

		public TpuWindowBaseRobot Front
		{
			get { return this.Main.Controls.OfType<TpuWindowBaseRobot>().Single(window => window.Visible); }
		}

		public TpuGrid Grid
		{
			get { return (TpuGrid)this.Front.Controls["gridData"]; }
		}

		/// <summary>
		/// The popup on top, null when none is open.
		/// </summary>
		public TpuPopupMessage Popup
		{
			get { return this.Main.Controls.OfType<TpuPopupMessage>().FirstOrDefault(); }
		}

		public string PopupText
		{
			get { return this.Popup.Controls["lblMessage"].Text; }
		}

		public Button Shortcut(string id)
		{
			return (Button)this.Main.Controls["shortcutBar"].Controls[id];
		}

		/// <summary>
		/// The cells of a column below the header.
		/// </summary>
		public TpuGrid.TpuGridItem[] Column(int column)
		{
			TpuGrid grid = this.Grid;
			return Enumerable.Range(grid.RowsHeader, grid.Items.Rows - grid.RowsHeader).Select(row => grid.Items[column, row]).ToArray();
		}

		public void Press(string id)
		{
			this.Shortcut(id).PerformClick();
		}

		/// <summary>
		/// Presses a button of the popup on top.
		/// </summary>
		public void Answer(string button)
		{
			((Button)this.Popup.Controls[button]).PerformClick();
		}

		/// <summary>
		/// Moves the selection of the grid down.
		/// </summary>
		public void Down(int rows)
		{
			for (int i = 0; i < rows; i++)
				this.Key(Keys.Down);
		}

		/// <summary>
		/// Opens the calibrate screen of the unit in a row of the unit list through a shortcut.
		/// </summary>
		public void OpenCalibrate(string shortcut, int row)
		{
			this.Down(row - 1);
			this.Press(shortcut);
			this.Answer("Yes");
			this.WaitFor(() => this.Front is TpuWndCalibrateMechanicalUnit && this.Front.Enabled);
		}

		/// <summary>
		/// A key pressed in the grid.
		/// </summary>
		public void Key(Keys key)
		{
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this.Grid, new object[] { new KeyEventArgs(key) });
		}

		/// <summary>
		/// Lets the UI thread run until the condition holds.
		/// </summary>
		public void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Lets the UI thread run what is posted and what comes back from the controller.
		/// </summary>
		public void Run()
		{
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public void Dispose()
		{
			foreach (Form form in this.Main.OwnedForms)
				form.Dispose();
			this.Main.Dispose();
		}
	}
}

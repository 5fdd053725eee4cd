namespace DRAVEVIO.Robotics.Paint.TPU
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.TPU.Screens;
	using DRAVEVIO.Robotics.Paint.TPU.Screens.Calibrate;
	using Controllers = DRAVEVIO.Robotics.Paint.Controller.IRC5;

	/// <summary>
	/// Declaration of the Program class, the start of the program.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Starts the TPU on the controller of the file named by the first argument.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(Start(args[0]));
		}

		/// <summary>
		/// Connects the controller of a file, and shows the TPU main window on the mechanical
		/// units with the controller's operator panel beside it.
		/// </summary>
		/// <returns> The main window</returns>
		public static TpuMainWindow Start(string controllerFile)
		{
			Controllers.Controller controller = Controllers.Controller.Load(controllerFile);
			TpuWindowBaseRobot.Controller = controller;

			TpuMainWindow mainWindow = new TpuMainWindow();
			mainWindow.Show();
			mainWindow.ShowWindow(new TpuWndSelectMechanicalUnit());

			Controllers.OperatorPanel panel = new Controllers.OperatorPanel(controller);
			panel.Owner = mainWindow;
			panel.Location = new Point(mainWindow.Right + 10, mainWindow.Top);
			panel.Show();
			return mainWindow;
		}
	}
}

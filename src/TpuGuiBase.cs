namespace DRAVEVIO.Robotics.Paint.TPU.Controls.Internal
{
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// Declaration of the TpuGuiBase class, the base of the TPU windows, popups and controls.
	/// </summary>
	public class TpuGuiBase : UserControl
	{
		/// <summary>
		/// A piece of work that QueueJob runs off the UI thread.
		/// </summary>
		public delegate void WorkHandler(object data);

		private bool transparent;

		#region Properties

		/// <summary>
		/// Paint through a buffer, without flicker.
		/// </summary>
		public new bool DoubleBuffered
		{
			get { return base.DoubleBuffered; }
			set { base.DoubleBuffered = value; }
		}

		/// <summary>
		/// When true, the parent shows through the background of the control.
		/// </summary>
		public bool Transparent
		{
			get { return this.transparent; }
			set
			{
				this.transparent = value;
				if (value)
					this.BackColor = Color.Transparent;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Runs the handler with the data on a thread pool thread.
		/// </summary>
		/// <param name="handler"> The work to run</param>
		/// <param name="data"> The data handed to the work</param>
		public void QueueJob(WorkHandler handler, object data)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(handler), data);
		}

		#endregion
	}
}

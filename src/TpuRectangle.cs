namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using System.Drawing;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

	/// <summary>
	/// Declaration of the TpuRectangle class, a raised or sunken frame.
	/// </summary>
	public class TpuRectangle : TpuGuiBase
	{
		#region Properties

		/// <summary>
		/// Colour of the frame.
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// Raised or sunken frame.
		/// </summary>
		public RectangleStyle Style { get; set; }

		#endregion

		#region Control offspring

		/// <summary>
		/// Draws the frame: a raised frame is light at the top and left and dark at the bottom
		/// and right, a sunken one the other way round.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Color light = ControlPaint.Light(this.Color);
			bool raised = this.Style == RectangleStyle.Raised;
			int right = this.Width - 1;
			int bottom = this.Height - 1;
			using (Pen topLeft = new Pen(raised ? light : this.Color))
			using (Pen bottomRight = new Pen(raised ? this.Color : light))
			{
				e.Graphics.DrawLine(topLeft, 0, 0, right, 0);
				e.Graphics.DrawLine(topLeft, 0, 0, 0, bottom);
				e.Graphics.DrawLine(bottomRight, 0, bottom, right, bottom);
				e.Graphics.DrawLine(bottomRight, right, 0, right, bottom);
			}
		}

		#endregion
	}
}

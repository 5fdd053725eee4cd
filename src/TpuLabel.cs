namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

	/// <summary>
	/// Declaration of the TpuLabel class, a text drawn with its alignments.
	/// </summary>
	public class TpuLabel : TpuGuiBase
	{
		#region Properties

		/// <summary>
		/// Horizontal alignment of the text.
		/// </summary>
		public StringAlignment Alignment { get; set; }

		/// <summary>
		/// Vertical alignment of the text.
		/// </summary>
		public StringAlignment LineAlignment { get; set; }

		/// <summary>
		/// The frame around the label.
		/// </summary>
		public BorderFrame BorderFrame { get; set; }

		#endregion

		#region Control offspring

		/// <summary>
		/// A new text is drawn at once.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			this.Invalidate();
		}

		/// <summary>
		/// Draws the text.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (StringFormat format = new StringFormat())
			using (SolidBrush brush = new SolidBrush(this.ForeColor))
			{
				format.Alignment = this.Alignment;
				format.LineAlignment = this.LineAlignment;
				e.Graphics.DrawString(this.Text, this.Font, brush, this.ClientRectangle, format);
			}
		}

		#endregion
	}
}

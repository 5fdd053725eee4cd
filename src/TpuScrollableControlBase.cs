namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

	/// <summary>
	/// Declaration of the TpuScrollableControlBase class, the base of the TPU controls that
	/// could scroll their content.
	/// </summary>
	public class TpuScrollableControlBase : TpuGuiBase
	{
		/// <summary>
		/// The scroll bars a control shows.
		/// </summary>
		public enum enumScrollBars
		{
			None
		}

		/// <summary>
		/// The scroll bars the control shows.
		/// </summary>
		public enumScrollBars ScrollBars { get; set; }
	}
}

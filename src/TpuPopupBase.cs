namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

	/// <summary>
	/// Declaration of the TpuPopupBase class, the base of the popups shown over the windows.
	/// </summary>
	public class TpuPopupBase : TpuGuiBase
	{
		/// <summary>
		/// Told when the operator has closed the popup.
		/// </summary>
		internal Handler<TpuPopupBase> Finished;

		/// <summary>
		/// Takes the popup off the screen.
		/// </summary>
		internal void Close()
		{
			this.Parent.Controls.Remove(this);
			this.Dispose();
		}
	}
}

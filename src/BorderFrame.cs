namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// The frame drawn around a TpuLabel.
	/// </summary>
	public enum BorderFrame
	{
		None
	}
}

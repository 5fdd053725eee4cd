namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// How the frame of a TpuRectangle is drawn.
	/// </summary>
	public enum RectangleStyle
	{
		Raised,
		Sunken
	}
}

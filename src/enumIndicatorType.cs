namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	/// <summary>
	/// The type of a message shown to the operator.
	/// </summary>
	public enum enumIndicatorType
	{
		Warning,
		Error
	}
}

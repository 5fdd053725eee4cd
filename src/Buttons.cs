namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using System;

	/// <summary>
	/// The buttons of a TpuPopupMessage. Yes is the same button as Ok: it reads "Yes" when No is
	/// among the buttons, else "OK".
	/// </summary>
	[Flags]
	public enum Buttons
	{
		None = 0,
		Ok = 1,
		Yes = Ok,
		Cancel = 2,
		No = 4,
		OkCancel = Ok | Cancel,
		YesNo = Yes | No
	}
}

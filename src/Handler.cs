namespace DRAVEVIO.Robotics.Paint
{
	/// <summary>
	/// Handler of an event or a posted call without parameters.
	/// </summary>
	public delegate void Handler();

	/// <summary>
	/// Handler of an event or a posted call with one parameter.
	/// </summary>
	public delegate void Handler<T>(T value);

	/// <summary>
	/// Handler of an event or a posted call with two parameters.
	/// </summary>
	public delegate void Handler<T1, T2>(T1 value1, T2 value2);

	/// <summary>
	/// Handler of an event or a posted call with three parameters.
	/// </summary>
	public delegate void Handler<T1, T2, T3>(T1 value1, T2 value2, T3 value3);
}

namespace DRAVEVIO.Robotics.Paint.Logging
{
	using System;

	/// <summary>
	/// Declaration of the Log class, the program's log.
	/// </summary>
	public static class Log
	{
		/// <summary>
		/// Writes an exception to standard error.
		/// </summary>
		/// <param name="ex"> The exception caught</param>
		public static void Exception(System.Exception ex)
		{
			Console.Error.WriteLine(ex);
		}
	}
}

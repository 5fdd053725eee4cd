// Stand-in for the robot controller, a device that isn't here.
namespace DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion
{
	/// <summary>
	/// Calibration status of a mechanical unit or an axis.
	/// </summary>
	public enum RobMechUnitStatus
	{
		Calibrated,
		RoughCalibrated,
		Synched,
		SynchRevMissing,
		CalibrationPendulumNotInPark,
		RotationCounterUpdateFailed,
		NotCalibrated,
		NotUpdated,
		UpdateRevNotDone,
		NonMotionMode,
		CalFramePredicted
	}
}

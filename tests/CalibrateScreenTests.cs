/*
 * Drives the calibrate screen of a unit through the Tpu harness on the sample controller file,
 * checking its axis grid, the ticking of axes and the commands Action sends. Each test opens a
 * unit from the unit list by shortcut, moves the grid selection and answers prompts. Controller
 * events arrive on the thread pool, so WaitFor or Run pumps the UI thread before each assert. In
 * the image column, 1 marks a ticked axis, 0 an unticked one and 2 a locked one.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
	using System.Linq;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.TPU.Controls;
	using DRAVEVIO.Robotics.Paint.TPU.Screens.Calibrate;
	using Xunit;
	using Controllers = DRAVEVIO.Robotics.Paint.Controller.IRC5;

	public class CalibrateScreenTests
	{
		[Fact]
		public void CalibrateScreen_ShowsEachAxisWithItsCheckOrLock()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.OpenCalibrate("FineCalib", 2);
				Assert.Equal(new[] { "rob2_1", "rob2_2", "rob2_3", "rob2_4" }, tpu.Column(0).Select(item => item.Text));
				Assert.Equal(new[] { "Rev. counter update failed", "Calibration frame predicted", "Non motion mode", "Not calibrated" }, tpu.Column(1).Select(item => item.Text));
				Assert.Equal(new[] { 1, 0, 2, 2 }, tpu.Column(0).Select(item => item.ImageIndex));
				// Four axis rows plus the header row give the five row heights.
				Assert.Equal(5 * tpu.Grid.RowHeight + 1, tpu.Grid.Height);
				Assert.True(tpu.Shortcut("Action").Enabled);
			}
		}

		[Fact]
		public void EnterOnAxis_TicksAndUnticksAFreeAxis_NeverALockedOne()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.OpenCalibrate("FineCalib", 2);
				tpu.Down(1);
				tpu.Key(Keys.Enter);
				// After Down(1), Enter lands on rob2_1, the only axis that starts ticked, so
				// unticking it disables Action.
				Assert.Equal(0, tpu.Grid.Items[0, 1].ImageIndex);
				Assert.False(tpu.Shortcut("Action").Enabled);
				tpu.Key(Keys.Enter);
				Assert.Equal(1, tpu.Grid.Items[0, 1].ImageIndex);
				Assert.True(tpu.Shortcut("Action").Enabled);

				// Down(2) reaches rob2_3, which is locked with image 2, so Enter leaves it as it
				// is.
				tpu.Down(2);
				tpu.Key(Keys.Enter);
				Assert.Equal(2, tpu.Grid.Items[0, 3].ImageIndex);
			}
		}

		[Fact]
		public void All_TicksEveryFreeAxis_ThenClearsThem()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.OpenCalibrate("UpdateRev", 1);
				TpuShortcutBar.TpuShortcut all = tpu.Front.Menu.GetItem("All");
				tpu.Press("All");
				Assert.All(tpu.Column(0), item => Assert.Equal(1, item.ImageIndex));
				Assert.True(all.Selected);

				tpu.Press("All");
				Assert.All(tpu.Column(0), item => Assert.Equal(0, item.ImageIndex));
				Assert.False(all.Selected);
				Assert.False(tpu.Shortcut("Action").Enabled);
			}
		}

		[Theory]
		[InlineData("FineCalib", "OK", "Fine calibrating axes 1, 2. Please wait.", Controllers.Motion.RobMechUnitStatus.Calibrated)]
		[InlineData("UpdateRev", "Yes", "Updating the revolution counters of axes 1, 2. Please wait.", Controllers.Motion.RobMechUnitStatus.Synched)]
		[InlineData("TrustSMB", "Yes", "Trusting the SMB revolution counters of axes 1, 2. Please wait.", Controllers.Motion.RobMechUnitStatus.Synched)]
		public void Action_AsksThenRunsTheCommandOfItsModeOnTheSelectedAxes(string shortcut, string answer, string wait, Controllers.Motion.RobMechUnitStatus status)
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.OpenCalibrate(shortcut, 2);
				tpu.Down(2);
				tpu.Key(Keys.Enter);
				tpu.Press("Action");
				tpu.Answer(answer);
				Assert.Equal(wait, tpu.PopupText);

				tpu.WaitFor(() => tpu.Front is TpuWndSelectMechanicalUnit && tpu.Front.Enabled);
				tpu.Run();
				Assert.Null(tpu.Popup);
				Controllers.Motion.MechanicalUnit unit = tpu.Controller.Motion.MechanicalUnits[1];
				// rob2_1 started ticked and Enter ticked rob2_2, so the command runs on axes 1 and
				// 2 while the locked third axis keeps NonMotionMode.
				Assert.Equal(new[] { status, status, Controllers.Motion.RobMechUnitStatus.NonMotionMode }, unit.Axes.Take(3).Select(axis => axis.Status).ToArray());
				// Each axis command also sets the unit's status, and ROB_2's status sits in row 2,
				// column 1 of the unit list.
				Assert.Equal(status == Controllers.Motion.RobMechUnitStatus.Synched ? "Synchronized" : "Calibrated", tpu.Grid.Items[1, 2].Text);
			}
		}

		[Fact]
		public void Action_ShowsTheCodeOfEachRefusedAxis_AndStillCloses()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.OpenCalibrate("FineCalib", 2);
				tpu.Down(2);
				tpu.Key(Keys.Enter);
				tpu.Press("Action");
				// Motors off before the answer makes Command return Refused without doing the
				// work, once for each of the two selected axes.
				tpu.Controller.State = Controllers.ControllerState.MotorsOff;
				tpu.Answer("OK");

				tpu.WaitFor(() => tpu.Front is TpuWndSelectMechanicalUnit);
				tpu.Run();
				TpuPopupMessage[] messages = tpu.Main.Controls.OfType<TpuPopupMessage>().ToArray();
				Assert.Equal(2, messages.Length);
				// 0x4801E formatted with X reads 4801E, the text each message must hold.
				Assert.All(messages, message => Assert.Contains(Controllers.Controller.Refused.ToString("X"), message.Controls["lblMessage"].Text));
				// No work ran, so ROB_2 keeps the status it was loaded with.
				Assert.Equal("Rev. counter update failed", tpu.Grid.Items[1, 2].Text);
			}
		}
	}
}

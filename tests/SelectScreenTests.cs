/*
 * Checks the unit list, the first screen the program opens on a controller file: its rows, bullets
 * and shortcuts, how mode and motor changes enable it, the prompts before calibrating, and the SMB
 * commands. The Mode and State setters raise their events on the thread pool, so each change is
 * followed by WaitFor or Run before asserting. Command refuses work unless the mode is manual and
 * the motors are on.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Tests
{
	using System.Linq;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.TPU.Screens.Calibrate;
	using Xunit;
	using Controllers = DRAVEVIO.Robotics.Paint.Controller.IRC5;

	public class SelectScreenTests
	{
		[Fact]
		public void Start_OpensTheUnitListOfTheControllerFile()
		{
			using (Tpu tpu = new Tpu())
			{
				Assert.IsType<TpuWndSelectMechanicalUnit>(tpu.Front);
				// The sample file has four units, plus the header row.
				Assert.Equal(5, tpu.Grid.Items.Rows);
			}
		}

		[Fact]
		public void UnitList_ShowsEachUnitWithStatusAndBullet_AndEnablesShortcutsOnlyWithUnits()
		{
			string[] shortcuts = { "UpdateRev", "FineCalib", "TrustSMB", "SMBMem" };
			using (Tpu tpu = new Tpu())
			{
				Assert.Equal(new[] { "ROB_1", "ROB_2", "CONVEYOR", "OPENER" }, tpu.Column(0).Select(item => item.Text));
				Assert.Equal(new[] { "Rev. counter not updated", "Rev. counter update failed", "Calibrated", "Not updated" }, tpu.Column(1).Select(item => item.Text));
				Assert.Equal(new[] { 1, 2, 0, 3 }, tpu.Column(0).Select(item => item.ImageIndex));
				// The selection starts on row 1, the first unit.
				Assert.Equal(1, tpu.Grid.Row);
				Assert.All(shortcuts, id => Assert.True(tpu.Shortcut(id).Enabled));
			}
			// A file with no MechanicalUnit elements gives an empty unit list; Mode and State stay
			// because Load parses both attributes.
			using (Tpu tpu = new Tpu("<Controller Mode='Manual' State='MotorsOn' Jogging='ROB_1' />"))
				Assert.All(shortcuts, id => Assert.False(tpu.Shortcut(id).Enabled));
		}

		[Fact]
		public void ModeChanged_EnablesTheViewOnlyInManualModes()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.Controller.Mode = Controllers.ControllerMode.ManualFullSpeed;
				// Run gives the queued ModeChanged time to land; ManualFullSpeed still counts as
				// manual.
				tpu.Run();
				Assert.True(tpu.Front.Enabled);

				tpu.Controller.Mode = Controllers.ControllerMode.Automatic;
				tpu.WaitFor(() => !tpu.Front.Enabled);
				Assert.False(tpu.Shortcut("UpdateRev").Enabled);
				Assert.Equal("Calibration is only allowed in manual mode.", tpu.PopupText);

				tpu.Controller.Mode = Controllers.ControllerMode.Manual;
				tpu.WaitFor(() => tpu.Front.Enabled);
			}
		}

		[Fact]
		public void MotorsOff_DisablesTheView_EvenInManualMode()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.Controller.State = Controllers.ControllerState.MotorsOff;
				tpu.WaitFor(() => !tpu.Front.Enabled);
				// With the motors off, a manual mode alone must not re-enable the view.
				tpu.Controller.Mode = Controllers.ControllerMode.Manual;
				tpu.Run();
				Assert.False(tpu.Front.Enabled);

				tpu.Controller.State = Controllers.ControllerState.MotorsOn;
				tpu.WaitFor(() => tpu.Front.Enabled);
			}
		}

		[Theory]
		[InlineData("UpdateRev", "Update revolution counters of ROB_1", "Update")]
		[InlineData("FineCalib", "Fine calibration of ROB_1", "Calibrate")]
		[InlineData("TrustSMB", "Trust SMB revolution counters of ROB_1", "Trust")]
		public void CalibrationShortcut_AsksThenOpensTheCalibrateScreenInItsMode(string shortcut, string title, string action)
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.OpenCalibrate(shortcut, 1);
				Assert.Equal(title, tpu.Front.Controls["lblMechanicalUnitName"].Text);
				Assert.Equal(action, tpu.Shortcut("Action").Text);
			}
		}

		[Fact]
		public void CalibrationPrompt_NoOrCancelOpensNothing_AndAGreyUnitIsNotAsked()
		{
			using (Tpu tpu = new Tpu())
			{
				// Both No and Cancel must leave the unit list in front.
				foreach (string answer in new[] { "No", "Cancel" })
				{
					tpu.Press("TrustSMB");
					tpu.Answer(answer);
					tpu.Run();
					Assert.IsType<TpuWndSelectMechanicalUnit>(tpu.Front);
				}

				// Row 4 is OPENER, whose bullet has image 3, and its shortcut must open no prompt.
				tpu.Down(3);
				tpu.Press("FineCalib");
				Assert.Null(tpu.Popup);
			}
		}

		[Fact]
		public void EnterOnUnit_AsksByTheColourOfItsBullet()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.Key(Keys.Enter);
				Assert.Equal("Update the revolution counters of the selected unit?", tpu.PopupText);
				// The prompt follows the bullet: image 1 asks to update revolution counters, image
				// 2 to fine calibrate.
				tpu.Down(1);
				tpu.Key(Keys.Enter);
				Assert.Equal("Fine calibrate the selected unit?", tpu.PopupText);
				tpu.Down(1);
				tpu.Key(Keys.Enter);
				// The two earlier prompts stay open, and Enter on the Calibrated row with bullet 0
				// must leave the count at two.
				Assert.Equal(2, tpu.Main.Controls.OfType<Controls.TpuPopupMessage>().Count());
			}
		}

		[Fact]
		public void SmbCommands_AskThenSend_AndARefusedOneShowsItsReturnCode()
		{
			using (Tpu tpu = new Tpu())
			{
				tpu.Press("SMBMem");
				foreach (string command in new[] { "SetSMBDataController", "SetSMBDataSMBboard", "ClearSMBDataController", "ClearSMBDataSMBboard" })
				{
					// In manual mode with the motors on, Command succeeds and no popup follows.
					tpu.Press(command);
					tpu.Answer("Yes");
					tpu.Run();
					Assert.Null(tpu.Popup);

					tpu.Press(command);
					// Automatic mode, set while the prompt is open, disables the view and puts the
					// manual-mode notice on top; OK closes it, then Yes sends the command, which
					// is refused.
					tpu.Controller.Mode = Controllers.ControllerMode.Automatic;
					tpu.WaitFor(() => !tpu.Front.Enabled);
					tpu.Answer("OK");
					tpu.Answer("Yes");
					tpu.WaitFor(() => tpu.Popup != null);
					Assert.Contains(Controllers.Controller.Refused.ToString("X"), tpu.PopupText);
					tpu.Answer("OK");

					// Manual mode again, so the next command starts from an enabled view.
					tpu.Controller.Mode = Controllers.ControllerMode.Manual;
					tpu.WaitFor(() => tpu.Front.Enabled);
				}
				Assert.IsType<TpuWndSelectMechanicalUnit>(tpu.Front);
			}
		}
	}
}

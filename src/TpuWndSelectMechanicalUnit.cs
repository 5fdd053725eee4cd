namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Calibrate
{
	using System;
	using System.Windows.Forms;
	using Controllers = Controller.IRC5;
	using System.Drawing;
	using DRAVEVIO.Robotics.Paint.TPU.Controls;
	using DRAVEVIO.Robotics.Paint.Logging;

	/// <summary>
	/// Declaration of the TpuWndSelectMechanicalUnit class.
	/// </summary>
	public class TpuWndSelectMechanicalUnit : TpuWindowBaseRobot
	{
		/// <summary>
		/// Return code of a successful controller command.
		/// </summary>
		private const uint RapidSuccess = 0x48000;

		#region Constructors and Destructor 

		/// <summary>
		/// Default constructor.
		/// </summary> 
		public TpuWndSelectMechanicalUnit()
		{
			try
			{
				InitializeComponent();

				// Only allow calibration in motors_on state.
				if (Controller != null)
					AddAccessibilityHandler(new RobotBase.AccessibilityRestrictorControllerState (Controller, Controllers.ControllerState.MotorsOn));
			}
			catch (System.Exception ex) 
			{
				// Exceptions are logged and not rethrown, so the screen is still created even if
				// setup fails.
				Log.Exception(ex);
			}
		}

		#endregion

		#region TpuWindowBaseRobot offspring

		/// <summary>
		/// Activate this screen.
		/// </summary>
		protected override void TpuActivate()
		{
			base.TpuActivate();
			// The view starts enabled only in a manual mode. Later mode changes come as ModeChanged
			// events.
			EnableView(Controller.Mode == Controllers.ControllerMode.Manual || Controller.Mode == Controllers.ControllerMode.ManualFullSpeed);
		}

		/// <summary>
		/// The data initialization is done in TpuInitializeData().
		/// </summary>
		protected override object TpuInitializeData()
		{
			try
			{
				// Clearing first keeps the list at four images when the data is initialized again.
				gridData.ImageList.Images.Clear();
				gridData.ImageList.ImageSize = new Size(16,16);
				// The order of adding sets the ImageIndex values used in BuildGrid: 0 green, 1
				// yellow, 2 red, 3 grey.
				gridData.ImageList.Images.Add(new Bitmap(ResourceFolder + "BulletGreen32.gif"));
				gridData.ImageList.Images.Add(new Bitmap(ResourceFolder + "BulletYellow32.gif"));
				gridData.ImageList.Images.Add(new Bitmap(ResourceFolder + "BulletRed32.gif"));
				gridData.ImageList.Images.Add(new Bitmap(ResourceFolder + "BulletGrey32.gif"));
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}
			return null;
		}

		/// <summary>
		/// This event method is called when the TpuInitializeData() data 
		/// initialization method is finished. The screen data is initialized 
		/// here.
		/// </summary>
		/// <param name="data"> Data returned to this method from 
		///						TpuInitializeData</param>
		protected override void TpuInitializeDataFinished(Object data)
		{
			base.TpuInitializeDataFinished (data);

			try 
			{
				BuildGrid();
				// Subscribing only after BuildGrid means a mode change cannot be handled before
				// the grid is filled.
				Controller.ModeChanged += new Handler<Controllers.Controller, Controllers.ControllerMode, Controllers.AutoConditionRequest[]>(Controller_ModeChanged);
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}

		}

		/// <summary>
		/// Remove event handlers added in TpuInitializeDataFinished()
		/// </summary>
		protected override void TpuDeinitializeData()
		{
			try 
			{
				base.TpuDeinitializeData();
				// A new delegate on the same target and method compares equal, so this removes the
				// handler added in TpuInitializeDataFinished.
				Controller.ModeChanged -= new Handler<Controllers.Controller, Controllers.ControllerMode, Controllers.AutoConditionRequest[]>(Controller_ModeChanged);
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}
		}
	
		#endregion

		#region Private methods

		private void BuildGrid() 
		{
			try 
			{
				gridData.Items.Clear();

				gridData.RowsHeader = 1;
				gridData.Items.SetSize (2, 1);
				gridData.Items.GetColumnInfo(0).Width = 100;
				gridData.Items.GetColumnInfo(1).Width = gridData.Width - gridData.Items.GetColumnInfo(0).Width;

				gridData.Items[0, 0].Text = this.GetString("MechanicalUnit");
				// The header row's tag is the jogging unit. So when Row is 0, the Tag lookups in
				// the command handlers resolve to that unit.
				gridData.Items[0, 0].Tag = Controller.Motion.GetMechanicalUnit (Controller.Motion.Jogging.MechanicalUnit);
				gridData.Items[1, 0].Text = this.GetString("Status");

				foreach (Controllers.Motion.MechanicalUnit mechanicalUnit in Controller.Motion.MechanicalUnits) 
				{
					// AddRow returns the new row count, so subtracting 1 gives the index of the
					// row just added.
					int Row = gridData.Items.AddRow() - 1;

					gridData.Items[0, Row].Text = mechanicalUnit.Name;
					gridData.Items[0, Row].Tag = mechanicalUnit;
					gridData.Items[1, Row].Text = GetString(mechanicalUnit.Status);

					switch (mechanicalUnit.Status)
					{
						case Controllers.Motion.RobMechUnitStatus.Calibrated:
						case Controllers.Motion.RobMechUnitStatus.RoughCalibrated:
						case Controllers.Motion.RobMechUnitStatus.Synched:
							gridData.Items[0,Row].ImageIndex = 0;
							break;
						case Controllers.Motion.RobMechUnitStatus.SynchRevMissing:
						case Controllers.Motion.RobMechUnitStatus.CalibrationPendulumNotInPark:
							gridData.Items[0,Row].ImageIndex = 1;
							break;
						case Controllers.Motion.RobMechUnitStatus.RotationCounterUpdateFailed:
							gridData.Items[0,Row].ImageIndex = 2;
							break;
						case Controllers.Motion.RobMechUnitStatus.NotCalibrated:
						case Controllers.Motion.RobMechUnitStatus.NotUpdated:
						case Controllers.Motion.RobMechUnitStatus.UpdateRevNotDone:
							gridData.Items[0,Row].ImageIndex = 3;
							break;
					}
				}

				// Set grid properties.
				bool EnableMenu = false;
				
				// Rows greater than the header count means at least one unit row exists. The first
				// unit row is then preselected.
				if (gridData.Items.Rows > gridData.RowsHeader)
				{
					gridData.Row = 1;
					EnableMenu = true;
				}

				// Set grid height from the number of mechanical units
				SetDynamicHeight(Controller.Motion.MechanicalUnits.Count + gridData.RowsHeader);

				// Enable tpu menu if mechanical units are available.
				Menu.GetItem("UpdateRev").Enabled = EnableMenu;
				Menu.GetItem("FineCalib").Enabled = EnableMenu;
				Menu.GetItem("TrustSMB").Enabled  = EnableMenu;
				Menu.GetItem("SMBMem").Enabled  = EnableMenu;
				Menu.Invalidate();			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// This function uses the no of mechanical units to assign the grid height
		/// </summary>
		private void SetDynamicHeight(int count) 
		{
			try
			{
				// Beyond 9 rows the height stays fixed at 9 rows.
				if (count <= 9) //Max no of mechanical units is 8, plus the header row
				{
					// For example, with 3 rows (header plus 2 units) and RowHeight 20, the grid is
					// 62 high and the rectangle starts at 60. With the grid at Top 10 and the
					// rectangle at Top 5, the line below adds 2 * 5 = 10, giving 70.
					gridData.Height = count * gridData.RowHeight + 2;
					tpuRectangle.Height = count * gridData.RowHeight;
				}
				else
				{
					gridData.Height = 9 * gridData.RowHeight + 2;
					tpuRectangle.Height = 9 * gridData.RowHeight;
				}
				// The offset of the grid inside the rectangle is added twice, so the same margin
				// appears above and below the grid.
				tpuRectangle.Height += 2 * (gridData.Top - tpuRectangle.Top);
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Initializing the calibration, if Row Selected is ready for calibration
		/// </summary>
		private void tpuGrid_OnEnter()
		{
			try
			{
				// Enabled is false outside manual mode, so Enter in the grid does nothing then.
				if (!Enabled) return;
				TpuGrid.TpuGridItem gridItem = gridData.Items[0, gridData.Row];
				if (gridItem == null) return;

				Controllers.Motion.MechanicalUnit  mechanicalUnit = gridItem.Tag as Controllers.Motion.MechanicalUnit ;
				if (mechanicalUnit  == null) return;

				switch (mechanicalUnit.Status)
				{
					case Controllers.Motion.RobMechUnitStatus.RotationCounterUpdateFailed:
						// A red (failed) unit opens the fine calibration prompt on Enter, and a
						// yellow unit opens the revolution counter prompt. Enter does nothing for
						// any other status.
						OnTpuCommand(Menu.GetItem("FineCalib"));
						break;

					case Controllers.Motion.RobMechUnitStatus.SynchRevMissing:
					case Controllers.Motion.RobMechUnitStatus.CalibrationPendulumNotInPark:
						OnTpuCommand(Menu.GetItem("UpdateRev"));
						break;
				}
			}
			catch (System.Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Handle commands from the short cut list to the left.
		/// This method is also called when the user press enter in the grid.
		/// </summary>
		/// <param name="sender"> TpuShortcut selected</param>
		public override void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
		{
			try 
			{
				base.OnTpuCommand(sender);

				Controllers.Motion.MechanicalUnit mechanicalUnit = gridData.Items[0, gridData.Row].Tag as Controllers.Motion.MechanicalUnit;
				if (mechanicalUnit == null) return;

				// Disable calibration if mechanical unit has not been updated.
				switch (mechanicalUnit.Status)
				{
					// Pending status values.
					case Controllers.Motion.RobMechUnitStatus.NotCalibrated:
					// These statuses are shown with the grey bullet (index 3). For such a unit
					// every shortcut command stops here, before any popup is shown.
					case Controllers.Motion.RobMechUnitStatus.NotUpdated:
					case Controllers.Motion.RobMechUnitStatus.UpdateRevNotDone:
					{
						return;
					}
				}

				TpuPopupMessage popup = null;

				switch (sender.ID)
				{
					case "TrustSMB":
						popup = new TpuPopupMessage(this.GetString("EnterTrustSMBRevolutionCounters"), Buttons.Yes | Buttons.Cancel | Buttons.No, Buttons.Cancel, CalibrationMode.SyncRevCounter);
						break;

					case "UpdateRev":
						popup = new TpuPopupMessage(this.GetString("EnterUpdateRevolutionCounters"), Buttons.Yes | Buttons.No, Buttons.No, CalibrationMode.SyncronizeRevolutionCounter);
						break;

					case "FineCalib":
						popup = new TpuPopupMessage(this.GetString("EnterFineCalibration"), Buttons.Yes | Buttons.Cancel | Buttons.No, Buttons.No, CalibrationMode.FineCalibrate);
						break;

					case "SetSMBDataController":
						// SMB popups carry the command ID string as their tag, while the
						// calibration popups carry a CalibrationMode. TpuPopupFinished tells the
						// two apart by testing the tag as a string.
						popup = new TpuPopupMessage(this.GetString("SetSMBDataControllerText"), Buttons.Yes | Buttons.Cancel | Buttons.No, Buttons.Cancel, sender.ID);
						break;

					case "SetSMBDataSMBboard":
						popup = new TpuPopupMessage(this.GetString("SetSMBDataSMBboardText"), Buttons.Yes | Buttons.Cancel | Buttons.No, Buttons.Cancel, sender.ID);
						break;

					case "ClearSMBDataController":
						popup = new TpuPopupMessage(this.GetString("ClearSMBDataControllerText"), Buttons.Yes | Buttons.Cancel | Buttons.No, Buttons.Cancel, sender.ID);
						break;

					case "ClearSMBDataSMBboard":
						popup = new TpuPopupMessage(this.GetString("ClearSMBDataSMBboardText"), Buttons.Yes | Buttons.Cancel | Buttons.No, Buttons.Cancel, sender.ID);
						break;

					// Unknown command IDs show no popup.
					default :
						return;
				}

				if (popup != null)
					TpuShowPopup(popup);
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Get selected mechanical unit.
		/// </summary>
		/// <returns> Selected MechanicalUnit </returns>
		private Controllers.Motion.MechanicalUnit GetSelectedMechanicalUnit() 
		{
			try 
			{
				if ( gridData.Items[0, gridData.Row].Tag is Controllers.Motion.MechanicalUnit ) 
				{
					return gridData.Items[0, gridData.Row].Tag as Controllers.Motion.MechanicalUnit;
				}
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}
			return null;
		}

		/// <summary>
		/// Begin an action after a popup screen has closed.
		/// </summary>
		/// <param name="tpuPopup"> The popup screen that was closed </param>
		protected override void TpuPopupFinished(TpuPopupBase tpuPopup) 
		{
			try 
			{
				base.TpuPopupFinished(tpuPopup);

				TpuPopupMessage popup = tpuPopup as TpuPopupMessage;
				uint returnCode = 0;

				if (popup != null)
				{
					switch (popup.Result)
					{
						// Only Yes goes on to the action. No, Cancel, or any other result leaves the
						// switch and does nothing.
						case Buttons.Yes:
						{
							Controllers.Motion.MechanicalUnit mechanicalUnit = GetSelectedMechanicalUnit();
							// Without a selected unit or a tag there is nothing to act on.
							if (mechanicalUnit == null || popup.Tag == null) return;

							// Enter to start calibration.
							try
							{
								if (popup.Tag as string == "SetSMBDataController")
								{
									returnCode = mechanicalUnit.SetSMBData(Controllers.Motion.RobSMBControllerData.Controller);
									if (returnCode != RapidSuccess)
										BeginInvoke(new Handler<uint>(this.TpuShowRobReturnCode), new object[] { returnCode } );
									
									return;
								}
								else if (popup.Tag as string == "SetSMBDataSMBboard")
								{
									returnCode = mechanicalUnit.SetSMBData(Controllers.Motion.RobSMBControllerData.SMBBoard);
									if (returnCode != RapidSuccess)
										BeginInvoke(new Handler<uint>(this.TpuShowRobReturnCode), new object[] { returnCode } );

									return;
								}
								if (popup.Tag as string == "ClearSMBDataController")
								{
									returnCode = mechanicalUnit.ClearSMBData(Controllers.Motion.RobSMBControllerData.Controller);
									if (returnCode != RapidSuccess)
										BeginInvoke(new Handler<uint>(this.TpuShowRobReturnCode), new object[] { returnCode } );

									return;
								}
								else if (popup.Tag as string == "ClearSMBDataSMBboard")
								{
									returnCode = mechanicalUnit.ClearSMBData(Controllers.Motion.RobSMBControllerData.SMBBoard);
									if (returnCode != RapidSuccess)
										BeginInvoke(new Handler<uint>(this.TpuShowRobReturnCode), new object[] { returnCode } );

									return;
								}
							}
							catch (System.Exception ex)
							{
								Log.Exception(ex);

								// Break skips opening the calibrate window after a failed command.
								TpuShowMessage(this.GetString("CommandFailed"), enumIndicatorType.Error);
								break;
							}							
							
							// Show the calibrate screen to this unit.
							TpuShowWindow(new TpuWndCalibrateMechanicalUnit(mechanicalUnit, (CalibrationMode)popup.Tag));
							break;
						}
					}
				}
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}

		}

		/// <summary>
		/// Handle mode changed on controller.
		/// </summary>
		/// <param name="sender"> controller object sending the event</param>
		/// <param name="mode"> new controller mode</param>
		/// <param name="conditions"> active conditions </param> 
		private void Controller_ModeChanged(Controllers.Controller sender, Controllers.ControllerMode mode, Controllers.AutoConditionRequest [] conditions)
		{
			try 
			{
				if(InvokeRequired) 
				{
					// The event can arrive off the UI thread, so it is re-posted to the UI thread
					// before any controls are touched.
					BeginInvoke(new Handler<Controllers.Controller, Controllers.ControllerMode, Controllers.AutoConditionRequest []>(Controller_ModeChanged), sender, mode, conditions);
					return;
				}
				switch (mode)
				{
					case Controllers.ControllerMode.Manual:
					case Controllers.ControllerMode.ManualFullSpeed:
						EnableView(true);
						break;
					case Controllers.ControllerMode.Automatic:
					default:
						// Every mode other than the two manual ones disables the view and shows a
						// warning.
						TpuShowMessage(GetString("OnlyAllowedInManualMode"), enumIndicatorType.Warning);
						EnableView(false);
						break;

				}
			}
			catch (System.Exception ex) 
			{
				Log.Exception(ex);
			}
		}
	
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridData = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid();
			this.tpuRectangle = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuRectangle();
			this.SuspendLayout();
			// 
			// gridData
			// 
			this.gridData.BackColor = System.Drawing.Color.White;
			this.gridData.Background = System.Drawing.Color.White;
			this.gridData.Column = 0;
			this.gridData.ColumnsHeader = 0;
			this.gridData.DoubleBuffered = true;
			this.gridData.Location = new System.Drawing.Point(10, 10);
			this.gridData.Name = "gridData";
			this.gridData.Row = 0;
			this.gridData.RowsHeader = 1;
			this.gridData.ScrollBars = DRAVEVIO.Robotics.Paint.TPU.Controls.TpuScrollableControlBase.enumScrollBars.None;
			this.gridData.Size = new System.Drawing.Size(300, 20);
			this.gridData.TabIndex = 0;
			this.gridData.Transparent = false;
			this.gridData.WholeLineSelection = true;
			this.gridData.OnEnter += new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid.TpuGrid_OnEnter(this.tpuGrid_OnEnter);
			// 
			// tpuRectangle
			// 
			this.tpuRectangle.BackColor = System.Drawing.Color.White;
			this.tpuRectangle.Color = System.Drawing.Color.Black;
			this.tpuRectangle.DoubleBuffered = false;
			this.tpuRectangle.Location = new System.Drawing.Point(5, 5);
			this.tpuRectangle.Name = "tpuRectangle";
			this.tpuRectangle.Size = new System.Drawing.Size(310, 30);
			this.tpuRectangle.Style = DRAVEVIO.Robotics.Paint.TPU.Controls.RectangleStyle.Raised;
			this.tpuRectangle.TabIndex = 1;
			this.tpuRectangle.Transparent = true;
			// 
			// TpuWndSelectMechanicalUnit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.gridData);
			this.Controls.Add(this.tpuRectangle);
			this.Name = "TpuWndSelectMechanicalUnit";
			this.Size = new System.Drawing.Size(320, 192);
			this.ResumeLayout(false);

		}
		private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid gridData;
		private DRAVEVIO.Robotics.Paint.TPU.Controls.TpuRectangle tpuRectangle;
		#endregion

	}
}

/*
 * Shows the axes of one mechanical unit in a two-column grid, each with a checkbox image, and runs
 * the calibration action chosen at construction on the ticked axes. TpuActivate prepares the
 * images and header, TpuInitializeData posts one row per axis to the UI thread with BeginInvoke,
 * and TpuInitializeDataFinished sets the title and Action shortcut for the mode. The operator
 * toggles rows with the grid's Enter event or the All shortcut. Action shows a confirmation popup
 * whose Tag carries the axis list. On Ok, a queued job gets a copy of that list, calls the mode's
 * Axis method per axis and then closes the window. _selectedAxes is shared by row building,
 * toggling and the popup.
 */
namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Calibrate
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Text;
	using System.Windows.Forms;
	using System.Drawing;

	using DRAVEVIO.Robotics.Paint;
	using DRAVEVIO.Robotics.Paint.Logging;
	using DRAVEVIO.Robotics.Paint.Controller.IRC5.Motion;
	using DRAVEVIO.Robotics.Paint.TPU;
	using DRAVEVIO.Robotics.Paint.TPU.Controls;
	using DRAVEVIO.Robotics.Paint.TPU.Screens;

	/// <summary>
	/// Picks the title, the Action text, the confirmation text and which Axis method runs; Unknown
	/// and Commutate get no action, so pressing Action shows nothing in those modes.
	/// </summary>
	public enum CalibrationMode
	{
		Unknown,
		Commutate,
		FineCalibrate,
		SyncronizeRevolutionCounter,
		/// <summary>
		/// Corresponds to RAPID SyncRevCounter()
		/// </summary>
		SyncRevCounter
	}

	public class TpuWndCalibrateMechanicalUnit : TpuWindowBaseRobot
	{
		#region Fields
		IContainer components;
		private TpuGrid gridData;
		private TpuLabel lblMechanicalUnitName;
		private TpuRectangle tpuRectangle;

		/// <summary>
		/// Fixed at construction and read by every mode-dependent step, including the background
		/// job.
		/// </summary>
		CalibrationMode _calibrationMode = CalibrationMode.Unknown;
		MechanicalUnit _mechanicalUnit = null;
		/// <summary>
		/// The axes currently ticked: PreselectAxis fills it while rows are built, SelectItem
		/// toggles entries, and TpuDeactivate empties it.
		/// </summary>
		List<Axis> _selectedAxes = null;

		/// <summary>
		/// Passed to Axis.SyncRevCounter in SyncRevCounter mode only.
		/// </summary>
		private const int SYNC_TYPE_TRUST = 1;
		#endregion
		
		#region	Constructor
		/// <summary>
		/// Exceptions are logged rather than thrown, so a failed setup still returns a window
		/// object.
		/// </summary>
		internal TpuWndCalibrateMechanicalUnit(MechanicalUnit mechanicalUnit, CalibrationMode calibrationMode)
		{
			try
			{
				this._mechanicalUnit = mechanicalUnit;
				this._calibrationMode = calibrationMode;
				this.InitializeComponent();				

				this._selectedAxes = new List<Axis>();
			}
			catch( Exception ex )
			{
				Log.Exception( ex );
			}
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Called when the event OnActivate occur.
		/// </summary>
		protected override void TpuActivate()	
		{
			try
			{
				base.TpuActivate();

				// The view stays disabled until TpuInitializeDataFinished re-enables it after the
				// rows and shortcut texts are set.
				base.EnableView(false);

				// The order of the images sets the meaning of ImageIndex everywhere in this class:
				// 0 unticked, 1 ticked, 2 locked.
				gridData.ImageList.Images.Clear();
				gridData.ImageList.ImageSize = new Size(16,16);

				// A missing image file is logged without stopping the grid setup below.
				try 
				{
					gridData.ImageList.Images.Add( new Bitmap(base.ResourceFolder + "CheckBoxDeselected16.gif"));
					gridData.ImageList.Images.Add( new Bitmap(base.ResourceFolder + "CheckBoxSelected16.gif"));
					gridData.ImageList.Images.Add( new Bitmap(base.ResourceFolder + "Lock16.gif"));
				}
				catch(Exception ex)
				{
					Log.Exception( ex );
				}
			
				// init grid
				gridData.Items.Clear();
				gridData.RowsHeader = 1;
				// Two columns (axis, state) and only the header row; axis rows are appended later
				// by AddAxisToGrid.
				gridData.Items.SetSize( 2, 1 );

				gridData.Items.GetColumnInfo( 0 ).Width = 100;
				// The state column takes the rest of the grid width, e.g. a 300-wide grid leaves
				// 200 after the 100-wide axis column.
				gridData.Items.GetColumnInfo( 1 ).Width = gridData.Width-gridData.Items.GetColumnInfo( 0 ).Width;

				// labels
				gridData.Items[0, 0].Text = this.GetString("Axis");
				gridData.Items[1, 0].Text = this.GetString("State");
            }
			catch( Exception ex )
			{
				Log.Exception( ex );
			}
		}

		/// <summary>
		/// Returns null, so TpuInitializeDataFinished receives null as its data.
		/// </summary>
		protected override object TpuInitializeData()
		{
			base.TpuInitializeData();

			this.BuildGrid(this._mechanicalUnit.Axes);

			return null;
		}
		private void BuildGrid(IList<Axis> axes)
		{
			try 
			{
				foreach (Axis a in axes)
				{
					// Each row is queued onto the UI thread in axis order, and the status passed
					// along is read here, at queueing time.
					base.BeginInvoke(new Handler<Axis, RobMechUnitStatus>(AddAxisToGrid), new object[2] {a, a.Status});
				}

				// The extra one counts the header row, e.g. 6 axes give a count of 7.
				base.BeginInvoke(new Handler<int>(SetDynamicHeight), new object[1] {axes.Count + 1});
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
		private void AddAxisToGrid(Axis axis, RobMechUnitStatus axisStatus)
		{
			try 
			{
				// AddRow's result minus one is used as the index of the row it just appended.
				int nRow = this.gridData.Items.AddRow() - 1;

				gridData.Items[0, nRow].Text = axis.Name;
				// The Axis in the Tag is what SelectItem adds to or removes from _selectedAxes.
				gridData.Items[0, nRow].Tag = axis;
				gridData.Items[0, nRow].ImageIndex = this.PreselectAxis(axis, axisStatus);

				gridData.Items[1, nRow].Text = this.GetString(axisStatus);
				// SelectItem reads this status back to refuse toggling locked rows.
				gridData.Items[1, nRow].Tag = axisStatus;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
		
		protected override void TpuInitializeDataFinished(object data)
		{
			try 
			{
				base.TpuInitializeDataFinished(data);				

				if(_calibrationMode == CalibrationMode.SyncRevCounter)
				{
					this.lblMechanicalUnitName.Text = string.Format(this.GetString("TrustSMBRevolutionCountersOnUnit"), this._mechanicalUnit.Name);
					this.SetShortcutText("Action", this.GetString("Action.Trust"));
				}
				else if(_calibrationMode == CalibrationMode.SyncronizeRevolutionCounter)
				{
					this.lblMechanicalUnitName.Text = string.Format(this.GetString("UpdateRevolutionCountersOnUnit"), this._mechanicalUnit.Name);
					this.SetShortcutText("Action", this.GetString("Action.UpdateRev"));
				}
				else if(_calibrationMode == CalibrationMode.FineCalibrate)
				{
					this.lblMechanicalUnitName.Text = string.Format(this.GetString("FineCalibrateUnit"), this._mechanicalUnit.Name);
					this.SetShortcutText("Action", this.GetString("Action.FineCalib"));
				}
				else 
				{
					this.SetShortcutText("Action", string.Empty);
				}

				// Action starts enabled only if PreselectAxis ticked at least one axis.
				this.SetShortcutEnabled("Action", this._selectedAxes.Count > 0);

				base.Menu.Invalidate();

				base.EnableView(true);
			}
			catch(Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Called when the event OnDeactivate occur.
		/// </summary>
		protected override void TpuDeactivate()	
		{
			base.TpuDeactivate();

			// Only the selection is dropped here; the grid rows are cleared on the next
			// activation.
			this._selectedAxes.Clear();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Maps an axis status to its initial image: NonMotionMode and NotCalibrated are locked
		/// (2), CalFramePredicted starts unticked (0), and any other status starts ticked (1) and
		/// is added to the selection under the list lock.
		/// </summary>
		private int PreselectAxis(Axis axis, RobMechUnitStatus axisStatus)
		{
			switch(axisStatus) 
			{
				case RobMechUnitStatus.NonMotionMode: // fall through
				case RobMechUnitStatus.NotCalibrated:
					return 2;

				case RobMechUnitStatus.CalFramePredicted:
					return 0;

				default:
					lock(this._selectedAxes)
						this._selectedAxes.Add(axis);
					return 1;
			}
		}

		/// <summary>
		/// Sizes the grid and frame to at most 8 rows, e.g. count 5 with a RowHeight of 20 gives a
		/// grid 101 high and a frame 100 high before the margin is added.
		/// </summary>
		private void SetDynamicHeight(int count)
		{
			try 
			{
				if (count > 8)
				{
					gridData.Height = 8 * this.gridData.RowHeight + 1;
					this.tpuRectangle.Height = 8 * this.gridData.RowHeight;
				} 
				else 
				{
					gridData.Height = count * this.gridData.RowHeight + 1;
					this.tpuRectangle.Height = count * this.gridData.RowHeight;
				}

				// With the designer layout the margin is 2*(30-5)-20 = 30, so the frame in the
				// example above becomes 130 high.
				this.tpuRectangle.Height += 2*(this.gridData.Top-this.tpuRectangle.Top) - this.lblMechanicalUnitName.Height;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		private void SelectAllCheckboxes()
		{
			try 
			{
				// This works as a toggle: if every row that isn't locked is already ticked, it
				// clears them, otherwise it ticks every unticked row. Locked rows (index 2) are
				// never changed.
				bool selectAll = !this.IsAllAxisSelected();

				for (int row = this.gridData.RowsHeader; row < this.gridData.Items.Rows; row++)
				{
					if ((this.gridData.Items[0, row].ImageIndex == 0) && selectAll)
					{
						this.SelectItem(row);
					}
					else if ((this.gridData.Items[0, row].ImageIndex == 1) && !selectAll)
					{
						this.SelectItem(row);
					}
				}

				// If every row is locked, nothing could be ticked, so All is shown unselected
				// instead of selected.
				if(selectAll && this._selectedAxes.Count == 0)
					this.SetShortcutSelected(false, "All");
				else
					this.SetShortcutSelected(selectAll, "All");

				this.SetShortcutEnabled("Action", this._selectedAxes.Count > 0);
			}
			catch(Exception ex)
			{
				Log.Exception(ex);
			}
		}

		#region Event Handlers
		/// <summary>
		/// Toggles the grid's current row and refreshes Action, which needs at least one ticked
		/// axis.
		/// </summary>
		private void tpuGrid_OnEnter()
		{
			try 
			{
				this.SelectItem(this.gridData.Row);
				this.SetShortcutEnabled("Action", this._selectedAxes.Count > 0);
			}
			catch(Exception ex)
			{
				Log.Exception(ex);
			}
		}
		#endregion

		/// <summary>
		/// Selected or deselected a given row in the grid
		/// </summary>
		/// <param name="nRow">Grid row</param>
		private void SelectItem(int nRow)
		{
			try 
			{
				// Header rows and indexes past the last row are ignored.
				if ((nRow < this.gridData.RowsHeader) || (nRow >= this.gridData.Items.Rows))
					return;

				RobMechUnitStatus status = (RobMechUnitStatus)this.gridData.Items[1, nRow].Tag;
				// Locked rows are the same statuses that PreselectAxis gives image 2, so they can
				// never be ticked.
				if (status == RobMechUnitStatus.NonMotionMode || status == RobMechUnitStatus.NotCalibrated)
					return;

				Axis axis = this.gridData.Items[0, nRow].Tag as Axis;
				if (axis == null)
					return;

				int index;
				// The list is locked wherever it changes, here and in PreselectAxis.
				lock(this._selectedAxes)
				{
					// Whether the axis was already in the list decides both the list change and
					// the new image below.
					index = this._selectedAxes.IndexOf(axis);
					if (index != -1) 
						this._selectedAxes.Remove(axis);
					else
						this._selectedAxes.Add(axis);
				}

				// An axis that was removed gets the unticked image, and one that was added gets
				// the ticked image.
				if (index != -1)
					this.gridData.Items[0, nRow].ImageIndex = 0;
				else
					this.gridData.Items[0, nRow].ImageIndex = 1;

				this.gridData.InvalidateCell(0, nRow);

				// Synchronize the 'Select All' checkbox
				this.SetShortcutSelected(this.IsAllAxisSelected(), "All");
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}
		
		/// <summary>
		/// Looks the shortcut up by name and silently skips a name the menu lacks; the two methods
		/// below work the same way.
		/// </summary>
		private void SetShortcutEnabled(string name, bool value)
		{
			TpuShortcutBar.TpuShortcut shortcut = base.Menu.GetItem(name);
			if(shortcut != null) 
				shortcut.Enabled = value;
		}

		private void SetShortcutSelected(bool value, string tpuShortcutName)
		{
			TpuShortcutBar.TpuShortcut shortcut = base.Menu.GetItem(tpuShortcutName);
			if(shortcut != null) 
				shortcut.Selected = value;
		}
		
		private void SetShortcutText(string name, string value)
		{
			TpuShortcutBar.TpuShortcut shortcut = base.Menu.GetItem(name);
			if(shortcut != null) 
				shortcut.Text = value;
		}

		/// <summary>
		/// Also returns true when there are no axis rows or every row is locked. Any exception is
		/// rethrown wrapped with this class's name, so the callers' catch blocks log it.
		/// </summary>
		private bool IsAllAxisSelected()
		{
			try 
			{
				for (int row = this.gridData.RowsHeader; row < this.gridData.Items.Rows; row++)
				{
					// Only unticked rows count as not selected; locked rows (index 2) are skipped.
					if (this.gridData.Items[0, row].ImageIndex == 0)
						return false;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(this.GetType().ToString() + "::IsAllAxisSelected()", ex);
			}
			return true;
		}
		#endregion

		#region Public Methods
		public override void OnTpuCommand(DRAVEVIO.Robotics.Paint.TPU.Controls.TpuShortcutBar.TpuShortcut sender)
		{
			try 
			{
				base.OnTpuCommand(sender);

				switch(sender.ID)
				{
					case "All":
						this.SelectAllCheckboxes();
						break;
					case "Action":
						TpuPopupMessage msg = null;
						switch(this._calibrationMode)
						{
							case CalibrationMode.FineCalibrate:
								// The popup gets the live selection list; TpuPopupFinished makes
								// the copy that the job uses.
								msg = new TpuPopupMessage(this.GetString("PerformFineCalibration"), Buttons.OkCancel, Buttons.Ok, this._selectedAxes);
								break;

							case CalibrationMode.SyncronizeRevolutionCounter:
								msg = new TpuPopupMessage(this.GetString("PerformUpdateRevolutionCounters"), Buttons.YesNo, Buttons.Ok, this._selectedAxes);
								break;

							case CalibrationMode.SyncRevCounter:
								msg = new TpuPopupMessage(this.GetString("PerformSyncRevolutionCounters"), Buttons.YesNo, Buttons.Ok, this._selectedAxes);
								break;

							// Returns before any popup is shown, for modes that have no action.
							default:
								return;
						}

						base.TpuShowPopup(msg);
						break;
					default:
						break;
				}
			}
			catch(Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Only an Ok result starts work; any other result, or a popup other than a message, just
		/// closes with nothing done.
		/// </summary>
		protected override void TpuPopupFinished(TpuPopupBase tpuPopup)
		{
			try 
			{
				base.TpuPopupFinished (tpuPopup);

				TpuPopupMessage messagePopup = tpuPopup as TpuPopupMessage;
				if(messagePopup == null)
					return;

				switch (messagePopup.Result)
				{
					case Buttons.Ok: // Calibration or synchronization confirmed

						List<Axis> selectedAxes = messagePopup.Tag as List<Axis>;
						if(selectedAxes == null)
							return;

						// Joins the axis offsets, e.g. offsets 1, 2 and 4 give "1, 2, 4".
						StringBuilder axesText = new StringBuilder();
						for(int i = 0; i < selectedAxes.Count; i++)
						{
							axesText.Append(selectedAxes[i].Offset);
							if(i < selectedAxes.Count - 1)
								axesText.Append(", ");
						}

						// If no mode matches, the wait text is just the axis list.
						string message = "{0}";
						if(this._calibrationMode == CalibrationMode.FineCalibrate)
							message = this.GetString("FineCalibratingAxesPleaseWait");
						else if(this._calibrationMode == CalibrationMode.SyncronizeRevolutionCounter)
							message = this.GetString("UpdatingRevolutionCountersForAxisPleaseWait");
						else if(this._calibrationMode == CalibrationMode.SyncRevCounter)
							message = this.GetString("TrustingOfSMBRevolutionCounterInProgressPleaseWait");

						// A wait popup with no buttons; the job hides it with TpuHideMessage when
						// it ends.
						base.TpuShowPopup(new TpuPopupMessage(string.Format(message, axesText.ToString()), Buttons.None, default(Buttons)));

						// The job is handed a copy of the selection, so changing the selection while
						// the job runs doesn't change what gets calibrated.
						base.QueueJob(new DRAVEVIO.Robotics.Paint.TPU.Controls.Internal.TpuGuiBase.WorkHandler(this.CalibrateSelectedAxis), new List<Axis>(selectedAxes));
						break;
				}
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		/// <summary>
		/// Calibrates the selected axis
		/// </summary>
		private void CalibrateSelectedAxis(object obj)
		{
			try 
			{
				List<Axis> selectedAxes = obj as List<Axis>;
				if(selectedAxes == null)
					throw new Exception("CalibrateSelectedAxis::selectedAxes == null");

				uint returnCode = 0;
				foreach(Axis axis in selectedAxes)
				{
					switch(this._calibrationMode)
					{
						case CalibrationMode.FineCalibrate:
							returnCode = axis.FineCalibrate();
							break;
						case CalibrationMode.SyncronizeRevolutionCounter:
							returnCode = axis.Syncronize();
							break;
						case CalibrationMode.SyncRevCounter:
							returnCode = axis.SyncRevCounter(TpuWndCalibrateMechanicalUnit.SYNC_TYPE_TRUST);
							break;
					}

					if(returnCode != 0x48000) // "successful completion"
					{
						base.BeginInvoke(new Handler<uint>(base.TpuShowRobReturnCode), new object[]{returnCode});
					}
				}

				// Posted in this order, so the wait message is hidden before the window finishes.
				base.BeginInvoke(new Handler(base.TpuHideMessage));
				base.BeginInvoke(new Handler(base.TpuFinishWindow));
			}
			catch (Exception ex)
			{
				Log.Exception(ex);

				// A failed job is shown to the operator, and the wait message and the window are
				// closed as after a finished one.
				base.BeginInvoke(new Handler<string, enumIndicatorType>(base.TpuShowMessage), new object[]{this.GetString("CommandFailed"), enumIndicatorType.Error});
				base.BeginInvoke(new Handler(base.TpuHideMessage));
				base.BeginInvoke(new Handler(base.TpuFinishWindow));
			}
		}
		#endregion

		#region Component Designer generated methods
		/// <summary>
		/// Disposes the designer container when disposing, then the base window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
				if( components != null )
					components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// The label sits at the top, the grid below it, and the sunken rectangle framing both;
		/// SetDynamicHeight later resizes the grid and rectangle to fit the rows.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridData = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuGrid();
			this.lblMechanicalUnitName = new DRAVEVIO.Robotics.Paint.TPU.Controls.TpuLabel();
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
			this.gridData.Location = new System.Drawing.Point(10, 30);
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
			// lblMechanicalUnitName
			// 
			this.lblMechanicalUnitName.Alignment = System.Drawing.StringAlignment.Near;
			this.lblMechanicalUnitName.BackColor = System.Drawing.Color.White;
			this.lblMechanicalUnitName.BorderFrame = DRAVEVIO.Robotics.Paint.TPU.Controls.BorderFrame.None;
			this.lblMechanicalUnitName.DoubleBuffered = true;
			this.lblMechanicalUnitName.LineAlignment = System.Drawing.StringAlignment.Near;
			this.lblMechanicalUnitName.Location = new System.Drawing.Point(10, 10);
			this.lblMechanicalUnitName.Name = "lblMechanicalUnitName";
			this.lblMechanicalUnitName.Size = new System.Drawing.Size(300, 20);
			this.lblMechanicalUnitName.TabIndex = 2;
			this.lblMechanicalUnitName.Text = "";
			this.lblMechanicalUnitName.Transparent = false;
			// 
			// tpuRectangle
			// 
			this.tpuRectangle.BackColor = System.Drawing.Color.White;
			this.tpuRectangle.Color = System.Drawing.Color.Black;
			this.tpuRectangle.DoubleBuffered = false;
			this.tpuRectangle.Location = new System.Drawing.Point(5, 5);
			this.tpuRectangle.Name = "tpuRectangle";
			this.tpuRectangle.Size = new System.Drawing.Size(310, 50);
			this.tpuRectangle.Style = DRAVEVIO.Robotics.Paint.TPU.Controls.RectangleStyle.Sunken;
			this.tpuRectangle.TabIndex = 3;
			this.tpuRectangle.Transparent = true;
			// 
			// TpuWndCalibrateMechanicalUnit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.gridData);
			this.Controls.Add(this.lblMechanicalUnitName);
			this.Controls.Add(this.tpuRectangle);
			this.Name = "TpuWndCalibrateMechanicalUnit";
			this.Size = new System.Drawing.Size(320, 192);
			this.ResumeLayout(false);
		}
		#endregion //Component Designer generated methods
	}
}

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using DRAVEVIO.Robotics.Paint.Logging;

	/// <summary>
	/// Declaration of the TpuPopupMessage class, a text with buttons to answer it.
	/// </summary>
	public class TpuPopupMessage : TpuPopupBase
	{
		private readonly Buttons buttons;

		#region Constructors

		/// <summary>
		/// A text with the buttons the flags name, the default one focused.
		/// </summary>
		public TpuPopupMessage(string text, Buttons buttons, Buttons defaultButton) : this(text, buttons, defaultButton, null)
		{
		}

		/// <summary>
		/// A text with the buttons the flags name, the default one focused, and a tag handed back
		/// with the answer.
		/// </summary>
		public TpuPopupMessage(string text, Buttons buttons, Buttons defaultButton, object tag)
		{
			this.buttons = buttons;
			this.Tag = tag;
			this.Size = new Size(300, 140);
			this.BorderStyle = BorderStyle.FixedSingle;

			Label message = new Label();
			message.Name = "lblMessage";
			message.Text = text;
			message.SetBounds(10, 10, 280, 80);
			this.Controls.Add(message);

			int left = 10;
			foreach (Buttons value in new Buttons[] { Buttons.Ok, Buttons.No, Buttons.Cancel })
			{
				if ((buttons & value) == 0)
					continue;
				Button button = new Button();
				button.Text = value != Buttons.Ok ? value.ToString() : (buttons & Buttons.No) != 0 ? "Yes" : "OK";
				button.Name = button.Text;
				button.Tag = value;
				button.SetBounds(left, 100, 85, 28);
				button.Click += new EventHandler(this.Button_Click);
				this.Controls.Add(button);
				if (value == defaultButton)
					this.ActiveControl = button;
				left += 95;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The button the operator pressed.
		/// </summary>
		public Buttons Result { get; private set; }

		/// <summary>
		/// False for a message the operator can't close, such as a wait message.
		/// </summary>
		internal bool HasButtons
		{
			get { return this.buttons != Buttons.None; }
		}

		#endregion

		#region Event handlers

		private void Button_Click(object sender, EventArgs e)
		{
			try
			{
				this.Result = (Buttons)((Control)sender).Tag;
				this.Close();
				if (this.Finished != null)
					this.Finished(this);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		#endregion
	}
}

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml.Linq;
	using DRAVEVIO.Robotics.Paint.Logging;
	using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

	/// <summary>
	/// Declaration of the TpuShortcutBar class, the bar at the left of the TPU that shows the
	/// shortcuts of the front window, a button each, with the sub-items of an open item below it.
	/// </summary>
	public class TpuShortcutBar : TpuGuiBase
	{
		#region Nested types

		/// <summary>
		/// A shortcut, or the menu of a window holding its shortcuts.
		/// </summary>
		public class TpuShortcut
		{
			private readonly TpuShortcut parent;
			private string text;
			private bool enabled = true;
			private bool selected;
			internal readonly List<TpuShortcut> Items = new List<TpuShortcut>();
			internal TpuShortcutBar Bar;
			internal bool Open;

			/// <summary>
			/// The shortcut of a Shortcut element of the resource file, with its sub-items.
			/// </summary>
			internal TpuShortcut(XElement element, TpuShortcut parent)
			{
				this.parent = parent;
				this.ID = (string)element.Attribute("ID");
				this.text = (string)element.Attribute("Text");
				foreach (XElement item in element.Elements("Shortcut"))
					this.Items.Add(new TpuShortcut(item, this));
			}

			/// <summary>
			/// The ID that OnTpuCommand acts on.
			/// </summary>
			public string ID { get; private set; }

			/// <summary>
			/// Text of the button.
			/// </summary>
			public string Text
			{
				get { return this.text; }
				set { this.text = value; this.Invalidate(); }
			}

			/// <summary>
			/// Only an enabled shortcut can be pressed.
			/// </summary>
			public bool Enabled
			{
				get { return this.enabled; }
				set { this.enabled = value; this.Invalidate(); }
			}

			/// <summary>
			/// A selected shortcut is drawn pressed.
			/// </summary>
			public bool Selected
			{
				get { return this.selected; }
				set { this.selected = value; this.Invalidate(); }
			}

			/// <summary>
			/// Finds an item at any depth below this one.
			/// </summary>
			/// <returns> The item with the ID, null when none has it</returns>
			public TpuShortcut GetItem(string id)
			{
				foreach (TpuShortcut item in this.Items)
				{
					TpuShortcut found = item.ID == id ? item : item.GetItem(id);
					if (found != null)
						return found;
				}
				return null;
			}

			/// <summary>
			/// Draws the bar again with the present texts and states.
			/// </summary>
			public void Invalidate()
			{
				if (this.parent != null)
					this.parent.Invalidate();
				else if (this.Bar != null)
					this.Bar.UpdateItems(this, 0, true);
			}
		}

		#endregion

		/// <summary>
		/// Told when the operator presses an enabled shortcut.
		/// </summary>
		internal event Handler<TpuShortcut> ShortcutPressed;

		private TpuShortcut menu;

		#region Internal methods

		/// <summary>
		/// Shows the shortcuts of a menu instead of the ones shown.
		/// </summary>
		internal void Show(TpuShortcut menu)
		{
			if (this.menu != null)
				this.menu.Bar = null;
			this.menu = menu;
			menu.Bar = this;

			while (this.Controls.Count > 0)
				this.Controls[0].Dispose();
			this.AddButtons(menu, 0);
			menu.Invalidate();
		}

		/// <summary>
		/// Sets the buttons of the items below a shortcut from the items, and places them.
		/// </summary>
		/// <returns> The top of the next button</returns>
		internal int UpdateItems(TpuShortcut parent, int top, bool shown)
		{
			foreach (TpuShortcut item in parent.Items)
			{
				Control button = this.Controls[item.ID];
				button.Text = item.Text;
				button.Enabled = item.Enabled;
				button.BackColor = item.Selected ? SystemColors.ControlDark : SystemColors.Control;
				button.Visible = shown;
				button.Top = top;
				if (shown)
					top += button.Height;
				top = this.UpdateItems(item, top, shown && item.Open);
			}
			return top;
		}

		#endregion

		#region Private methods

		private void AddButtons(TpuShortcut parent, int indent)
		{
			foreach (TpuShortcut item in parent.Items)
			{
				Button button = new Button();
				button.Name = item.ID;
				button.Tag = item;
				button.SetBounds(indent, 0, this.Width - indent, 28);
				button.Click += new EventHandler(this.Button_Click);
				this.Controls.Add(button);
				this.AddButtons(item, indent + 10);
			}
		}

		private void Button_Click(object sender, EventArgs e)
		{
			try
			{
				TpuShortcut item = (TpuShortcut)((Control)sender).Tag;
				if (item.Items.Count > 0)
				{
					item.Open = !item.Open;
					item.Invalidate();
				}
				if (this.ShortcutPressed != null)
					this.ShortcutPressed(item);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
			}
		}

		#endregion
	}
}

namespace DRAVEVIO.Robotics.Paint.TPU.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Declaration of the TpuGrid class, a grid of cells with a text and an image, whose first
	/// rows and columns can be a header.
	/// </summary>
	public class TpuGrid : TpuScrollableControlBase
	{
		#region Nested types

		/// <summary>
		/// Handler of the OnEnter event.
		/// </summary>
		public delegate void TpuGrid_OnEnter();

		/// <summary>
		/// One cell of the grid.
		/// </summary>
		public class TpuGridItem
		{
			/// <summary>
			/// Text of the cell.
			/// </summary>
			public string Text = string.Empty;

			/// <summary>
			/// Data kept with the cell.
			/// </summary>
			public object Tag;

			/// <summary>
			/// Index of the image drawn before the text in the ImageList of the grid, -1 for none.
			/// </summary>
			public int ImageIndex = -1;
		}

		/// <summary>
		/// One column of the grid.
		/// </summary>
		public class TpuColumnInfo
		{
			/// <summary>
			/// Width of the column.
			/// </summary>
			public int Width;
		}

		/// <summary>
		/// The cells of the grid, by column and row.
		/// </summary>
		public class TpuGridItems
		{
			private readonly TpuGrid grid;
			private readonly List<TpuColumnInfo> columns = new List<TpuColumnInfo>();
			private readonly List<TpuGridItem[]> rows = new List<TpuGridItem[]>();

			internal TpuGridItems(TpuGrid grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// Number of rows, the header rows included.
			/// </summary>
			public int Rows
			{
				get { return this.rows.Count; }
			}

			internal int Columns
			{
				get { return this.columns.Count; }
			}

			/// <summary>
			/// The cell of a column and row, null outside the grid.
			/// </summary>
			public TpuGridItem this[int column, int row]
			{
				get
				{
					if (column < 0 || column >= this.columns.Count || row < 0 || row >= this.rows.Count)
						return null;
					return this.rows[row][column];
				}
			}

			/// <summary>
			/// Removes every row and column.
			/// </summary>
			public void Clear()
			{
				this.columns.Clear();
				this.rows.Clear();
				this.grid.Invalidate();
			}

			/// <summary>
			/// Makes the grid the given number of empty columns and rows.
			/// </summary>
			public void SetSize(int columns, int rows)
			{
				this.Clear();
				for (int column = 0; column < columns; column++)
					this.columns.Add(new TpuColumnInfo());
				for (int row = 0; row < rows; row++)
					this.AddRow();
			}

			/// <summary>
			/// The column info of a column.
			/// </summary>
			public TpuColumnInfo GetColumnInfo(int column)
			{
				return this.columns[column];
			}

			/// <summary>
			/// Adds an empty row at the end.
			/// </summary>
			/// <returns> The number of rows</returns>
			public int AddRow()
			{
				TpuGridItem[] row = new TpuGridItem[this.columns.Count];
				for (int column = 0; column < row.Length; column++)
					row[column] = new TpuGridItem();
				this.rows.Add(row);
				this.grid.Invalidate();
				return this.rows.Count;
			}
		}

		#endregion

		#region Fields

		private readonly TpuGridItems items;
		private readonly ImageList imageList = new ImageList();
		private int row;
		private int column;

		/// <summary>
		/// Raised by the Enter key and by a double click on a row.
		/// </summary>
		public new event TpuGrid_OnEnter OnEnter;

		#endregion

		#region Constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TpuGrid()
		{
			this.items = new TpuGridItems(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The cells of the grid.
		/// </summary>
		public TpuGridItems Items
		{
			get { return this.items; }
		}

		/// <summary>
		/// The images the cells draw.
		/// </summary>
		public ImageList ImageList
		{
			get { return this.imageList; }
		}

		/// <summary>
		/// Number of header rows, drawn as a header and never selected.
		/// </summary>
		public int RowsHeader { get; set; }

		/// <summary>
		/// Number of header columns, drawn as a header.
		/// </summary>
		public int ColumnsHeader { get; set; }

		/// <summary>
		/// Row of the selected cell.
		/// </summary>
		public int Row
		{
			get { return this.row; }
			set
			{
				this.row = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Column of the selected cell.
		/// </summary>
		public int Column
		{
			get { return this.column; }
			set
			{
				this.column = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// When true, the whole selected row is drawn selected.
		/// </summary>
		public bool WholeLineSelection { get; set; }

		/// <summary>
		/// Height of a row.
		/// </summary>
		public int RowHeight
		{
			get { return 20; }
		}

		/// <summary>
		/// Colour behind the cells.
		/// </summary>
		public Color Background { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Draws one cell again.
		/// </summary>
		public void InvalidateCell(int column, int row)
		{
			this.Invalidate(this.GetCellBounds(column, row));
		}

		#endregion

		#region Control offspring

		/// <summary>
		/// Draws the cells.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (StringFormat format = new StringFormat())
			{
				format.LineAlignment = StringAlignment.Center;
				for (int r = 0; r < this.items.Rows; r++)
				{
					for (int c = 0; c < this.items.Columns; c++)
					{
						TpuGridItem item = this.items[c, r];
						Rectangle cell = this.GetCellBounds(c, r);
						bool header = r < this.RowsHeader || c < this.ColumnsHeader;
						bool selected = !header && r == this.row && (this.WholeLineSelection || c == this.column);

						using (SolidBrush back = new SolidBrush(header ? SystemColors.Control : selected ? SystemColors.Highlight : this.Background))
							e.Graphics.FillRectangle(back, cell);
						e.Graphics.DrawRectangle(SystemPens.ControlDark, cell);

						int textLeft = cell.X + 2;
						if (item.ImageIndex >= 0 && item.ImageIndex < this.imageList.Images.Count)
						{
							this.imageList.Draw(e.Graphics, textLeft, cell.Y + (cell.Height - this.imageList.ImageSize.Height) / 2, item.ImageIndex);
							textLeft += this.imageList.ImageSize.Width + 2;
						}
						using (SolidBrush text = new SolidBrush(selected ? SystemColors.HighlightText : this.ForeColor))
							e.Graphics.DrawString(item.Text, this.Font, text, new RectangleF(textLeft, cell.Y, cell.Right - textLeft, cell.Height), format);
					}
				}
			}
		}

		/// <summary>
		/// Enter, Up and Down go to the grid.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Enter || keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
		}

		/// <summary>
		/// Enter raises OnEnter; Up and Down move the selection within the rows below the header.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Enter)
				this.RaiseOnEnter();
			else if (e.KeyCode == Keys.Up && this.row > this.RowsHeader)
				this.Row = this.row - 1;
			else if (e.KeyCode == Keys.Down && this.row + 1 < this.items.Rows)
				this.Row = Math.Max(this.row + 1, this.RowsHeader);
		}

		/// <summary>
		/// A click selects the row under the mouse.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.Focus();
			if (this.IsRow(e.Y / this.RowHeight))
				this.Row = e.Y / this.RowHeight;
		}

		/// <summary>
		/// A double click on a row raises OnEnter.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (this.IsRow(e.Y / this.RowHeight))
				this.RaiseOnEnter();
		}

		/// <summary>
		/// Disposes the images with the grid.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.imageList.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Private methods

		private bool IsRow(int row)
		{
			return row >= this.RowsHeader && row < this.items.Rows;
		}

		private Rectangle GetCellBounds(int column, int row)
		{
			int left = 0;
			for (int c = 0; c < column; c++)
				left += this.items.GetColumnInfo(c).Width;
			return new Rectangle(left, row * this.RowHeight, this.items.GetColumnInfo(column).Width, this.RowHeight);
		}

		private void RaiseOnEnter()
		{
			if (this.OnEnter != null)
				this.OnEnter();
		}

		#endregion
	}
}

// Stand-in for the SourceGrid grid control library, which no registry here serves: only the
// members that the ANC Data window calls, written from those callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid.Models;

namespace SourceGrid
{
	/// <summary>
	/// A grid of cells in rows of one height and columns of their own widths; it draws them,
	/// scrolls, gives a clicked cell the focus and edits it with its Model.
	/// </summary>
	public class Grid : UserControl
	{
		private const int DefaultColumnWidth = 50;
		private Cell[,] m_cells = new Cell[0, 0];
		private int[] m_widths = new int[0];
		/// <summary>
		/// Left edge of each column, and the total width last.
		/// </summary>
		private int[] m_lefts = new int[1];
		private int m_focusRow = -1, m_focusCol = -1;
		private EditorTextBox m_editor;

		public Grid()
		{
			AutoScroll = true;
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		public int AutoSizeMinHeight { get; set; }
		public int AutoSizeMinWidth { get; set; }
		public bool AutoStretchColumnsToFitWidth { get; set; }
		public Cursor CellsContainerCursor { get { return Cursor; } set { Cursor = value; } }
		public string CellsContainerToolTipText { get; set; }
		public Size CustomScrollArea { get; set; }
		public Point CustomScrollPosition { get; set; }
		public bool EnableMultiSelection { get; set; }
		public bool EnableRowColSpan { get; set; }
		public int FixedCols { get; set; }
		public int FixedRows { get; set; }
		public GridContextMenu GridContextMenu { get; set; }
		public Point GridScrollPosition { get; set; }
		public bool Redraw { get; set; }
		public bool ToolTipActive { get; set; }

		public int Rows { get { return m_cells.GetLength(0); } set { Redim(value, Cols); } }
		public int Cols { get { return m_cells.GetLength(1); } set { Redim(Rows, value); } }

		private int RowHeight { get { return Font.Height + 12; } }

		/// <summary>
		/// The cell at row, col, or null where none was set; outside Rows x Cols it throws.
		/// </summary>
		public Cell this[int row, int col]
		{
			get { return m_cells[row, col]; }
			set
			{
				Cell old = m_cells[row, col];
				if (old != null && old != value)
					drop(old);
				m_cells[row, col] = value;
				if (value != null)
				{
					value.m_grid = this;
					value.m_row = row;
					value.m_col = col;
					if (value is CellControl)
						Controls.Add(((CellControl)value).m_control);
					cellChanged(value);
				}
			}
		}

		/// <summary>
		/// Resizes the grid; cells inside the new size stay, the rest are dropped with their
		/// controls.
		/// </summary>
		public void Redim(int rows, int cols)
		{
			if (m_editor != null)
				m_editor.endEdit();
			Cell[,] cells = new Cell[rows, cols];
			for (int r = 0; r < Rows; r++)
			{
				for (int c = 0; c < Cols; c++)
				{
					if (r < rows && c < cols)
						cells[r, c] = m_cells[r, c];
					else if (m_cells[r, c] != null)
						drop(m_cells[r, c]);
				}
			}
			int[] widths = new int[cols];
			for (int c = 0; c < cols; c++)
				widths[c] = c < m_widths.Length ? m_widths[c] : DefaultColumnWidth;
			m_cells = cells;
			m_widths = widths;
			if (m_focusRow >= rows || m_focusCol >= cols)
				m_focusRow = m_focusCol = -1;
			layoutCells();
		}

		/// <summary>
		/// Makes the column as wide as its widest text, and at least minWidth.
		/// </summary>
		public void AutoSizeColumn(int col, int minWidth)
		{
			int width = minWidth;
			for (int r = 0; r < Rows; r++)
			{
				Cell cell = m_cells[r, col];
				if (cell != null && cell.ColSpan == 1)
					width = Math.Max(width, TextRenderer.MeasureText(Convert.ToString(cell.Value), Font).Width + 6);
			}
			m_widths[col] = width;
			layoutCells();
		}

		/// <summary>
		/// The cell's rectangle in client coordinates, its ColSpan included.
		/// </summary>
		internal Rectangle cellBounds(Cell cell)
		{
			int right = Math.Min(cell.m_col + cell.ColSpan, m_widths.Length);
			return new Rectangle(m_lefts[cell.m_col] + AutoScrollPosition.X, cell.m_row * RowHeight + AutoScrollPosition.Y,
				m_lefts[right] - m_lefts[cell.m_col], RowHeight);
		}

		internal void cellChanged(Cell cell)
		{
			if (cell is CellControl)
				((CellControl)cell).m_control.Bounds = cellBounds(cell);
			Invalidate();
		}

		private void drop(Cell cell)
		{
			if (cell is CellControl)
				Controls.Remove(((CellControl)cell).m_control);
			cell.m_grid = null;
		}

		private void layoutCells()
		{
			m_lefts = new int[m_widths.Length + 1];
			for (int c = 0; c < m_widths.Length; c++)
				m_lefts[c + 1] = m_lefts[c] + m_widths[c];
			AutoScrollMinSize = new Size(m_lefts[m_widths.Length], Rows * RowHeight);
			foreach (Cell cell in m_cells)
			{
				if (cell is CellControl)
					cellChanged(cell);
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int r = 0; r < Rows; r++)
			{
				// Cells under another cell's ColSpan are not drawn.
				int nextCol = 0;
				for (int c = 0; c < Cols; c++)
				{
					Cell cell = m_cells[r, c];
					if (cell == null || c < nextCol)
						continue;
					nextCol = c + cell.ColSpan;
					Rectangle bounds = cellBounds(cell);
					if (bounds.IntersectsWith(e.ClipRectangle))
						drawCell(e.Graphics, cell, bounds);
				}
			}
		}

		private void drawCell(Graphics g, Cell cell, Rectangle bounds)
		{
			bool focused = cell.m_row == m_focusRow && cell.m_col == m_focusCol;
			using (SolidBrush brush = new SolidBrush(focused ? cell.FocusBackColor : cell.BackColor))
				g.FillRectangle(brush, bounds);
			TextRenderer.DrawText(g, Convert.ToString(cell.Value), Font, bounds, cell.ForeColor, textFlags(cell.TextAlignment));

			// A cell without a border of its own gets a grey grid line.
			bool plain = cell.m_borderStyle == CommonBorderStyle.None;
			Color dark = plain ? Color.DarkGray : cell.m_borderDark;
			Color light = cell.m_borderStyle == CommonBorderStyle.Raised ? cell.m_borderLight : dark;
			float width = plain ? 1F : cell.m_borderWidth;
			int right = bounds.Right - 1, bottom = bounds.Bottom - 1;
			using (Pen darkPen = new Pen(dark, width), lightPen = new Pen(light, width))
			{
				g.DrawLine(lightPen, bounds.Left, bounds.Top, right, bounds.Top);
				g.DrawLine(lightPen, bounds.Left, bounds.Top, bounds.Left, bottom);
				g.DrawLine(darkPen, right, bounds.Top, right, bottom);
				g.DrawLine(darkPen, bounds.Left, bottom, right, bottom);
			}
		}

		private static TextFormatFlags textFlags(ContentAlignment alignment)
		{
			int a = (int)alignment;
			TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
			if ((a & 0x222) != 0)
				flags |= TextFormatFlags.HorizontalCenter;
			else if ((a & 0x444) != 0)
				flags |= TextFormatFlags.Right;
			if ((a & 0x070) != 0)
				flags |= TextFormatFlags.VerticalCenter;
			else if ((a & 0x700) != 0)
				flags |= TextFormatFlags.Bottom;
			return flags;
		}

		/// <summary>
		/// A click gives the cell under it the focus, and opens its editor if it has one.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (m_editor != null)
				m_editor.endEdit();
			Cell cell = cellAt(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
			if (cell == null)
				return;
			m_focusRow = cell.m_row;
			m_focusCol = cell.m_col;
			Invalidate();
			if (cell.Model != null)
			{
				m_editor = cell.Model;
				m_editor.startEdit(cell, cellBounds(cell));
			}
		}

		private Cell cellAt(int x, int y)
		{
			int row = y / RowHeight, col = Cols - 1;
			if (y < 0 || row >= Rows || x < 0 || x >= m_lefts[Cols])
				return null;
			while (m_lefts[col] > x)
				col--;
			// The cell itself, or the one to its left whose ColSpan covers it.
			for (int start = col; start >= 0; start--)
			{
				Cell cell = m_cells[row, start];
				if (cell != null)
					return start + cell.ColSpan > col ? cell : null;
			}
			return null;
		}
	}
}

// Stand-in for the SourceGrid grid control library, which no registry here serves: only the
// members that the ANC Data window calls, written from those callers.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SourceGrid.Models;

namespace SourceGrid
{
	/// <summary>
	/// Context menu choices of a grid; the callers only set it by casting a number.
	/// </summary>
	[Flags]
	public enum GridContextMenu
	{
		None = 0
	}

	/// <summary>
	/// How FormatBorder draws a cell's border.
	/// </summary>
	public enum CommonBorderStyle
	{
		None = 0,
		Flat = 1,
		Raised = 2
	}

	/// <summary>
	/// One cell of a Grid: its value, colours, alignment, span and editor.
	/// </summary>
	public class Cell
	{
		private object m_value;
		private int m_colSpan = 1;
		private Color m_backColor = Color.White;
		private Color m_foreColor = Color.Black;
		private Color m_focusBackColor = Color.LightSteelBlue;
		private ContentAlignment m_textAlignment = ContentAlignment.MiddleLeft;
		internal CommonBorderStyle m_borderStyle;
		internal float m_borderWidth;
		internal Color m_borderDark, m_borderLight;
		/// <summary>
		/// The grid and the place that the cell was last assigned to.
		/// </summary>
		internal Grid m_grid;
		internal int m_row, m_col;

		public Cell(object value)
		{
			m_value = value;
		}

		public object Value { get { return m_value; } set { m_value = value; changed(); } }
		public int ColSpan { get { return m_colSpan; } set { m_colSpan = value; changed(); } }
		public Color BackColor { get { return m_backColor; } set { m_backColor = value; changed(); } }
		public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; changed(); } }
		public Color FocusBackColor { get { return m_focusBackColor; } set { m_focusBackColor = value; changed(); } }
		public ContentAlignment TextAlignment { get { return m_textAlignment; } set { m_textAlignment = value; changed(); } }
		/// <summary>
		/// Editor used when the cell is clicked; null for a read-only cell.
		/// </summary>
		public EditorTextBox Model { get; set; }

		/// <summary>
		/// Sets the border drawn around the cell: Flat draws every side in the dark colour, Raised
		/// draws the top and left sides in the light one.
		/// </summary>
		public static void FormatBorder(Cell cell, CommonBorderStyle style, float width, Color dark, Color light)
		{
			cell.m_borderStyle = style;
			cell.m_borderWidth = width;
			cell.m_borderDark = dark;
			cell.m_borderLight = light;
			cell.changed();
		}

		private void changed()
		{
			if (m_grid != null)
				m_grid.cellChanged(this);
		}
	}

	/// <summary>
	/// A cell that holds a control, placed by the grid over the cell.
	/// </summary>
	public class CellControl : Cell
	{
		internal Control m_control;

		public CellControl(Control control, PropertyInfo valueProperty) : base(null)
		{
			m_control = control;
		}
	}

	/// <summary>
	/// A column header cell, drawn raised in the system's control colour.
	/// </summary>
	public class ColHeader : Cell
	{
		public ColHeader(object value, bool sortable, object comparer, object sortValue) : base(value)
		{
			BackColor = SystemColors.Control;
			FormatBorder(this, CommonBorderStyle.Raised, 1F, SystemColors.ControlDark, SystemColors.ControlLightLight);
		}
	}
}

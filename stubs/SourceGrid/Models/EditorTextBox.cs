// Stand-in for the SourceGrid grid control library, which no registry here serves: only the
// members that the ANC Data window calls, written from those callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid.Models
{
	/// <summary>
	/// Edits a cell's value as text in a TextBox laid over the cell; the text goes into the
	/// cell's Value when Enter is pressed or the box loses the focus.
	/// </summary>
	public class EditorTextBox
	{
		private TextBox m_textBox;
		private Cell m_editCell;

		internal void startEdit(Cell cell, Rectangle bounds)
		{
			endEdit();
			if (m_textBox == null)
			{
				m_textBox = new TextBox();
				m_textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
				m_textBox.LostFocus += new EventHandler(textBox_LostFocus);
			}
			m_editCell = cell;
			if (m_textBox.Parent != cell.m_grid)
				cell.m_grid.Controls.Add(m_textBox);
			m_textBox.Bounds = bounds;
			m_textBox.Text = Convert.ToString(cell.Value);
			m_textBox.Visible = true;
			m_textBox.Focus();
			m_textBox.SelectAll();
		}

		/// <summary>
		/// Puts the typed text into the cell being edited, if any, and hides the box.
		/// </summary>
		internal void endEdit()
		{
			if (m_editCell == null)
				return;
			Cell cell = m_editCell;
			m_editCell = null;
			cell.Value = m_textBox.Text;
			m_textBox.Visible = false;
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				endEdit();
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		private void textBox_LostFocus(object sender, EventArgs e)
		{
			endEdit();
		}
	}
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;
using SourceGrid;
using SourceGrid.Models;

namespace Capture_Buffer_Utility
{
	/// <summary>
	/// Summary description for AncDataForm.
	/// </summary>

	public class AncDataForm : System.Windows.Forms.Form
	{
		// system types
		private ArrayList m_ancInfo = new ArrayList();
		/// <summary>
		/// Owning form; supplies the captured line arrays, video format and line/sample geometry
		/// read throughout.
		/// </summary>
		private Form1 parentForm;
		/// <summary>
		/// Three fixed columns (Line, Sample, Type), then one column per packet word starting at
		/// column 3.
		/// </summary>
		private int m_numColumns;
		/// <summary>
		/// Four header rows (title, search, count, column headers), then one row per packet in
		/// m_ancInfo.
		/// </summary>
		private int m_numRows;
		/// <summary>
		/// Largest data count seen in the last scan or search; masked to 8 bits, so 0 to 255.
		/// </summary>
		private short m_maxLength;
		private SourceGrid.Grid grid1;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public AncDataForm(Form1 parent)
		{
			parentForm = parent;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// The scan must run first, because createGrid1 sizes the grid from m_ancInfo.Count and
		/// m_maxLength.
		/// </summary>
		private void grid1_Load(object sender, System.EventArgs e)
		{
			//call getAllAnc
			getAllAnc();
			Console.WriteLine("Num anc packets found is {0}, max length {1}", m_ancInfo.Count, m_maxLength);
			//create grid
			createGrid1();
			//draw grid
			drawGrid(0, 0);
		}

#region GridFormatting
		/// <summary>
		/// Builds the grid: row 0 format title, row 1 Search button and search words, row 2 packet
		/// count, row 3 headers, rows 4 and up packets.
		/// </summary>
		private void createGrid1()
		{
			//Start Grid with zero values
			//find max length from static packet generate list

			// At least nine columns are needed because the headers run up to the Size header in
			// column 8.
			if (m_maxLength > 0)
			{
				// With m_maxLength 10 this gives 19 columns: 3 fixed plus 16 word columns, the six
				// header words and ten data words.
				m_numColumns = m_maxLength + 9;
			}
			else
			{
				m_numColumns = 3 + 6;
			}
			// One row per packet; with no packets only the four header rows exist.
			m_numRows = m_ancInfo.Count + 4;
			
			EditorTextBox editorTextBox = new EditorTextBox(); 
			

			//Redim Grid with columns needed for the length
			grid1.GridContextMenu = (GridContextMenu)24; 
			grid1.BackColor = Color.SteelBlue;
			grid1.Redim(m_numRows, m_numColumns);
			grid1.AutoSizeColumn(0, 70);
			grid1.AutoSizeColumn(1, 70);
			grid1.AutoSizeColumn(2, 70);
		
			grid1[0,0] = new SourceGrid.Cell("ANC Data"); 
			grid1[0,0].ColSpan = 3; 
			grid1[0,0].BackColor = Color.DarkGreen;
			grid1[0,0].ForeColor = Color.White;
			grid1[0,0].Value = "Video Format " + parentForm.getFormatString();
			grid1[0,0].TextAlignment = ContentAlignment.MiddleCenter;
			//Format border of cell and the orientation of the string
			Cell.FormatBorder(grid1[0,0], (CommonBorderStyle)2, 1F, Color.Black, Color.LightGreen);

			// This cell is replaced below by the button cell, which keeps the ColSpan set after
			// it.
			grid1[1,1] = new SourceGrid.Cell("Search"); 
			
			
			//create button cell editor for searc
			Button l_Button = new Button();
			l_Button.Text = "Search -->";
			l_Button.ForeColor = Color.White;
			l_Button.BackColor = Color.DarkRed;
			l_Button.MouseUp += new MouseEventHandler(this.l_Button_MouseUp);
			grid1[1,1].BackColor = Color.DarkRed;
			grid1[1,1].ForeColor = Color.White;
			// The button's MouseUp runs the search, resize and redraw in l_Button_MouseUp.
			grid1[1,1] = new SourceGrid.CellControl( l_Button, typeof(ComboBox).GetProperty("Text") );
			grid1[1,1].ColSpan = 2; 


			grid1[2,0] = new SourceGrid.Cell("ANC Data"); 
			grid1[2,0].ColSpan = 3; 
			grid1[2,0].BackColor = Color.LightSalmon;
			grid1[2,0].ForeColor = Color.Black;
			grid1[2,0].Value = "Packets Found: " + m_ancInfo.Count.ToString();
			grid1[2,0].TextAlignment = ContentAlignment.MiddleCenter;
			//Format border of cell and the orientation of the string
			Cell.FormatBorder(grid1[2,0], (CommonBorderStyle)1, 1F, Color.Black, Color.LightYellow);

		  // Size of original static packet 
			for (int j = 3; j < m_numColumns; j++)
			{
				//for now we will just hard code the search window to xxx, but we can expand this to show the values that were searched for
				Cell staticCell = new SourceGrid.Cell("xxx");
				// Each search cell lines up with the packet word shown in the same column; "xxx"
				// means match any word.
				staticCell.Model = editorTextBox;
				staticCell.BackColor = Color.LightBlue;
				staticCell.FocusBackColor = Color.LightPink;
				staticCell.TextAlignment = ContentAlignment.MiddleCenter;
				grid1[1, j] = staticCell;
			}

			// Every header cell keeps its own colour on focus so selection does not repaint it.
			grid1[3,0] = new SourceGrid.ColHeader("Line", false, null, null); 
			grid1[3,0].TextAlignment = ContentAlignment.MiddleCenter;
			grid1[3,0].FocusBackColor = grid1[3,0].BackColor;
				
			grid1[3,1] = new SourceGrid.ColHeader("Sample", false, null, null); 
			grid1[3,1].TextAlignment = ContentAlignment.MiddleCenter;
			grid1[3,1].FocusBackColor = grid1[3,1].BackColor;

			grid1[3,2] = new SourceGrid.ColHeader("Type", false, null, null); 
			grid1[3,2].TextAlignment = ContentAlignment.MiddleCenter;
			grid1[3,2].FocusBackColor = grid1[3,2].BackColor;

			// Spans columns 3 to 5, the three flag words 0, 3FF, 3FF matched by the scan.
			grid1[3,3] = new SourceGrid.ColHeader("Anc Flag", false, null, null); 
			grid1[3,3].ColSpan = 3;
			grid1[3,3].TextAlignment = ContentAlignment.MiddleCenter;
			grid1[3,3].FocusBackColor = grid1[3,3].BackColor;

			grid1[3,6] = new SourceGrid.ColHeader("DID", false, null, null); 
			grid1[3,6].TextAlignment = ContentAlignment.MiddleCenter;
			grid1[3,6].FocusBackColor = grid1[3,6].BackColor;

			grid1[3,7] = new SourceGrid.ColHeader("SID", false, null, null); 
			grid1[3,7].TextAlignment = ContentAlignment.MiddleCenter;
			grid1[3,7].FocusBackColor = grid1[3,7].BackColor;

			grid1[3,8] = new SourceGrid.ColHeader("Size", false, null, null); 
			grid1[3,8].TextAlignment = ContentAlignment.MiddleCenter;
			grid1[3,8].FocusBackColor = grid1[3,8].BackColor;

			// Packet rows start as "0" placeholders; drawGrid overwrites them with packet data.
			for (int row = 4; row < m_numRows; row++)
			{
				//for now only cell containing packets will be added, everythign else will be left blank
				for (int column = 0; column < m_numColumns; column++)
				{
					//non-ANC packet items are all empty in static packet for now
					grid1[row, column] = new SourceGrid.Cell("0");
					if (column == 0 || column == 1)
					{
						grid1[row, column].BackColor = Color.LightYellow;
					}
					else
					{
						grid1[row, column].BackColor = Color.LightBlue;
					}

					grid1[row, column].FocusBackColor = grid1[row, column].BackColor;
					grid1[row, column].TextAlignment = ContentAlignment.MiddleCenter;
				}
			}

		}

		/// <summary>
		/// Grows the grid after a search; existing cells, including typed search words, are left as
		/// they are.
		/// </summary>
		private void resizeGrid1()
		{
			//Start Grid with zero values
			//find max length from static packet generate list
			int j;
			// Previous size marks which cells already exist, so only the new ones are created.
			int previousRows = m_numRows, previousColumns = m_numColumns;
			//check if the window is wide enough for the number of samples in the valid ANC packet (max sample value found). If not, add more columns
			if (m_maxLength > 0)
			{
				m_numColumns = m_maxLength + 9;
			}
			else
			{
				m_numColumns = 3 + 6;
			}
			//rows are updated for every search because there may be more packets of greater length than the previous search
			m_numRows = m_ancInfo.Count + 4;

			//sanity check to ensure there is enough room for header
			if (m_numRows < 4)
				m_numRows = 4;

			grid1.Redim(m_numRows, m_numColumns);
			grid1[2,0].Value = "Packets Found: " + m_ancInfo.Count.ToString();
			// Size of original static packet
			EditorTextBox editorTextBox = new EditorTextBox(); 
			for (j = 3; j < m_numColumns; j++)
			{
				// Only search cells beyond the old width are created; older ones keep what the
				// user typed.
				if (j >= previousColumns)
				{
					//for now we will just hard code the search window to xxx, but we can expand this to show the values that were searched for
					Cell staticCell = new SourceGrid.Cell("xxx");
					staticCell.Model = editorTextBox;
					staticCell.BackColor = Color.LightBlue;
					staticCell.FocusBackColor = Color.LightPink;
					staticCell.TextAlignment = ContentAlignment.MiddleCenter;
					grid1[1, j] = staticCell; 
				}
			}

			for (int row = 4; row < m_numRows; row++)
			{

				for (int column = 0; column < m_numColumns; column++)
				{
					// New rows or new columns only; cells inside the old size are refilled by
					// drawGrid.
					if (row >= previousRows || column >= previousColumns)
					{
						//non-ANC packet items are all empty in static packet for now
						grid1[row, column] = new SourceGrid.Cell("0");
						if (column == 0 || column == 1)
						{
							grid1[row, column].BackColor = Color.LightYellow;
						}
						else
						{
							grid1[row, column].BackColor = Color.LightBlue;
						}

						grid1[row, column].FocusBackColor = grid1[row, column].BackColor;
						grid1[row, column].TextAlignment = ContentAlignment.MiddleCenter;
					}
				}
			}
		}

#endregion

		/// <summary>
		/// Fills every packet row from m_ancInfo; the search row colours mark which words are
		/// active.
		/// </summary>
		private void drawGrid(int lineVal, int sampleVal)
		{
			if (sampleVal < 0)
				sampleVal += parentForm.getTotalLumaPerLine();

			//clear previous drawing
			for (int column = 3; column < m_numColumns; column++)
			{
				// Active search words are pink, wildcards blue; entries reset to "xxx" during the
				// search turn blue here.
				if ((string)grid1[1,column].Value == "xxx")
				{
					grid1[1,column].BackColor = Color.LightBlue;
				}
				else
				{
					grid1[1,column].BackColor = Color.LightPink;
				}
			}


			int biLineVal, ancLine;
			int localSample, actualLine;
			int rowBias;
			AncInfo foundData;
			ANCTYPE foundType;
			short foundLength;

			for (int row = 4; row < m_numRows; row++)
			{
				rowBias = row - 4;

				// Rows map one to one onto m_ancInfo, since m_numRows is the packet count plus
				// four.
				foundData = (AncInfo)m_ancInfo[rowBias];


				biLineVal = lineVal;
				if (parentForm.isDualLink())
				{
					localSample = sampleVal + (row - 2);
				}
				else
				{
					localSample = sampleVal + ((row - 2) * 2);
				}

				if (localSample >= parentForm.getTotalLumaPerLine())
				{
					localSample -= parentForm.getTotalLumaPerLine();
					biLineVal++;
				}
				if (biLineVal >= parentForm.getTotalLines())  // npal only
					biLineVal = 0;

				ancLine = foundData.getLine();
				localSample = foundData.getSample();
				// Six header words (three flag words, DID, SID, Size) plus the data words.
				foundLength = (short)(foundData.getLength() + 6);
				foundType = foundData.getType();

				//calculate actual bi line corresponding to the ancLine located in getAllAnc (this will be the line received + line number offset)
				actualLine = ancLine + parentForm.getLineNumbStart();

				if (actualLine > parentForm.getTotalLines())  // npal only
					actualLine -= parentForm.getTotalLines();

				//add sample line, add offset for number of luma samples in active line
				int sampleNumber = localSample + parentForm.getActiveLumaPerLine();
				if (sampleNumber >= parentForm.getTotalLumaPerLine())
				{
					sampleNumber -= parentForm.getTotalLumaPerLine();
				}

				//update ANC header data
				grid1[row, 0].Value = foundData.getActualLine();
				grid1[row, 1].Value = sampleNumber;

				// Both chroma arrays show as Chroma; every other type shows as Luma.
				if (foundType == ANCTYPE.TYPE_C || foundType == ANCTYPE.TYPE_Cl2)
				{
					grid1[row, 2].Value = "Chroma";
				}
				else
				{
					grid1[row, 2].Value = "Luma";
				}

				for (int column = 3; column < m_numColumns; column++)
				{
					int columnBias = column - 3;

					if (columnBias < foundLength)
					{
						switch (foundType)
						{
							case ANCTYPE.TYPE_C:
								// Three hex digits fit a 10-bit word, 000 to 3FF.
								grid1[row, column].Value = parentForm.lineArrayC[ancLine, localSample + columnBias].ToString("X3");
								break;

							case ANCTYPE.TYPE_Y:
								grid1[row, column].Value = parentForm.lineArrayY[ancLine, localSample + columnBias].ToString("X3");
								break;

							case ANCTYPE.TYPE_Cl2:
								grid1[row, column].Value = parentForm.lineArrayCl2[ancLine, localSample + columnBias].ToString("X3");
								break;

							case ANCTYPE.TYPE_Yl2:
								grid1[row, column].Value = parentForm.lineArrayYl2[ancLine, localSample + columnBias].ToString("X3");
								break;
							default:
								break;
						}
					}
					else
					{
						// Columns past this packet's words are blanked, so a shorter packet leaves
						// nothing from the previous one.
						grid1[row, column].Value = "";
					}

					// Packet cells keep the same colour on focus.
					grid1[row, column].BackColor = Color.LightGreen;
					grid1[row, column].FocusBackColor = grid1[row, column].BackColor;
				}
			}
		}

		/// <summary>
		/// Lists every packet whose flag words appear in the buffers, with no search filtering.
		/// </summary>
		private void getAllAnc()
		{
			AncInfo foundData;
			const ANCTYPE luma1 = ANCTYPE.TYPE_Y;
			const ANCTYPE chroma1 = ANCTYPE.TYPE_C;
			const ANCTYPE luma2 = ANCTYPE.TYPE_Yl2;
			const ANCTYPE chroma2 = ANCTYPE.TYPE_Cl2;

			//setup grid
			//clear list of anc packets, columns, and rows
			m_ancInfo.Clear();
			// List and maximum are reset first so repeated scans do not accumulate.
			m_maxLength = 0;

			// Packets are listed by line, then sample, then by buffer in the order checked below.
			for (int line = 0; line < parentForm.getTotalLines(); line++)
			{
				for (int sample = 0; sample < parentForm.getTotalLumaPerLine(); sample++)
				{
					short length;

					// Dual link checks the four buffers in the order Cl2, Yl2, C, Y.
					if (parentForm.isDualLink())
					{
						//find all matches for the ANC packet in the current search window.
						if (parentForm.lineArrayCl2[line, sample] == 0 &&
							parentForm.lineArrayCl2[line, sample + 1] == 1023 &&
							parentForm.lineArrayCl2[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							foundData = new AncInfo();
							foundData.setType(chroma2);
							foundData.setLine((short)line);
							foundData.setSample((short)sample);
							// The line number is built from samples 4 and 5 of the line, not
							// relative to the packet: word5 0x204 and word4 0x248 give (0x04 << 5)
							// | 0x12 = 146.
							foundData.setActualLine((short)(((parentForm.lineArrayCl2[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayCl2[line, 4] & 0x1FC) >> 2)));
							// The low 8 bits of the word five after the first flag word are taken
							// as the data count; 0x20A gives 10.
							length = (short)(parentForm.lineArrayCl2[line, sample + 5] & 0x00FF);
							foundData.setLength(length);
							m_ancInfo.Add(foundData);

							if (length > m_maxLength)
								m_maxLength = length;
						}

						if (parentForm.lineArrayYl2[line, sample] == 0 &&
							parentForm.lineArrayYl2[line, sample + 1] == 1023 &&
							parentForm.lineArrayYl2[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							foundData = new AncInfo();
							foundData.setType(luma2);
							foundData.setLine((short)line);
							foundData.setSample((short)sample);
							foundData.setActualLine((short)(((parentForm.lineArrayYl2[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayYl2[line, 4] & 0x1FC) >> 2)));
							length = (short)(parentForm.lineArrayYl2[line, sample + 5] & 0x00FF);
							foundData.setLength(length);
							m_ancInfo.Add(foundData);

							if (length > m_maxLength)
								m_maxLength = length;
						}

						//Search Luma/Chroma Data too
						if (parentForm.lineArrayC[line, sample] == 0 &&
							parentForm.lineArrayC[line, sample + 1] == 1023 &&
							parentForm.lineArrayC[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							foundData = new AncInfo();
							foundData.setType(chroma1);
							foundData.setLine((short)line);
							foundData.setSample((short)sample);
							foundData.setActualLine((short)(((parentForm.lineArrayC[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayC[line, 4] & 0x1FC) >> 2)));
							length = (short)(parentForm.lineArrayC[line, sample + 5] & 0x00FF);
							foundData.setLength(length);
							m_ancInfo.Add(foundData);

							if (length > m_maxLength)
								m_maxLength = length;
						}

						if (parentForm.lineArrayY[line, sample] == 0 &&
							parentForm.lineArrayY[line, sample + 1] == 1023 &&
							parentForm.lineArrayY[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							foundData = new AncInfo();
							foundData.setType(luma1);
							foundData.setLine((short)line);
							foundData.setSample((short)sample);
							foundData.setActualLine((short)(((parentForm.lineArrayY[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayY[line, 4] & 0x1FC) >> 2)));
							length = (short)(parentForm.lineArrayY[line, sample + 5] & 0x00FF);
							foundData.setLength(length);
							m_ancInfo.Add(foundData);

							if (length > m_maxLength)
								m_maxLength = length;
						}
					}
					else //SDI only data
					{
						// Single link only has the C and Y buffers.
						if (parentForm.lineArrayC[line, sample] == 0 &&
							parentForm.lineArrayC[line, sample + 1] == 1023 &&
							parentForm.lineArrayC[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							foundData = new AncInfo();
							foundData.setType(chroma1);
							foundData.setLine((short)line);
							foundData.setSample((short)sample);
							foundData.setActualLine((short)(((parentForm.lineArrayC[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayC[line, 4] & 0x1FC) >> 2)));
							length = (short)(parentForm.lineArrayC[line, sample + 5] & 0x00FF);
							foundData.setLength(length);
							m_ancInfo.Add(foundData);

							if (length > m_maxLength)
								m_maxLength = length;
						}

						if (parentForm.lineArrayY[line, sample] == 0 &&
							parentForm.lineArrayY[line, sample + 1] == 1023 &&
							parentForm.lineArrayY[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							foundData = new AncInfo();
							foundData.setType(luma1);
							foundData.setLine((short)line);
							foundData.setSample((short)sample);
							foundData.setActualLine((short)(((parentForm.lineArrayY[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayY[line, 4] & 0x1FC) >> 2)));
							length = (short)(parentForm.lineArrayY[line, sample + 5] & 0x00FF);
							foundData.setLength(length);
							m_ancInfo.Add(foundData);

							if (length > m_maxLength)
								m_maxLength = length;
						}
					}
				}
			}
		}


		/// <summary>
		/// Like getAllAnc, but keeps a packet only when its words match every non-wildcard search
		/// cell.
		/// </summary>
		private void searchForAnc()
		{
			AncInfo foundData;
			const ANCTYPE luma1 = ANCTYPE.TYPE_Y;
			const ANCTYPE chroma1 = ANCTYPE.TYPE_C;
			const ANCTYPE luma2 = ANCTYPE.TYPE_Yl2;
			const ANCTYPE chroma2 = ANCTYPE.TYPE_Cl2;

			//clear list of anc packets, columns, and rows
			m_ancInfo.Clear();
			m_maxLength = 0;

			for (int line = 0; line < parentForm.getTotalLines(); line++)
			{
				for (int sample = 0; sample < parentForm.getTotalLumaPerLine(); sample++)
				{
					int i;
					short length;
					if (parentForm.isDualLink())
					{
						//find all matches for the ANC packet in the current search window.
						if (parentForm.lineArrayCl2[line, sample] == 0 &&
							parentForm.lineArrayCl2[line, sample + 1] == 1023 &&
							parentForm.lineArrayCl2[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							length = (short)(parentForm.lineArrayCl2[line, sample + 5] & 0x00FF);

							// Compares the packet's length + 6 words from the first flag word against
							// search columns 3 onwards, up to the last search column; length 10 uses
							// columns 3 to 18.
							i = 0;
							while ((i < length + 6) && ((i+3) < m_numColumns ))
							{
								//if win is empty then ignore and increment count
								if ((string)grid1[1, i + 3].Value == "xxx")
								{
									// Wildcard: this word always matches.
									i++;
								}
								else
								{
									try
									{
										// Search words are read as hex, so "3FF" is 1023.
										short searchVal = Int16.Parse((string)grid1[1, i + 3].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
										short bytesVal = (short)parentForm.lineArrayCl2[line, sample + i];

										// Only 10-bit values are compared; anything larger is
										// reset to a wildcard below.
										if ((searchVal <= 0x3FF))
										{
											if (searchVal == bytesVal)
											{
												i++;
												continue;
											}
										}
										else	//win is out of range
										{
											// Writing "xxx" back clears the entry in the grid, so
											// later packets and drawGrid treat it as a wildcard.
											grid1[1, i + 3].Value = "xxx";
											i++;
											continue;
										}

									}
									catch
									{
										// Text that will not parse as hex is reset to a wildcard
										// in the same way.
										grid1[1, i + 3].Value = "xxx";
										i++;
										continue;
									}
									// Reached only on a valid word that differs from the buffer;
									// the packet is rejected.
									break;
								}
							}

							// Every compared word matched or was a wildcard.
							if (i == (length + 6) || (i+3) == m_numColumns )
							{
								//packet found 
								foundData = new AncInfo();
								foundData.setType(chroma2);
								foundData.setLine((short)line);
								foundData.setSample((short)sample);
								foundData.setActualLine((short)(((parentForm.lineArrayCl2[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayCl2[line, 4] & 0x1FC) >> 2)));
								foundData.setLength(length);
								m_ancInfo.Add(foundData);

								if (length > m_maxLength)
									m_maxLength = length;
							}
						}

						if (parentForm.lineArrayYl2[line, sample] == 0 &&
							parentForm.lineArrayYl2[line, sample + 1] == 1023 &&
							parentForm.lineArrayYl2[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							length = (short)(parentForm.lineArrayYl2[line, sample + 5] & 0x00FF);

							i = 0;
							while ((i < length + 6) && ((i+3) < m_numColumns ))
							{

								//if win is empty then ignore and increment count
								if ((string)grid1[1, i + 3].Value == "xxx")
								{
									i++;
								}
								else
								{
									try
									{
										short searchVal = Int16.Parse((string)grid1[1, i + 3].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
										short bytesVal = (short)parentForm.lineArrayYl2[line, sample + i];

										if ((searchVal <= 0x3FF))
										{
											if (searchVal == bytesVal)
											{
												i++;
												continue;
											}
										}
										else	//win is out of range
										{
											grid1[1, i + 3].Value = "xxx";
											i++;
											continue;
										}

									}
									catch
									{
										grid1[1, i + 3].Value = "xxx";
										i++;
										continue;
									}
									break;
								}
							}

							if (i == (length + 6) || (i+3) == m_numColumns )
							{
								//packet found 
								foundData = new AncInfo();
								foundData.setType(luma2);
								foundData.setLine((short)line);
								foundData.setSample((short)sample);
								foundData.setActualLine((short)(((parentForm.lineArrayYl2[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayYl2[line, 4] & 0x1FC) >> 2)));
								foundData.setLength(length);
								m_ancInfo.Add(foundData);

								if (length > m_maxLength)
									m_maxLength = length;
							}
						}

						//Search Luma/Chroma Data too
						if (parentForm.lineArrayC[line, sample] == 0 &&
							parentForm.lineArrayC[line, sample + 1] == 1023 &&
							parentForm.lineArrayC[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							length = (short)(parentForm.lineArrayC[line, sample + 5] & 0x00FF);

							i = 0;
							while ((i < length + 6) && ((i+3) < m_numColumns ))
							{

								//if win is empty then ignore and increment count
								if ((string)grid1[1, i + 3].Value == "xxx")
								{
									i++;
								}
								else
								{
									try
									{
										short searchVal = Int16.Parse((string)grid1[1, i + 3].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
										short bytesVal = (short)parentForm.lineArrayC[line, sample + i];

										if ((searchVal <= 0x3FF))
										{
											if (searchVal == bytesVal)
											{
												i++;
												continue;
											}
										}
										else	//win is out of range
										{
											grid1[1, i + 3].Value = "xxx";
											i++;
											continue;
										}

									}
									catch
									{
										grid1[1, i + 3].Value = "xxx";
										i++;
										continue;
									}
									break;
								}
							}

							if (i == (length + 6) || (i+3) == m_numColumns )
							{
								//packet found 
								foundData = new AncInfo();
								foundData.setType(chroma1);
								foundData.setLine((short)line);
								foundData.setSample((short)sample);
								foundData.setActualLine((short)(((parentForm.lineArrayC[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayC[line, 4] & 0x1FC) >> 2)));
								foundData.setLength(length);
								m_ancInfo.Add(foundData);

								if (length > m_maxLength)
									m_maxLength = length;
							}
						}

						if (parentForm.lineArrayY[line, sample] == 0 &&
							parentForm.lineArrayY[line, sample + 1] == 1023 &&
							parentForm.lineArrayY[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							length = (short)(parentForm.lineArrayY[line, sample + 5] & 0x00FF);

							i = 0;
							while ((i < length + 6) && ((i+3) < m_numColumns ))
							{

								//if win is empty then ignore and increment count
								if ((string)grid1[1, i + 3].Value == "xxx")
								{
									i++;
								}
								else
								{
									try
									{
										short searchVal = Int16.Parse((string)grid1[1, i + 3].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
										short bytesVal = (short)parentForm.lineArrayY[line, sample + i];

										if ((searchVal <= 0x3FF))
										{
											if (searchVal == bytesVal)
											{
												i++;
												continue;
											}
										}
										else	//win is out of range
										{
											grid1[1, i + 3].Value = "xxx";
											i++;
											continue;
										}

									}
									catch
									{
										grid1[1, i + 3].Value = "xxx";
										i++;
										continue;
									}
									break;
								}
							}

							if (i == (length + 6) || (i+3) == m_numColumns )
							{
								//packet found 
								foundData = new AncInfo();
								foundData.setType(luma1);
								foundData.setLine((short)line);
								foundData.setSample((short)sample);
								foundData.setActualLine((short)(((parentForm.lineArrayY[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayY[line, 4] & 0x1FC) >> 2)));
								foundData.setLength(length);
								m_ancInfo.Add(foundData);

								if (length > m_maxLength)
									m_maxLength = length;
							}
						}
					}
					else //SDI only data
					{
						//Search Luma/Chroma Data too
						if (parentForm.lineArrayC[line, sample] == 0 &&
							parentForm.lineArrayC[line, sample + 1] == 1023 &&
							parentForm.lineArrayC[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							length = (short)(parentForm.lineArrayC[line, sample + 5] & 0x00FF);

							i = 0;
							// Single link also stops at the last search column, so words past the
							// grid's width are not compared.
							while ((i < length + 6) && ((i+3) < m_numColumns ))
							{
								//if win is empty then ignore and increment count
								if ((string)grid1[1, i + 3].Value == "xxx")
								{
									i++;
								}
								else
								{
									try
									{
										short searchVal = Int16.Parse((string)grid1[1, i + 3].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
										short bytesVal = (short)parentForm.lineArrayC[line, sample + i];

										if ((searchVal <= 0x3FF))
										{
											if (searchVal == bytesVal)
											{
												i++;
												continue;
											}
										}
										else	//win is out of range
										{
											grid1[1, i + 3].Value = "xxx";
											i++;
											continue;
										}

									}
									catch
									{
										grid1[1, i + 3].Value = "xxx";
										i++;
										continue;
									}
									break;
								}
							}

							// A packet longer than the search row is kept once every search column
							// has matched.
							if (i == (length + 6) || (i+3) == m_numColumns )
							{
								//packet found 
								foundData = new AncInfo();
								foundData.setType(chroma1);
								foundData.setLine((short)line);
								foundData.setSample((short)sample);
								foundData.setActualLine((short)(((parentForm.lineArrayC[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayC[line, 4] & 0x1FC) >> 2)));
								foundData.setLength(length);
								m_ancInfo.Add(foundData);

								if (length > m_maxLength)
									m_maxLength = length;
							}
						}

						if (parentForm.lineArrayY[line, sample] == 0 &&
							parentForm.lineArrayY[line, sample + 1] == 1023 &&
							parentForm.lineArrayY[line, sample + 2] == 1023)
						{
							//packet header found, search for payload
							length = (short)(parentForm.lineArrayY[line, sample + 5] & 0x00FF);

							i = 0;
							while ((i < length + 6) && ((i+3) < m_numColumns ))
							{

								//if win is empty then ignore and increment count
								if ((string)grid1[1, i + 3].Value == "xxx")
								{
									i++;
								}
								else
								{
									try
									{
										short searchVal = Int16.Parse((string)grid1[1, i + 3].Value, System.Globalization.NumberStyles.AllowHexSpecifier);
										short bytesVal = (short)parentForm.lineArrayY[line, sample + i];

										if ((searchVal <= 0x3FF))
										{
											if (searchVal == bytesVal)
											{
												i++;
												continue;
											}
										}
										else	//win is out of range
										{
											grid1[1, i + 3].Value = "xxx";
											i++;
											continue;
										}

									}
									catch
									{
										grid1[1, i + 3].Value = "xxx";
										i++;
										continue;
									}
									break;
								}
							}

							if (i == (length + 6) || (i+3) == m_numColumns)
							{
								//packet found 
								foundData = new AncInfo();
								foundData.setType(luma1);
								foundData.setLine((short)line);
								foundData.setSample((short)sample);
								foundData.setActualLine((short)(((parentForm.lineArrayY[line, 5] & 0x3C) << 5) | ((parentForm.lineArrayY[line, 4] & 0x1FC) >> 2)));
								foundData.setLength(length);
								m_ancInfo.Add(foundData);

								if (length > m_maxLength)
									m_maxLength = length;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Search first, then resize to the new count and maximum length, then draw.
		/// </summary>
		private void l_Button_MouseUp(object sender, System.EventArgs e)
		{
			//get search window and bytes to be searched given search window
			Console.WriteLine("Search button pressed, value is {0}", grid1[1,6].Value);

			//call searchForAnc
			searchForAnc();
			Console.WriteLine("Num anc packets found is {0}, max length {1}", m_ancInfo.Count, m_maxLength);
			//resize grid
			resizeGrid1();
			//draw grid
			drawGrid(0, 0);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not from the finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grid1 = new SourceGrid.Grid();
			// 
			// grid1
			// 
			this.grid1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.grid1.AutoSizeMinHeight = 10;
			this.grid1.AutoSizeMinWidth = 10;
			this.grid1.AutoStretchColumnsToFitWidth = false;
			this.grid1.BackColor = System.Drawing.Color.White;
			this.grid1.CellsContainerCursor = System.Windows.Forms.Cursors.Default;
			this.grid1.CellsContainerToolTipText = "";
			this.grid1.Cols = 0;
			this.grid1.CustomScrollArea = new System.Drawing.Size(0, 0);
			this.grid1.CustomScrollPosition = new System.Drawing.Point(0, 0);
			this.grid1.EnableMultiSelection = true;
			this.grid1.EnableRowColSpan = true;
			this.grid1.FixedCols = 0;
			this.grid1.FixedRows = 0;
			this.grid1.GridContextMenu = ((SourceGrid.GridContextMenu)(31));
			this.grid1.GridScrollPosition = new System.Drawing.Point(0, 0);
			this.grid1.Location = new System.Drawing.Point(0, 0);
			this.grid1.Name = "grid1";
			this.grid1.Redraw = true;
			this.grid1.Rows = 0;
			this.grid1.Size = new System.Drawing.Size(1236, 751);
			this.grid1.TabIndex = 0;
			this.grid1.ToolTipActive = true;
			this.grid1.Load += new System.EventHandler(this.grid1_Load);
			// 
			// AncDataForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1237, 751);
			this.Controls.Add(this.grid1);
			this.Name = "AncDataForm";
			this.Text = "ANC Data";
		}
		#endregion


	}
}

using System;
using System.IO;
using System.Windows.Forms;

namespace Capture_Buffer_Utility
{
	/// <summary>
	/// Main window: loads a capture buffer file into the line arrays and opens the ANC Data
	/// window on it.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Captured 10-bit words, [line, sample], each line starting at its EAV. The link-2
		/// arrays are filled for dual link only.
		/// </summary>
		public ushort[,] lineArrayY;
		public ushort[,] lineArrayC;
		public ushort[,] lineArrayYl2;
		public ushort[,] lineArrayCl2;

		/// <summary>
		/// HD formats, in the order of the format list: total lines, total and active luma
		/// samples a line (SMPTE 274 and 296).
		/// </summary>
		private static readonly string[] m_formatNames = { "1080i 59.94", "1080i 50", "720p 59.94", "720p 50" };
		private static readonly int[] m_totalLines = { 1125, 1125, 750, 750 };
		private static readonly int[] m_totalLumaPerLine = { 2200, 2640, 1650, 1980 };
		private static readonly int[] m_activeLumaPerLine = { 1920, 1920, 1280, 1280 };

		/// <summary>
		/// Format and link of the loaded buffer, taken from the window when it was loaded.
		/// </summary>
		private int m_format;
		private bool m_dualLink;

		private System.Windows.Forms.ComboBox formatComboBox;
		private System.Windows.Forms.CheckBox dualLinkCheckBox;
		private System.Windows.Forms.Button loadButton;
		private System.Windows.Forms.Button ancDataButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			formatComboBox.Items.AddRange(m_formatNames);
			formatComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}

		public string getFormatString()
		{
			return m_formatNames[m_format];
		}

		public int getTotalLines()
		{
			return m_totalLines[m_format];
		}

		public int getTotalLumaPerLine()
		{
			return m_totalLumaPerLine[m_format];
		}

		public int getActiveLumaPerLine()
		{
			return m_activeLumaPerLine[m_format];
		}

		/// <summary>
		/// The buffer holds the frame from line 1.
		/// </summary>
		public int getLineNumbStart()
		{
			return 1;
		}

		public bool isDualLink()
		{
			return m_dualLink;
		}

		/// <summary>
		/// Loads a capture buffer file for the format and link chosen now: little-endian 16-bit
		/// words, line after line from line 1, C and Y interleaved from the EAV on; link 2's
		/// frame follows link 1's. A file of another size is refused and the loaded buffer stays.
		/// </summary>
		public bool loadCaptureBuffer(string fileName)
		{
			int format = formatComboBox.SelectedIndex;
			bool dualLink = dualLinkCheckBox.Checked;
			int lines = m_totalLines[format], samples = m_totalLumaPerLine[format];
			int frameBytes = lines * samples * 2 * 2, fileBytes = (dualLink ? 2 : 1) * frameBytes;
			byte[] data = File.ReadAllBytes(fileName);
			if (data.Length != fileBytes)
			{
				MessageBox.Show(this, Path.GetFileName(fileName) + " is " + data.Length + " bytes; a " + m_formatNames[format]
					+ (dualLink ? " dual link" : "") + " buffer is " + fileBytes + " bytes.", "Load Buffer");
				return false;
			}

			lineArrayC = new ushort[lines, samples];
			lineArrayY = new ushort[lines, samples];
			readFrame(data, 0, lineArrayC, lineArrayY);
			lineArrayCl2 = null;
			lineArrayYl2 = null;
			if (dualLink)
			{
				lineArrayCl2 = new ushort[lines, samples];
				lineArrayYl2 = new ushort[lines, samples];
				readFrame(data, frameBytes, lineArrayCl2, lineArrayYl2);
			}
			m_format = format;
			m_dualLink = dualLink;
			Text = "Capture Buffer Utility - " + Path.GetFileName(fileName);
			ancDataButton.Enabled = true;
			return true;
		}

		/// <summary>
		/// Splits one link's frame, starting at offset, into its C and Y arrays.
		/// </summary>
		private static void readFrame(byte[] data, int offset, ushort[,] chroma, ushort[,] luma)
		{
			for (int line = 0; line < chroma.GetLength(0); line++)
			{
				for (int sample = 0; sample < chroma.GetLength(1); sample++)
				{
					chroma[line, sample] = (ushort)(BitConverter.ToUInt16(data, offset) & 0x3FF);
					luma[line, sample] = (ushort)(BitConverter.ToUInt16(data, offset + 2) & 0x3FF);
					offset += 4;
				}
			}
		}

		private void loadButton_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
				loadCaptureBuffer(openFileDialog1.FileName);
		}

		private void ancDataButton_Click(object sender, System.EventArgs e)
		{
			new AncDataForm(this).Show();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.formatComboBox = new System.Windows.Forms.ComboBox();
			this.dualLinkCheckBox = new System.Windows.Forms.CheckBox();
			this.loadButton = new System.Windows.Forms.Button();
			this.ancDataButton = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			// 
			// formatComboBox
			// 
			this.formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.formatComboBox.Location = new System.Drawing.Point(12, 12);
			this.formatComboBox.Name = "formatComboBox";
			this.formatComboBox.Size = new System.Drawing.Size(140, 21);
			this.formatComboBox.TabIndex = 0;
			// 
			// dualLinkCheckBox
			// 
			this.dualLinkCheckBox.Location = new System.Drawing.Point(164, 12);
			this.dualLinkCheckBox.Name = "dualLinkCheckBox";
			this.dualLinkCheckBox.Size = new System.Drawing.Size(90, 21);
			this.dualLinkCheckBox.TabIndex = 1;
			this.dualLinkCheckBox.Text = "Dual Link";
			// 
			// loadButton
			// 
			this.loadButton.Location = new System.Drawing.Point(12, 44);
			this.loadButton.Name = "loadButton";
			this.loadButton.Size = new System.Drawing.Size(110, 25);
			this.loadButton.TabIndex = 2;
			this.loadButton.Text = "Load Buffer...";
			this.loadButton.Click += new System.EventHandler(this.loadButton_Click);
			// 
			// ancDataButton
			// 
			this.ancDataButton.Enabled = false;
			this.ancDataButton.Location = new System.Drawing.Point(134, 44);
			this.ancDataButton.Name = "ancDataButton";
			this.ancDataButton.Size = new System.Drawing.Size(110, 25);
			this.ancDataButton.TabIndex = 3;
			this.ancDataButton.Text = "ANC Data";
			this.ancDataButton.Click += new System.EventHandler(this.ancDataButton_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Title = "Load Capture Buffer";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(270, 84);
			this.Controls.Add(this.formatComboBox);
			this.Controls.Add(this.dualLinkCheckBox);
			this.Controls.Add(this.loadButton);
			this.Controls.Add(this.ancDataButton);
			this.Name = "Form1";
			this.Text = "Capture Buffer Utility";
		}
		#endregion
	}
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Capture_Buffer_Utility;
using SourceGrid;
using Xunit;

// The forms share one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Capture_Buffer_Utility.Tests
{
	/// <summary>
	/// Tests through Form1's load and the ANC Data window's grid, on 720p 59.94 buffers.
	/// </summary>
	public class AncDataFormTests
	{
		private const int Lines = 750, Samples = 1650;

		/// <summary>
		/// Blanking-level buffers, [link * 2] C and [link * 2 + 1] Y, each line starting with its
		/// EAV and LN words for line index + 1.
		/// </summary>
		private static ushort[][,] blankBuffer(int links)
		{
			ushort[][,] words = new ushort[links * 2][,];
			for (int k = 0; k < words.Length; k++)
			{
				words[k] = new ushort[Lines, Samples];
				for (int line = 0; line < Lines; line++)
				{
					int n = line + 1, ln0 = (n & 0x7F) << 2;
					ushort[] eav = { 0x3FF, 0, 0, 0x274, (ushort)(ln0 | ((ln0 & 0x100) == 0 ? 0x200 : 0)), (ushort)(0x200 | ((n >> 7) << 2)) };
					for (int s = 0; s < Samples; s++)
						words[k][line, s] = s < eav.Length ? eav[s] : (ushort)(k % 2 == 0 ? 0x200 : 0x040);
				}
			}
			return words;
		}

		/// <summary>
		/// Flag words, DID, SID 101, the data count, count data words and a checksum word.
		/// </summary>
		private static void putPacket(ushort[][,] words, int buffer, int line, int sample, int did, int count)
		{
			ushort[] header = { 0, 0x3FF, 0x3FF, (ushort)did, 0x101, (ushort)(0x200 | count) };
			for (int i = 0; i < header.Length + count + 1; i++)
				words[buffer][line, sample + i] = i < header.Length ? header[i] : (ushort)(0x100 + i);
		}

		private static string writeBuffer(ushort[][,] words)
		{
			string path = Path.GetTempFileName();
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				for (int link = 0; link < words.Length; link += 2)
					for (int line = 0; line < Lines; line++)
						for (int s = 0; s < Samples; s++)
						{
							writer.Write(words[link][line, s]);
							writer.Write(words[link + 1][line, s]);
						}
			}
			return path;
		}

		/// <summary>
		/// Chooses 720p 59.94 and the link in the window, then loads the file.
		/// </summary>
		private static bool load(Form1 form1, string path, bool dualLink)
		{
			((ComboBox)form1.Controls["formatComboBox"]).SelectedIndex = 2;
			((CheckBox)form1.Controls["dualLinkCheckBox"]).Checked = dualLink;
			return form1.loadCaptureBuffer(path);
		}

		/// <summary>
		/// Loads the words as a file and shows the ANC Data window on them, whose grid's Load
		/// runs the scan.
		/// </summary>
		private static void withAncGrid(ushort[][,] words, bool dualLink, Action<Grid> check)
		{
			string path = writeBuffer(words);
			using (Form1 form1 = new Form1())
			{
				Assert.True(load(form1, path, dualLink));
				File.Delete(path);
				using (AncDataForm anc = new AncDataForm(form1))
				{
					anc.Show();
					check((Grid)anc.Controls["grid1"]);
				}
			}
		}

		private static void pressSearch(Grid grid)
		{
			Button button = grid.Controls.OfType<Button>().Single();
			typeof(Button).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
		}

		private static string text(Grid grid, int row, int col)
		{
			return Convert.ToString(grid[row, col].Value);
		}

		[Fact]
		public void loadTakesRightSizeAndRefusesOtherKeepingTheLoadedBuffer()
		{
			ushort[][,] words = blankBuffer(1);
			words[1][3, 100] = 0x123;
			string path = writeBuffer(words), shortPath = Path.GetTempFileName();
			File.WriteAllBytes(shortPath, new byte[100]);
			using (Form1 form1 = new Form1())
			{
				Assert.True(load(form1, path, false));
				Assert.Equal(0x123, form1.lineArrayY[3, 100]);
				Assert.Equal(0x200, form1.lineArrayC[3, 100]);
				Assert.Contains(Path.GetFileName(path), form1.Text);

				// The refusal's MessageBox is closed by the timer.
				int closed = 0;
				using (Timer timer = new Timer())
				{
					timer.Interval = 200;
					timer.Tick += delegate
					{
						foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1)).ToArray())
						{
							form.Close();
							closed++;
						}
					};
					timer.Start();
					Assert.False(load(form1, shortPath, true));
				}
				Assert.True(closed > 0);
				Assert.False(form1.isDualLink());
				Assert.Equal(0x123, form1.lineArrayY[3, 100]);
			}
			File.Delete(path);
			File.Delete(shortPath);
		}

		[Fact]
		public void scanListsSingleLinkPacketsWithLineSampleTypeAndWords()
		{
			ushort[][,] words = blankBuffer(1);
			// The LN words of line index 20 say line 146.
			words[0][20, 4] = words[1][20, 4] = 0x248;
			words[0][20, 5] = words[1][20, 5] = 0x204;
			putPacket(words, 0, 20, 8, 0x241, 4);
			putPacket(words, 1, 20, 400, 0x161, 4);
			withAncGrid(words, false, delegate(Grid grid)
			{
				Assert.Equal("Video Format 720p 59.94", text(grid, 0, 0));
				Assert.Equal("Packets Found: 2", text(grid, 2, 0));
				Assert.Equal(6, grid.Rows);
				// The longest packet's six header words and four data words all have a column.
				Assert.Equal(13, grid.Cols);
				Assert.Equal(new[] { "146", "1288", "Chroma", "000", "3FF", "3FF", "241", "101", "204", "106", "107", "108", "109" },
					Enumerable.Range(0, 13).Select(c => text(grid, 4, c)));
				// Sample 400 plus 1280 active samples wraps at 1650.
				Assert.Equal(new[] { "146", "30", "Luma", "000", "3FF", "3FF", "161" },
					Enumerable.Range(0, 7).Select(c => text(grid, 5, c)));
			});
		}

		[Fact]
		public void scanListsDualLinkPacketsInOrderCl2Yl2CY()
		{
			ushort[][,] words = blankBuffer(2);
			for (int k = 0; k < 4; k++)
				putPacket(words, k, 10, 8, 0x100 + k, 4);
			withAncGrid(words, true, delegate(Grid grid)
			{
				Assert.Equal("Packets Found: 4", text(grid, 2, 0));
				Assert.Equal(new[] { "Chroma 102", "Luma 103", "Chroma 100", "Luma 101" },
					Enumerable.Range(4, 4).Select(r => text(grid, r, 2) + " " + text(grid, r, 6)));
			});
		}

		[Fact]
		public void searchListsMatchingPacketsAndTurnsBadWordsIntoWildcards()
		{
			ushort[][,] words = blankBuffer(1);
			putPacket(words, 1, 20, 8, 0x241, 4);
			putPacket(words, 1, 30, 8, 0x161, 10);
			// A short packet's DID is compared too.
			putPacket(words, 1, 40, 8, 0x162, 2);
			withAncGrid(words, false, delegate(Grid grid)
			{
				grid[1, 6].Value = "241";
				pressSearch(grid);
				Assert.Equal("Packets Found: 1", text(grid, 2, 0));
				Assert.Equal("241", text(grid, 4, 6));
				Assert.Equal(5, grid.Rows);
				Assert.Equal(13, grid.Cols);

				// Not hex, and over 3FF: both turn back into xxx and match any word.
				grid[1, 6].Value = "zz";
				grid[1, 7].Value = "400";
				pressSearch(grid);
				Assert.Equal("xxx", text(grid, 1, 6));
				Assert.Equal("xxx", text(grid, 1, 7));
				Assert.Equal("Packets Found: 3", text(grid, 2, 0));
				Assert.Equal(19, grid.Cols);
			});
		}

		[Fact]
		public void dualLinkSearchAfterANarrowingSearchListsLongPackets()
		{
			ushort[][,] words = blankBuffer(2);
			putPacket(words, 2, 10, 8, 0x041, 2);
			putPacket(words, 3, 10, 8, 0x061, 10);
			withAncGrid(words, true, delegate(Grid grid)
			{
				grid[1, 6].Value = "041";
				pressSearch(grid);
				Assert.Equal(11, grid.Cols);
				grid[1, 6].Value = "xxx";
				pressSearch(grid);
				Assert.Equal("Packets Found: 2", text(grid, 2, 0));
				Assert.Equal("061", text(grid, 5, 6));
			});
		}
	}
}

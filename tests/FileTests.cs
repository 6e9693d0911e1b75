/*
 * Exercises the main form's file work: saving stored records to a binary .BMD file and opening it
 * again, refusing damaged copies, saving text in two number styles, exporting to Excel, and
 * writing then reading the settings file. Fill writes records straight into the main form's
 * storing buffers. Modal answers each file dialog and message box in turn. The assertions then
 * read the buffers, the files or the captured console text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static BTDMMlab.Tests.TestUi;
using Func = BTDMMlab.DeviceClass.API_DM_FUNC;

namespace BTDMMlab.Tests
{
	/// <summary>Save .BMD and .TXT, open .BMD, export to Excel, and the settings file.</summary>
	public class FileTests
	{
		static readonly DateTime Start = new DateTime(2026, 12, 13, 10, 20, 30);

		/// <summary>Stored records as the storing thread leaves them: record i reads 123.i5 (min 023.i5, max 223.i5).</summary>
		static void Fill(frmMDIMain main, int rateInx, Func func, int n)
		{
			// Time offsets are in 10 ms units, as the 250 returned for 2.5 s in MeterTests shows.
			// Rate index 1 steps 200 per record, so record 2 sits at 400, four seconds after the
			// start.
			main.StoringRateInx = rateInx;
			main.StoringStartTime = Start;
			for (int i = 0; i < n; i++)
			{
				main.StoringData_TimeOffset[i] = i * 100 * (rateInx + 1);
				// Each record takes four bytes at offset i*4 in all three buffers; i%10 keeps the
				// fourth digit a single decimal digit for the 30 records used below.
				Buffer.BlockCopy(DecodeTests.Bytes(new[] { 1, 2, 3, i % 10, 5 }, 2, false, func), 0, main.StoringData_Bytes_Cur, i * 4, 4);
				Buffer.BlockCopy(DecodeTests.Bytes(new[] { 0, 2, 3, i % 10, 5 }, 2, false, func), 0, main.StoringData_Bytes_Min, i * 4, 4);
				Buffer.BlockCopy(DecodeTests.Bytes(new[] { 2, 2, 3, i % 10, 5 }, 2, false, func), 0, main.StoringData_Bytes_Max, i * 4, 4);
			}
			// The start value is the first current record, and the count is set only after the
			// buffers hold the records.
			Set(main, "StoringStartVal", MeterTests.Record(main.StoringData_Bytes_Cur, 0));
			main.StoringNum = n;
		}

		static string TempFile(string ext)
		{
			// Each call makes a new name in the temp directory, so no two tests share a file.
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);
		}

		static List<string> Open(frmMDIMain main, string path)
		{
			// The first dialog gets the path and the next one gets OK; the list holds every dialog
			// seen, so a single entry means no message followed the open.
			return Modal(() => Handler(main, "toolStripButtonOpen_Click"), File(path), Click("OK"));
		}

		/// <summary>The file with one Int32 replaced and its trailing checksum made right again.</summary>
		static byte[] Patch(byte[] file, int offset, int value)
		{
			// Patches a copy, so the good bytes stay intact for the next damaged variant.
			byte[] b = (byte[])file.Clone();
			BitConverter.GetBytes(value).CopyTo(b, offset);
			ushort sum = 0;
			// The checksum is the 16-bit wrapping sum of every byte except the last two; for
			// example, bytes summing to 70000 store 4464.
			for (int i = 0; i < b.Length - 2; i++)
			{
				sum += b[i];
			}
			BitConverter.GetBytes(sum).CopyTo(b, b.Length - 2);
			return b;
		}

		[Fact]
		public void SaveBmdAndOpenItAgainRefusingDamagedFiles()
		{
			WithMain(main =>
			{
				Handler(main, "toolStripButtonRec_Click");
				Fill(main, 1, Func.F_UDC_V, 3);
				string path = TempFile(".BMD");
				List<string> seen = Modal(() => Handler(main, "toolStripButtonSave_Click"), File(path), Click("OK"));
				Assert.EndsWith("Data file saved:\n" + path, seen[1]);
				// Twelve bytes are the three 4-byte records, kept so they can be compared after
				// Fill overwrites the buffers.
				byte[] cur = main.StoringData_Bytes_Cur.Take(12).ToArray(), min = main.StoringData_Bytes_Min.Take(12).ToArray(), max = main.StoringData_Bytes_Max.Take(12).ToArray();

				// other records are shown until the file is opened
				Fill(main, 0, Func.F_UDC_MV, 30);
				// At rate index 0 the windows show two columns; the reopened file at the 2 s rate
				// brings back four.
				MeterTests.AssertWindowsShow(main, 2);
				Assert.Single(Open(main, path));
				Assert.Equal(3, main.StoringNum);
				Assert.Equal(1, main.StoringRateInx);
				Assert.Equal(Start, main.StoringStartTime);
				Assert.Equal(new[] { 0, 200, 400 }, main.StoringData_TimeOffset.Take(3));
				Assert.Equal(cur, main.StoringData_Bytes_Cur.Take(12));
				Assert.Equal(min, main.StoringData_Bytes_Min.Take(12));
				Assert.Equal(max, main.StoringData_Bytes_Max.Take(12));
				MeterTests.AssertWindowsShow(main, 4);

				// id string, 0x00, four version Int32, start time, 0x00, rate, then the count at 58
				byte[] good = System.IO.File.ReadAllBytes(path);
				// Only badSum keeps a wrong checksum; the other copies go through Patch, so each
				// of them is refused for its content and not for its sum.
				byte[] badSum = (byte[])good.Clone();
				badSum[badSum.Length - 1] ^= 0x55;
				byte[] badId = Patch(good, 0, BitConverter.ToInt32(new byte[] { (byte)'X', good[1], good[2], good[3] }, 0));
				byte[] noRecords = Patch(good, 58, 0);
				byte[] notRising = Patch(good, 70 + 16, 0);
				foreach (byte[] bad in new[] { badSum, badId, noRecords, notRising })
				{
					System.IO.File.WriteAllBytes(path, bad);
					seen = Open(main, path);
					// The last caption and message are split at the first ': ', which leaves the
					// message text.
					Assert.StartsWith("Cannot read file: " + path, seen.Last().Split(new[] { ": " }, 2, StringSplitOptions.None)[1]);
					// A refused file leaves no records rather than the ones shown before.
					Assert.Equal(0, main.StoringNum);
				}
				System.IO.File.Delete(path);
			});
		}

		[Fact]
		public void SaveTxtWithSiPrefixesOrEngineeringNotation()
		{
			WithMain(main =>
			{
				Fill(main, 1, Func.F_UDC_MV, 2);
				string path = TempFile(".TXT");
				// The answers are the path, then No to the number-style question to get prefix
				// letters, then OK; the third dialog is the save message.
				List<string> seen = Modal(() => Handler(main, "toolStripButtonSave_Click"), File(path), Click("No"), Click("OK"));
				Assert.EndsWith("Text file saved:\n" + path, seen[2]);
				Assert.Equal(new[]
				{
					"BTDMMlab 1.0.0.0", "Rate:\t2 s", "Number of samples:\t2", "Time\tAvr\tMin\tMax", "\tV DC\tV DC\tV DC",
					"2026-12-13 10:20:30\t 123.05m\t 023.05m\t 223.05m", "2026-12-13 10:20:32\t 123.15m\t 023.15m\t 223.15m",
				}, System.IO.File.ReadAllLines(path));
				System.IO.File.Delete(path);
				Modal(() => Handler(main, "toolStripButtonSave_Click"), File(path), Click("Yes"), Click("OK"));
				// Answering Yes gives engineering notation, so 123.15 m is written as 123.15E-3.
				Assert.Equal("2026-12-13 10:20:32\t 123.15E-3\t 023.15E-3\t 223.15E-3", System.IO.File.ReadAllLines(path).Last());
				System.IO.File.Delete(path);
			});
		}

		[Fact]
		public void ExportWritesHeaderUnitAndOneRowPerRecord()
		{
			WithMain(main =>
			{
				Fill(main, 1, Func.F_UDC_MV, 2);
				StringWriter output = new StringWriter();
				TextWriter console = Console.Out;
				// The export's cells arrive on the console, one line each; finally restores
				// Console.Out even if the export throws.
				Console.SetOut(output);
				try
				{
					Modal(() => Handler(main, "toolStripButtonXls_Click"), Click("Yes"));
				}
				finally
				{
					Console.SetOut(console);
				}
				string[] cells = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
				// The order is asserted exactly as written: the first data row's time and value
				// come before the unit row.
				Assert.Equal(new[]
				{
					"Excel cell 1,1: Time", "Excel cell 1,2: Curr", "Excel cell 1,3: Min", "Excel cell 1,4: Max",
					"Excel cell 3,1: 13-12-2026 10:20:30", "Excel cell 3,2:  123.05 m",
					"Excel cell 2,2: V DC", "Excel cell 2,3: V DC", "Excel cell 2,4: V DC",
					"Excel cell 3,3:  023.05 m", "Excel cell 3,4:  223.05 m",
					"Excel cell 4,1: 13-12-2026 10:20:32", "Excel cell 4,2:  123.15 m", "Excel cell 4,3:  023.15 m", "Excel cell 4,4:  223.15 m",
				}, cells);
			});
		}

		[Fact]
		public void ExitSavesSettingsThatComeBackAndOutOfRangeWindowsAreNotTaken()
		{
			Run(() =>
			{
				frmMDIMain main = new frmMDIMain();
				// Shown under Modal, so any dialog raised while the form starts is closed.
				Modal(() => { main.Show(); Pump(300); });
				string open = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
				frmMDIMain.PropertyINI.lastPathOpen = open;
				frmMDIMain.PropertyINI.lastPathSave = "/tmp/save";
				frmMDIMain.PropertyINI.lastPortName = "/dev/ttyUSB9";
				// the logger has no stored place, as with the shipped BTDMMlab.ini
				frmMDIMain.PropertyINI.WinPosition = new[] { new Point(1, 2), new Point(0, 0), new Point(5, 6) };
				frmMDIMain.PropertyINI.WinSize = new[] { new Size(300, 100), new Size(0, 0), new Size(40, 300) };
				Form logger = (Form)Call(main, "toolStripButtonLogger_Fun", 1);
				Point place = logger.Location;
				Size size = logger.Size;
				Assert.Empty(Modal(() => Handler(main, "mnuFileExit_Click")));
				Assert.True(main.IsDisposed);
				// Cleared so that the sizes asserted below can only come from the file just
				// written.
				frmMDIMain.PropertyINI.WinSize = new Size[3];
				Assert.Empty(Modal(frmMDIMain.PropertyINI.ReadConfig));
				Assert.Equal(open, frmMDIMain.PropertyINI.lastPathOpen);
				Assert.Equal("/tmp/save", frmMDIMain.PropertyINI.lastPathSave);
				Assert.Equal("/dev/ttyUSB9", frmMDIMain.PropertyINI.lastPortName);
				// The logger's empty entry is replaced by the place where it opened, and the third
				// entry, whose stored values are not taken, comes back as zeros.
				Assert.Equal(new[] { new Point(1, 2), place, new Point(0, 0) }, frmMDIMain.PropertyINI.WinPosition);
				Assert.Equal(new[] { new Size(300, 100), size, new Size(0, 0) }, frmMDIMain.PropertyINI.WinSize);
			});
		}
	}
}

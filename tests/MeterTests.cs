/*
 * Tests the serial side against a meter process that Meter starts on a port link. It covers
 * opening a port and reading the version and a value, the live display, and storing at 1 s and 2 s
 * into the main form's buffers. It also checks that the logger and recorder show the stored
 * records and that the meter can be disconnected. Connect, Store, Record and AssertWindowsShow are
 * shared steps, and FileTests uses the last two as well.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DigitalDisplay;
using Xunit;
using static BTDMMlab.Tests.TestUi;
using Value = BTDMMlab.DeviceClass.MeasurementResultValue;
using Cmp = BTDMMlab.DeviceClass.MeasurementResultValue.CompareResultStatus;

namespace BTDMMlab.Tests
{
	/// <summary>Connect, live display and storing, with the meter stand-in on a serial port link.</summary>
	public class MeterTests
	{
		[Fact]
		public void ConnectOpensTheMeterPortAndRefusesAPortWithoutMeter()
		{
			using (new Meter("/dev/ttyUSB9", "--version 2.7.1 --model 50 --func 1 --value -12.5"))
			using (Meter silent = new Meter("/dev/ttyUSB8", ""))
			{
				// SIGSTOP freezes this process, so its port exists but does not answer; Dispose
				// sends CONT before TERM so that the process can end.
				silent.Signal("STOP");
				DeviceClass device = new DeviceClass(new MyCommonFun());
				device.InitPorts();
				Assert.Contains("/dev/ttyUSB9", device.PortList);
				Assert.Contains("/dev/ttyUSB8", device.PortList);
				Assert.False(device.OpenPortByName("/dev/ttyUSB8"));
				Assert.Equal(string.Empty, device.PortOpened);
				try
				{
					Assert.True(device.OpenPortByName("/dev/ttyUSB9"));
					// The version string is built from the process's version and model arguments.
					Assert.Equal("ver: 2.7.1 DMM50", device.DevVerStr);
					Assert.Equal("/dev/ttyUSB9", device.PortOpened);
					Value v = null;
					// Polls up to 40 times at 100 ms intervals until a reading decodes as OK.
					for (int i = 0; i < 40 && (v == null || v.vStatus != DeviceClass.MeasurementResultValueStatus.M_OK); i++)
					{
						Thread.Sleep(100);
						v = device.Measurement;
					}
					// Function 1 reads as mV DC here, so -12.5 mV becomes -0.0125 in fValue.
					Assert.Equal("-12.500 mV DC", v.sValueFull);
					Assert.Equal(-0.0125, v.fValue, 9);
				}
				finally
				{
					// The port is closed even when an assertion fails, so later tests can open it.
					device.ClosePort();
				}
			}
		}

		internal static void Connect(frmMDIMain main, string port)
		{
			Modal(() => Handler(main, "toolStripButtonConnect_Click"), f =>
			{
				All(f).OfType<ComboBox>().Single().Text = port;
				Click("Open selected port")(f);
				All(f).OfType<Button>().Single(b => b.Name == "buttonClose").PerformClick();
			});
		}

		static void Store(frmMDIMain main, int rateInx, int records, int moreMs = 0)
		{
			((ToolStripComboBox)Get(main, "toolStripComboBoxRate")).SelectedIndex = rateInx;
			Handler(main, "toolStripButtonStore_Click");
			// Allows up to 3 s per record, which covers the 2 s rate.
			Assert.True(PumpUntil(() => main.StoringNum >= records, 3000 * records));
			Pump(moreMs);
			// The same handler stops storing; moreMs lets a test stop partway through an interval.
			Handler(main, "toolStripButtonStore_Click");
		}

		internal static Value Record(byte[] buf, int i)
		{
			byte[] b = new byte[4];
			Buffer.BlockCopy(buf, i * 4, b, 0, 4);
			return new Value(new DeviceClass.MeasurementResultData(b));
		}

		/// <summary>The logger and the recorder show every stored record.</summary>
		internal static void AssertWindowsShow(frmMDIMain main, int columns)
		{
			ListView list = (ListView)Get(Call(main, "toolStripButtonLogger_Fun", 1), "listView1");
			AxBTDLib.AxBTDrec rec = (AxBTDLib.AxBTDrec)Get(frmRec.GetChildInstance(main, null), "axBTDrec1");
			// Pumps messages for up to 3 s until both windows list every stored record.
			Assert.True(PumpUntil(() => list.Items.Count == main.StoringNum && rec.SampleCount == main.StoringNum, 3000));
			Assert.All(list.Items.Cast<ListViewItem>(), item => Assert.Equal(columns, item.SubItems.Count));
			// Expected to be V for V DC and mV DC records alike, so the recorder's unit carries no
			// prefix.
			Assert.Equal("V", rec.Unit);
		}

		[Fact]
		public void StoreFromMeterShowsInDisplayLoggerAndRecorderUntilDisconnect()
		{
			using (new Meter("/dev/ttyUSB9", "--sine -2 2 --period 5"))
			{
				WithMain(main =>
				{
					Connect(main, "/dev/ttyUSB9");
					frmDigital digital = frmDigital.GetChildInstance(main);
					Assert.True(digital.Visible);
					DigDisplay digits = (DigDisplay)Get(digital, "digDisplay1");
					Label unit = (Label)Get(digital, "labelMode");
					// Waits for the first reading to reach the display; a value within the -2 to 2
					// sine shows as a sign, one digit and four decimals.
					Assert.True(PumpUntil(() => unit.Text == "V DC", 5000));
					Assert.Matches(@"^[ -]\d\.\d{4}$", digits.DigitText);
					// with no stored places, the logger and the recorder keep their first ones
					frmMDIMain.PropertyINI.WinSize = new Size[3];
					Handler(main, "toolStripButtonRec_Click");
					Handler(main, "toolStripButtonLogger_Click");
					Form logger = (Form)Get(typeof(frmLogger), "m_Childform"), rec = frmRec.GetChildInstance(null, null);
					Size loggerSize = logger.Size, recSize = rec.Size;

					// 1 s: the current value only
					Store(main, 0, 3);
					// At the 1 s rate no min and max are kept, so the lists have two columns.
					Assert.False(main.UseMinMaxValues());
					for (int i = 0; i < main.StoringNum; i++)
					{
						Assert.Equal(i * 100, main.StoringData_TimeOffset[i]);
						Assert.Equal("V DC", Record(main.StoringData_Bytes_Cur, i).sPrefixUnitAdd);
					}
					AssertWindowsShow(main, 2);
					Assert.Equal(loggerSize, logger.Size);
					Assert.Equal(recSize, rec.Size);

					// 2 s: current, min and max of each interval; stopped between records
					Store(main, 1, 4, 1500);
					bool spread = false;
					for (int i = 0; i < main.StoringNum; i++)
					{
						Assert.Equal(i * 200, main.StoringData_TimeOffset[i]);
						Value cur = Record(main.StoringData_Bytes_Cur, i), min = Record(main.StoringData_Bytes_Min, i), max = Record(main.StoringData_Bytes_Max, i);
						// CompareResult shows that min is never above and max never below the
						// current value.
						Assert.NotEqual(Cmp.CS_GT, min.CompareResult(cur));
						Assert.NotEqual(Cmp.CS_LS, max.CompareResult(cur));
						spread |= min.fValue < max.fValue;
					}
					// The sine changes within 2 s, so at least one record must show min below max.
					Assert.True(spread);
					AssertWindowsShow(main, 4);

					// the next run's first record holds its own first reading only
					Store(main, 1, 1);
					// A new run starts min and max from its own first reading, not from the last
					// run's extremes.
					Assert.Equal(main.StoringData_Bytes_Cur.Take(4), main.StoringData_Bytes_Min.Take(4));
					Assert.Equal(main.StoringData_Bytes_Cur.Take(4), main.StoringData_Bytes_Max.Take(4));

					// Connect again disconnects; the display then shows no value
					Handler(main, "toolStripButtonConnect_Click");
					Assert.Equal(string.Empty, ((DeviceClass)Get(main, "myDevice")).PortOpened);
					Assert.True(PumpUntil(() => digits.DigitText == "----" && unit.Text == "", 2000));
				});
			}
		}

		[Fact]
		public void StoringCountsTicksAndEachReadingOnce()
		{
			WithMain(main =>
			{
				DateTime t = DateTime.Now;
				// 2.5 s counts as 250, so time offsets are in 10 ms units.
				Assert.Equal(250, Call(main, "SampleTimeDiffUsingFactor", t, t.AddMilliseconds(2500)));

				// one reading that the device never renews: the next 1 s record holds no value
				DeviceClass device = (DeviceClass)Get(main, "myDevice");
				// Reflection marks the device open and gives it one fixed reading, with no port
				// behind it.
				device.PortOpened = "test";
				Set(device, "_MeasurementResultValue", DecodeTests.Read(new[] { 1, 2, 3, 4, 5 }, 4, false, DeviceClass.API_DM_FUNC.F_UDC_V));
				Thread thread = new Thread(() => Call(main, "MeasurementReadingProc"));
				Set(main, "threadMeasurementReading", thread);
				thread.Start();
				Store(main, 0, 2);
				Assert.Equal(" 1.2345", Record(main.StoringData_Bytes_Cur, 0).sValue);
				// The reading that is never renewed is stored once; the second record holds
				// IllegalBuf instead of a repeat.
				Assert.Equal(DeviceClass.MeasurementResultData.IllegalBuf, main.StoringData_Bytes_Cur.Skip(4).Take(4));
			});
		}
	}
}

/*
 * Runs the main MDI window of a meter client: it connects through DeviceClass, starts a background
 * thread that polls the meter every 100 ms, and, while storing is on, reduces the readings to one
 * record per sampling period in fixed-size byte arrays. The reading thread and the UI thread share
 * myMeasuredVal under MeasuredValLocker, plus StoringON, StoringNum and the storing arrays. The
 * expected order is connect (which calls SetStoring(0) and starts the thread), then toggle
 * storing, and finally StopDevice on disconnect or close. Stored records can be saved as a
 * checksummed binary BMD file or as tab-separated text, loaded back from BMD, or pushed into an
 * Excel sheet. PropertyINI keeps folders, port name and window geometry in an XML file, which is
 * read on Load and written on close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace BTDMMlab
{
	public partial class frmMDIMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Written as ASCII at the start of every BMD file and followed by a 0x00 byte; the loader
		/// reads exactly this many bytes and compares them, so changing the text makes existing
		/// files unreadable.
		/// </summary>
		private const string SpecFileIdStr = "BTDMMlab v0.1";
		/// <summary>
		/// For four-digit years, the output has the same length as the format string (19
		/// characters), which lets the loader read the start time with
		/// ReadBytes(TimeFormatStr.Length).
		/// </summary>
		private const string TimeFormatStr = "yyyy-MM-dd HH:mm:ss";
		/// <summary>
		/// Capacity of every storing array in records; the reading thread adds nothing once
		/// StoringNum reaches it, and MaxSampleNum never allows a loaded file to exceed it.
		/// </summary>
		private const int STORING_NUM_MAX = 100000;
		/// <summary>
		/// Time offsets are counted in ticks of 1/100 s. The same constant is also the 100 ms sleep
		/// of the polling loop and of the wait in StopDevice.
		/// </summary>
		public const int StoringTimeTickFactor = 100;
		/// <summary>
		/// PortOpened being empty means no connection; the polling thread reads Measurement from
		/// this object.
		/// </summary>
		private DeviceClass myDevice;
		private MyCommonFun myCommonFun = new MyCommonFun();
		/// <summary>
		/// Labels for the rate combo box; entry i matches SamplingRateValue[i], and StoringRateInx
		/// indexes both arrays.
		/// </summary>
		private string[] SamplingRateText = new string[] { "1 s", "2 s", "5 s", "10 s", "20 s", "30 s", "1 min", "2 min",  "5 min", "10 min", "20 min", "30 min", "1 hour" };
		/// <summary>
		/// Sampling periods in seconds, in ascending order; the nearest-rate search in the loader
		/// depends on that order.
		/// </summary>
		private int[] SamplingRateValue =  new int[] { 1, 2, 5, 10, 20, 30, 60, 120, 300, 600, 1200, 1800, 3600 };
		/// <summary>
		/// thread for continuous reading measured value
		/// </summary>
		private System.Threading.Thread threadMeasurementReading;
		/// <summary>
		/// flag for exit of threadMeasurementReading 
		/// </summary>
		private bool flgMeasurementReadingStop;

		/// <summary>
		/// locker object to unterlocking access to the measured value
		/// </summary>
		private object MeasuredValLocker = new object();
		/// <summary>
		/// measured value
		/// </summary>
		private DeviceClass.MeasurementResultValue myMeasuredVal;
		/// <summary>
		/// storing measurements
		/// </summary>
		private bool StoringON;
		/// <summary>
		/// storing measurements: the number of records
		/// </summary>
		public int StoringNum;
		/// <summary>
		/// storing measurements: the index of storing rate in SamplingRateValue[*] array
		/// </summary>
		public int StoringRateInx;
		/// <summary>
		/// storing measurements: measurement group of the last stored value
		/// </summary>
		private DeviceClass.API_DM_GROUP StoringLastGroup;
		/// <summary>
		/// storing measurements: start time of storing
		/// </summary>
		public System.DateTime StoringStartTime = System.DateTime.Now;
		/// <summary>
		/// storing measurements: current measurement values of the storing process
		/// </summary>
		public byte[] StoringData_Bytes_Cur = new byte[STORING_NUM_MAX * DeviceClass.MEASUREMENT_BYTES_SIZE];
		/// <summary>
		/// storing measurements: min. measurement values of the storing process
		/// </summary>
		public byte[] StoringData_Bytes_Min = new byte[STORING_NUM_MAX * DeviceClass.MEASUREMENT_BYTES_SIZE];
		/// <summary>
		/// storing measurements: max. measurement values of the storing process
		/// </summary>
		public byte[] StoringData_Bytes_Max = new byte[STORING_NUM_MAX * DeviceClass.MEASUREMENT_BYTES_SIZE];
		/// <summary>
		/// storing measurements: average measurement values of the storing process
		/// </summary>
		public byte[] StoringData_Bytes_Avr = new byte[STORING_NUM_MAX * DeviceClass.MEASUREMENT_BYTES_SIZE];
		/// <summary>
		/// storing measurements: time offset in 1/100 of a second of the storing process
		/// </summary>
		public int[] StoringData_TimeOffset = new int[STORING_NUM_MAX];
		/// <summary>
		/// storing measurements: first valid measurement value of the storing process (unit information)
		/// </summary>
		private DeviceClass.MeasurementResultValue StoringStartVal = new DeviceClass.MeasurementResultValue();

		public frmMDIMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			myCommonFun.InitializeDump();
			myDevice = new DeviceClass(myCommonFun);
			myMeasuredVal = new DeviceClass.MeasurementResultValue();
			// Mode -2 clears StoringON and disables the store button; it stays disabled until a
			// successful connection calls SetStoring(0).
			SetStoring(-2);
		}

		private void frmMDIMain_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Stopping the device first ends the reading thread and closes the port before the
			// settings are written and the dump log gets its END line.
			StopDevice();
			PropertyINI.SaveConfig();
			//
			myCommonFun.dumpStopBuffering();
			myCommonFun.dumpWrite("-------- END --------");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void frmMDIMain_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Repaints the whole form after each scroll of the client area.
			this.Refresh();
		}

		private void frmMDIMain_Load(object sender, System.EventArgs e)
		{
			foreach (Control ctl in this.Controls)
			{
				if (ctl is MdiClient)
				{
					break;
				}
			}
			// Settings are read before anything uses lastPathOpen, lastPathSave or the window
			// positions; a missing or unreadable file leaves the defaults that ReadConfig sets
			// first.
			PropertyINI.ReadConfig();
			//
			toolStripInfo.Text = string.Empty;
			// Save and Excel start disabled; timer1_Tick enables them once StoringNum is above
			// zero.
			toolStripButtonSave.Enabled = false;
			toolStripButtonXls.Enabled = false;
			//
			for (int i = 0; i < SamplingRateText.Length; i ++)
			{
				toolStripComboBoxRate.Items.Add(SamplingRateText[i]);
			}
			// Index 0 (1 s) is selected and StoringRateInx is set to match, so UseMinMaxValues()
			// agrees with the combo box before the first store or load.
			toolStripComboBoxRate.SelectedIndex = 0;
			StoringRateInx = 0;
			// The splash form is shown modeless, with this form as owner.
			new frmSplash().Show(this);
		}

		
		/// <summary>
		/// return the height of the client area without the ToolStrip
		/// </summary>
		public int ClientAreaHeightWithoutToolStrip
		{
			get
			{
				// With the designer sizes, 534 - 39 leaves 495 pixels for child windows below the
				// tool strip.
				return this.ClientSize.Height - this.toolStrip1.Height;
			}
		}

		private void mnuFileNewMultiple_Click(object sender, System.EventArgs e)
		{
			// Each click creates a new frmMChild, so any number of them can be open at once.
			frmMChild f = new frmMChild();
            f.MdiParent = this;
            f.Show();
		}

		private void mnuFileNewSingle_Click(object sender, System.EventArgs e)
		{
			// The single child comes from GetChildInstance; BringToFront raises it if it was
			// already showing.
			frmSChild f = frmSChild.GetChildInstance();
			f.MdiParent = this;
			f.Show();
			f.BringToFront();
		}

		private void mnuWindowCascade_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.Cascade);
		}

		private void mnuWindowTileVertical_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.TileVertical);
		}

		private void mnuWindowTileHorizontal_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(MdiLayout.TileHorizontal);
		}

		private void mnuFileClose_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The cast is chosen by the active child's Name; any other name is cast to
				// frmSChild. With no active child, or a failed cast, the exception is swallowed by
				// the empty catch.
				if (this.ActiveMdiChild.Name == "frmMChild")
				{
					frmMChild frmChi = (frmMChild)this.ActiveMdiChild;
					frmChi.Close();
				}
				else
				{
					frmSChild frmChi = (frmSChild)this.ActiveMdiChild;
					frmChi.Close();
				}
			}
			catch
			{}
		}

		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			// Closing raises FormClosed, which stops the device and saves the settings.
			this.Close();
		}

		private void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout frm = new frmAbout();
			frm.ShowDialog();
		}

		/// <summary>
		/// open/close the digital display
		/// </summary>
		/// <param name="mode">0 = Close, 1 = Open, -1 = toggle </param>
		/// <returns></returns>
		private frmDigital toolStripButtonDigital_Fun(int mode)
		{
			// The mode decides between hiding and showing: -1 hides a visible form and shows a
			// hidden one, 1 always shows, and 0 always hides. Hiding keeps the form instance, and
			// its contents, for the next show.
			frmDigital f = frmDigital.GetChildInstance(this);
			if (mode == 0 || (mode == -1 && f.Visible))
			{
				f.Hide();
				toolStripButtonDigital.Checked = false;
			}
			else if (mode == 1 || (mode == -1 && !f.Visible))
			{
				// A maximized child is put back to Normal before it is shown.
				if (f.WindowState == FormWindowState.Maximized)
				{
					f.WindowState = FormWindowState.Normal;
				}
				f.Show();
				f.BringToFront();
				toolStripButtonDigital.Checked = true;
			}
			return f;
		}
		/// <summary>
		/// open/close the digital display
		/// </summary>
		private void toolStripButtonDigital_Click(object sender, System.EventArgs e)
		{
			toolStripButtonDigital_Fun(-1);
		}

		/// <summary>
		/// open/close the logger
		/// </summary>
		/// <param name="mode">0 = Close, 1 = Open, -1 = toggle </param>
		/// <returns></returns>
		private frmLogger toolStripButtonLogger_Fun(int mode)
		{
			// Same scheme as the digital display; SetStoring and a successful file load also call
			// this with mode 1.
			frmLogger f = frmLogger.GetChildInstance(this);
			if (mode == 0 || (mode == -1 && f.Visible))
			{
				f.Hide();
				toolStripButtonLogger.Checked = false;
			}
			else if (mode == 1 || (mode == -1 && !f.Visible))
			{
				if (f.WindowState == FormWindowState.Maximized)
				{
					f.WindowState = FormWindowState.Normal;
				}
				f.Show();
				f.BringToFront();
				toolStripButtonLogger.Checked = true;
			}
			return f;
		}
		/// <summary>
		/// open/close the logger
		/// </summary>
		private void toolStripButtonLogger_Click(object sender, System.EventArgs e)
		{
			toolStripButtonLogger_Fun(-1);
		}


		/// <summary>
		/// open the Y-T recorder
		/// </summary>
		private void toolStripButtonRec_Click(object sender, System.EventArgs e)
		{
			// The toggle follows the button's Checked state rather than the form's visibility.
			// Unchecking closes and disposes the recorder, so the next click asks GetChildInstance
			// again.
			frmRec f = frmRec.GetChildInstance(this, this.myCommonFun);
			//
			if (toolStripButtonRec.Checked)
			{
				f.Close();
				f.Dispose();
				f = null;
				toolStripButtonRec.Checked = false;
				return;
			}
			//
			if (f.WindowState == FormWindowState.Maximized)
			{
				f.WindowState = FormWindowState.Normal;
			}
			f.Show();
			f.BringToFront();
			toolStripButtonRec.Checked = true;
		}

		/// <summary>
		/// connect to the multimeter
		/// </summary>
		private void toolStripButtonConnect_Click(object sender, System.EventArgs e)
		{
			// A non-empty PortOpened means a connection exists, so this click disconnects.
			if (myDevice.PortOpened != string.Empty)
			{
				StopDevice();
				toolStripButtonConnect.Image = BTDMMlab.Properties.Resources.BTDMMconn;
			}
			else
			{
				// StopDevice runs even when no port is open, so no earlier reading thread survives
				// into the new connection.
				StopDevice();
				OpenPort f = new OpenPort(myDevice);
				// The dialog opens the port through myDevice; success is read back from
				// PortOpened, not from the dialog result.
				f.ShowDialog(this);
				if (myDevice.PortOpened != string.Empty)
				{
					toolStripButtonConnect.Image = BTDMMlab.Properties.Resources.BTDMMdisconn;
					// Mode 0 enables the store button but leaves storing off; storing starts only
					// from the store button.
					SetStoring(0);
					toolStripButtonDigital_Fun(1);
					toolStripButtonDigital.Checked = true;
					//
					flgMeasurementReadingStop = false;
					threadMeasurementReading = new System.Threading.Thread(new System.Threading.ThreadStart(MeasurementReadingProc));
					threadMeasurementReading.Start();
				}
				else
				{
					toolStripButtonConnect.Image = BTDMMlab.Properties.Resources.BTDMMconn;
				}
			}
		}


		private void toolStripButtonStore_Click(object sender, System.EventArgs e)
		{
			// Mode -1 toggles storing; starting also needs an open port, checked in SetStoring.
			SetStoring(-1);
		}

		private void toolStripButtonSave_Click(object sender, System.EventArgs e)
		{
			// There is nothing to save while storing runs or when no record exists.
			if (StoringON || StoringNum == 0)
			{
				return;
			}
			// The dialog repeats until the user cancels or picks a name ending in .txt or .bmd
			// (case ignored); any other extension shows a message and asks again.
			while (true)
			{
				System.Windows.Forms.SaveFileDialog SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
				SaveFileDialog1.InitialDirectory = PropertyINI.lastPathSave;
				SaveFileDialog1.Filter = "BTDMMLab file (*.BMD)|*.BMD|Text file (TAB separated) (*.TXT)|*.TXT";
				SaveFileDialog1.Title = "Please choose a file to save measurements";
				System.Windows.Forms.DialogResult dlgResult;
				try
				{
					dlgResult = SaveFileDialog1.ShowDialog();
				}
				catch (Exception)
				{
					System.Windows.Forms.MessageBox.Show("Cannot open the file-selection dialog");
					return;
				}
				//
				if (dlgResult != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				//
				string fname = SaveFileDialog1.FileName;
				// The chosen folder is remembered and written to the settings file on close.
				PropertyINI.lastPathSave = System.IO.Path.GetDirectoryName(fname);
				string fext = System.IO.Path.GetExtension(fname);
				if (fext.ToLower() == ".txt")
				{
					SaveFileTXT(fname);
					return;
				}
				if (fext.ToLower() == ".bmd")
				{
					SaveFileBMD(fname);
					return;
				}
				//
				System.Windows.Forms.MessageBox.Show("Incorrect file extension: " + fname);
			}
		}

		/// <summary>
		/// Adds every byte into a UInt16 that wraps modulo 65536 in the default unchecked context:
		/// 200 and 100 give 300, and 65535 plus 1 gives 0. Writer and loader sum the same fields in
		/// the same order, so the result covers every byte before the checksum.
		/// </summary>
		private UInt16 calculateChkSumUInt16(byte[] buf)
		{
			UInt16 sum = 0;
			foreach (byte i in buf)
			{
				sum += i;
			}
			return sum;
		}

		/// <summary>
		/// Same sum over buf[off] to buf[off + len - 1]; it is used on slices of the large storing
		/// arrays without copying them.
		/// </summary>
		private UInt16 calculateChkSumUInt16(byte[] buf, int off, int len)
		{
			UInt16 sum = 0;
			for (int i = 0; i < len; i ++)
			{
				sum += buf[off + i];
			}
			return sum;
		}

		private void SaveFileTXT(string fname)
		{
			// Yes writes sValueE, No writes sValue followed by sPrefix, and Cancel returns before
			// the file is created.
			DialogResult dr = MessageBox.Show("Do you want to save values in engineering notation instead of SI prefixes?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (dr == DialogResult.Cancel)
			{
				return;
			}
			bool toEngNotation = (dr == DialogResult.Yes);
			//
			System.IO.TextWriter outfile = null;
			//
			try
			{
				outfile = new System.IO.StreamWriter(fname);
				// The first three lines hold the assembly name and version, the rate label and the
				// sample count.
				outfile.WriteLine(Assembly.GetExecutingAssembly().GetName().Name + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
				outfile.WriteLine("Rate:\t" + this.SamplingRateText[StoringRateInx]);
				outfile.WriteLine("Number of samples:\t" + StoringNum.ToString());
				//
				int numOfVals = 1;
				// Rates above 1 s give three columns (current, min, max); the 1 s rate gives one.
				int useMinMax = UseMinMaxValues() ? 3 : 1;
				//
				outfile.Write("Time");
				int rec;
				int i;
				for (rec = 0; rec < numOfVals; rec++)
				{
					for (i = 0; i < useMinMax; i ++)
					{
						if (i == 0)
						{
							outfile.Write("\tAvr");
						}
						else if (i == 1)
						{
							outfile.Write("\tMin");
						}
						else
						{
							outfile.Write("\tMax");
						}
					}
				}
				outfile.WriteLine("");
				//
				for (rec = 0; rec < numOfVals; rec++)
				{
					for (i = 0; i < useMinMax; i ++)
					{
						// The second header line repeats the unit of the first valid record for
						// each column, with sModeAdd appended when it is not empty.
						outfile.Write("\t" + StoringStartVal.sUnit);
						if (StoringStartVal.sModeAdd != string.Empty)
						{
							outfile.Write(" " + StoringStartVal.sModeAdd);
						}
					}
				}
				outfile.WriteLine("");
				//
				System.Globalization.NumberFormatInfo numberFormatInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
				for (int sample = 0; sample < StoringNum; sample++)
				{
					// Offsets are in 1/100 s. For 1234, integer division adds 12 s, then 34 × 10
					// adds 340 ms, giving start + 12.34 s.
					DateTime dtTime = StoringStartTime.AddSeconds(StoringData_TimeOffset[sample] / StoringTimeTickFactor);
					dtTime = dtTime.AddMilliseconds((StoringData_TimeOffset[sample] % StoringTimeTickFactor) * 10);
					outfile.Write(dtTime.ToString(TimeFormatStr));
					for (rec = 0; rec < numOfVals; rec++)
					{
						for (i = 0; i < useMinMax; i ++)
						{
							byte[] buf;
							// Column i = 0 reads the current-value array under the heading Avr; 1
							// reads the minimum and 2 the maximum.
							if (i == 0)
							{
								buf = StoringData_Bytes_Cur;
							}
							else if (i == 1)
							{
								buf = StoringData_Bytes_Min;
							}
							else
							{
								buf = StoringData_Bytes_Max;
							}
							byte[] subBuf = new byte[DeviceClass.MEASUREMENT_BYTES_SIZE];
							// Record layout is 4 bytes per value. With numOfVals = 1 the
							// address is simply sample × 4.
							System.Buffer.BlockCopy(buf, (sample * numOfVals + rec) * DeviceClass.MEASUREMENT_BYTES_SIZE, subBuf, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
							DeviceClass.MeasurementResultData data = new DeviceClass.MeasurementResultData(subBuf);
							DeviceClass.MeasurementResultValue val = new DeviceClass.MeasurementResultValue(data);
							// Values whose status is not M_OK, such as gap records, are written as
							// plain sValue, without prefix or engineering form.
							if (val.vStatus != DeviceClass.MeasurementResultValueStatus.M_OK)
							{
								outfile.Write("\t" + val.sValue);
							}
							else if (toEngNotation)
							{
								string sVal = val.sValueE;
								// Any '.' in the engineering string becomes ',' when the current
								// culture's decimal separator is a comma.
								if (numberFormatInfo.NumberDecimalSeparator == ",")
								{
									sVal = sVal.Replace('.', ',');
								}
								outfile.Write("\t" + sVal);
							}
							else
							{
								outfile.Write("\t" + val.sValue + val.sPrefix);
							}
						}
					}
					outfile.WriteLine("");
				}
				outfile.Flush();
				outfile.Close();
				// Clearing outfile before the success message keeps the catch from deleting a
				// finished file if the message box throws.
				outfile = null;
				//
				MessageBox.Show("Text file saved:\n" + fname, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (System.Exception)
			{
				MessageBox.Show("Cannot save file: " + fname);
				// On failure the partly written file is closed and deleted; if the StreamWriter
				// was never created, nothing is deleted.
				if (outfile != null)
				{
					outfile.Close();
					outfile = null;
					System.IO.File.Delete(fname);
				}
			}
		}

		private void SaveFileBMD(string fname)
		{
			System.IO.FileStream stream;
			System.IO.BinaryWriter writer = null;
			try
			{
				// The layout, in BitConverter byte order, is: ID string + 0x00, four Int32 version
				// parts, start time string + 0x00, the period as a double in seconds, Int32 sample
				// count, Int32 values per sample (1), Int32 accumulator count (1 or 3), then per
				// sample an Int32 time offset followed by the Cur, Min and Max blocks, and last
				// the UInt16 checksum of all preceding bytes.
				stream = new System.IO.FileStream(fname, System.IO.FileMode.Create);
				writer = new System.IO.BinaryWriter(stream);
				// checksum
				UInt16 chkSum = 0;
				// application string and 0x00
				byte[] buf = System.Text.Encoding.ASCII.GetBytes(SpecFileIdStr);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				buf[0] = 0x00;
				writer.Write(buf, 0, 1);
				chkSum += calculateChkSumUInt16(buf, 0, 1);
				// version string (of the application which has written the file) according to System.Version
				Version ver = Assembly.GetExecutingAssembly().GetName().Version;
				//
				buf = BitConverter.GetBytes(ver.Major);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				buf = BitConverter.GetBytes(ver.Minor);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				buf = BitConverter.GetBytes(ver.Build);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				buf = BitConverter.GetBytes(ver.Revision);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				// start time, ASCII string, 0x00 termination
				string sTime = StoringStartTime.ToString(TimeFormatStr);
				buf = System.Text.Encoding.ASCII.GetBytes(sTime);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				buf[0] = 0x00;
				writer.Write(buf, 0, 1);
				chkSum += calculateChkSumUInt16(buf, 0, 1);
				// sampling period, double
				double fRate = SamplingRateValue[StoringRateInx];
				buf = BitConverter.GetBytes(fRate);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				// number of values
				buf = BitConverter.GetBytes(StoringNum);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				int numOfVals = 1;
				buf = BitConverter.GetBytes(numOfVals);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				int useMinMax = UseMinMaxValues() ? 3 : 1;
				buf = BitConverter.GetBytes(useMinMax);
				writer.Write(buf);
				chkSum += calculateChkSumUInt16(buf);
				//
				for (int i = 0; i < StoringNum; i++)
				{
					buf = BitConverter.GetBytes(StoringData_TimeOffset[i]);
					writer.Write(buf);
					chkSum += calculateChkSumUInt16(buf);
					//
					for (int rec = 0; rec < numOfVals; rec++)
					{
						for (int acc = 0; acc < useMinMax; acc ++)
						{
							byte[] x;
							if (acc == 0)
							{
								x = StoringData_Bytes_Cur;
							}
							else if (acc == 1)
							{
								x = StoringData_Bytes_Min;
							}
							else
							{
								x = StoringData_Bytes_Max;
							}
							// Record i starts at i × MEASUREMENT_BYTES_SIZE in each array, the
							// same address the reading thread used to write it.
							int addr = (rec + i * numOfVals) * DeviceClass.MEASUREMENT_BYTES_SIZE;
							writer.Write(x, addr, DeviceClass.MEASUREMENT_BYTES_SIZE);
							chkSum += calculateChkSumUInt16(x, addr, DeviceClass.MEASUREMENT_BYTES_SIZE);
						}
					}
				}
				// The checksum is written last and is not added to itself.
				buf = BitConverter.GetBytes(chkSum);
				writer.Write(buf);
				//
				writer.Flush();
				writer.Close();
				writer = null;
			}
			catch (System.Exception)
			{
				MessageBox.Show("Cannot save file: " + fname);
				// As in SaveFileTXT, a failed write closes and deletes the partial file.
				if (writer != null)
				{
					writer.Close();
					writer = null;
					System.IO.File.Delete(fname);
				}
				return;
			}
			MessageBox.Show("Data file saved:\n" + fname, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}


		/// <summary>
		/// open stored data
		/// </summary>
		private void toolStripButtonOpen_Click(object sender, System.EventArgs e)
		{
			// Loading is refused while storing, because it writes into the same arrays the reading
			// thread fills.
			if (StoringON)
			{
				return;
			}
			System.Windows.Forms.OpenFileDialog OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			OpenFileDialog1.InitialDirectory = PropertyINI.lastPathOpen;
			OpenFileDialog1.Filter = "BTDMMLab file (*.BMD)|*.BMD";
			OpenFileDialog1.Title = "Please choose a file with measurements";
			System.Windows.Forms.DialogResult dlgResult;
			try
			{
				dlgResult = OpenFileDialog1.ShowDialog();
			}
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("Cannot open the file-selection dialog");
				return;
			}
			//
			if (dlgResult != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}
			//
			string fname = OpenFileDialog1.FileName;
			// The folder is remembered for the next open dialog and saved on close.
			PropertyINI.lastPathOpen = System.IO.Path.GetDirectoryName(fname);
			System.IO.FileStream stream = null;
			try
			{
				stream = new System.IO.FileStream(fname, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
				//
				int nVal = 0;   // number of values
				int iRateInx = 0;
				UInt16 chkSum = 0;
				// checksum
				// application string and 0x00
				byte[] buf = reader.ReadBytes(SpecFileIdStr.Length);
				if (buf.Length != SpecFileIdStr.Length)
				{
					throw new System.IO.InvalidDataException();
				}
				// Each field joins the running checksum in the same order SaveFileBMD added it.
				chkSum += calculateChkSumUInt16(buf);
				//
				string sBuf = System.Text.Encoding.ASCII.GetString(buf);
				//
				buf = reader.ReadBytes(1);
				if (buf.Length != 1 || buf[0] != 0x00)
				{
					throw new System.IO.InvalidDataException();
				}
				chkSum += calculateChkSumUInt16(buf);
				//
				if (sBuf != SpecFileIdStr)
				{
					throw new System.IO.InvalidDataException();
				}
				//
				StoringNum = 0;
				// With StoringNum now 0, the logger is cleared and, when GetChildInstance returns
				// an instance, the recorder too. A failed load therefore leaves no records, and a
				// good one sets StoringNum only after the checksum matches.
				frmLogger f = frmLogger.GetChildInstance(this);
				f.resetContents();
				frmRec g = frmRec.GetChildInstance(null, null);
				if (g != null)
				{
					g.resetContents();
				}
				// version string (of the application which has written the file) according to System.Version - we don't care, so read it only
				for (int i = 0; i < 4; i++)
				{
					//
					buf = reader.ReadBytes(4);
					if (buf.Length != 4)
					{
						throw new System.IO.InvalidDataException();
					}
					chkSum += calculateChkSumUInt16(buf);
					// we don't care, but check limits
					int vVal = BitConverter.ToInt32(buf, 0);
					if (vVal < 0 || vVal > StoringTimeTickFactor || (i == 0 && vVal == 0))
					{
						throw new System.IO.InvalidDataException();
					}
				}
				// start time, ASCII string, 0x00 termination
				buf = reader.ReadBytes(TimeFormatStr.Length);
				if (buf.Length != TimeFormatStr.Length)
				{
					throw new System.IO.InvalidDataException();
				}
				chkSum += calculateChkSumUInt16(buf);
				//
				sBuf = System.Text.Encoding.ASCII.GetString(buf);
				//
				buf = reader.ReadBytes(1);
				if (buf.Length != 1 || buf[0] != 0x00)
				{
					throw new System.IO.InvalidDataException();
				}
				chkSum += calculateChkSumUInt16(buf);
				//
				if (!DateTime.TryParse(sBuf, out StoringStartTime))
				{
					throw new System.IO.InvalidDataException();
				}
				// Start times before 2000-01-01 or after 2050-01-01 reject the file.
				if (StoringStartTime < new DateTime(2000, 1, 1) || StoringStartTime > new DateTime(2050, 1, 1))
				{
					throw new System.IO.InvalidDataException();
				}
				// sampling period, double format
				buf = reader.ReadBytes(8);
				if (buf.Length != 8)
				{
					throw new System.IO.InvalidDataException();
				}
				chkSum += calculateChkSumUInt16(buf);
				//
				Double fRate = BitConverter.ToDouble(buf, 0);
				// search for nearest rate for spec file in prev versions of this application
				iRateInx = SamplingRateValue.Length - 1;
				for (; iRateInx > 0; iRateInx --)
				{
					if (SamplingRateValue[iRateInx] <= (int)(fRate + 0.001))
					{
						break;
					}
				}
				// number of values
				buf = reader.ReadBytes(4);
				if (buf.Length != 4)
				{
					throw new System.IO.InvalidDataException();
				}
				chkSum += calculateChkSumUInt16(buf);
				//
				nVal = BitConverter.ToInt32(buf, 0);
				// The count must be at least 1 and no more than MaxSampleNum for that rate, which
				// also keeps it within the arrays.
				if (nVal < 1 || nVal > MaxSampleNum(iRateInx))
				{
					throw new System.IO.InvalidDataException();
				}
				//
				buf = reader.ReadBytes(4);
				if (buf.Length != 4)
				{
					throw new System.IO.InvalidDataException();
				}
				chkSum += calculateChkSumUInt16(buf);
				//
				int numOfVals = BitConverter.ToInt32(buf, 0);
				// Only files with one value per sample are accepted.
				if (numOfVals != 1)
				{
					throw new System.IO.InvalidDataException();
				}
				//
				buf = reader.ReadBytes(4);
				if (buf.Length != 4)
				{
					throw new System.IO.InvalidDataException();
				}
				chkSum += calculateChkSumUInt16(buf);
				//
				int useMinMax = BitConverter.ToInt32(buf, 0);
				// The accumulator count must follow the rate: 1 for the 1 s rate, 3 for any longer
				// one, as SaveFileBMD writes it.
				if ((!UseMinMaxValues(iRateInx) && useMinMax != 1) ||
					(UseMinMaxValues(iRateInx) && useMinMax != 3))
				{
					throw new System.IO.InvalidDataException();
				}
				//
				StoringStartVal = new DeviceClass.MeasurementResultValue();
				int lastTimeOffset = -1;
				// The largest allowed offset is period ticks times the sample limit: 100 × 100000
				// = 10,000,000 for 1 s, and 360000 × 5965 = 2,147,400,000 for 1 hour, just inside
				// Int32.
				int maxTimeOffset = SamplingRateValue[iRateInx] * StoringTimeTickFactor * MaxSampleNum(iRateInx);
				for (int i = 0; i < nVal; i++)
				{
					buf = reader.ReadBytes(4);
					if (buf.Length != 4)
					{
						throw new System.IO.InvalidDataException();
					}
					chkSum += calculateChkSumUInt16(buf);
					//
					int timeOffset = BitConverter.ToInt32(buf, 0);
					// Offsets must rise strictly from record to record and stay within the bound.
					if (timeOffset <= lastTimeOffset || timeOffset > maxTimeOffset)
					{
						throw new System.IO.InvalidDataException();
					}
					lastTimeOffset = timeOffset;
					StoringData_TimeOffset[i] = timeOffset;
					//
					for (int rec = 0; rec < numOfVals; rec++)
					{
						for (int acc = 0; acc < useMinMax; acc ++)
						{
							byte[] x;
							if (acc == 0)
							{
								x = StoringData_Bytes_Cur;
							}
							else if (acc == 1)
							{
								x = StoringData_Bytes_Min;
							}
							else
							{
								x = StoringData_Bytes_Max;
							}
							// Blocks go straight into the storing arrays at the address the
							// reading thread would use for record i.
							int addr = (rec + i * numOfVals) * DeviceClass.MEASUREMENT_BYTES_SIZE;
							buf = reader.ReadBytes(DeviceClass.MEASUREMENT_BYTES_SIZE);
							if (buf.Length != DeviceClass.MEASUREMENT_BYTES_SIZE)
							{
								throw new System.IO.InvalidDataException();
							}
							chkSum += calculateChkSumUInt16(buf);
							//
							System.Buffer.BlockCopy(buf, 0, x, addr, DeviceClass.MEASUREMENT_BYTES_SIZE);
							//
							if (acc == 0 && StoringStartVal.vStatus == DeviceClass.MeasurementResultValueStatus.M_NOVALUE) // only the first valid value
							{
								// The first current value whose status is not M_NOVALUE becomes
								// StoringStartVal, which supplies the unit for the TXT header.
								DeviceClass.MeasurementResultData data = new DeviceClass.MeasurementResultData(buf);
								DeviceClass.MeasurementResultValue val = new DeviceClass.MeasurementResultValue(data);
								if (val.vStatus != DeviceClass.MeasurementResultValueStatus.M_NOVALUE)
								{
									StoringStartVal = new DeviceClass.MeasurementResultValue(val);
								}
							}
						}
					}
				}
				if (StoringStartVal.vStatus == DeviceClass.MeasurementResultValueStatus.M_NOVALUE) // no valid data found
				{
					throw new System.IO.InvalidDataException();
				}
				//
				// checksum
				buf = reader.ReadBytes(2);
				if (buf.Length != 2)
				{
					throw new System.IO.InvalidDataException();
				}
				//
				if (chkSum != BitConverter.ToUInt16(buf, 0))
				{
					// A mismatch rejects the file even though the arrays were already overwritten;
					// StoringNum stays 0, so that data counts as empty.
					throw new System.IO.InvalidDataException();
				}
				//
				StoringRateInx = iRateInx;
				// Only after every check passes are the rate index, the combo box and the record
				// count taken over and the logger shown.
				toolStripComboBoxRate.SelectedIndex = iRateInx;
				StoringNum = nVal;
				toolStripButtonLogger_Fun(1);
			}
			catch (System.IO.InvalidDataException)
			{
				System.Windows.Forms.MessageBox.Show("Cannot read file: " + fname + "\nIlvalid contents.");
			}
			catch (System.Exception ex)
			{
				// Any other failure, such as an I/O error, shows the full exception text.
				System.Windows.Forms.MessageBox.Show("Cannot read file: " + fname + "\n" + ex.ToString());
			}
			finally
			{
				if (stream != null)
				{
					// The stream is closed on every path; the BinaryReader is not closed
					// separately.
					stream.Close();
				}
			}
		}


		private void toolStripButtonXls_Click(object sender, System.EventArgs e)
		{
			Excel.Application excel = null;
			Excel._Workbook excelWorkBook = null;
			Excel._Worksheet excelWorkSheet = null;
			// There is nothing to export while storing runs or when no record exists.
			if (StoringON || StoringNum <= 0)
			{
				return;
			}
			if (MessageBox.Show("Do you want to export " + StoringNum + " samples to Excel?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			try
			{
				excel = new Excel.Application();
				// Excel is made visible before filling; on success the workbook is left open and
				// unsaved for the user.
				excel.Visible = true;
				excelWorkBook = (Excel._Workbook)excel.Workbooks.Add(Missing.Value);
				excelWorkSheet = (Excel._Worksheet)excelWorkBook.ActiveSheet;
				// header
				excelWorkSheet.Cells[1, 1] = "Time";
				excelWorkSheet.Cells[1, 2] = "Curr";
				excelWorkSheet.Cells[1, 3] = "Min";
				excelWorkSheet.Cells[1, 4] = "Max";
				excelWorkSheet.get_Range("A1", "D2").Font.Bold = true;
				excelWorkSheet.get_Range("A1", "D2").VerticalAlignment = Excel.XlVAlign.xlVAlignCenter;
				//
				excelWorkSheet.get_Range("A1", "A1").EntireColumn.ColumnWidth = 18;
				excelWorkSheet.get_Range("B1", "B1").EntireColumn.ColumnWidth = 18;
				excelWorkSheet.get_Range("C1", "C1").EntireColumn.ColumnWidth = 18;
				excelWorkSheet.get_Range("D1", "D1").EntireColumn.ColumnWidth = 18;
				// data
				string sLastUnit = "";
				for (int sample = 0; sample < StoringNum; sample++)
				{
					//data
					byte[] subBuf = new byte[DeviceClass.MEASUREMENT_BYTES_SIZE];
					System.Buffer.BlockCopy(StoringData_Bytes_Cur, sample * DeviceClass.MEASUREMENT_BYTES_SIZE, subBuf, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
					DeviceClass.MeasurementResultData data = new DeviceClass.MeasurementResultData(subBuf);
					DeviceClass.MeasurementResultValue val = new DeviceClass.MeasurementResultValue(data);
					DateTime dtTime = StoringStartTime.AddSeconds(StoringData_TimeOffset[sample] / StoringTimeTickFactor);
					dtTime = dtTime.AddMilliseconds((StoringData_TimeOffset[sample] % StoringTimeTickFactor) * 10);
					// The offset is decoded as in SaveFileTXT, but the date is written day first
					// here.
					excelWorkSheet.Cells[sample + 3, 1] = dtTime.ToString("dd-MM-yyyy HH:mm:ss");
					excelWorkSheet.Cells[sample + 3, 2] = val.sValue + " " + val.sPrefix;
					// unit
					if (sLastUnit == "" && val.sUnit != "")
					{
						sLastUnit = val.sUnit;
						if (val.sModeAdd != "")
						{
							sLastUnit += " " + val.sModeAdd;
						}
						excelWorkSheet.Cells[2, 2] = sLastUnit;
						if (this.UseMinMaxValues()) // header
						{
							excelWorkSheet.Cells[2, 3] = sLastUnit;
							excelWorkSheet.Cells[2, 4] = sLastUnit;
						}
					}
					//
					if (!this.UseMinMaxValues())
					{
						continue;	// for next sample
					}
					// MIN MAX
					System.Buffer.BlockCopy(StoringData_Bytes_Min, sample * DeviceClass.MEASUREMENT_BYTES_SIZE, subBuf, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
					data = new DeviceClass.MeasurementResultData(subBuf);
					val = new DeviceClass.MeasurementResultValue(data);
					excelWorkSheet.Cells[sample + 3, 3] = val.sValue + " " + val.sPrefix;
					//
					System.Buffer.BlockCopy(StoringData_Bytes_Max, sample * DeviceClass.MEASUREMENT_BYTES_SIZE, subBuf, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
					data = new DeviceClass.MeasurementResultData(subBuf);
					val = new DeviceClass.MeasurementResultValue(data);
					excelWorkSheet.Cells[sample + 3, 4] = val.sValue + " " + val.sPrefix;
				}
			}
			catch (System.Exception ex)
			{
				// On failure the workbook is closed without saving and Excel quits before the
				// error message.
				if (excel != null)
				{
					if (excelWorkBook != null)
					{
						excelWorkBook.Close(false, Missing.Value, Missing.Value);
					}
					excel.Quit();
				}
				MessageBox.Show("Cannot export data to Excel. Err: " + ex.Message);
			}
		}

		private int MaxSampleNum(int rateInx)
		{
			//  0x7FFFFFFF / StoringTimeTickFactor = 21474836
			int maxNum = 21474836 / SamplingRateValue[rateInx];
			if (maxNum > STORING_NUM_MAX)
			{
				maxNum = STORING_NUM_MAX;
			}
			return maxNum;
		}


		/// <summary>
		/// whether MIN/MAX values are affected by the given storing rate
		/// </summary>
		/// <param name="iRate"></param>
		/// <returns></returns>
		public bool UseMinMaxValues(int iRate)
		{
			// True for every period above 1 s, that is every index except 0.
			return (SamplingRateValue[iRate] > 1);
		}

		/// <summary>
		/// whether MIN/MAX values are affected by the current storing rate
		/// </summary>
		/// <returns></returns>
		public bool UseMinMaxValues()
		{
			return UseMinMaxValues(StoringRateInx);
		}


		/// <summary>
		/// set buttons according to the StoringON flag
		/// </summary>
		private void SetStoringButtons()
		{
			// While storing, the rate, open, save and Excel controls are disabled: open would
			// overwrite the arrays, and a rate change would alter StoringRateInx, which the thread
			// reads. When storing stops, save and Excel follow StoringNum.
			if (StoringON)
			{
				toolStripButtonStore.Image = BTDMMlab.Properties.Resources.BTDMMstop;
				toolStripButtonStore.ToolTipText = "Stop storing measurements";
				toolStripComboBoxRate.Enabled = false;
				toolStripButtonOpen.Enabled = false;
				toolStripButtonSave.Enabled = false;
				toolStripButtonXls.Enabled = false;
				
			}
			else
			{
				toolStripButtonStore.Image = BTDMMlab.Properties.Resources.BTDMMstore;
				toolStripButtonStore.ToolTipText = "Start storing measurements";
				toolStripComboBoxRate.Enabled = true;
				toolStripButtonOpen.Enabled = true;
				toolStripButtonSave.Enabled = (StoringNum > 0);
				toolStripButtonXls.Enabled = (StoringNum > 0);
			}
		}

		/// <summary>
		/// change storing measurements data status
		/// </summary>
		/// <param name="mode">-2 = na, 0 = Close, 1 = Open, -1 = toggle </param>
		private void SetStoring(int mode)
		{
			// Mode -2 means no device: storing off and the store button disabled.
			if (mode == -2)
			{
				toolStripButtonStore.Enabled = false;
				StoringON = false;
				SetStoringButtons();
				return;
			}
			toolStripButtonStore.Enabled = true;
			if (mode == 0 || (mode == -1 && StoringON))
			{
				// Stopping keeps StoringNum and the records, so they can be saved or exported
				// afterwards.
				StoringON = false;
				SetStoringButtons();
			}
			else if (mode == 1 || (mode == -1 && !StoringON))
			{
				if (myDevice.PortOpened != string.Empty)
				{
					// The rate comes from the combo box at start. StoringNum = 0 makes the reading
					// thread begin a new run on its next pass, resetting its accumulators and the
					// start time.
					StoringRateInx = toolStripComboBoxRate.SelectedIndex;
					if (StoringRateInx < 0 || StoringRateInx > SamplingRateValue.Length)
					{
						StoringRateInx = 0;
					}
					StoringNum = 0;
					StoringON = true;
					SetStoringButtons();
					toolStripButtonLogger_Fun(1);
				}
				else
				{
					// Without an open port, a start request leaves storing off.
					StoringON = false;
					SetStoringButtons();
				}
			}
		}
		/// <summary>
		/// property to access to the measured value thread-safe
		/// </summary>
		internal DeviceClass.MeasurementResultValue MeasuredVal
		{
			get
			{
				// Callers get a new MeasurementResultValue built from myMeasuredVal while the lock
				// is held, so they never see it in the middle of being replaced by the thread.
				DeviceClass.MeasurementResultValue vRet;
				lock (this.MeasuredValLocker)
				{
					vRet = new DeviceClass.MeasurementResultValue(myMeasuredVal);
				}
				return vRet;
			}
		}

		/// <summary>
		/// close device, threads, storing, etc.
		/// </summary>
		private void StopDevice()
		{
			// Storing is switched off first, so the thread adds no further records while it is
			// being stopped.
			SetStoring(-2);
			//
			flgMeasurementReadingStop = true;
			// Waits up to 3 s, in 100 ms steps, for the thread to end on its own and clear
			// threadMeasurementReading; only if the field is still set after that is the thread
			// aborted.
			int startTime = System.Environment.TickCount;
			while (threadMeasurementReading != null && System.Environment.TickCount - startTime < 3000)
			{
				System.Threading.Thread.Sleep(StoringTimeTickFactor);
			}
			try
			{
				if (threadMeasurementReading != null)
				{
					myCommonFun.dumpWrite("killing threadMeasurementReading");
					threadMeasurementReading.Abort();
					threadMeasurementReading = null;
				}
			}
			catch (System.Exception ee)
			{
				System.Windows.Forms.MessageBox.Show(ee.Message);
			}
			
			//
			if (myDevice != null)
			{
				// The port is closed only after the thread has stopped or been aborted.
				myDevice.ClosePort();
			}
			//
			lock (this.MeasuredValLocker)
			{
				// The shared value is reset to an empty one, so MeasuredVal readers see no reading
				// after disconnect.
				myMeasuredVal = new DeviceClass.MeasurementResultValue();
			}
		}

		private int SampleTimeDiffUsingFactor(System.DateTime t1, System.DateTime t2)
		{
			System.TimeSpan diffTime = t2 - t1;
			// Converts elapsed time to 1/100 s ticks. TotalSeconds already includes the fractional
			// part. For example, 2.5 s gives 250.
			return (int)(diffTime.TotalSeconds * StoringTimeTickFactor);
		}

		/// <summary>
		/// thread for continuous reading measured value
		/// </summary>
		private void MeasurementReadingProc()
		{
			// LastBLETime is the device timestamp of the last accumulated reading, and
			// StoringStartAbsTime the tick offset of the slot last handled. MinVal, MaxVal and
			// AvrVal accumulate within the current slot, LastVal holds its latest reading, and
			// CurVal the last stored current value, so only one gap record is written per empty
			// stretch.
			DateTime LastBLETime = DateTime.Now;
			int StoringStartAbsTime = 0;
			DeviceClass.MeasurementResultValue MinVal = new DeviceClass.MeasurementResultValue();
			DeviceClass.MeasurementResultValue MaxVal = new DeviceClass.MeasurementResultValue();
			DeviceClass.MeasurementResultValue AvrVal = new DeviceClass.MeasurementResultValue();
			DeviceClass.MeasurementResultValue CurVal = new DeviceClass.MeasurementResultValue();
			DeviceClass.MeasurementResultValue LastVal = new DeviceClass.MeasurementResultValue();
			DeviceClass.MeasurementResultValue.CompareResultStatus cmpRes;
			while (!flgMeasurementReadingStop)
			{
				if (myDevice != null)
				{
					// The whole pass runs under the lock, so MeasuredVal readers and the reset in
					// StopDevice never interleave with an update.
					lock (this.MeasuredValLocker)
					{
						//
						myMeasuredVal = myDevice.Measurement;
						// Once STORING_NUM_MAX records exist, nothing more is added, although
						// StoringON stays true.
						if (StoringON && StoringNum < STORING_NUM_MAX)
						{
							// update
							if (myMeasuredVal.vStatus != DeviceClass.MeasurementResultValueStatus.M_NOVALUE)
							{
								// A change of measurement group, such as a new meter function,
								// discards every record taken so far. A file therefore never mixes
								// units. A new run starts the accumulators afresh in the same way.
								if (StoringLastGroup != myMeasuredVal.iGroup || StoringNum == 0)
								{
									StoringLastGroup = myMeasuredVal.iGroup;
									StoringNum = 0;
									MinVal = new DeviceClass.MeasurementResultValue();
									MaxVal = new DeviceClass.MeasurementResultValue();
									AvrVal = new DeviceClass.MeasurementResultValue();
									CurVal = new DeviceClass.MeasurementResultValue();
									LastVal = new DeviceClass.MeasurementResultValue();
									StoringStartVal = new DeviceClass.MeasurementResultValue();
								}
								// A reading is accumulated only when its device timestamp differs
								// from the last one. This keeps the 100 ms polling loop from
								// counting the same sample twice.
								if (StoringNum == 0 || myMeasuredVal.mData.tTime != LastBLETime)
								{
									LastBLETime = myMeasuredVal.mData.tTime;
									LastVal = new DeviceClass.MeasurementResultValue(myMeasuredVal);
									//
									cmpRes = myMeasuredVal.CompareResult(MaxVal);
									if (cmpRes == DeviceClass.MeasurementResultValue.CompareResultStatus.CS_GT ||
										cmpRes == DeviceClass.MeasurementResultValue.CompareResultStatus.CS_NEW)
									{
										MaxVal = new DeviceClass.MeasurementResultValue(myMeasuredVal);
									}
									//
									cmpRes = myMeasuredVal.CompareResult(MinVal);
									if (cmpRes == DeviceClass.MeasurementResultValue.CompareResultStatus.CS_LS ||
										cmpRes == DeviceClass.MeasurementResultValue.CompareResultStatus.CS_NEW)
									{
										MinVal = new DeviceClass.MeasurementResultValue(myMeasuredVal);
									}
									AvrVal.AvrAdd(myMeasuredVal);
								}
							}
							//
							if (StoringNum == 0)
							{
								// initialize
								if (myMeasuredVal.vStatus != DeviceClass.MeasurementResultValueStatus.M_NOVALUE)
								{
									StoringStartTime = myMeasuredVal.mData.tTime;
								}
								else
								{
									StoringStartTime = System.DateTime.Now;
								}
							}
							// Elapsed time is rounded down to whole sampling periods, in ticks. At
							// 5 s (500 ticks) with 12.34 s elapsed: 1234 / 500 = 2, so
							// onLineTimeAbs = 1000. A slot is handled only when this exceeds the
							// last one, so once per period, and the first at once.
							int macroSampleTime = SampleTimeDiffUsingFactor(StoringStartTime, DateTime.Now); // 1/100 sec
							int macroStoringTime = SamplingRateValue[StoringRateInx] * StoringTimeTickFactor;
							macroSampleTime /= macroStoringTime;
							int onLineTimeAbs = macroSampleTime * macroStoringTime;
							if (StoringNum == 0 || onLineTimeAbs > StoringStartAbsTime)
							{
								StoringStartAbsTime = onLineTimeAbs;
								StoringData_TimeOffset[StoringNum] = onLineTimeAbs;
								// The slot held a reading, so the latest reading and the slot's
								// Min and Max are stored at index StoringNum, and the accumulators
								// restart for the next slot.
								if (LastVal.vStatus != DeviceClass.MeasurementResultValueStatus.M_NOVALUE)
								{
									CurVal  = new DeviceClass.MeasurementResultValue(LastVal);
									if (StoringStartVal.vStatus == DeviceClass.MeasurementResultValueStatus.M_NOVALUE)
									{
										StoringStartVal = new DeviceClass.MeasurementResultValue(LastVal);
									}
									System.Buffer.BlockCopy(LastVal.mData.bBuf, 0, StoringData_Bytes_Cur, StoringNum * DeviceClass.MEASUREMENT_BYTES_SIZE, DeviceClass.MEASUREMENT_BYTES_SIZE);
									System.Buffer.BlockCopy( MinVal.mData.bBuf, 0, StoringData_Bytes_Min, StoringNum * DeviceClass.MEASUREMENT_BYTES_SIZE, DeviceClass.MEASUREMENT_BYTES_SIZE);
									System.Buffer.BlockCopy( MaxVal.mData.bBuf, 0, StoringData_Bytes_Max, StoringNum * DeviceClass.MEASUREMENT_BYTES_SIZE, DeviceClass.MEASUREMENT_BYTES_SIZE);
									//
									MinVal = new DeviceClass.MeasurementResultValue();
									MaxVal = new DeviceClass.MeasurementResultValue();
									AvrVal = new DeviceClass.MeasurementResultValue();
									LastVal = new DeviceClass.MeasurementResultValue();
									//
									StoringNum ++;
								}
								else if (CurVal.vStatus != DeviceClass.MeasurementResultValueStatus.M_NOVALUE)
								{
									CurVal = new DeviceClass.MeasurementResultValue();
									System.Buffer.BlockCopy(DeviceClass.MeasurementResultData.IllegalBuf, 0, StoringData_Bytes_Cur, StoringNum * DeviceClass.MEASUREMENT_BYTES_SIZE, DeviceClass.MEASUREMENT_BYTES_SIZE);
									System.Buffer.BlockCopy(DeviceClass.MeasurementResultData.IllegalBuf, 0, StoringData_Bytes_Min, StoringNum * DeviceClass.MEASUREMENT_BYTES_SIZE, DeviceClass.MEASUREMENT_BYTES_SIZE);
									System.Buffer.BlockCopy(DeviceClass.MeasurementResultData.IllegalBuf, 0, StoringData_Bytes_Max, StoringNum * DeviceClass.MEASUREMENT_BYTES_SIZE, DeviceClass.MEASUREMENT_BYTES_SIZE);
									//
									MinVal = new DeviceClass.MeasurementResultValue();
									MaxVal = new DeviceClass.MeasurementResultValue();
									AvrVal = new DeviceClass.MeasurementResultValue();
									LastVal = new DeviceClass.MeasurementResultValue();
									//
									StoringNum ++;
								}
							}
						}
					}
				}
				// wait
				System.Threading.Thread.Sleep(StoringTimeTickFactor);
			}
			// Clearing the field is what the wait loop in StopDevice watches for.
			threadMeasurementReading = null;
			//
			lock (this.MeasuredValLocker)
			{
				myMeasuredVal = new DeviceClass.MeasurementResultValue();
			}
		}

		/// <summary>
		/// check logging time and eventually update statusbar information
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Runs every 500 ms (the designer interval) on the UI thread and shows the record
			// count while storing or while records exist.
			string upd;
			if (StoringON || StoringNum > 0)
			{
				upd = "Number of records: " + StoringNum.ToString();
			}
			else
			{
				upd = string.Empty;
			}
			if (toolStripInfo.Text != upd)
			{
				toolStripInfo.Text = upd;
			}
			//
			if (StoringNum > 0 && !toolStripButtonSave.Enabled)
			{
				toolStripButtonSave.Enabled = true;
			}
			else if (StoringNum == 0 && toolStripButtonSave.Enabled)
			{
				toolStripButtonSave.Enabled = false;
			}
			//
			if (StoringNum > 0 && !toolStripButtonXls.Enabled)
			{
				toolStripButtonXls.Enabled = true;
			}
			else if (StoringNum == 0 && toolStripButtonXls.Enabled)
			{
				toolStripButtonXls.Enabled = false;
			}
		}

		/// <summary>
		/// Keeps settings in static fields and stores them as XML under a properties root, in
		/// BTDMMlab.ini beside the executable; ReadConfig runs on Load and SaveConfig on close.
		/// </summary>
		static public class PropertyINI
		{
			/// <summary>
			/// The leading backslash is needed because the name is appended directly to the
			/// directory path.
			/// </summary>
			private const string INI_fname = @"\BTDMMlab.ini";
			/// <summary>
			/// WIN_NUM, the last member, gives the array length of 3 for WinPosition and WinSize.
			/// </summary>
			public enum WIN_INX : int { WIN_DIG = 0, WIN_LOG, WIN_REC, WIN_NUM };

			static public string lastPathOpen;
			static public string lastPathSave;
			static public string lastPortName;
			/// <summary>
			/// A width of 0 means no usable saved geometry for that window; ReadConfig sets it for
			/// defaults and for bad entries.
			/// </summary>
			static public Point[] WinPosition = new Point[(int)WIN_INX.WIN_NUM];
			static public Size[] WinSize = new Size[(int)WIN_INX.WIN_NUM];

			/// <summary>
			/// Prise en compte de la nouvelle position de la fenêtre fille
			/// qui se superpose éventuellement à l'icône de restauration de la fenêtre
			/// !!! A appeler à partir d'une fonction de l'événement Load() pas d'InitializeComponent() !!!
			/// </summary>
			/// <param name="formWin"></param>
			static public void FixWinPos(System.Windows.Forms.Form formWin)
			{
				//
				// position
				Point wPoint = formWin.Location;
				//
				if (wPoint.X < 0 || wPoint.X > 2000)
				{
					// Each coordinate outside 0..2000 is set to 0; for example X = -30 becomes 0.
					wPoint.X = 0;
				}
				if (wPoint.Y < 0 || wPoint.Y > 2000)
				{
					wPoint.Y = 0;
				}
				// Location and Size are assigned only when they changed, so an in-range form is
				// not moved or resized.
				if (formWin.Location != wPoint)
				{
					formWin.Location = wPoint;
				}
				//
				// size
				Size wSize= formWin.Size;
				if (wSize.Width < 50 || wSize.Width > 2000)
				{
					// A width or height outside 50..2000 becomes 50 rather than the nearest bound,
					// so 2500 also becomes 50.
					wSize.Width = 50;
				}
				if (wSize.Height < 50 || wSize.Height > 2000)
				{
					wSize.Height  = 50;
				}
				if (formWin.Size != wSize)
				{
					formWin.Size = wSize;
				}
			}

			static public void ReadConfig()
			{
				// Defaults are set first, and any element found in the file replaces them.
				lastPathOpen = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				lastPathSave = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				lastPortName = "COM1";
				for (int i = 0; i < (int)WIN_INX.WIN_NUM; i ++)
				{
					WinPosition[i].X = 0;
					WinPosition[i].Y = 0;
					WinSize[i].Width = 0;
					WinSize[i].Height = 0;
				}
				string fPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				string fName = fPath + INI_fname;
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				// With no resolver, external references in the file are not fetched while loading.
				doc.XmlResolver = null;
				try
				{
					// A missing or malformed file throws here, shows a message and keeps the
					// defaults.
					doc.Load(fName);
					// Only the first element with each name is used, wherever it sits; a missing
					// element keeps its default.
					System.Xml.XmlNode node = doc.GetElementsByTagName("openPath").Item(0);
					if (node != null)
					{
						lastPathOpen = node.InnerText;
					}
					//
					node = doc.GetElementsByTagName("savePath").Item(0);
					if (node != null)
					{
						lastPathSave = node.InnerText;
					}
					//
					node = doc.GetElementsByTagName("port").Item(0);
					if (node != null)
					{
						lastPortName = node.InnerText;
					}
					//
					for (int i = 0; i < (int)WIN_INX.WIN_NUM; i++)
					{
						string nodeName = string.Format("window_{0}", i);
						node = doc.GetElementsByTagName(nodeName).Item(0);
						if (node != null)
						{
							nodeName = node.InnerText;
							// An entry has the form x,y,w,h and is taken only if all four values
							// parse, the position lies within 0..2000 and the size within
							// 50..2000.
							string[] values = nodeName.Split(new char[1] {','});
							int xLoc, yLoc, xWide, yWide;
							if (values.Length == 4 &&
								int.TryParse(values[0], out xLoc) && xLoc >= 0 && xLoc <= 2000 &&
								int.TryParse(values[1], out yLoc) && yLoc >= 0 && yLoc <= 2000 &&
								int.TryParse(values[2], out xWide) && xWide >= 50 && xWide <= 2000 &&
								int.TryParse(values[3], out yWide) && yWide >= 50 && yWide <= 2000)
							{
								WinPosition[i].X = xLoc;
								WinPosition[i].Y = yLoc;
								WinSize[i].Width = xWide;
								WinSize[i].Height = yWide;
							}
							else
							{
								// A rejected entry gets Width 0 as its marker, while X, Y and
								// Height keep their zero defaults.
								WinSize[i].Width = 0;
							}
						}
					}				
				}
				catch (System.Exception e)
				{
					MessageBox.Show("Can't read INI file\r\n" + e.Message);
				}
			}
			
			static public void SaveConfig()
			{
				string fPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				string fName = fPath + INI_fname;
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				try
				{
					// The file is rebuilt from scratch on every save, with window entries in the
					// same x,y,w,h form ReadConfig expects, zero widths included.
					System.Xml.XmlNode properties = doc.CreateElement("properties");
					doc.AppendChild(properties);
					//
					System.Xml.XmlNode node = doc.CreateElement("openPath");
					node.InnerText = lastPathOpen;
					properties.AppendChild(node);
					//
					node = doc.CreateElement("savePath");
					node.InnerText = lastPathSave;
					properties.AppendChild(node);
					//
					node = doc.CreateElement("port");
					node.InnerText = lastPortName;
					properties.AppendChild(node);
					//
					for (int i = 0; i < (int)WIN_INX.WIN_NUM; i++)
					{
						string nodeName = string.Format("window_{0}", i);
						node = doc.CreateElement(nodeName);
						node.InnerText = string.Format("{0},{1},{2},{3}", WinPosition[i].X, WinPosition[i].Y, WinSize[i].Width, WinSize[i].Height);
						properties.AppendChild(node);
					}
					// The file is overwritten; a failure, such as a folder without write access,
					// only shows a message.
					doc.Save(fName);
				}
				catch (System.Exception e)
				{
					MessageBox.Show("Can't save INI file\r\n" + e.Message);
				}
			}
		}

	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace BTDMMlab
{
	/// <summary>
	/// Debug dump of the program: time-stamped lines in a file beside the program. Lines are
	/// kept in memory until dumpStopBuffering, and are written straight through after it.
	/// </summary>
	public class MyCommonFun
	{
		private const string DUMP_fname = "BTDMMlab.dump.txt";

		public bool dumpON = false;
		private bool dumpBuffering = true;
		private List<string> dumpBuffer = new List<string>();
		private StreamWriter dumpFile = null;
		private object dumpLocker = new object();

		public void InitializeDump()
		{
			string fName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), DUMP_fname);
			try
			{
				dumpFile = new StreamWriter(fName, false);
				dumpON = true;
			}
			catch (Exception)
			{
				dumpFile = null;
				dumpON = false;
			}
		}

		public void dumpWrite(string sText)
		{
			if (!dumpON)
			{
				return;
			}
			string sLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + sText;
			lock (dumpLocker)
			{
				if (dumpBuffering)
				{
					dumpBuffer.Add(sLine);
					return;
				}
				dumpFile.WriteLine(sLine);
				dumpFile.Flush();
			}
		}

		public void dumpStopBuffering()
		{
			if (!dumpON)
			{
				return;
			}
			lock (dumpLocker)
			{
				dumpBuffering = false;
				foreach (string sLine in dumpBuffer)
				{
					dumpFile.WriteLine(sLine);
				}
				dumpBuffer.Clear();
				dumpFile.Flush();
			}
		}

		/// <summary>
		/// Millisecond tick count that is never 0, since 0 stands for "no value yet".
		/// </summary>
		public int GetTickCountNZ()
		{
			int tick = Environment.TickCount;
			return (tick == 0) ? 1 : tick;
		}
	}
}

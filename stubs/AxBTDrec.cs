// Stand-in for the AxBTDLib wrapper of the BTDrec Y-T recorder ActiveX control, which can't be
// had here; it takes frmRec's sample lines through BTDLib._DBTDrec and draws them as plain lines.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace AxBTDLib
{
	public class AxBTDrec : Control, System.ComponentModel.ISupportInitialize, BTDLib._DBTDrec
	{
		private struct Sample
		{
			public DateTime Time;
			public double Cur, Min, Max;	// in the base unit; NaN when not plotted or absent
			public string CurText;
			public int CurPrefix;
		}

		private const string TimeFormat = "dd-MM-yyyy HH:mm:ss.ffff";
		private static readonly string[] PrefixText = { "p", "n", "µ", "m", "", "k", "M", "G", "T" };

		private readonly List<Sample> samples = new List<Sample>();
		private string unit = "";

		public AxBTDrec()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			BackColor = Color.Black;
		}

		/// <summary>Number of samples in the current run.</summary>
		public int SampleCount
		{
			get { return samples.Count; }
		}

		/// <summary>Unit of the current run (the last non-empty unit received), "" before any.</summary>
		public string Unit
		{
			get { return unit; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public new void Resize(short width, short height)
		{
			Size = new Size(width, height);
		}

		/// <summary>
		/// "*" starts a new run. Any other line is "time;unit;value;prefix", optionally followed by
		/// ";value;prefix" for min and for max. Malformed lines are ignored.
		/// </summary>
		public void AddSample(string lpszSampleText)
		{
			if (lpszSampleText == null) return;
			if (lpszSampleText.Trim() == "*")
			{
				samples.Clear();
				unit = "";
				Invalidate();
				return;
			}
			string[] parts = lpszSampleText.Split(';');
			if (parts.Length < 4) return;
			Sample s = new Sample();
			// frmRec formats the time with the current culture, so that is tried after the invariant one.
			if (!DateTime.TryParseExact(parts[0], TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out s.Time) &&
				!DateTime.TryParseExact(parts[0], TimeFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out s.Time))
			{
				return;
			}
			int minPrefix = 0, maxPrefix = 0;
			if (!int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out s.CurPrefix)) return;
			if (parts.Length >= 6 && !int.TryParse(parts[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out minPrefix)) return;
			if (parts.Length >= 8 && !int.TryParse(parts[7], NumberStyles.Integer, CultureInfo.InvariantCulture, out maxPrefix)) return;
			s.CurText = parts[2].Trim();
			s.Cur = ParseValue(parts[2], s.CurPrefix);
			s.Min = parts.Length >= 6 ? ParseValue(parts[4], minPrefix) : double.NaN;
			s.Max = parts.Length >= 8 ? ParseValue(parts[6], maxPrefix) : double.NaN;
			if (parts[1].Trim() != "") unit = parts[1].Trim();
			samples.Add(s);
			Invalidate();
		}

		// Display string to base-unit value. Overload ("L"), dashes, blanks inside the digits or
		// an empty display give NaN, so the value is not plotted.
		private static double ParseValue(string text, int prefix)
		{
			string t = text.Trim();
			bool negative = t.StartsWith("-");
			if (negative) t = t.Substring(1).TrimStart();
			double v;
			if (t.Length == 0 || !double.TryParse(t, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out v))
			{
				return double.NaN;
			}
			v *= Math.Pow(1000, prefix);
			return negative ? -v : v;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			if (samples.Count == 0) return;

			Sample last = samples[samples.Count - 1];
			string lastText = last.CurText;
			if (last.CurPrefix >= -4 && last.CurPrefix <= 4) lastText += " " + PrefixText[last.CurPrefix + 4] + unit;
			else lastText += " E" + (last.CurPrefix * 3) + " " + unit;
			g.DrawString("Unit: " + unit + "    Last: " + lastText, Font, Brushes.White, 4, 2);

			DateTime t0 = samples[0].Time, t1 = samples[0].Time;
			double lo = double.PositiveInfinity, hi = double.NegativeInfinity;
			foreach (Sample s in samples)
			{
				if (s.Time < t0) t0 = s.Time;
				if (s.Time > t1) t1 = s.Time;
				foreach (double v in new double[] { s.Cur, s.Min, s.Max })
				{
					if (double.IsNaN(v)) continue;
					lo = Math.Min(lo, v);
					hi = Math.Max(hi, v);
				}
			}
			if (lo > hi) return;	// nothing plottable
			// A flat line gets a range around it; otherwise 5 % headroom keeps lines off the frame.
			double pad = hi > lo ? (hi - lo) * 0.05 : lo == 0 ? 1 : Math.Abs(lo) * 0.1;
			lo -= pad;
			hi += pad;

			int top = Font.Height + 6;
			RectangleF area = new RectangleF(4, top, Width - 8, Height - top - 4);
			if (area.Width <= 0 || area.Height <= 0) return;
			using (Pen frame = new Pen(Color.DimGray))
			{
				g.DrawRectangle(frame, area.X, area.Y, area.Width, area.Height);
			}
			g.DrawString(hi.ToString("G5", CultureInfo.InvariantCulture) + " " + unit, Font, Brushes.Gray, area.X + 2, area.Y + 2);
			g.DrawString(lo.ToString("G5", CultureInfo.InvariantCulture) + " " + unit, Font, Brushes.Gray, area.X + 2, area.Bottom - Font.Height - 2);

			double span = (t1 - t0).Ticks;
			using (Pen curPen = new Pen(Color.Lime, 2))
			using (Pen minPen = new Pen(Color.DeepSkyBlue, 1))
			using (Pen maxPen = new Pen(Color.OrangeRed, 1))
			{
				for (int series = 0; series < 3; series++)
				{
					Pen pen = series == 0 ? curPen : series == 1 ? minPen : maxPen;
					List<PointF> run = new List<PointF>();
					foreach (Sample s in samples)
					{
						double v = series == 0 ? s.Cur : series == 1 ? s.Min : s.Max;
						if (double.IsNaN(v))
						{
							DrawRun(g, pen, run);	// a value that is not plotted breaks the line
							continue;
						}
						float x = span > 0 ? area.X + (float)((s.Time - t0).Ticks / span * area.Width) : area.X + area.Width / 2;
						float y = area.Bottom - (float)((v - lo) / (hi - lo) * area.Height);
						run.Add(new PointF(x, y));
					}
					DrawRun(g, pen, run);
				}
			}
		}

		private static void DrawRun(Graphics g, Pen pen, List<PointF> run)
		{
			if (run.Count == 1)
			{
				using (Brush brush = new SolidBrush(pen.Color))
				{
					g.FillRectangle(brush, run[0].X - 1, run[0].Y - 1, 3, 3);
				}
			}
			else if (run.Count > 1)
			{
				g.DrawLines(pen, run.ToArray());
			}
			run.Clear();
		}
	}
}

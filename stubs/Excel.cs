// Stand-in for the spreadsheet program's automation interface (Excel interop), which can't be
// had here; it only keeps the cells the export writes and prints each write to standard output.
using System;
using System.Collections.Generic;

namespace Excel
{
	public enum XlVAlign
	{
		xlVAlignCenter
	}

	public class Application
	{
		public Application()
		{
			Workbooks = new Workbooks();
		}

		public bool Visible { get; set; }

		public Workbooks Workbooks { get; private set; }

		public void Quit()
		{
		}
	}

	public class Workbooks
	{
		/// <summary>Returns a new workbook with one empty sheet; the template is ignored.</summary>
		public _Workbook Add(object template)
		{
			return new _Workbook();
		}
	}

	public class _Workbook
	{
		private readonly _Worksheet sheet = new _Worksheet();

		public object ActiveSheet
		{
			get { return sheet; }
		}

		public void Close(object saveChanges, object fileName, object routeWorkbook)
		{
		}
	}

	public class _Worksheet
	{
		internal readonly Dictionary<long, object> values = new Dictionary<long, object>();

		public _Worksheet()
		{
			Cells = new Range(this, 1, 1);
		}

		/// <summary>All cells; Cells[row, column] is 1-based like the real one.</summary>
		public Range Cells { get; private set; }

		/// <summary>Range from cell1 to cell2 in "A1" notation; only cell1 sets where it starts.</summary>
		public Range get_Range(object cell1, object cell2)
		{
			string a1 = Convert.ToString(cell1).ToUpperInvariant();
			int row = 0, column = 0;
			foreach (char c in a1)
			{
				if (c >= 'A' && c <= 'Z') column = column * 26 + (c - 'A' + 1);
				else if (c >= '0' && c <= '9') row = row * 10 + (c - '0');
			}
			return new Range(this, Math.Max(row, 1), Math.Max(column, 1));
		}
	}

	public class Range
	{
		private readonly _Worksheet sheet;
		private readonly int firstRow, firstColumn;

		internal Range(_Worksheet sheet, int firstRow, int firstColumn)
		{
			this.sheet = sheet;
			this.firstRow = firstRow;
			this.firstColumn = firstColumn;
			Font = new Font();
		}

		/// <summary>Cell relative to the range's top-left cell (1-based). Writes are printed.</summary>
		public object this[object row, object column]
		{
			get
			{
				object value;
				sheet.values.TryGetValue(Key(row, column), out value);
				return value;
			}
			set
			{
				long key = Key(row, column);
				sheet.values[key] = value;
				Console.WriteLine("Excel cell {0},{1}: {2}", key >> 32, (int)key, value);
			}
		}

		// Absolute row in the high 32 bits, absolute column in the low 32 bits.
		private long Key(object row, object column)
		{
			long r = firstRow + Convert.ToInt32(row) - 1;
			long c = firstColumn + Convert.ToInt32(column) - 1;
			return (r << 32) | (uint)c;
		}

		public Font Font { get; private set; }

		public object VerticalAlignment { get; set; }

		public object ColumnWidth { get; set; }

		public Range EntireColumn
		{
			get { return new Range(sheet, 1, firstColumn); }
		}
	}

	public class Font
	{
		public object Bold { get; set; }
	}
}

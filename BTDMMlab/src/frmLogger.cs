/*
 * Shows the parent window's stored measurements as rows of time, current, minimum and maximum in a
 * details-view list inside a single MDI child window. GetChildInstance builds the one static
 * instance on first use, or reuses it, and places it from the sizes kept in
 * frmMDIMain.PropertyINI. On each tick a timer compares the list with the parent's
 * StoringStartTime and StoringNum. It clears the rows when a new series starts and appends rows
 * only for samples not yet shown. Resize and ResizeEnd write the window's place back to
 * PropertyINI, and FormClosed clears the static references so the next GetChildInstance builds a
 * new form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BTDMMlab
{
    public class frmLogger : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ListView listView1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // listView1
            // 
            this.listView1.AutoArrange = false;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Margin = new System.Windows.Forms.Padding(0);
            this.listView1.Name = "listView1";
            this.listView1.ShowGroups = false;
            this.listView1.Size = new System.Drawing.Size(433, 252);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // frmLogger
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 264);
            this.ControlBox = false;
            this.Controls.Add(this.listView1);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "frmLogger";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Logger";
            this.Load += new System.EventHandler(this.frmLogger_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmLogger_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLogger_FormClosing);
            this.Resize += new System.EventHandler(this.frmLogger_Resize);
            this.ResizeEnd += new System.EventHandler(this.frmLogger_ResizeEnd);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Start time of the series currently listed. Each tick compares it with the parent's
        /// StoringStartTime to spot a new series, and row times are offsets from it.
        /// </summary>
        private System.DateTime myStoringStartTime = System.DateTime.Now;

        public frmLogger()
        {
            InitializeComponent();
        }

        private static Point winPos = new Point(0,0);
        private static Size  winSize = new Size(0, 0);
        private static Size  clientSize = new Size(0, 0);
        /// <summary>
        /// True once a Resize has seen the form maximized, so the next Resize, after it is
        /// restored, still saves the place and then clears the flag.
        /// </summary>
        private static bool wasMaximized = false;

        /// <summary>
        /// The one shared instance: null until the first GetChildInstance and again after
        /// FormClosed; a hidden form keeps it set.
        /// </summary>
        static frmLogger m_Childform;
        static frmMDIMain parentMDIMain;
        /// <summary>
        /// Returns the same form on every call while it exists. Location and size are applied on
        /// each call, not only at creation. FixWinPos then runs before the client rectangle is
        /// read, so the list fills whatever client area the form ends with.
        /// </summary>
        public static frmLogger GetChildInstance(frmMDIMain _parentMDIMain)
        {
            winPos = frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG];
            winSize = frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG];
            if (m_Childform == null)
            {
                wasMaximized = false;
                m_Childform = new frmLogger();
                m_Childform.MdiParent = _parentMDIMain;
                parentMDIMain = _parentMDIMain;

                // The timer is started only here, when the form is created, and it keeps running
                // while the form is hidden.
                m_Childform.timer1.Enabled = true;
                // No stored size, so the window goes at one third of the parent's free space. For
                // example, a parent 900 wide and a window 600 wide give X = 100. That place becomes
                // the stored one, so later calls keep it.
                if (winSize.Width <= 0)
                {
                    winPos.X = (parentMDIMain.ClientSize.Width - m_Childform.Width) / 3;
                    winPos.Y = (parentMDIMain.ClientAreaHeightWithoutToolStrip - m_Childform.Height) / 3;
                    winSize = m_Childform.Size;
                    frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG] = winPos;
                    frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG] = winSize;
                }
            }
            m_Childform.Location = winPos;
            m_Childform.Size = winSize;
            frmMDIMain.PropertyINI.FixWinPos(m_Childform);
            clientSize = m_Childform.ClientRectangle.Size;
            m_Childform.listView1.Size = clientSize;
            return m_Childform;
        }

        /// <summary>
        /// Adds the four columns, each as wide as a sample text measured in the form's font plus
        /// padding. The margins are 0 from InitializeComponent, so extra is 12: a text measuring
        /// 110.6 pixels gives a column 122 wide.
        /// </summary>
        private void frmLogger_Load(object sender, System.EventArgs e)
        {
            Graphics graphik = listView1.CreateGraphics();
            int extra = 12 + listView1.Margin.Left + listView1.Margin.Right;

            listView1.Columns.Add("Time", (int)graphik.MeasureString("2012.12.31 00:00:00", this.Font).Width + extra);
            listView1.Columns.Add("Curr", (int)graphik.MeasureString("-0.0000 MOhm ACDC", this.Font).Width + extra);
            listView1.Columns.Add("Min", (int)graphik.MeasureString("-0.0000 MOhm", this.Font).Width + extra);
            listView1.Columns.Add("Max", (int)graphik.MeasureString("-0.0000 MOhm", this.Font).Width + extra);
            graphik.Dispose();
        }

        private void frmLogger_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_Childform = null;
            parentMDIMain = null;
        }

        /// <summary>
        /// A close by the user is cancelled and the form only hidden, so the instance, its rows and
        /// its timer survive and GetChildInstance returns it again. For any other close reason the
        /// timer stops and the close goes ahead.
        /// </summary>
        private void frmLogger_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
            else
            {
                timer1.Enabled = false;
            }
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (parentMDIMain == null || m_Childform == null)    return;

            // A changed start time means a new series, so every row is dropped and the loop below
            // rebuilds from sample 0.
            if (myStoringStartTime != parentMDIMain.StoringStartTime)
            {
                listView1.Items.Clear();
                myStoringStartTime = parentMDIMain.StoringStartTime;
            }

            // The row count is the index of the next sample to show: with 5 rows and StoringNum 8,
            // samples 5, 6 and 7 are added. If StoringNum is not above the count, no row is added
            // or removed.
            if (listView1.Items.Count < parentMDIMain.StoringNum)
            {
                for (int i = listView1.Items.Count; i < parentMDIMain.StoringNum; i++)
                {
                    byte[] myMeasurementResultData = new byte[DeviceClass.MEASUREMENT_BYTES_SIZE];
                    // Sample i's record is the MEASUREMENT_BYTES_SIZE bytes starting at i times
                    // that size in the parent's flat current-value array.
                    System.Buffer.BlockCopy(parentMDIMain.StoringData_Bytes_Cur, i * DeviceClass.MEASUREMENT_BYTES_SIZE, myMeasurementResultData, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
                    DeviceClass.MeasurementResultData MeasurementResult = new DeviceClass.MeasurementResultData(myMeasurementResultData);
                    DeviceClass.MeasurementResultValue MeasurementResultCur = new DeviceClass.MeasurementResultValue(MeasurementResult);

                    // The stored offset is split by StoringTimeTickFactor: the quotient is added
                    // as seconds and the remainder, times 10, as milliseconds. With integer values
                    // and a factor of 100, an offset of 1234 gives 12 s and 340 ms.
                    DateTime sampleTime = myStoringStartTime.AddSeconds(parentMDIMain.StoringData_TimeOffset[i] / frmMDIMain.StoringTimeTickFactor);
                    sampleTime = sampleTime.AddMilliseconds((parentMDIMain.StoringData_TimeOffset[i] % frmMDIMain.StoringTimeTickFactor) * 10);

                    // Only whole seconds are shown, so the milliseconds just added do not appear
                    // in the row.
                    ListViewItem itm = new ListViewItem(sampleTime.ToString("dd-MM-yyyy HH:mm:ss"));
                    itm.SubItems.Add(MeasurementResultCur.sValueFull);

                    // Min and max come from the parallel arrays at the same offset, reusing the
                    // buffer; without them only the time and current columns are filled.
                    if (parentMDIMain.UseMinMaxValues())
                    {
                        System.Buffer.BlockCopy(parentMDIMain.StoringData_Bytes_Min, i * DeviceClass.MEASUREMENT_BYTES_SIZE, myMeasurementResultData, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
                        MeasurementResult = new DeviceClass.MeasurementResultData(myMeasurementResultData);
                        MeasurementResultCur = new DeviceClass.MeasurementResultValue(MeasurementResult);
                        itm.SubItems.Add(MeasurementResultCur.sValue + " " + MeasurementResultCur.sPrefixUnit);
                        System.Buffer.BlockCopy(parentMDIMain.StoringData_Bytes_Max, i * DeviceClass.MEASUREMENT_BYTES_SIZE, myMeasurementResultData, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
                        MeasurementResult = new DeviceClass.MeasurementResultData(myMeasurementResultData);
                        MeasurementResultCur = new DeviceClass.MeasurementResultValue(MeasurementResult);
                        itm.SubItems.Add(MeasurementResultCur.sValue + " " + MeasurementResultCur.sPrefixUnit);
                    }
                    listView1.Items.Add(itm);
                    // Scrolls after each added row so the newest one stays in view.
                    listView1.EnsureVisible(listView1.Items.Count - 1);         //the last one
                }
            }
        }
        /// <summary>
        /// Acts only when maximizing and on the first resize after it; ordinary moves and drags are
        /// saved in ResizeEnd. The place goes to PropertyINI but not to the static winPos and
        /// winSize, which GetChildInstance reloads from there.
        /// </summary>
        private void frmLogger_Resize(object sender, System.EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized || wasMaximized == true)
            {
                if (this.WindowState == FormWindowState.Maximized)
                {
                    wasMaximized = true;
                }
                else
                {
                    wasMaximized = false;
                }
                frmMDIMain.PropertyINI.FixWinPos(this);
                clientSize = this.ClientRectangle.Size;
                listView1.Size = clientSize;
                this.Refresh();

                frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG] = this.Location;
                frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG] = this.Size;
            }
        }

        /// <summary>
        /// Runs when the user finishes moving or sizing: clears the maximized flag, calls
        /// FixWinPos, refits the list and saves the place in both the statics and PropertyINI.
        /// </summary>
        private void frmLogger_ResizeEnd(object sender, System.EventArgs e)
        {
            wasMaximized = false;
            frmMDIMain.PropertyINI.FixWinPos(this);

            winPos = this.Location;
            winSize = this.Size;
            clientSize = this.ClientRectangle.Size;
            listView1.Size = clientSize;
            this.Refresh();

            frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG] = this.Location;
            frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_LOG] = this.Size;
        }

        /// <summary>
        /// Clears the rows only while the instance is live. The start time is kept, so the next
        /// tick finds fewer rows than StoringNum and lists every stored sample again.
        /// </summary>
        public void resetContents()
        {
            if (parentMDIMain != null && m_Childform != null)
            {
                listView1.Items.Clear();
                this.Refresh();
            }
        }
    }
}

/*
 * Feeds the parent window's stored measurements into a hosted ActiveX Y-T recorder control inside
 * a single MDI child window. GetChildInstance creates or reuses the one static instance and places
 * it from frmMDIMain.PropertyINI, and the constructor adds the control sized to the client area.
 * On each timer tick the form compares the parent's StoringStartTime and StoringNum with its own
 * copies and calls RecalculateData. That method sends a "*" marker after each reset, then one
 * semicolon-separated text for each sample not yet sent. FormClosed disposes the control and
 * clears the static references, so the next GetChildInstance builds a new form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AxBTDLib;

namespace BTDMMlab
{
    public class frmRec : Form
    {
        /// <summary>
        /// Runs only at garbage collection and just zeroes the two sample counters; it does not
        /// touch the control.
        /// </summary>
        ~frmRec()
        {
            myStoringNum = 0;
            myRecSampleNum = 0;
        }

        /// <summary>
        /// Start time of the series being sent. A change in the parent's StoringStartTime restarts
        /// the feed, and sample times are offsets from it.
        /// </summary>
        private System.DateTime myStoringStartTime = System.DateTime.Now;

        private static Point winPos = new Point(0, 0);
        private static Size  winSize = new Size(0, 0);
        private static Size  clientSize = new Size(0, 0);
        private static MyCommonFun myCommonFun;
        /// <summary>
        /// Created in the constructor rather than InitializeComponent, and disposed and set to null
        /// in FormClosed, which is why its uses check for null.
        /// </summary>
        private AxBTDLib.AxBTDrec axBTDrec1;

        /// <summary>
        /// Set while the form is maximized so the Resize that restores it still saves the place,
        /// then cleared.
        /// </summary>
        private static bool wasMaximized = false;

        /// <summary>
        /// Adds the recorder control after InitializeComponent, filling the designer's 726 by 539
        /// client area, with BeginInit/EndInit and suspended layout around its setup.
        /// </summary>
        public frmRec(MyCommonFun _myCommonFun)
        {
            myCommonFun = _myCommonFun;

            InitializeComponent();

            axBTDrec1 = new AxBTDLib.AxBTDrec();
            if (axBTDrec1 != null)
            {
                // axBTDrec1
 
                ((System.ComponentModel.ISupportInitialize)(axBTDrec1)).BeginInit();
                this.SuspendLayout();

                axBTDrec1.Enabled = true;
                axBTDrec1.Name = "axBTDrec1";
                axBTDrec1.TabIndex = 0;
                axBTDrec1.Location = new System.Drawing.Point(0, 0);
                axBTDrec1.Size = this.ClientSize;

                this.Controls.Add(axBTDrec1);
                ((System.ComponentModel.ISupportInitialize)(axBTDrec1)).EndInit();

                this.ResumeLayout(false);
            }
        }

        static frmRec m_Childform;
        static frmMDIMain parentMDIMain;

        /// <summary>
        /// Last parent StoringNum the timer has acted on.
        /// </summary>
        private int myStoringNum = 0;
        /// <summary>
        /// Index of the next sample to send to the control. 0 means not even the "*" marker has
        /// been sent since the last reset; -1 means the marker is sent but no sample yet.
        /// </summary>
        private int myRecSampleNum = 0;
        /// <summary>
        /// With a null parent it just returns the current instance, which may be null, and moves
        /// nothing. Otherwise location and size are reapplied on every call, and clientSize is set
        /// only when a default place is computed.
        /// </summary>
        public static frmRec GetChildInstance(frmMDIMain _parentMDIMain, MyCommonFun _myCommonFun)
        {
            if (_parentMDIMain == null)    return m_Childform;

            winPos = frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC];
            winSize = frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC];
            if (m_Childform == null)
            {
                wasMaximized = false;
                m_Childform = new frmRec(_myCommonFun);
                m_Childform.MdiParent = _parentMDIMain;
                parentMDIMain = _parentMDIMain;

                m_Childform.timer1.Enabled = true;
                // A width of 0 or less means no size was stored, so the window goes at two thirds
                // of the parent's free space. For example, a parent 900 wide and a window 600 wide
                // give X = 200. That place becomes the stored one, so later calls keep it.
                if (winSize.Width <= 0)
                {
                    winPos.X = (parentMDIMain.ClientSize.Width - m_Childform.Width) * 2 / 3;
                    winPos.Y = (parentMDIMain.ClientAreaHeightWithoutToolStrip - m_Childform.Height) * 2 / 3;
                    winSize = m_Childform.Size;
                    clientSize = m_Childform.ClientRectangle.Size;
                    frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC] = winPos;
                    frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC] = winSize;
                }
            }
            m_Childform.Location = winPos;
            m_Childform.Size = winSize;
            frmMDIMain.PropertyINI.FixWinPos(m_Childform);

            return m_Childform;
        }

        private void frmRec_Load(object sender, System.EventArgs e)
        {
            if (axBTDrec1 != null)
            {
                axBTDrec1.Location = new System.Drawing.Point(0, 0);
                axBTDrec1.Resize((short)ClientSize.Width, (short)ClientSize.Height);
            }
        }

        private void frmRec_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (axBTDrec1 != null)
            {
                axBTDrec1.Dispose();
                axBTDrec1 = null;
            }
            m_Childform = null;
            parentMDIMain = null;
        }

        /// <summary>
        /// The close is never cancelled, so a user close also ends the form and FormClosed then
        /// clears the instance.
        /// </summary>
        private void frmRec_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer1.Enabled = false;
        }

        /// <summary>
        /// Sends every parent sample from myRecSampleNum up to StoringNum to the control. After a
        /// reset the first call sends only "*" while myStoringNum is still 0. With 3 stored samples
        /// the next call sends samples 0 to 2 and leaves myRecSampleNum at 3; when StoringNum grows
        /// to 5, a later call sends only 3 and 4.
        /// </summary>
        private void RecalculateData()
        {
            if (parentMDIMain == null || axBTDrec1 == null) return;

            if (myRecSampleNum == 0)
            {
                axBTDrec1.AddSample("*");
                myRecSampleNum = -1;
            }

            // Only the marker goes out until the timer has recorded a nonzero count above what was
            // already sent; the -1 marker state starts the loop at 0.
            if (myStoringNum > 0 && myStoringNum > myRecSampleNum)
            {
                int iStart = myRecSampleNum;
                if (iStart < 0)
                {
                    iStart = 0;
                }
                // The loop runs to the parent's current StoringNum, which may already be past
                // myStoringNum.
                for (int i = iStart; i < parentMDIMain.StoringNum; i++)
                {
                    byte[] myMeasurementResultData = new byte[DeviceClass.MEASUREMENT_BYTES_SIZE];
                    System.Buffer.BlockCopy(parentMDIMain.StoringData_Bytes_Cur, i * DeviceClass.MEASUREMENT_BYTES_SIZE, myMeasurementResultData, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
                    DeviceClass.MeasurementResultData MeasurementResult = new DeviceClass.MeasurementResultData(myMeasurementResultData);
                    DeviceClass.MeasurementResultValue MeasurementResultCur = new DeviceClass.MeasurementResultValue(MeasurementResult);

                    // Seconds come from the quotient, and milliseconds from ten times the
                    // remainder, of the stored offset divided by StoringTimeTickFactor.
                    DateTime sampleTime = myStoringStartTime.AddSeconds(parentMDIMain.StoringData_TimeOffset[i] / frmMDIMain.StoringTimeTickFactor);
                    sampleTime = sampleTime.AddMilliseconds((parentMDIMain.StoringData_TimeOffset[i] % frmMDIMain.StoringTimeTickFactor) * 10);
                    // Each sample becomes the time with ten-thousandths of a second, then unit,
                    // value and prefix, all joined by ";". With min/max, the min value and prefix
                    // and then the max value and prefix are appended.
                    string sValCmp = sampleTime.ToString("dd-MM-yyyy HH:mm:ss.ffff") + ";";
                    sValCmp = sValCmp + MeasurementResultCur.sUnit + ";" + MeasurementResultCur.sValue + ";" + MeasurementResultCur.iPrefix;

                    if (parentMDIMain.UseMinMaxValues())
                    {
                        System.Buffer.BlockCopy(parentMDIMain.StoringData_Bytes_Min, i * DeviceClass.MEASUREMENT_BYTES_SIZE, myMeasurementResultData, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
                        MeasurementResult = new DeviceClass.MeasurementResultData(myMeasurementResultData);
                        MeasurementResultCur = new DeviceClass.MeasurementResultValue(MeasurementResult);
                        sValCmp = sValCmp + ";" + MeasurementResultCur.sValue + ";" + MeasurementResultCur.iPrefix;
                        System.Buffer.BlockCopy(parentMDIMain.StoringData_Bytes_Max, i * DeviceClass.MEASUREMENT_BYTES_SIZE, myMeasurementResultData, 0, DeviceClass.MEASUREMENT_BYTES_SIZE);
                        MeasurementResult = new DeviceClass.MeasurementResultData(myMeasurementResultData);
                        MeasurementResultCur = new DeviceClass.MeasurementResultValue(MeasurementResult);
                        sValCmp = sValCmp + ";" + MeasurementResultCur.sValue + ";" + MeasurementResultCur.iPrefix;
                    }
                    if (axBTDrec1 != null)
                    {
                        axBTDrec1.AddSample(sValCmp);
                    }
                    // Updated after each sample, so a later call resumes at the first unsent one.
                    myRecSampleNum = i + 1;
                }
            }
        }

        /// <summary>
        /// On a new series the counters are zeroed and RecalculateData sends only "*", since
        /// myStoringNum is 0. The second check in the same tick then sees any stored samples and
        /// sends them.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (parentMDIMain == null || m_Childform == null)    return;

            if (myStoringStartTime != parentMDIMain.StoringStartTime)
            {
                myStoringNum = 0;
                myRecSampleNum = 0;
                myStoringStartTime = parentMDIMain.StoringStartTime;
                RecalculateData();
                this.Refresh();
            }

            if (myStoringNum < parentMDIMain.StoringNum)
            {
                myStoringNum = parentMDIMain.StoringNum;
                RecalculateData();
                this.Refresh();
            }
        }

        /// <summary>
        /// Saves the place only when maximizing and on the first resize after it, but refits the
        /// recorder control to the client area on every size change.
        /// </summary>
        private void frmRec_Resize(object sender, System.EventArgs e)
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
                this.Refresh();

                frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC] = this.Location;
                frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC] = this.Size;
            }
            if (axBTDrec1 != null)
            {
                axBTDrec1.Location = new System.Drawing.Point(0, 0);
                axBTDrec1.Resize((short)ClientSize.Width, (short)ClientSize.Height);
            }
        }

        /// <summary>
        /// Saves the place after the user finishes a move or resize; the control itself is refitted
        /// by the Resize events.
        /// </summary>
        private void frmRec_ResizeEnd(object sender, System.EventArgs e)
        {
            wasMaximized = false;
            frmMDIMain.PropertyINI.FixWinPos(this);

            winPos = this.Location;
            winSize = this.Size;
            clientSize = this.ClientRectangle.Size;
            this.Refresh();

            frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC] = this.Location;
            frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_REC] = this.Size;
        }
        /// <summary>
        /// Zeroes both counters and lets RecalculateData send the "*" marker. The start time is
        /// kept, so the next tick sees StoringNum above 0 and sends every stored sample again.
        /// </summary>
        public void resetContents()
        {
            if (parentMDIMain != null && m_Childform != null)
            {
                myStoringNum = 0;
                myRecSampleNum = 0;
                RecalculateData();
                this.Refresh();
            }
        }

        /// <summary>
        /// Draws with the static clientSize, which is set only by ResizeEnd, by a maximize-related
        /// Resize and when GetChildInstance computes a default place; until then it is 0 by 0. At
        /// 726 by 539 the white top-left block is 363 by 269, the integer halves.
        /// </summary>
        private void frmRec_Paint(object sender, PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            using (SolidBrush black = new SolidBrush(Color.FromArgb(0, 0, 0)), white = new SolidBrush(Color.FromArgb(255, 255, 255)), green = new SolidBrush(Color.FromArgb(0, 255, 0)))
            using (Pen red = new Pen(Color.FromArgb(255, 0, 0)))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular))
            {
                e.Graphics.FillRectangle(black, 0, 0, clientSize.Width, clientSize.Height);
                e.Graphics.FillRectangle(white, 0, 0, clientSize.Width / 2, clientSize.Height / 2);

                e.Graphics.DrawLine(red, 0, 0, clientSize.Width, clientSize.Height);

                // Shows the last parent sample count the timer acted on.
                e.Graphics.DrawString("N = " + myStoringNum.ToString(), font, green, 10, 10);
            }
        }




        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmRec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(726, 539);
            this.ControlBox = false;
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "frmRec";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Y-T recorder";
            this.Load += new System.EventHandler(this.frmRec_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmRec_Paint);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmRec_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmRec_FormClosing);
            this.Resize += new System.EventHandler(this.frmRec_Resize);
            this.ResizeEnd += new System.EventHandler(this.frmRec_ResizeEnd);
            this.ResumeLayout(false);

        }


    }
}

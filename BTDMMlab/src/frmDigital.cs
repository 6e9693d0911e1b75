/*
 * A single MDI child window that shows the latest meter reading as digits, with its unit beside
 * them. The static accessor creates the window once, attaches it to the main form and starts a
 * timer. On each tick the timer reads MeasuredVal from the main form and updates the controls.
 * Position and size are taken from the settings when the window is shown and written back whenever
 * it moves. When the user closes the window it is only hidden, so the instance and its static
 * references stay until another close reason ends it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BTDMMlab.Classes;
using DigitalDisplay;

namespace BTDMMlab
{
	/// <summary>
	/// The Single Instance child
	/// </summary>
	public class frmDigital : System.Windows.Forms.Form
	{		
		//The single-instance form
		private static frmDigital m_Childform;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer1;
		private DigDisplay digDisplay1;
		private Label labelMode;
		private DigPanel digPanel1;

		private static frmMDIMain parentMDIMain = null;
		/// <summary>
		/// These are static so the last placement persists between calls. A width of zero or less
		/// means no size has been saved.
		/// </summary>
		static Point winPos = new Point(-1, -1);
		static Size winSize = new Size(0, 0);

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.digPanel1 = new DigitalDisplay.DigPanel();
			this.labelMode = new Label();
			this.digDisplay1 = new DigitalDisplay.DigDisplay();
			this.timer1 = new System.Windows.Forms.Timer(this.components);

			this.digPanel1.SuspendLayout();
			this.SuspendLayout();

			//
			// panel
			//
			this.digPanel1.BorderColor = System.Drawing.Color.Gray;
			this.digPanel1.BorderWidth = 2;
			this.digPanel1.Controls.Add(this.labelMode);
			this.digPanel1.Controls.Add(this.digDisplay1);
			this.digPanel1.GradientEndColor = System.Drawing.Color.Gray;
			this.digPanel1.GradientStartColor = System.Drawing.Color.White;
			this.digPanel1.Image = null;
			this.digPanel1.ImageLocation = new System.Drawing.Point(4, 4);
			this.digPanel1.Location = new System.Drawing.Point(0, 0);
			this.digPanel1.Movable = false;
			this.digPanel1.Name = "digPanel1";
			this.digPanel1.RoundCornerRadius = 15;
			this.digPanel1.ShadowOffSet = 7;
			this.digPanel1.Size = new System.Drawing.Size(310, 88);
			this.digPanel1.TabIndex = 0;

			this.labelMode.BackColor = System.Drawing.Color.Transparent;
			this.labelMode.Font = new Font("Arial Narrow", 20.25F, (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.labelMode.Location = new System.Drawing.Point(170,35);
			this.labelMode.Name = "labelMode";
			this.labelMode.Size = new System.Drawing.Size(123, 34);
			this.labelMode.TabIndex = 2;

			//
			// display
			//
			this.digDisplay1.BackColor = Color.Transparent;
			this.digDisplay1.DigitColor = System.Drawing.Color.Black;
			this.digDisplay1.DigitText = "";
			this.digDisplay1.Location = new System.Drawing.Point(12, 22);
			this.digDisplay1.Name = "digDisplay1";
			this.digDisplay1.Size = new System.Drawing.Size(152, 38);
			this.digDisplay1.TabIndex = 1;

			//
			// timer
			//
			this.timer1.Tick += new EventHandler(this.timer1_Tick);
					
			//
			// form
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(303, 82);
			this.ControlBox = false;
			this.Controls.Add(this.digPanel1);
			this.DoubleBuffered = true;
			this.MinimizeBox = false;
			this.Name = "frmDigital";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Digital display";
			this.Load += new EventHandler(this.frmDigital_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDigital_FormClosed);
			this.Move += new EventHandler(this.frmDigital_Move);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDigital_FormClosing);

			this.digPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public frmDigital()
		{
			InitializeComponent();
		}

		private void DisplayValue(string sValue, string sUnit)
		{
			digDisplay1.DigitText = sValue;
			labelMode.Text = sUnit;
		}

		//Display the single instance of the form
		public static frmDigital GetChildInstance(frmMDIMain _parentMDIMain)
		{
			winPos = frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_DIG];
			winSize = frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_DIG];

			if (m_Childform == null) 
			{
				m_Childform = new frmDigital();
				m_Childform.MdiParent = _parentMDIMain;
				parentMDIMain = _parentMDIMain;

				m_Childform.timer1.Enabled = true;
				
				m_Childform.FormBorderStyle = FormBorderStyle.FixedSingle;
			}

			// When no size is saved, the window falls back to (10, 10) and its designer size.
			if (winSize.Width <= 0)
			{
				winPos.X = 10;
				winPos.Y = 10;
				winSize = m_Childform.Size;
			}

			m_Childform.Location = winPos;
			m_Childform.Size = winSize;
			frmMDIMain.PropertyINI.FixWinPos(m_Childform);

			return m_Childform;
		}

		private void frmDigital_Load(object sender, EventArgs e)
		{
		}

		private void frmDigital_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			//Clear the form-level variable when the form closes
			//because the user clicked Exit on the parent form
			m_Childform = null;
			parentMDIMain = null;
		}

		private void frmDigital_FormClosing(object sender, FormClosingEventArgs e)
		{
			//Hide the form and cancel the Close operation
			if (e.CloseReason == CloseReason.UserClosing) 
			{
				// Cancelling keeps the instance, so GetChildInstance can show it again. Any other
				// close reason stops the timer and lets the form close.
				e.Cancel = true;
				this.Hide();
			} 
			else 
			{
				timer1.Enabled = false;
			}
		}

		private void frmDigital_Move(object sender, EventArgs e)
		{
			// FixWinPos runs before Location is read, so the position stored is the one left after
			// that call.
			frmMDIMain.PropertyINI.FixWinPos(this);
			winPos = Location;
			frmMDIMain.PropertyINI.WinPosition[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_DIG] = Location;
			frmMDIMain.PropertyINI.WinSize[(int)frmMDIMain.PropertyINI.WIN_INX.WIN_DIG] = Size;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			if (parentMDIMain != null && m_Childform != null)
			{
				DeviceClass.MeasurementResultValue v = parentMDIMain.MeasuredVal;

				string sval;
				string sumode;

				// Readings with no value show dashes with an empty unit.
				if (v.vStatus != DeviceClass.MeasurementResultValueStatus.M_NOVALUE)
				{
					sval = v.sValue;
					sumode = v.sPrefixUnitAdd;
				}
				else
				{
					sval = "----";
					sumode = string.Empty;
				}

				// The controls are set only when their text differs, so an unchanged reading
				// leaves them as they are.
				if(digDisplay1.DigitText != sval) digDisplay1.DigitText = sval;
				if(labelMode.Text != sumode) labelMode.Text = sumode;
			}
		}
	}
}

/*
 * A single-instance form with the same rounded digit panel layout as the digital display, filled
 * with fixed text and driven by no timer. The static accessor returns one live instance. The form
 * moves itself to 200 pixels from the top when it loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DigitalDisplay;

namespace BTDMMlab
{
	public class frmSChild : System.Windows.Forms.Form
	{		
		//The single-instance form
		private static frmSChild m_Childform;
		private System.ComponentModel.Container components;
		private DigDisplay digDisplay1;
		private Label labelMode;
		private DigPanel digPanel1;

		//Create an instance of the form
		public frmSChild()
		{
			InitializeComponent();
		}

		//Display the single instance of the form
		public static frmSChild GetChildInstance()
		{
			// The form is created on the first call, and again once it has been closed; while it
			// is open, the same instance is returned.
			if (m_Childform == null || m_Childform.IsDisposed) 
			{
				m_Childform = new frmSChild();
			}

			return m_Childform;
		}

		private void frmSChild_Load(object sender, System.EventArgs e)
		{
			this.Top = 200;
		}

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

		#region "Windows Form Designer generated code"

		private void InitializeComponent()
		{
			this.digPanel1 = new DigitalDisplay.DigPanel();
			this.labelMode = new Label();
			this.digDisplay1 = new DigitalDisplay.DigDisplay();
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
			this.labelMode.Text = "µA ACDC";

			//
			// display
			//
			this.digDisplay1.BackColor = Color.Transparent;
			this.digDisplay1.DigitColor = System.Drawing.Color.Black;
			this.digDisplay1.DigitText = "-1.2345";
			this.digDisplay1.Location = new System.Drawing.Point(12, 22);
			this.digDisplay1.Name = "digDisplay1";
			this.digDisplay1.Size = new System.Drawing.Size(152, 38);
			this.digDisplay1.TabIndex = 1;

			//
			// form
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(303, 81);
			this.Controls.Add(this.digPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;

			this.Name = "frmSChild";
			this.Text = "This is the Single Instance Child";
			this.Load += new System.EventHandler(this.frmSChild_Load);
			this.digPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

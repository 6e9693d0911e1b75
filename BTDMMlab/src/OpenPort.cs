/*
 * A dialog for choosing the serial port of a meter through a DeviceClass instance passed in by the
 * caller. The constructor fills the list of ports and picks either the first port or the one used
 * last. Search tries every port in turn until one opens, while Open tries only the chosen port. A
 * success shows the device version and port and relabels Cancel as OK, and the port name is
 * written to the shared settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;

namespace BTDMMlab
{
	/// <summary>
	/// Summary description for OpenPort.
	/// </summary>
	internal class OpenPort : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelInfo;
		private Button buttonClose;
		private Button buttonOpen;
		private ComboBox comboBoxCOM;
		private Button buttonSearch;
		
		private DeviceClass myDevice;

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonOpen = new System.Windows.Forms.Button();
			this.comboBoxCOM = new System.Windows.Forms.ComboBox();
			this.buttonSearch = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelInfo.Location = new System.Drawing.Point(14, 93);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(293, 23);
			this.labelInfo.TabIndex = 11;
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(232, 136);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 10;
			this.buttonClose.Text = "Cancel";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonOpen
			// 
			this.buttonOpen.Location = new System.Drawing.Point(14, 47);
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Size = new System.Drawing.Size(161, 29);
			this.buttonOpen.TabIndex = 9;
			this.buttonOpen.Text = "Open selected port";
			this.buttonOpen.UseVisualStyleBackColor = true;
			this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			// 
			// comboBoxCOM
			// 
			this.comboBoxCOM.FormattingEnabled = true;
			this.comboBoxCOM.Location = new System.Drawing.Point(202, 52);
			this.comboBoxCOM.Name = "comboBoxCOM";
			this.comboBoxCOM.Size = new System.Drawing.Size(105, 21);
			this.comboBoxCOM.TabIndex = 8;
			// 
			// buttonSearch
			// 
			this.buttonSearch.Location = new System.Drawing.Point(14, 12);
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Size = new System.Drawing.Size(161, 29);
			this.buttonSearch.TabIndex = 7;
			this.buttonSearch.Text = "Search ports for a DMM";
			this.buttonSearch.UseVisualStyleBackColor = true;
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// OpenPort
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(323, 171);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonOpen);
			this.Controls.Add(this.comboBoxCOM);
			this.Controls.Add(this.buttonSearch);
			this.Name = "OpenPort";
			this.Text = "OpenPort";
			this.ResumeLayout(false);

		}
		#endregion
		public OpenPort(DeviceClass _myDevice)
		{
			InitializeComponent();
			myDevice = _myDevice;

			myDevice.InitPorts();
			comboBoxCOM.Items.Clear();
			foreach (string p in myDevice.PortList)
			{
				comboBoxCOM.Items.Add(p);
				// The first port is selected at once, and a later port that matches the saved name
				// replaces it. With COM1, COM3 and COM5 and COM3 saved, the index goes to 0 and
				// then to 1.
				if (comboBoxCOM.Items.Count == 1 || frmMDIMain.PropertyINI.lastPortName == p)
				{
					comboBoxCOM.SelectedIndex = comboBoxCOM.Items.Count - 1;
				}
			}
		}

		private void buttonSearch_Click(object sender, System.EventArgs e)
		{
			myDevice.ClosePort();
			foreach (string p in myDevice.PortList)
			{
				labelInfo.Text = "Opening " + p + "...";
				// Repaints now, so the status text is visible while the open call holds the UI
				// thread.
				this.Refresh();
				if (myDevice.OpenPortByName(p))
				{ 
					labelInfo.Text = "Found BTDMM " + myDevice.DevVerStr + " (" + myDevice.PortOpened + ")";
					buttonClose.Text = "OK";
					// The port is recorded only on success, and the loop stops at the first port
					// that answers.
					frmMDIMain.PropertyINI.lastPortName = p;
					return;
				}
				buttonClose.Text = "Cancel";
			}
			labelInfo.Text = "Cannot find BTDMM";
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void buttonOpen_Click(object sender, System.EventArgs e)
		{
			myDevice.ClosePort();
			labelInfo.Text = "Opening " + comboBoxCOM.Text + "...";
			this.Refresh();
			// The name is saved before the attempt, so it is stored even when no meter answers.
			frmMDIMain.PropertyINI.lastPortName = comboBoxCOM.Text;
			if (myDevice.OpenPortByName(comboBoxCOM.Text))
			{
				labelInfo.Text = "Found BTDMM " + myDevice.DevVerStr + " (" + myDevice.PortOpened + ")";
				buttonClose.Text = "OK";
				return;
			}
			labelInfo.Text = "Cannot find BTDMM";
			buttonClose.Text = "Cancel";
			return;
		}




	}
}

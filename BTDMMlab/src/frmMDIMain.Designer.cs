namespace BTDMMlab
{
	partial class frmMDIMain
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
			
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMDIMain));
			mainMenu1 = new System.Windows.Forms.MainMenu(components);
			mnuFile = new System.Windows.Forms.MenuItem();
			mnuFileNewMultiple = new System.Windows.Forms.MenuItem();
			mnuFileNewSingle = new System.Windows.Forms.MenuItem();
			mnuFileClose = new System.Windows.Forms.MenuItem();
			mnuFileExit = new System.Windows.Forms.MenuItem();
			mnuWindow = new System.Windows.Forms.MenuItem();
			mnuWindowCascade = new System.Windows.Forms.MenuItem();
			mnuWindowTileVertical = new System.Windows.Forms.MenuItem();
			mnuWindowTileHorizontal = new System.Windows.Forms.MenuItem();
			mnuHelp = new System.Windows.Forms.MenuItem();
			mnuHelpAbout = new System.Windows.Forms.MenuItem();
			toolStrip1 = new System.Windows.Forms.ToolStrip();
			toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
			toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
			toolStripButtonXls = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			toolStripButtonConnect = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			toolStripComboBoxRate = new System.Windows.Forms.ToolStripComboBox();
			toolStripButtonStore = new System.Windows.Forms.ToolStripButton();
			toolStripInfo = new System.Windows.Forms.ToolStripLabel();
			toolStripButtonRec = new System.Windows.Forms.ToolStripButton();
			toolStripButtonLogger = new System.Windows.Forms.ToolStripButton();
			toolStripButtonDigital = new System.Windows.Forms.ToolStripButton();
			timer1 = new System.Windows.Forms.Timer(components);
			toolStrip1.SuspendLayout();
			SuspendLayout();
			// 
			// mainMenu1
			// 
			mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { mnuFile, mnuWindow, mnuHelp });
			// 
			// mnuFile
			// 
			mnuFile.Index = 0;
			mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { mnuFileNewMultiple, mnuFileNewSingle, mnuFileClose, mnuFileExit });
			mnuFile.Text = "&File";
			// 
			// mnuFileNewMultiple
			// 
			mnuFileNewMultiple.Index = 0;
			mnuFileNewMultiple.Text = "New &Multiple";
			mnuFileNewMultiple.Click += new System.EventHandler(mnuFileNewMultiple_Click);
			// 
			// mnuFileNewSingle
			// 
			mnuFileNewSingle.Index = 1;
			mnuFileNewSingle.Text = "New &Single";
			mnuFileNewSingle.Click += new System.EventHandler(mnuFileNewSingle_Click);
			// 
			// mnuFileClose
			// 
			mnuFileClose.Index = 2;
			mnuFileClose.Text = "&Close";
			mnuFileClose.Click += new System.EventHandler(mnuFileClose_Click);
			// 
			// mnuFileExit
			// 
			mnuFileExit.Index = 3;
			mnuFileExit.Text = "E&xit";
			mnuFileExit.Click += new System.EventHandler(mnuFileExit_Click);
			// 
			// mnuWindow
			// 
			mnuWindow.Index = 1;
			mnuWindow.MdiList = true;
			mnuWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { mnuWindowCascade, mnuWindowTileVertical, mnuWindowTileHorizontal });
			mnuWindow.Text = "&Window";
			// 
			// mnuWindowCascade
			// 
			mnuWindowCascade.Index = 0;
			mnuWindowCascade.Text = "&Cascade";
			mnuWindowCascade.Click += new System.EventHandler(mnuWindowCascade_Click);
			// 
			// mnuWindowTileVertical
			// 
			mnuWindowTileVertical.Index = 1;
			mnuWindowTileVertical.Text = "Tile &Vertical";
			mnuWindowTileVertical.Click += new System.EventHandler(mnuWindowTileVertical_Click);
			// 
			// mnuWindowTileHorizontal
			// 
			mnuWindowTileHorizontal.Index = 2;
			mnuWindowTileHorizontal.Text = "Tile &Horizontal";
			mnuWindowTileHorizontal.Click += new System.EventHandler(mnuWindowTileHorizontal_Click);
			// 
			// mnuHelp
			// 
			mnuHelp.Index = 2;
			mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { mnuHelpAbout });
			mnuHelp.Text = "&Help";
			// 
			// mnuHelpAbout
			// 
			mnuHelpAbout.Index = 0;
			mnuHelpAbout.Text = "&About...";
			mnuHelpAbout.Click += new System.EventHandler(mnuHelpAbout_Click);
			// 
			// toolStrip1
			// 
			toolStrip1.BackColor = System.Drawing.SystemColors.ButtonFace;
			toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripButtonOpen, toolStripButtonSave, toolStripButtonXls, toolStripSeparator2, toolStripButtonConnect, toolStripSeparator1, toolStripComboBoxRate, toolStripButtonStore, toolStripInfo, toolStripButtonRec, toolStripButtonLogger, toolStripButtonDigital });
			toolStrip1.Location = new System.Drawing.Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new System.Drawing.Size(890, 39);
			toolStrip1.TabIndex = 5;
			toolStrip1.Text = "toolStrip1";
			// 
			// toolStripButtonOpen
			// 
			toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonOpen.Image = global::BTDMMlab.Properties.Resources.BTDMMopen;
			toolStripButtonOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonOpen.Name = "toolStripButtonOpen";
			toolStripButtonOpen.Size = new System.Drawing.Size(50, 36);
			toolStripButtonOpen.Text = "Open measurement data file";
			toolStripButtonOpen.Click += new System.EventHandler(toolStripButtonOpen_Click);
			// 
			// toolStripButtonSave
			// 
			toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonSave.Image = global::BTDMMlab.Properties.Resources.BTDMMsave;
			toolStripButtonSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonSave.Name = "toolStripButtonSave";
			toolStripButtonSave.Size = new System.Drawing.Size(50, 36);
			toolStripButtonSave.Text = "Save measurement data file";
			toolStripButtonSave.Click += new System.EventHandler(toolStripButtonSave_Click);
			// 
			// toolStripButtonXls
			// 
			toolStripButtonXls.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonXls.Image = global::BTDMMlab.Properties.Resources.BTDMMxls;
			toolStripButtonXls.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonXls.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonXls.Name = "toolStripButtonXls";
			toolStripButtonXls.Size = new System.Drawing.Size(50, 36);
			toolStripButtonXls.Text = "Export data to Excel";
			toolStripButtonXls.Click += new System.EventHandler(toolStripButtonXls_Click);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
			// 
			// toolStripButtonConnect
			// 
			toolStripButtonConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonConnect.Image = global::BTDMMlab.Properties.Resources.BTDMMconn;
			toolStripButtonConnect.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonConnect.Name = "toolStripButtonConnect";
			toolStripButtonConnect.Size = new System.Drawing.Size(50, 36);
			toolStripButtonConnect.Text = "Connect to the multimeter";
			toolStripButtonConnect.Click += new System.EventHandler(toolStripButtonConnect_Click);
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
			// 
			// toolStripComboBoxRate
			// 
			toolStripComboBoxRate.AutoToolTip = true;
			toolStripComboBoxRate.DropDownWidth = 80;
			toolStripComboBoxRate.Name = "toolStripComboBoxRate";
			toolStripComboBoxRate.Size = new System.Drawing.Size(80, 39);
			toolStripComboBoxRate.ToolTipText = "Sampling rate";
			// 
			// toolStripButtonStore
			// 
			toolStripButtonStore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonStore.Image = global::BTDMMlab.Properties.Resources.BTDMMstore;
			toolStripButtonStore.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonStore.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonStore.Name = "toolStripButtonStore";
			toolStripButtonStore.Size = new System.Drawing.Size(50, 36);
			toolStripButtonStore.Text = "Store measurements";
			toolStripButtonStore.Click += new System.EventHandler(toolStripButtonStore_Click);
			// 
			// toolStripInfo
			// 
			toolStripInfo.Name = "toolStripInfo";
			toolStripInfo.Size = new System.Drawing.Size(16, 36);
			toolStripInfo.Text = "---";
			// 
			// toolStripButtonRec
			// 
			toolStripButtonRec.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			toolStripButtonRec.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonRec.Image = global::BTDMMlab.Properties.Resources.BTDMMrec;
			toolStripButtonRec.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonRec.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonRec.Name = "toolStripButtonRec";
			toolStripButtonRec.RightToLeft = System.Windows.Forms.RightToLeft.No;
			toolStripButtonRec.Size = new System.Drawing.Size(50, 36);
			toolStripButtonRec.Text = "Y-T recorder window";
			toolStripButtonRec.Click += new System.EventHandler(toolStripButtonRec_Click);
			// 
			// toolStripButtonLogger
			// 
			toolStripButtonLogger.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			toolStripButtonLogger.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonLogger.Image = global::BTDMMlab.Properties.Resources.BTDMMlogger;
			toolStripButtonLogger.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonLogger.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonLogger.Name = "toolStripButtonLogger";
			toolStripButtonLogger.Size = new System.Drawing.Size(50, 36);
			toolStripButtonLogger.Text = "Logger display";
			toolStripButtonLogger.Click += new System.EventHandler(toolStripButtonLogger_Click);
			// 
			// toolStripButtonDigital
			// 
			toolStripButtonDigital.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			toolStripButtonDigital.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripButtonDigital.Image = global::BTDMMlab.Properties.Resources.BTDMMdig;
			toolStripButtonDigital.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButtonDigital.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButtonDigital.Name = "toolStripButtonDigital";
			toolStripButtonDigital.Size = new System.Drawing.Size(50, 36);
			toolStripButtonDigital.Text = "Digital display";
			toolStripButtonDigital.Click += new System.EventHandler(toolStripButtonDigital_Click);
			// 
			// timer1
			// 
			timer1.Enabled = true;
			timer1.Interval = 500;
			timer1.Tick += new System.EventHandler(timer1_Tick);
			// 
			// frmMDIMain
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			BackColor = System.Drawing.SystemColors.AppWorkspace;
			BackgroundImage = global::BTDMMlab.Properties.Resources.win_bck;
			BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			ClientSize = new System.Drawing.Size(890, 534);
			Controls.Add(toolStrip1);
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			IsMdiContainer = true;
			Menu = mainMenu1;
			Name = "frmMDIMain";
			Text = "BTDMM Lab";
			Load += new System.EventHandler(frmMDIMain_Load);
			Scroll += new System.Windows.Forms.ScrollEventHandler(frmMDIMain_Scroll);
			FormClosed += new System.Windows.Forms.FormClosedEventHandler(frmMDIMain_FormClosed);
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuWindow;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuFileNewMultiple;
		private System.Windows.Forms.MenuItem mnuFileNewSingle;
		private System.Windows.Forms.MenuItem mnuFileClose;
		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.MenuItem mnuWindowCascade;
		private System.Windows.Forms.MenuItem mnuWindowTileVertical;
		private System.Windows.Forms.MenuItem mnuWindowTileHorizontal;
		private System.Windows.Forms.MenuItem mnuHelpAbout;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonConnect;
		private System.Windows.Forms.ToolStripButton toolStripButtonDigital;
		private System.Windows.Forms.ToolStripButton toolStripButtonLogger;
		private System.Windows.Forms.ToolStripButton toolStripButtonRec;
		private System.Windows.Forms.ToolStripButton toolStripButtonStore;
		private System.Windows.Forms.ToolStripLabel toolStripInfo;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripComboBox toolStripComboBoxRate;
		private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
		private System.Windows.Forms.ToolStripButton toolStripButtonSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonXls;
	}
}

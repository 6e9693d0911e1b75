/*
 * Creates the MDI parent form, keeps it in a static field where other code can reach it, and runs
 * the message loop on it. Any exception that escapes the loop is shown in a message box.
 */
using System;
using System.Windows.Forms;
using BTDMMlab;

namespace BTDMMlab.Classes
{
	public class clsGlobal
	{
		#region Public Fields
		// Define any global variables

		// Store a reference to the MDI parent form 
		public static frmMDIMain g_objfrmMDIMain;

		#endregion
	}

	#region Entry-Point Class
	public class clsMain
	{
		#region  "Main Code Entry Point"		
		/// <summary>
		/// Windows Forms needs a single-threaded apartment for its dialogs and clipboard.
		/// </summary>
		[STAThread]
		private static void Main() 
		{
			try
			{
				clsGlobal.g_objfrmMDIMain = new frmMDIMain();
				Application.Run(clsGlobal.g_objfrmMDIMain);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "BTDMMlab", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		#endregion
	}
	#endregion
}

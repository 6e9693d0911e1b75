/*
 * A plain MDI child form with no controls of its own; InitializeComponent only sets its base
 * scaling size, client size, name and caption.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace BTDMMlab
{
    public class frmMChild : Form
    {
	    private System.ComponentModel.Container components;
	    
	    public frmMChild()
	    {
		    InitializeComponent();
	    }

        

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
		

	    private void InitializeComponent()
	    {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(560, 437);
            this.Name = "frmMChild";
            this.Text = "This is multi Instance child";

	    }
    }
}

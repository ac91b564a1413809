//---------------------------------------------------
// About box of the program
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// Shows the program's name and purpose, and whether the dynamic advanced options are on.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private Label lblName;
		private Label lblPurpose;
		private Label lblOptions;
		private Button buttonApply;
		private System.ComponentModel.Container components = null;

		public frmAbout(bool dyn_AdvOptions)
		{
			InitializeComponent();
			// The options line is set here, after InitializeComponent, because its text depends on
			// the flag the caller passes; the designer code leaves lblOptions empty.
			lblOptions.Text = dyn_AdvOptions
				? "Advanced options for dynamic analysis are on (silt model, outcropping velocity input)."
				: "Advanced options for dynamic analysis are off.";
		}

		/// <summary>
		/// Releases the designer's component container only on an explicit dispose (disposing
		/// true), then lets the base form release its own controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblPurpose = new System.Windows.Forms.Label();
			this.lblOptions = new System.Windows.Forms.Label();
			this.buttonApply = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(12, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(456, 28);
			this.lblName.Text = "2-D Finite Element Analysis";
			// 
			// lblPurpose
			// 
			this.lblPurpose.Location = new System.Drawing.Point(12, 48);
			this.lblPurpose.Name = "lblPurpose";
			this.lblPurpose.Size = new System.Drawing.Size(456, 60);
			this.lblPurpose.Text = "Draws and edits 2-D finite element meshes of soil and structures, runs static and dynamic (earthquake) analyses and shows their displacements and stresses.";
			// 
			// lblOptions
			// 
			this.lblOptions.Location = new System.Drawing.Point(12, 112);
			this.lblOptions.Name = "lblOptions";
			this.lblOptions.Size = new System.Drawing.Size(456, 40);
			// 
			// buttonApply
			// 
			this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonApply.Location = new System.Drawing.Point(368, 160);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 0;
			this.buttonApply.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.buttonApply;
			this.CancelButton = this.buttonApply;
			this.ClientSize = new System.Drawing.Size(480, 200);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblPurpose);
			this.Controls.Add(this.lblOptions);
			this.Controls.Add(this.buttonApply);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion
	}
}

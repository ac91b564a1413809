//---------------------------------------------------
// Start-up window: the user goes on to the program or closes it
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// The first window. echo gives 1 when the user chose to go on to the program, 0 when the
	/// window was closed.
	/// </summary>
	public class frmSplash : System.Windows.Forms.Form
	{
		private Label lblName;
		private Label lblPurpose;
		private Button buttonStart;
		private Button buttonExit;
		/// <summary>
		/// Starts at 0, so closing the window with its close box, without either button, leaves
		/// echo giving 0.
		/// </summary>
		private int h_start = 0;
		private System.ComponentModel.Container components = null;

		public frmSplash()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only the button handlers change the flag, so read it after the window has closed.
		/// </summary>
		public void echo(ref int h)
		{
			h = h_start;
		}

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
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(12, 16);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(456, 32);
			this.lblName.Text = "2-D Finite Element Analysis";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPurpose
			// 
			this.lblPurpose.Location = new System.Drawing.Point(12, 56);
			this.lblPurpose.Name = "lblPurpose";
			this.lblPurpose.Size = new System.Drawing.Size(456, 60);
			this.lblPurpose.Text = "Static and dynamic (earthquake) analysis of soil and structures: mesh, materials, loads, water, runs and results.";
			this.lblPurpose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(132, 128);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(100, 30);
			this.buttonStart.TabIndex = 0;
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// buttonExit
			// 
			this.buttonExit.Location = new System.Drawing.Point(248, 128);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(100, 30);
			this.buttonExit.TabIndex = 1;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// frmSplash
			// 
			this.AcceptButton = this.buttonStart;
			this.ClientSize = new System.Drawing.Size(480, 176);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblPurpose);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.buttonExit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmSplash";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Welcome";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The Enter key also lands here, since this button is the form's AcceptButton.
		/// </summary>
		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			// Set before Close so the value is in place when the caller reads echo.
			h_start = 1;
			Close();
		}

		private void buttonExit_Click(object sender, System.EventArgs e)
		{
			h_start = 0;
			Close();
		}
	}
}

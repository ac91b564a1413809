//---------------------------------------------------
// One line of text asked from the user (labels, sizes, numbers, codes)
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// Shows a prompt and one text box; on OK txtin holds the text entered.
	/// </summary>
	public class frmTextInp : System.Windows.Forms.Form
	{
		private Label lblPrompt;
		private TextBox textIn;
		private Button buttonApply;
		private Button buttonCancel;
		/// <summary>
		/// Starts empty and only the OK handler sets it, so Cancel, Esc or the close box leave it
		/// as it was.
		/// </summary>
		public string txtin = "";
		private System.ComponentModel.Container components = null;

		public frmTextInp(string prompt)
		{
			InitializeComponent();
			// Set after InitializeComponent, which creates the label.
			lblPrompt.Text = prompt;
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
			this.lblPrompt = new System.Windows.Forms.Label();
			this.textIn = new System.Windows.Forms.TextBox();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location = new System.Drawing.Point(12, 8);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(400, 44);
			// 
			// textIn
			// 
			this.textIn.Location = new System.Drawing.Point(12, 56);
			this.textIn.Name = "textIn";
			this.textIn.Size = new System.Drawing.Size(400, 22);
			this.textIn.TabIndex = 0;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(204, 88);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 1;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(312, 88);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmTextInp
			// 
			this.AcceptButton = this.buttonApply;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(424, 128);
			this.Controls.Add(this.lblPrompt);
			this.Controls.Add(this.textIn);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmTextInp";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Input";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Enter also runs this handler, as the OK button is the AcceptButton.
			txtin = textIn.Text;
			// Callers tell OK apart by this result; Cancel gets DialogResult.Cancel from the
			// button itself.
			this.DialogResult = DialogResult.OK;
			Close();
		}
	}
}

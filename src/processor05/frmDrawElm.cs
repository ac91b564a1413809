//---------------------------------------------------
// Size and material of a block of elements drawn by its four corners
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// On OK elem_1 holds the elements along the block's side from its first to its second
	/// corner, elem_2 those from its first to its fourth corner, and mat_no the material.
	/// </summary>
	public class frmDrawElm : System.Windows.Forms.Form
	{
		private Label lblElem_1;
		private Label lblElem_2;
		private Label lblMat;
		private TextBox textElem_1;
		private TextBox textElem_2;
		private TextBox textMat;
		private Button buttonApply;
		private Button buttonCancel;
		/// <summary>
		/// The three results start at 1 and change only on a successful OK, so after Cancel the
		/// caller reads the values it had before.
		/// </summary>
		public int elem_1 = 1;
		public int elem_2 = 1;
		public int mat_no = 1;
		private System.ComponentModel.Container components = null;

		public frmDrawElm()
		{
			InitializeComponent();
			// The boxes are filled once here, so values a caller puts in elem_1, elem_2 or mat_no
			// after construction are not shown in them.
			textElem_1.Text = elem_1.ToString();
			textElem_2.Text = elem_2.ToString();
			textMat.Text = mat_no.ToString();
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
			this.lblElem_1 = new System.Windows.Forms.Label();
			this.lblElem_2 = new System.Windows.Forms.Label();
			this.lblMat = new System.Windows.Forms.Label();
			this.textElem_1 = new System.Windows.Forms.TextBox();
			this.textElem_2 = new System.Windows.Forms.TextBox();
			this.textMat = new System.Windows.Forms.TextBox();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblElem_1
			// 
			this.lblElem_1.Location = new System.Drawing.Point(12, 12);
			this.lblElem_1.Name = "lblElem_1";
			this.lblElem_1.Size = new System.Drawing.Size(260, 22);
			this.lblElem_1.Text = "Elements from corner 1 to corner 2";
			// 
			// textElem_1
			// 
			this.textElem_1.Location = new System.Drawing.Point(280, 12);
			this.textElem_1.Name = "textElem_1";
			this.textElem_1.Size = new System.Drawing.Size(60, 22);
			this.textElem_1.TabIndex = 0;
			// 
			// lblElem_2
			// 
			this.lblElem_2.Location = new System.Drawing.Point(12, 42);
			this.lblElem_2.Name = "lblElem_2";
			this.lblElem_2.Size = new System.Drawing.Size(260, 22);
			this.lblElem_2.Text = "Elements from corner 1 to corner 4";
			// 
			// textElem_2
			// 
			this.textElem_2.Location = new System.Drawing.Point(280, 42);
			this.textElem_2.Name = "textElem_2";
			this.textElem_2.Size = new System.Drawing.Size(60, 22);
			this.textElem_2.TabIndex = 1;
			// 
			// lblMat
			// 
			this.lblMat.Location = new System.Drawing.Point(12, 72);
			this.lblMat.Name = "lblMat";
			this.lblMat.Size = new System.Drawing.Size(260, 22);
			this.lblMat.Text = "Material number";
			// 
			// textMat
			// 
			this.textMat.Location = new System.Drawing.Point(280, 72);
			this.textMat.Name = "textMat";
			this.textMat.Size = new System.Drawing.Size(60, 22);
			this.textMat.TabIndex = 2;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(132, 108);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 3;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(240, 108);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmDrawElm
			// 
			this.AcceptButton = this.buttonApply;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(354, 148);
			this.Controls.Add(this.lblElem_1);
			this.Controls.Add(this.textElem_1);
			this.Controls.Add(this.lblElem_2);
			this.Controls.Add(this.textElem_2);
			this.Controls.Add(this.lblMat);
			this.Controls.Add(this.textMat);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmDrawElm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Draw a Grid of Elements";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Reads the three numbers and closes with OK; a count below 1 or a number that does
		/// not parse leaves them as they were and the form open.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				int n1 = Int32.Parse(textElem_1.Text);
				int n2 = Int32.Parse(textElem_2.Text);
				int m = Int32.Parse(textMat.Text);
				// A value below 1 takes the same path as a parse failure, so all three fields are
				// written together or not at all; entering 4, 0, 2 leaves 1, 1, 1.
				if (n1 < 1 || n2 < 1 || m < 1) throw new FormatException();
				elem_1 = n1;
				elem_2 = n2;
				mat_no = m;
				// OK has no DialogResult of its own, so it is set before Close to make ShowDialog
				// return OK.
				this.DialogResult = DialogResult.OK;
				Close();
			}
			catch
			{
				MessageBox.Show("Input number error.");
			}
		}
	}
}

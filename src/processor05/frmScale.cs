//---------------------------------------------------
// View window, axis, font sizes, text labels and the scaling of the mesh
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// On OK the public members hold the view window, the axis (start, step and count for x in
	/// 1..3 and for y in 4..6), the font sizes, the text labels that remain (text, x, y, size)
	/// and the factors xscale and yscale that the caller multiplies every node's x and y by.
	/// </summary>
	public class frmScale : System.Windows.Forms.Form
	{
		private Label lblXmin;
		private TextBox textXmin;
		private Label lblXmax;
		private TextBox textXmax;
		private Label lblYmin;
		private TextBox textYmin;
		private Label lblYmax;
		private TextBox textYmax;
		private Label lblAxis1;
		private TextBox textAxis1;
		private Label lblAxis2;
		private TextBox textAxis2;
		private Label lblAxis3;
		private TextBox textAxis3;
		private Label lblAxis4;
		private TextBox textAxis4;
		private Label lblAxis5;
		private TextBox textAxis5;
		private Label lblAxis6;
		private TextBox textAxis6;
		private Label lblFontTxt;
		private TextBox textFontTxt;
		private Label lblFontNumber;
		private TextBox textFontNumber;
		private Label lblXscale;
		private TextBox textXscale;
		private Label lblYscale;
		private TextBox textYscale;
		private Label lblText;
		private DataGridView dataGrid_txt;
		private DataGridViewTextBoxColumn label;
		private DataGridViewTextBoxColumn xcoor;
		private DataGridViewTextBoxColumn ycoor;
		private DataGridViewTextBoxColumn size;
		private Button buttonApply;
		private Button buttonCancel;
		public double win_xmin, win_xmax, win_ymin, win_ymax;
		/// <summary>
		/// xscale and yscale are not passed in and start at 1 each time the form is built, so an OK
		/// without edits returns factors that leave the nodes where they are.
		/// </summary>
		public double xscale = 1.0, yscale = 1.0;
		public double[] axis;
		public int fontsize_txt, fontsize_number, txtno;
		/// <summary>
		/// txt[i] and txtxy[i,1..3] (x, y, size) describe label i for i in 1..txtno; index 0 is not
		/// used.
		/// </summary>
		public double[,] txtxy;
		public string[] txt;
		private System.ComponentModel.Container components = null;

		public frmScale(double win_xmin, double win_xmax, double win_ymin, double win_ymax, double[] axis,
			int fontsize_txt, int fontsize_number, int txtno, double[,] txtxy, string[] txt)
		{
			InitializeComponent();
			this.win_xmin = win_xmin; this.win_xmax = win_xmax;
			this.win_ymin = win_ymin; this.win_ymax = win_ymax;
			// The arrays are copied, so nothing done in the form reaches the caller's arrays
			// unless it reads these fields after OK.
			this.axis = (double[])axis.Clone();
			this.fontsize_txt = fontsize_txt; this.fontsize_number = fontsize_number;
			this.txtno = txtno;
			this.txtxy = (double[,])txtxy.Clone();
			this.txt = (string[])txt.Clone();

			textXmin.Text = win_xmin.ToString(); textXmax.Text = win_xmax.ToString();
			textYmin.Text = win_ymin.ToString(); textYmax.Text = win_ymax.ToString();
			textAxis1.Text = axis[1].ToString(); textAxis2.Text = axis[2].ToString();
			textAxis3.Text = axis[3].ToString(); textAxis4.Text = axis[4].ToString();
			textAxis5.Text = axis[5].ToString(); textAxis6.Text = axis[6].ToString();
			textFontTxt.Text = fontsize_txt.ToString(); textFontNumber.Text = fontsize_number.ToString();
			textXscale.Text = xscale.ToString(); textYscale.Text = yscale.ToString();
			// One row per label, its cells in the order text, x, y, size that buttonApply_Click
			// reads back by position.
			for (int i = 1; i <= txtno; i++)
				dataGrid_txt.Rows.Add(new string[] { txt[i], txtxy[i, 1].ToString(), txtxy[i, 2].ToString(), txtxy[i, 3].ToString() });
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
			this.lblXmin = new System.Windows.Forms.Label();
			this.textXmin = new System.Windows.Forms.TextBox();
			this.lblXmax = new System.Windows.Forms.Label();
			this.textXmax = new System.Windows.Forms.TextBox();
			this.lblYmin = new System.Windows.Forms.Label();
			this.textYmin = new System.Windows.Forms.TextBox();
			this.lblYmax = new System.Windows.Forms.Label();
			this.textYmax = new System.Windows.Forms.TextBox();
			this.lblAxis1 = new System.Windows.Forms.Label();
			this.textAxis1 = new System.Windows.Forms.TextBox();
			this.lblAxis2 = new System.Windows.Forms.Label();
			this.textAxis2 = new System.Windows.Forms.TextBox();
			this.lblAxis3 = new System.Windows.Forms.Label();
			this.textAxis3 = new System.Windows.Forms.TextBox();
			this.lblAxis4 = new System.Windows.Forms.Label();
			this.textAxis4 = new System.Windows.Forms.TextBox();
			this.lblAxis5 = new System.Windows.Forms.Label();
			this.textAxis5 = new System.Windows.Forms.TextBox();
			this.lblAxis6 = new System.Windows.Forms.Label();
			this.textAxis6 = new System.Windows.Forms.TextBox();
			this.lblFontTxt = new System.Windows.Forms.Label();
			this.textFontTxt = new System.Windows.Forms.TextBox();
			this.lblFontNumber = new System.Windows.Forms.Label();
			this.textFontNumber = new System.Windows.Forms.TextBox();
			this.lblXscale = new System.Windows.Forms.Label();
			this.textXscale = new System.Windows.Forms.TextBox();
			this.lblYscale = new System.Windows.Forms.Label();
			this.textYscale = new System.Windows.Forms.TextBox();
			this.lblText = new System.Windows.Forms.Label();
			this.dataGrid_txt = new System.Windows.Forms.DataGridView();
			this.label = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.xcoor = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ycoor = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.size = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_txt)).BeginInit();
			this.SuspendLayout();
			// 
			// lblXmin
			// 
			this.lblXmin.Location = new System.Drawing.Point(12, 12);
			this.lblXmin.Name = "lblXmin";
			this.lblXmin.Size = new System.Drawing.Size(160, 22);
			this.lblXmin.Text = "Window x min";
			// 
			// textXmin
			// 
			this.textXmin.Location = new System.Drawing.Point(180, 12);
			this.textXmin.Name = "textXmin";
			this.textXmin.Size = new System.Drawing.Size(90, 22);
			this.textXmin.TabIndex = 0;
			// 
			// lblXmax
			// 
			this.lblXmax.Location = new System.Drawing.Point(12, 42);
			this.lblXmax.Name = "lblXmax";
			this.lblXmax.Size = new System.Drawing.Size(160, 22);
			this.lblXmax.Text = "Window x max";
			// 
			// textXmax
			// 
			this.textXmax.Location = new System.Drawing.Point(180, 42);
			this.textXmax.Name = "textXmax";
			this.textXmax.Size = new System.Drawing.Size(90, 22);
			this.textXmax.TabIndex = 1;
			// 
			// lblYmin
			// 
			this.lblYmin.Location = new System.Drawing.Point(12, 72);
			this.lblYmin.Name = "lblYmin";
			this.lblYmin.Size = new System.Drawing.Size(160, 22);
			this.lblYmin.Text = "Window y min";
			// 
			// textYmin
			// 
			this.textYmin.Location = new System.Drawing.Point(180, 72);
			this.textYmin.Name = "textYmin";
			this.textYmin.Size = new System.Drawing.Size(90, 22);
			this.textYmin.TabIndex = 2;
			// 
			// lblYmax
			// 
			this.lblYmax.Location = new System.Drawing.Point(12, 102);
			this.lblYmax.Name = "lblYmax";
			this.lblYmax.Size = new System.Drawing.Size(160, 22);
			this.lblYmax.Text = "Window y max";
			// 
			// textYmax
			// 
			this.textYmax.Location = new System.Drawing.Point(180, 102);
			this.textYmax.Name = "textYmax";
			this.textYmax.Size = new System.Drawing.Size(90, 22);
			this.textYmax.TabIndex = 3;
			// 
			// lblAxis1
			// 
			this.lblAxis1.Location = new System.Drawing.Point(12, 132);
			this.lblAxis1.Name = "lblAxis1";
			this.lblAxis1.Size = new System.Drawing.Size(160, 22);
			this.lblAxis1.Text = "Axis origin x";
			// 
			// textAxis1
			// 
			this.textAxis1.Location = new System.Drawing.Point(180, 132);
			this.textAxis1.Name = "textAxis1";
			this.textAxis1.Size = new System.Drawing.Size(90, 22);
			this.textAxis1.TabIndex = 4;
			// 
			// lblAxis2
			// 
			this.lblAxis2.Location = new System.Drawing.Point(12, 162);
			this.lblAxis2.Name = "lblAxis2";
			this.lblAxis2.Size = new System.Drawing.Size(160, 22);
			this.lblAxis2.Text = "Axis x step";
			// 
			// textAxis2
			// 
			this.textAxis2.Location = new System.Drawing.Point(180, 162);
			this.textAxis2.Name = "textAxis2";
			this.textAxis2.Size = new System.Drawing.Size(90, 22);
			this.textAxis2.TabIndex = 5;
			// 
			// lblAxis3
			// 
			this.lblAxis3.Location = new System.Drawing.Point(12, 192);
			this.lblAxis3.Name = "lblAxis3";
			this.lblAxis3.Size = new System.Drawing.Size(160, 22);
			this.lblAxis3.Text = "Axis x step count";
			// 
			// textAxis3
			// 
			this.textAxis3.Location = new System.Drawing.Point(180, 192);
			this.textAxis3.Name = "textAxis3";
			this.textAxis3.Size = new System.Drawing.Size(90, 22);
			this.textAxis3.TabIndex = 6;
			// 
			// lblAxis4
			// 
			this.lblAxis4.Location = new System.Drawing.Point(12, 222);
			this.lblAxis4.Name = "lblAxis4";
			this.lblAxis4.Size = new System.Drawing.Size(160, 22);
			this.lblAxis4.Text = "Axis origin y";
			// 
			// textAxis4
			// 
			this.textAxis4.Location = new System.Drawing.Point(180, 222);
			this.textAxis4.Name = "textAxis4";
			this.textAxis4.Size = new System.Drawing.Size(90, 22);
			this.textAxis4.TabIndex = 7;
			// 
			// lblAxis5
			// 
			this.lblAxis5.Location = new System.Drawing.Point(12, 252);
			this.lblAxis5.Name = "lblAxis5";
			this.lblAxis5.Size = new System.Drawing.Size(160, 22);
			this.lblAxis5.Text = "Axis y step";
			// 
			// textAxis5
			// 
			this.textAxis5.Location = new System.Drawing.Point(180, 252);
			this.textAxis5.Name = "textAxis5";
			this.textAxis5.Size = new System.Drawing.Size(90, 22);
			this.textAxis5.TabIndex = 8;
			// 
			// lblAxis6
			// 
			this.lblAxis6.Location = new System.Drawing.Point(12, 282);
			this.lblAxis6.Name = "lblAxis6";
			this.lblAxis6.Size = new System.Drawing.Size(160, 22);
			this.lblAxis6.Text = "Axis y step count";
			// 
			// textAxis6
			// 
			this.textAxis6.Location = new System.Drawing.Point(180, 282);
			this.textAxis6.Name = "textAxis6";
			this.textAxis6.Size = new System.Drawing.Size(90, 22);
			this.textAxis6.TabIndex = 9;
			// 
			// lblFontTxt
			// 
			this.lblFontTxt.Location = new System.Drawing.Point(12, 312);
			this.lblFontTxt.Name = "lblFontTxt";
			this.lblFontTxt.Size = new System.Drawing.Size(160, 22);
			this.lblFontTxt.Text = "Font size of text";
			// 
			// textFontTxt
			// 
			this.textFontTxt.Location = new System.Drawing.Point(180, 312);
			this.textFontTxt.Name = "textFontTxt";
			this.textFontTxt.Size = new System.Drawing.Size(90, 22);
			this.textFontTxt.TabIndex = 10;
			// 
			// lblFontNumber
			// 
			this.lblFontNumber.Location = new System.Drawing.Point(12, 342);
			this.lblFontNumber.Name = "lblFontNumber";
			this.lblFontNumber.Size = new System.Drawing.Size(160, 22);
			this.lblFontNumber.Text = "Font size of numbers";
			// 
			// textFontNumber
			// 
			this.textFontNumber.Location = new System.Drawing.Point(180, 342);
			this.textFontNumber.Name = "textFontNumber";
			this.textFontNumber.Size = new System.Drawing.Size(90, 22);
			this.textFontNumber.TabIndex = 11;
			// 
			// lblXscale
			// 
			this.lblXscale.Location = new System.Drawing.Point(12, 372);
			this.lblXscale.Name = "lblXscale";
			this.lblXscale.Size = new System.Drawing.Size(160, 22);
			this.lblXscale.Text = "Scale node x by";
			// 
			// textXscale
			// 
			this.textXscale.Location = new System.Drawing.Point(180, 372);
			this.textXscale.Name = "textXscale";
			this.textXscale.Size = new System.Drawing.Size(90, 22);
			this.textXscale.TabIndex = 12;
			// 
			// lblYscale
			// 
			this.lblYscale.Location = new System.Drawing.Point(12, 402);
			this.lblYscale.Name = "lblYscale";
			this.lblYscale.Size = new System.Drawing.Size(160, 22);
			this.lblYscale.Text = "Scale node y by";
			// 
			// textYscale
			// 
			this.textYscale.Location = new System.Drawing.Point(180, 402);
			this.textYscale.Name = "textYscale";
			this.textYscale.Size = new System.Drawing.Size(90, 22);
			this.textYscale.TabIndex = 13;
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(290, 12);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(400, 22);
			this.lblText.Text = "Text labels (delete a row to remove its label)";
			// 
			// dataGrid_txt
			// 
			this.dataGrid_txt.AllowUserToAddRows = false;
			this.dataGrid_txt.AllowUserToDeleteRows = true;
			this.dataGrid_txt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_txt.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.label,
			this.xcoor,
			this.ycoor,
			this.size});
			this.dataGrid_txt.Location = new System.Drawing.Point(290, 36);
			this.dataGrid_txt.Name = "dataGrid_txt";
			this.dataGrid_txt.Size = new System.Drawing.Size(400, 370);
			this.dataGrid_txt.TabIndex = 14;
			// 
			// label
			// 
			this.label.HeaderText = "Text";
			this.label.Name = "label";
			this.label.Width = 150;
			// 
			// xcoor
			// 
			this.xcoor.HeaderText = "X";
			this.xcoor.Name = "xcoor";
			this.xcoor.Width = 70;
			// 
			// ycoor
			// 
			this.ycoor.HeaderText = "Y";
			this.ycoor.Name = "ycoor";
			this.ycoor.Width = 70;
			// 
			// size
			// 
			this.size.HeaderText = "Size";
			this.size.Name = "size";
			this.size.Width = 50;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(482, 430);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 15;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(590, 430);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 16;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmScale
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(704, 470);
			this.Controls.Add(this.lblXmin);
			this.Controls.Add(this.textXmin);
			this.Controls.Add(this.lblXmax);
			this.Controls.Add(this.textXmax);
			this.Controls.Add(this.lblYmin);
			this.Controls.Add(this.textYmin);
			this.Controls.Add(this.lblYmax);
			this.Controls.Add(this.textYmax);
			this.Controls.Add(this.lblAxis1);
			this.Controls.Add(this.textAxis1);
			this.Controls.Add(this.lblAxis2);
			this.Controls.Add(this.textAxis2);
			this.Controls.Add(this.lblAxis3);
			this.Controls.Add(this.textAxis3);
			this.Controls.Add(this.lblAxis4);
			this.Controls.Add(this.textAxis4);
			this.Controls.Add(this.lblAxis5);
			this.Controls.Add(this.textAxis5);
			this.Controls.Add(this.lblAxis6);
			this.Controls.Add(this.textAxis6);
			this.Controls.Add(this.lblFontTxt);
			this.Controls.Add(this.textFontTxt);
			this.Controls.Add(this.lblFontNumber);
			this.Controls.Add(this.textFontNumber);
			this.Controls.Add(this.lblXscale);
			this.Controls.Add(this.textXscale);
			this.Controls.Add(this.lblYscale);
			this.Controls.Add(this.textYscale);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.dataGrid_txt);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmScale";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Window, Axis, Text and Scale";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_txt)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Reads every box and the labels that remain and closes with OK; a number that does not
		/// parse leaves the members as given and the form open.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Work on copies of the arrays, so a parse failure partway leaves axis, txt and
				// txtxy untouched.
				double[] axis1 = (double[])axis.Clone();
				double[,] txtxy1 = (double[,])txtxy.Clone();
				string[] txt1 = (string[])txt.Clone();
				axis1[1] = Double.Parse(textAxis1.Text); axis1[2] = Double.Parse(textAxis2.Text);
				axis1[3] = Double.Parse(textAxis3.Text); axis1[4] = Double.Parse(textAxis4.Text);
				axis1[5] = Double.Parse(textAxis5.Text); axis1[6] = Double.Parse(textAxis6.Text);
				// Every box is parsed into locals before any member changes, so one bad entry
				// leaves all of them as given.
				double xmin = Double.Parse(textXmin.Text), xmax = Double.Parse(textXmax.Text);
				double ymin = Double.Parse(textYmin.Text), ymax = Double.Parse(textYmax.Text);
				// Font sizes must be whole numbers: 12.5 fails Int32.Parse and keeps the form
				// open.
				int font1 = Int32.Parse(textFontTxt.Text), font2 = Int32.Parse(textFontNumber.Text);
				double sx = Double.Parse(textXscale.Text), sy = Double.Parse(textYscale.Text);
				// n renumbers the remaining labels in row order: deleting row 2 of 3 moves label 3
				// to index 2 and makes txtno 2, while slots above n keep old values but fall
				// outside txtno.
				int n = 0;
				foreach (DataGridViewRow iRow in dataGrid_txt.Rows)
				{
					if (iRow.IsNewRow) continue;
					n++;
					// The text is taken as is, an empty cell giving an empty string, while an
					// empty x, y or size cell fails Double.Parse.
					txt1[n] = Convert.ToString(iRow.Cells[0].Value);
					for (int j = 1; j <= 3; j++)
						txtxy1[n, j] = Double.Parse(Convert.ToString(iRow.Cells[j].Value));
				}
				// Only after all parsing succeeds are the members replaced, and the arrays are
				// swapped for the edited copies.
				win_xmin = xmin; win_xmax = xmax; win_ymin = ymin; win_ymax = ymax;
				axis = axis1;
				fontsize_txt = font1; fontsize_number = font2;
				// Only the factors are stored; this form changes no node coordinate.
				xscale = sx; yscale = sy;
				txtno = n; txt = txt1; txtxy = txtxy1;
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

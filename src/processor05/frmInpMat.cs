//---------------------------------------------------
// Material groups and properties of one run
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// Lists the materials (group and properties 1..24) in a grid where the user adds, changes
	/// and removes them. On OK the materials are numbered 1..nmat in the order of the rows.
	/// </summary>
	public class frmInpMat : System.Windows.Forms.Form
	{
		private DataGridView dataGrid_mat;
		private DataGridViewTextBoxColumn numM;
		private DataGridViewTextBoxColumn group;
		private Label lblRun;
		private Label lblGroups;
		private Button buttonApply;
		private Button buttonCancel;
		private int i_run;
		public int nmat;
		/// <summary>
		/// mgroup[i] and emat[i,1..24] describe material i, counted from 1; the constructor stores
		/// copies, so the caller's arrays change only if it takes these fields after OK.
		/// </summary>
		public int[] mgroup;
		public double[,] emat;
		private System.ComponentModel.Container components = null;

		public frmInpMat(bool dyn_AdvOptions, int dynamic, int i_run, int nmat, int[] mgroup, double[,] emat)
		{
			InitializeComponent();
			this.i_run = i_run;
			this.nmat = nmat;
			this.mgroup = (int[])mgroup.Clone();
			this.emat = (double[,])emat.Clone();

			// columns 13 to 24 are the pore-pressure parameters that only a dynamic file carries
			for (int j = 1; j <= 24; j++)
			{
				DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
				column.HeaderText = j.ToString();
				column.Name = "p" + j.ToString();
				column.Width = 60;
				// Hidden columns still hold their cells and are still read on OK, so properties 13
				// to 24 of a non-dynamic model pass through unchanged.
				column.Visible = (j <= 12 || dynamic == 1);
				dataGrid_mat.Columns.Add(column);
			}
			for (int i = 1; i <= nmat; i++)
			{
				// Cell 0 is the number and cell 1 the group, so property j sits in cell j+1 of the
				// 26.
				string[] row0 = new string[26];
				row0[0] = i.ToString();
				row0[1] = mgroup[i].ToString();
				for (int j = 1; j <= 24; j++) row0[j + 1] = emat[i, j].ToString();
				dataGrid_mat.Rows.Add(row0);
			}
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
			this.dataGrid_mat = new System.Windows.Forms.DataGridView();
			this.numM = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.group = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblRun = new System.Windows.Forms.Label();
			this.lblGroups = new System.Windows.Forms.Label();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_mat)).BeginInit();
			this.SuspendLayout();
			// 
			// lblRun
			// 
			this.lblRun.Location = new System.Drawing.Point(12, 8);
			this.lblRun.Name = "lblRun";
			this.lblRun.Size = new System.Drawing.Size(100, 22);
			// 
			// lblGroups
			// 
			this.lblGroups.Location = new System.Drawing.Point(120, 8);
			this.lblGroups.Name = "lblGroups";
			this.lblGroups.Size = new System.Drawing.Size(640, 22);
			this.lblGroups.Text = "Group: 1 sand, 2 clay, 3 elastic, 4 silt, 5 beam/bar.  Properties 13 to 24: pore pressure (dynamic)";
			// 
			// dataGrid_mat
			// 
			this.dataGrid_mat.AllowUserToAddRows = true;
			this.dataGrid_mat.AllowUserToDeleteRows = true;
			this.dataGrid_mat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_mat.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.numM,
			this.group});
			this.dataGrid_mat.Location = new System.Drawing.Point(12, 34);
			this.dataGrid_mat.Name = "dataGrid_mat";
			this.dataGrid_mat.Size = new System.Drawing.Size(760, 300);
			this.dataGrid_mat.TabIndex = 0;
			// 
			// numM
			// 
			this.numM.HeaderText = "Mat. No.";
			this.numM.Name = "numM";
			this.numM.ReadOnly = true;
			this.numM.Width = 50;
			// 
			// group
			// 
			this.group.HeaderText = "Group";
			this.group.Name = "group";
			this.group.Width = 50;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(560, 344);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 1;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(670, 344);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmInpMat
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(784, 384);
			this.Controls.Add(this.lblRun);
			this.Controls.Add(this.lblGroups);
			this.Controls.Add(this.dataGrid_mat);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmInpMat";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Material Parameters";
			this.Load += new System.EventHandler(this.frmInpMat_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_mat)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void frmInpMat_Load(object sender, System.EventArgs e)
		{
			lblRun.Text = "RUN " + i_run.ToString();
		}

		/// <summary>
		/// Reads the rows into nmat, mgroup and emat and closes with OK. A group outside 1..5 or
		/// a property that does not parse leaves the materials as given and the form open.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				int n = 0;
				// The edits go into copies of the current arrays so a failure midway leaves mgroup
				// and emat as they were; the copies keep the old length, so more rows than it
				// allows fail like a bad number.
				int[] mgroup1 = (int[])mgroup.Clone();
				double[,] emat1 = (double[,])emat.Clone();
				foreach (DataGridViewRow iRow in dataGrid_mat.Rows)
				{
					if (iRow.IsNewRow) continue;
					// n counts only filled rows, so materials are renumbered in row order:
					// deleting row 2 of 3 makes the old material 3 number 2.
					n++;
					mgroup1[n] = Int32.Parse(Convert.ToString(iRow.Cells["group"].Value));
					if (mgroup1[n] < 1 || mgroup1[n] > 5) throw new FormatException();
					for (int j = 1; j <= 24; j++)
					{
						string cell = Convert.ToString(iRow.Cells[j + 1].Value);
						// A blank property reads as 0.0, while a blank group gives an empty string
						// that Int32.Parse rejects.
						emat1[n, j] = (cell.Trim().Length == 0) ? 0.0 : Double.Parse(cell);
					}
				}
				nmat = n;
				mgroup = mgroup1;
				emat = emat1;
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

//---------------------------------------------------
// The nodes of the mesh: coordinates and boundary codes
#region Using directives
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// A row per node in table1, in the order of a node line of a .sta file: number (int), nvar,
	/// x, y (doubles), ix, ixy, iy. The user edits x and y and can delete rows; on OK table1
	/// holds the rows that remain.
	/// </summary>
	public class frmNodesList : System.Windows.Forms.Form
	{
		private DataGridView dataGrid_nodes;
		private Button buttonApply;
		private Button buttonCancel;
		public DataTable table1;
		private System.ComponentModel.Container components = null;

		public frmNodesList(int nnodes, int[] ix, int[] iy, int[] ixy, int[] nvar, double[,] nodes)
		{
			// Creates dataGrid_nodes, so it has to run before the grid is bound at the end of the
			// constructor.
			InitializeComponent();
			table1 = new DataTable("nodes");
			// Column order must match the value order passed to Rows.Add below, since values are
			// matched by position.
			table1.Columns.Add("node", typeof(int));
			table1.Columns.Add("nvar", typeof(int));
			table1.Columns.Add("x", typeof(double));
			table1.Columns.Add("y", typeof(double));
			table1.Columns.Add("ix", typeof(int));
			table1.Columns.Add("ixy", typeof(int));
			table1.Columns.Add("iy", typeof(int));
			// the caller reads back only node, x and y
			foreach (string name in new string[] { "node", "nvar", "ix", "ixy", "iy" })
				table1.Columns[name].ReadOnly = true;
			// The arrays are read from index 1 to nnodes, with slot 0 left out, so each needs at
			// least nnodes+1 entries; nodes column 1 is x and column 2 is y.
			for (int i = 1; i <= nnodes; i++)
				table1.Rows.Add(i, nvar[i], nodes[i, 1], nodes[i, 2], ix[i], ixy[i], iy[i]);
			// Rows become Unchanged, so a row deleted in the grid is kept as Deleted instead of
			// vanishing, until the OK handler accepts the changes.
			table1.AcceptChanges();
			dataGrid_nodes.DataSource = table1;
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
			this.dataGrid_nodes = new System.Windows.Forms.DataGridView();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_nodes)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid_nodes
			// 
			this.dataGrid_nodes.AllowUserToAddRows = false;
			this.dataGrid_nodes.AllowUserToDeleteRows = true;
			this.dataGrid_nodes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_nodes.Location = new System.Drawing.Point(12, 12);
			this.dataGrid_nodes.Name = "dataGrid_nodes";
			this.dataGrid_nodes.Size = new System.Drawing.Size(560, 400);
			this.dataGrid_nodes.TabIndex = 0;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(364, 420);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 1;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(472, 420);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmNodesList
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(584, 460);
			this.Controls.Add(this.dataGrid_nodes);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.Name = "frmNodesList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Nodes";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_nodes)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Select with no filter returns current rows only, so rows the user deleted are
			// skipped by this check.
			foreach (DataRow row in table1.Select())
				if (row["x"] == DBNull.Value || row["y"] == DBNull.Value)
				{
					MessageBox.Show("Input number error.");
					// Returns without setting DialogResult, so the dialog stays open for
					// correction.
					return;
				}
			// deleted rows leave the table here
			table1.AcceptChanges();
			this.DialogResult = DialogResult.OK;
			Close();
		}
	}
}

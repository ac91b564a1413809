//---------------------------------------------------
// The elements of the mesh: type, material, pore pressure and nodes
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// Shows a row per element: number, type, material, pore pressure and its nodes.
	/// </summary>
	public class frmElementsList : System.Windows.Forms.Form
	{
		private DataGridView dataGrid_elements;
		private Button buttonApply;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Every array is indexed from 1 by element number; ico[i,0] is read as the count of node
		/// numbers that follow in ico[i,1..].
		/// </summary>
		public frmElementsList(int ne, int[] ietype, int[] imat, double[] pp, int[,] ico)
		{
			InitializeComponent();
			string[] names = { "Elem.", "Type", "Material", "Pore pressure", "Node 1", "Node 2", "Node 3", "Node 4" };
			foreach (string name in names)
				dataGrid_elements.Columns.Add(name, name);
			// Index 0 of the per-element arrays is never shown, and ne of 0 leaves the grid with
			// its headers only.
			for (int i = 1; i <= ne; i++)
			{
				string[] row0 = new string[8];
				row0[0] = i.ToString();
				row0[1] = ietype[i].ToString();
				row0[2] = imat[i].ToString();
				row0[3] = pp[i].ToString();
				// Only four node columns exist, so a count above 4 is cut to 4, and a count of 3
				// leaves row0[7] null, shown as an empty Node 4 cell.
				for (int j = 1; j <= Math.Min(4, ico[i, 0]); j++) row0[3 + j] = ico[i, j].ToString();
				dataGrid_elements.Rows.Add(row0);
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
			this.dataGrid_elements = new System.Windows.Forms.DataGridView();
			this.buttonApply = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_elements)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid_elements
			// 
			this.dataGrid_elements.AllowUserToAddRows = false;
			this.dataGrid_elements.AllowUserToDeleteRows = false;
			this.dataGrid_elements.ReadOnly = true;
			this.dataGrid_elements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_elements.Location = new System.Drawing.Point(12, 12);
			this.dataGrid_elements.Name = "dataGrid_elements";
			this.dataGrid_elements.Size = new System.Drawing.Size(640, 400);
			this.dataGrid_elements.TabIndex = 0;
			// 
			// buttonApply
			// 
			this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonApply.Location = new System.Drawing.Point(552, 420);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 1;
			this.buttonApply.Text = "OK";
			// 
			// frmElementsList
			// 
			this.AcceptButton = this.buttonApply;
			this.ClientSize = new System.Drawing.Size(664, 460);
			this.Controls.Add(this.dataGrid_elements);
			this.Controls.Add(this.buttonApply);
			this.Name = "frmElementsList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Elements";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_elements)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}

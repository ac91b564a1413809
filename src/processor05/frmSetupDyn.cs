//---------------------------------------------------
// Setup of the dynamic (earthquake) analysis: input motion, damping, output, loads, water
#region Using directives
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// Shows the dynamic analysis settings; on OK the public members hold the values entered and
	/// table1 the nodal loads (node as int in column 0, fx, mxy, fy as doubles in 1 to 3).
	/// </summary>
	public class frmSetupDyn : System.Windows.Forms.Form
	{
		private Label lblNpre;
		private TextBox textNpre;
		private Label lblNrvsub;
		private TextBox textNrvsub;
		private Label lblTime_nc;
		private TextBox textTime_nc;
		private Label lblTime_numd;
		private TextBox textTime_numd;
		private Label lblTimepp;
		private TextBox textTimepp;
		private Label lblNpost;
		private TextBox textNpost;
		private Label lblDlamdm;
		private TextBox textDlamdm;
		private Label lblDlamdk;
		private TextBox textDlamdk;
		private Label lblYwt0;
		private TextBox textYwt0;
		private Label lblRho;
		private TextBox textRho;
		private Label lblVs;
		private TextBox textVs;
		private Label lblXy0;
		private TextBox textXy0;
		private Label lblV_wave;
		private TextBox textV_wave;
		private Label lblNbf;
		private ComboBox comboNbf;
		private Label lblOut;
		private DataGridView dataGrid_out;
		private DataGridViewTextBoxColumn outNo;
		private DataGridViewTextBoxColumn outCode;
		private Label lblForce;
		private DataGridView dataGrid_force;
		private DataGridViewTextBoxColumn dof;
		private DataGridViewTextBoxColumn factor;
		private Label lblLoad;
		private DataGridView dataGrid_load;
		private DataGridViewTextBoxColumn node;
		private DataGridViewTextBoxColumn fx;
		private DataGridViewTextBoxColumn mxy;
		private DataGridViewTextBoxColumn fy;
		private Label lblWater;
		private DataGridView dataGrid_water;
		private DataGridViewTextBoxColumn xcoor;
		private DataGridViewTextBoxColumn ycoor;
		private Button buttonApply;
		private Button buttonCancel;
		/// <summary>
		/// Maps each combo index to the nbf code it stands for, so the list of items and this array
		/// must stay in the same order and length.
		/// </summary>
		private int[] nbfChoice;
		/// <summary>
		/// Counts for the 1-based arrays below: nnpout rows of npout, nld entries of nldof and
		/// fdof, nwatbl rows of watbl.
		/// </summary>
		public int npre, nbf, nrvsub, npost, nnpout, nld, nwatbl;
		public double time_nc, time_numd, dlamdm, dlamdk, timepp, ywt0, rho, vs, xy0, v_wave;
		/// <summary>
		/// Row i (from 1) holds the node or element number in column 1 and the output code in
		/// column 2; row and column 0 are not read.
		/// </summary>
		public int[,] npout;
		public int[] nldof;
		public double[] fdof;
		public double[,] watbl;
		/// <summary>
		/// Stays null until OK succeeds; it is then a new table with one row per non-empty load
		/// grid row.
		/// </summary>
		public DataTable table1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Fills the boxes and grids from the given arrays, whose row and column 0 are skipped. pl
		/// is read for rows 1 to nl, with the node in column 1 and fx, mxy, fy in columns 2 to 4.
		/// </summary>
		public frmSetupDyn(bool dyn_AdvOptions, int npre, int nbf, int nrvsub, double time_nc, double time_numd,
			int npost, double dlamdm, double dlamdk, double timepp, int nnpout, int[,] npout, int nld,
			int[] nldof, double[] fdof, int nl, double[,] pl, double ywt0, int nwatbl, double[,] watbl,
			double rho, double vs, double xy0, double v_wave)
		{
			InitializeComponent();
			this.npre = npre; this.nbf = nbf; this.nrvsub = nrvsub; this.npost = npost;
			this.time_nc = time_nc; this.time_numd = time_numd; this.timepp = timepp;
			this.dlamdm = dlamdm; this.dlamdk = dlamdk; this.ywt0 = ywt0;
			this.rho = rho; this.vs = vs; this.xy0 = xy0; this.v_wave = v_wave;
			this.nnpout = nnpout; this.nld = nld; this.nwatbl = nwatbl;
			// Cloned so that OK can write into copies of the same size and a cancelled dialog
			// leaves the caller's arrays untouched.
			this.npout = (int[,])npout.Clone();
			this.nldof = (int[])nldof.Clone();
			this.fdof = (double[])fdof.Clone();
			this.watbl = (double[,])watbl.Clone();

			textNpre.Text = npre.ToString(); textNrvsub.Text = nrvsub.ToString();
			textTime_nc.Text = time_nc.ToString(); textTime_numd.Text = time_numd.ToString();
			textTimepp.Text = timepp.ToString(); textNpost.Text = npost.ToString();
			textDlamdm.Text = dlamdm.ToString(); textDlamdk.Text = dlamdk.ToString();
			textYwt0.Text = ywt0.ToString(); textRho.Text = rho.ToString(); textVs.Text = vs.ToString();
			textXy0.Text = xy0.ToString(); textV_wave.Text = v_wave.ToString();

			// the input motions that the engine reads; the outcropping velocity needs the
			// advanced options
			nbfChoice = dyn_AdvOptions ? new int[] { -1, 2, 3, 4 } : new int[] { -1, 2, 3 };
			comboNbf.Items.Add("-1: nodal forces (*.FXY) at the d.o.f. below");
			comboNbf.Items.Add("2: horizontal base acceleration (*.ACX)");
			comboNbf.Items.Add("3: horizontal and vertical base acceleration (*.ACX, *.ACY)");
			if (dyn_AdvOptions) comboNbf.Items.Add("4: outcropping velocity (*.VEX) on a viscous base");
			// A code that is not offered falls back to index 1 (code 2). For example, nbf = 4
			// without advanced options gives IndexOf = -1, so code 2 is shown; nbf = 3 gives index
			// 2.
			int choice = Array.IndexOf(nbfChoice, nbf);
			comboNbf.SelectedIndex = (choice >= 0) ? choice : 1;

			// Only entries 1 to the count are listed, so anything stored past the count never
			// reaches a grid.
			for (int i = 1; i <= nnpout; i++)
				dataGrid_out.Rows.Add(new string[] { npout[i, 1].ToString(), npout[i, 2].ToString() });
			for (int i = 1; i <= nld; i++)
				dataGrid_force.Rows.Add(new string[] { nldof[i].ToString(), fdof[i].ToString() });
			for (int i = 1; i <= nwatbl; i++)
				dataGrid_water.Rows.Add(new string[] { watbl[i, 1].ToString(), watbl[i, 2].ToString() });

			// The node is kept as a double in pl and is cut to an int here, so a value such as
			// 12.0 shows as 12.
			for (int i = 1; i <= nl; i++)
				dataGrid_load.Rows.Add(new string[] { ((int)pl[i, 1]).ToString(), pl[i, 2].ToString(),
					pl[i, 3].ToString(), pl[i, 4].ToString() });
		}

		/// <summary>
		/// Releases the designer's component container along with the form's controls.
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
		/// <summary>
		/// Builds the fixed layout, with the text fields on the left and the four grids on the
		/// right. OK is wired to buttonApply_Click; Cancel closes the form by its DialogResult and
		/// is also the Escape key.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblNpre = new System.Windows.Forms.Label();
			this.textNpre = new System.Windows.Forms.TextBox();
			this.lblNrvsub = new System.Windows.Forms.Label();
			this.textNrvsub = new System.Windows.Forms.TextBox();
			this.lblTime_nc = new System.Windows.Forms.Label();
			this.textTime_nc = new System.Windows.Forms.TextBox();
			this.lblTime_numd = new System.Windows.Forms.Label();
			this.textTime_numd = new System.Windows.Forms.TextBox();
			this.lblTimepp = new System.Windows.Forms.Label();
			this.textTimepp = new System.Windows.Forms.TextBox();
			this.lblNpost = new System.Windows.Forms.Label();
			this.textNpost = new System.Windows.Forms.TextBox();
			this.lblDlamdm = new System.Windows.Forms.Label();
			this.textDlamdm = new System.Windows.Forms.TextBox();
			this.lblDlamdk = new System.Windows.Forms.Label();
			this.textDlamdk = new System.Windows.Forms.TextBox();
			this.lblYwt0 = new System.Windows.Forms.Label();
			this.textYwt0 = new System.Windows.Forms.TextBox();
			this.lblRho = new System.Windows.Forms.Label();
			this.textRho = new System.Windows.Forms.TextBox();
			this.lblVs = new System.Windows.Forms.Label();
			this.textVs = new System.Windows.Forms.TextBox();
			this.lblXy0 = new System.Windows.Forms.Label();
			this.textXy0 = new System.Windows.Forms.TextBox();
			this.lblV_wave = new System.Windows.Forms.Label();
			this.textV_wave = new System.Windows.Forms.TextBox();
			this.lblNbf = new System.Windows.Forms.Label();
			this.comboNbf = new System.Windows.Forms.ComboBox();
			this.lblOut = new System.Windows.Forms.Label();
			this.dataGrid_out = new System.Windows.Forms.DataGridView();
			this.outNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.outCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblForce = new System.Windows.Forms.Label();
			this.dataGrid_force = new System.Windows.Forms.DataGridView();
			this.dof = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.factor = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblLoad = new System.Windows.Forms.Label();
			this.dataGrid_load = new System.Windows.Forms.DataGridView();
			this.node = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fx = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.mxy = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fy = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblWater = new System.Windows.Forms.Label();
			this.dataGrid_water = new System.Windows.Forms.DataGridView();
			this.xcoor = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ycoor = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_out)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_force)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_load)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_water)).BeginInit();
			this.SuspendLayout();
			// 
			// lblNpre
			// 
			this.lblNpre.Location = new System.Drawing.Point(12, 12);
			this.lblNpre.Name = "lblNpre";
			this.lblNpre.Size = new System.Drawing.Size(270, 22);
			this.lblNpre.Text = "Elements with initial stresses (npre)";
			// 
			// textNpre
			// 
			this.textNpre.Location = new System.Drawing.Point(290, 12);
			this.textNpre.Name = "textNpre";
			this.textNpre.Size = new System.Drawing.Size(90, 22);
			this.textNpre.TabIndex = 0;
			// 
			// lblNrvsub
			// 
			this.lblNrvsub.Location = new System.Drawing.Point(12, 42);
			this.lblNrvsub.Name = "lblNrvsub";
			this.lblNrvsub.Size = new System.Drawing.Size(270, 22);
			this.lblNrvsub.Text = "Sub time steps (0 to 4)";
			// 
			// textNrvsub
			// 
			this.textNrvsub.Location = new System.Drawing.Point(290, 42);
			this.textNrvsub.Name = "textNrvsub";
			this.textNrvsub.Size = new System.Drawing.Size(90, 22);
			this.textNrvsub.TabIndex = 1;
			// 
			// lblTime_nc
			// 
			this.lblTime_nc.Location = new System.Drawing.Point(12, 72);
			this.lblTime_nc.Name = "lblTime_nc";
			this.lblTime_nc.Size = new System.Drawing.Size(270, 22);
			this.lblTime_nc.Text = "Time interval for node/element response (s)";
			// 
			// textTime_nc
			// 
			this.textTime_nc.Location = new System.Drawing.Point(290, 72);
			this.textTime_nc.Name = "textTime_nc";
			this.textTime_nc.Size = new System.Drawing.Size(90, 22);
			this.textTime_nc.TabIndex = 2;
			// 
			// lblTime_numd
			// 
			this.lblTime_numd.Location = new System.Drawing.Point(12, 102);
			this.lblTime_numd.Name = "lblTime_numd";
			this.lblTime_numd.Size = new System.Drawing.Size(270, 22);
			this.lblTime_numd.Text = "Time interval for updating damping (s)";
			// 
			// textTime_numd
			// 
			this.textTime_numd.Location = new System.Drawing.Point(290, 102);
			this.textTime_numd.Name = "textTime_numd";
			this.textTime_numd.Size = new System.Drawing.Size(90, 22);
			this.textTime_numd.TabIndex = 3;
			// 
			// lblTimepp
			// 
			this.lblTimepp.Location = new System.Drawing.Point(12, 132);
			this.lblTimepp.Name = "lblTimepp";
			this.lblTimepp.Size = new System.Drawing.Size(270, 22);
			this.lblTimepp.Text = "No pore pressure generated after (s)";
			// 
			// textTimepp
			// 
			this.textTimepp.Location = new System.Drawing.Point(290, 132);
			this.textTimepp.Name = "textTimepp";
			this.textTimepp.Size = new System.Drawing.Size(90, 22);
			this.textTimepp.TabIndex = 4;
			// 
			// lblNpost
			// 
			this.lblNpost.Location = new System.Drawing.Point(12, 162);
			this.lblNpost.Name = "lblNpost";
			this.lblNpost.Size = new System.Drawing.Size(270, 22);
			this.lblNpost.Text = "Static iterations after shaking";
			// 
			// textNpost
			// 
			this.textNpost.Location = new System.Drawing.Point(290, 162);
			this.textNpost.Name = "textNpost";
			this.textNpost.Size = new System.Drawing.Size(90, 22);
			this.textNpost.TabIndex = 5;
			// 
			// lblDlamdm
			// 
			this.lblDlamdm.Location = new System.Drawing.Point(12, 192);
			this.lblDlamdm.Name = "lblDlamdm";
			this.lblDlamdm.Size = new System.Drawing.Size(270, 22);
			this.lblDlamdm.Text = "Viscous damping, mass (%)";
			// 
			// textDlamdm
			// 
			this.textDlamdm.Location = new System.Drawing.Point(290, 192);
			this.textDlamdm.Name = "textDlamdm";
			this.textDlamdm.Size = new System.Drawing.Size(90, 22);
			this.textDlamdm.TabIndex = 6;
			// 
			// lblDlamdk
			// 
			this.lblDlamdk.Location = new System.Drawing.Point(12, 222);
			this.lblDlamdk.Name = "lblDlamdk";
			this.lblDlamdk.Size = new System.Drawing.Size(270, 22);
			this.lblDlamdk.Text = "Viscous damping, stiffness (%)";
			// 
			// textDlamdk
			// 
			this.textDlamdk.Location = new System.Drawing.Point(290, 222);
			this.textDlamdk.Name = "textDlamdk";
			this.textDlamdk.Size = new System.Drawing.Size(90, 22);
			this.textDlamdk.TabIndex = 7;
			// 
			// lblYwt0
			// 
			this.lblYwt0.Location = new System.Drawing.Point(12, 252);
			this.lblYwt0.Name = "lblYwt0";
			this.lblYwt0.Size = new System.Drawing.Size(270, 22);
			this.lblYwt0.Text = "Water level ywt0";
			// 
			// textYwt0
			// 
			this.textYwt0.Location = new System.Drawing.Point(290, 252);
			this.textYwt0.Name = "textYwt0";
			this.textYwt0.Size = new System.Drawing.Size(90, 22);
			this.textYwt0.TabIndex = 8;
			// 
			// lblRho
			// 
			this.lblRho.Location = new System.Drawing.Point(12, 282);
			this.lblRho.Name = "lblRho";
			this.lblRho.Size = new System.Drawing.Size(270, 22);
			this.lblRho.Text = "Base density (rho)";
			// 
			// textRho
			// 
			this.textRho.Location = new System.Drawing.Point(290, 282);
			this.textRho.Name = "textRho";
			this.textRho.Size = new System.Drawing.Size(90, 22);
			this.textRho.TabIndex = 9;
			// 
			// lblVs
			// 
			this.lblVs.Location = new System.Drawing.Point(12, 312);
			this.lblVs.Name = "lblVs";
			this.lblVs.Size = new System.Drawing.Size(270, 22);
			this.lblVs.Text = "Base shear wave velocity (vs)";
			// 
			// textVs
			// 
			this.textVs.Location = new System.Drawing.Point(290, 312);
			this.textVs.Name = "textVs";
			this.textVs.Size = new System.Drawing.Size(90, 22);
			this.textVs.TabIndex = 10;
			// 
			// lblXy0
			// 
			this.lblXy0.Location = new System.Drawing.Point(12, 342);
			this.lblXy0.Name = "lblXy0";
			this.lblXy0.Size = new System.Drawing.Size(270, 22);
			this.lblXy0.Text = "Wave starts from x0";
			// 
			// textXy0
			// 
			this.textXy0.Location = new System.Drawing.Point(290, 342);
			this.textXy0.Name = "textXy0";
			this.textXy0.Size = new System.Drawing.Size(90, 22);
			this.textXy0.TabIndex = 11;
			// 
			// lblV_wave
			// 
			this.lblV_wave.Location = new System.Drawing.Point(12, 372);
			this.lblV_wave.Name = "lblV_wave";
			this.lblV_wave.Size = new System.Drawing.Size(270, 22);
			this.lblV_wave.Text = "Wave travelling speed";
			// 
			// textV_wave
			// 
			this.textV_wave.Location = new System.Drawing.Point(290, 372);
			this.textV_wave.Name = "textV_wave";
			this.textV_wave.Size = new System.Drawing.Size(90, 22);
			this.textV_wave.TabIndex = 12;
			// 
			// lblNbf
			// 
			this.lblNbf.Location = new System.Drawing.Point(12, 402);
			this.lblNbf.Name = "lblNbf";
			this.lblNbf.Size = new System.Drawing.Size(100, 22);
			this.lblNbf.Text = "Input motion";
			// 
			// comboNbf
			// 
			this.comboNbf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboNbf.Location = new System.Drawing.Point(120, 402);
			this.comboNbf.Name = "comboNbf";
			this.comboNbf.Size = new System.Drawing.Size(400, 22);
			this.comboNbf.TabIndex = 13;
			// 
			// lblOut
			// 
			this.lblOut.Location = new System.Drawing.Point(400, 12);
			this.lblOut.Name = "lblOut";
			this.lblOut.Size = new System.Drawing.Size(330, 22);
			this.lblOut.Text = "Time histories: node (or element) and output code";
			// 
			// dataGrid_out
			// 
			this.dataGrid_out.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_out.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.outNo,
			this.outCode});
			this.dataGrid_out.Location = new System.Drawing.Point(400, 36);
			this.dataGrid_out.Name = "dataGrid_out";
			this.dataGrid_out.Size = new System.Drawing.Size(330, 150);
			this.dataGrid_out.TabIndex = 14;
			// 
			// outNo
			// 
			this.outNo.HeaderText = "Node/Elem. No.";
			this.outNo.Name = "outNo";
			// 
			// outCode
			// 
			this.outCode.HeaderText = "Code";
			this.outCode.Name = "outCode";
			// 
			// lblForce
			// 
			this.lblForce.Location = new System.Drawing.Point(400, 192);
			this.lblForce.Name = "lblForce";
			this.lblForce.Size = new System.Drawing.Size(330, 22);
			this.lblForce.Text = "Dynamic forces (input motion -1): d.o.f. and factor";
			// 
			// dataGrid_force
			// 
			this.dataGrid_force.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_force.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.dof,
			this.factor});
			this.dataGrid_force.Location = new System.Drawing.Point(400, 216);
			this.dataGrid_force.Name = "dataGrid_force";
			this.dataGrid_force.Size = new System.Drawing.Size(330, 150);
			this.dataGrid_force.TabIndex = 15;
			// 
			// dof
			// 
			this.dof.HeaderText = "d.o.f.";
			this.dof.Name = "dof";
			// 
			// factor
			// 
			this.factor.HeaderText = "Force factor";
			this.factor.Name = "factor";
			// 
			// lblLoad
			// 
			this.lblLoad.Location = new System.Drawing.Point(740, 12);
			this.lblLoad.Name = "lblLoad";
			this.lblLoad.Size = new System.Drawing.Size(330, 22);
			this.lblLoad.Text = "Static nodal loads: node, fx, mxy, fy";
			// 
			// dataGrid_load
			// 
			this.dataGrid_load.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_load.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.node,
			this.fx,
			this.mxy,
			this.fy});
			this.dataGrid_load.Location = new System.Drawing.Point(740, 36);
			this.dataGrid_load.Name = "dataGrid_load";
			this.dataGrid_load.Size = new System.Drawing.Size(330, 150);
			this.dataGrid_load.TabIndex = 16;
			// 
			// node
			// 
			this.node.HeaderText = "Node";
			this.node.Name = "node";
			// 
			// fx
			// 
			this.fx.HeaderText = "Fx";
			this.fx.Name = "fx";
			// 
			// mxy
			// 
			this.mxy.HeaderText = "Mxy";
			this.mxy.Name = "mxy";
			// 
			// fy
			// 
			this.fy.HeaderText = "Fy";
			this.fy.Name = "fy";
			// 
			// lblWater
			// 
			this.lblWater.Location = new System.Drawing.Point(740, 192);
			this.lblWater.Name = "lblWater";
			this.lblWater.Size = new System.Drawing.Size(330, 22);
			this.lblWater.Text = "Water table points: x, y";
			// 
			// dataGrid_water
			// 
			this.dataGrid_water.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid_water.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.xcoor,
			this.ycoor});
			this.dataGrid_water.Location = new System.Drawing.Point(740, 216);
			this.dataGrid_water.Name = "dataGrid_water";
			this.dataGrid_water.Size = new System.Drawing.Size(330, 150);
			this.dataGrid_water.TabIndex = 17;
			// 
			// xcoor
			// 
			this.xcoor.HeaderText = "X";
			this.xcoor.Name = "xcoor";
			// 
			// ycoor
			// 
			this.ycoor.HeaderText = "Y";
			this.ycoor.Name = "ycoor";
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(860, 400);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 18;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(970, 400);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 19;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmSetupDyn
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(1084, 440);
			this.Controls.Add(this.lblNpre);
			this.Controls.Add(this.textNpre);
			this.Controls.Add(this.lblNrvsub);
			this.Controls.Add(this.textNrvsub);
			this.Controls.Add(this.lblTime_nc);
			this.Controls.Add(this.textTime_nc);
			this.Controls.Add(this.lblTime_numd);
			this.Controls.Add(this.textTime_numd);
			this.Controls.Add(this.lblTimepp);
			this.Controls.Add(this.textTimepp);
			this.Controls.Add(this.lblNpost);
			this.Controls.Add(this.textNpost);
			this.Controls.Add(this.lblDlamdm);
			this.Controls.Add(this.textDlamdm);
			this.Controls.Add(this.lblDlamdk);
			this.Controls.Add(this.textDlamdk);
			this.Controls.Add(this.lblYwt0);
			this.Controls.Add(this.textYwt0);
			this.Controls.Add(this.lblRho);
			this.Controls.Add(this.textRho);
			this.Controls.Add(this.lblVs);
			this.Controls.Add(this.textVs);
			this.Controls.Add(this.lblXy0);
			this.Controls.Add(this.textXy0);
			this.Controls.Add(this.lblV_wave);
			this.Controls.Add(this.textV_wave);
			this.Controls.Add(this.lblNbf);
			this.Controls.Add(this.comboNbf);
			this.Controls.Add(this.lblOut);
			this.Controls.Add(this.dataGrid_out);
			this.Controls.Add(this.lblForce);
			this.Controls.Add(this.dataGrid_force);
			this.Controls.Add(this.lblLoad);
			this.Controls.Add(this.dataGrid_load);
			this.Controls.Add(this.lblWater);
			this.Controls.Add(this.dataGrid_water);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmSetupDyn";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dynamic Analysis Setup";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_out)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_force)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_load)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid_water)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Reads every box and grid into the public members and closes with OK; a number that
		/// does not parse leaves them as given and the form open.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Any parse failure, or a grid with more rows than the cloned arrays hold, throws here
			// before a single member is assigned.
			try
			{
				// New lists are written into copies, so slots past the new count keep their old
				// values but fall outside the count.
				int[,] npout1 = (int[,])npout.Clone();
				int[] nldof1 = (int[])nldof.Clone();
				double[] fdof1 = (double[])fdof.Clone();
				double[,] watbl1 = (double[,])watbl.Clone();
				int nnpout1 = 0, nld1 = 0, nwatbl1 = 0;
				foreach (DataGridViewRow iRow in dataGrid_out.Rows)
				{
					// Skips the grid's blank entry row at the bottom.
					if (iRow.IsNewRow) continue;
					nnpout1++;
					// Convert.ToString turns an empty cell into an empty string, which Int32.Parse
					// rejects, so a row with a cell left empty counts as an error.
					npout1[nnpout1, 1] = Int32.Parse(Convert.ToString(iRow.Cells[0].Value));
					npout1[nnpout1, 2] = Int32.Parse(Convert.ToString(iRow.Cells[1].Value));
				}
				foreach (DataGridViewRow iRow in dataGrid_force.Rows)
				{
					if (iRow.IsNewRow) continue;
					nld1++;
					nldof1[nld1] = Int32.Parse(Convert.ToString(iRow.Cells[0].Value));
					fdof1[nld1] = Double.Parse(Convert.ToString(iRow.Cells[1].Value));
				}
				foreach (DataGridViewRow iRow in dataGrid_water.Rows)
				{
					if (iRow.IsNewRow) continue;
					nwatbl1++;
					watbl1[nwatbl1, 1] = Double.Parse(Convert.ToString(iRow.Cells[0].Value));
					watbl1[nwatbl1, 2] = Double.Parse(Convert.ToString(iRow.Cells[1].Value));
				}
				// Built as a fresh table each time, so a failed attempt leaves table1 as it was.
				DataTable table2 = new DataTable("loads");
				table2.Columns.Add("node", typeof(int));
				table2.Columns.Add("fx", typeof(double));
				table2.Columns.Add("mxy", typeof(double));
				table2.Columns.Add("fy", typeof(double));
				foreach (DataGridViewRow iRow in dataGrid_load.Rows)
				{
					if (iRow.IsNewRow) continue;
					table2.Rows.Add(Int32.Parse(Convert.ToString(iRow.Cells[0].Value)),
						Double.Parse(Convert.ToString(iRow.Cells[1].Value)),
						Double.Parse(Convert.ToString(iRow.Cells[2].Value)),
						Double.Parse(Convert.ToString(iRow.Cells[3].Value)));
				}
				// The text is parsed with the current culture, the same culture ToString used to
				// fill the boxes, so shown values read back unchanged.
				int npre1 = Int32.Parse(textNpre.Text), nrvsub1 = Int32.Parse(textNrvsub.Text);
				int npost1 = Int32.Parse(textNpost.Text);
				double time_nc1 = Double.Parse(textTime_nc.Text), time_numd1 = Double.Parse(textTime_numd.Text);
				double timepp1 = Double.Parse(textTimepp.Text), ywt01 = Double.Parse(textYwt0.Text);
				double dlamdm1 = Double.Parse(textDlamdm.Text), dlamdk1 = Double.Parse(textDlamdk.Text);
				double rho1 = Double.Parse(textRho.Text), vs1 = Double.Parse(textVs.Text);
				double xy01 = Double.Parse(textXy0.Text), v_wave1 = Double.Parse(textV_wave.Text);

				// Every member is assigned only after all parsing has succeeded, so the members
				// are either fully updated or left as given.
				npre = npre1; nrvsub = nrvsub1; npost = npost1;
				time_nc = time_nc1; time_numd = time_numd1; timepp = timepp1; ywt0 = ywt01;
				dlamdm = dlamdm1; dlamdk = dlamdk1; rho = rho1; vs = vs1; xy0 = xy01; v_wave = v_wave1;
				// SelectedIndex is always valid here, because the constructor sets it and the
				// DropDownList style keeps it from being cleared.
				nbf = nbfChoice[comboNbf.SelectedIndex];
				nnpout = nnpout1; npout = npout1;
				nld = nld1; nldof = nldof1; fdof = fdof1;
				nwatbl = nwatbl1; watbl = watbl1;
				table1 = table2;
				// The OK button has no DialogResult of its own, so the result is set here; a
				// ShowDialog caller checks for OK before reading the members.
				this.DialogResult = DialogResult.OK;
				Close();
			}
			catch
			{
				// The form stays open, so the user can correct the entry and press OK again.
				MessageBox.Show("Input number error.");
			}
		}
	}
}

//---------------------------------------------------
// General Setup of parameters to run non-Linear (static) Analysis
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// Summary description for frmSetupStatic.
	/// </summary>
	public class frmSetupStatic : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupLayer;
		private System.Windows.Forms.GroupBox groupLoad;
		private System.Windows.Forms.GroupBox groupExcavation;
		private System.Windows.Forms.GroupBox groupWater;
		private System.Windows.Forms.Label lblNpre;
		private System.Windows.Forms.Label lblItermx;
		private System.Windows.Forms.Label lblForce;
		private System.Windows.Forms.TextBox textNpre;
		private System.Windows.Forms.TextBox textItermx;
		private System.Windows.Forms.TextBox textForce;
		private Button buttonDel;
		private Button buttonPre;
		private Button buttonNext;
		private Button buttonNew;
		private Label lblRun;
		private Button buttonApply;
		private Button buttonCancel;
		private Button button1;
		private Label label1;
		private TextBox textLstep;
		private GroupBox groupBox1;
		private Label label3;
		private Label label4;
		private Label label10;
		private Label label11;
		private Label label12;
		private Label label13;
		private RadioButton radioYes;
		private RadioButton radioNo;
		/// <summary>
		/// Scratch row reused by the constructor for each grid row; it holds cell texts in column
		/// order.
		/// </summary>
		private string[] row0;
        /// <summary>
        /// The public fields are read by the caller after the form closes. Every array here is used
        /// from index 1, so slot 0 (or row 0) is never filled by this form.
        /// </summary>
        public double[] el_lay;
        public double[,] pl;
        public int nl;
        public int nlay;
        public int nwatbl;
        public int npre;
        public int itermx;
        /// <summary>
        /// Apply keeps these tied: when lwstep is above 1, lstep is made equal to it.
        /// </summary>
        public int lstep, lwstep;
		/// <summary>
		/// 1 selects the YES radio and fills the excavation grid; any other value selects NO.
		/// </summary>
		public int iexc;
        /// <summary>
        /// Set to 1 only by the CALCULATE button, so the caller can see that it was pressed.
        /// </summary>
        public int i_calc;
        public double rsload;
        public double ywt0;
        public int[] nadd;
        public double[,] watbl;
		/// <summary>
		/// Row i lists the element numbers of layer i in columns 1 to nadd[i].
		/// </summary>
		public int[,]  ie2;
		private string[] ie2_elem;
		private char[] sepa;
        /// <summary>
        /// Shown as "RUN n" when the form loads.
        /// </summary>
        private int i_run=1;
        /// <summary>
        /// These flags and frmexit are cleared on Load, and at most one is set by the button that
        /// closes the form. Those buttons all close with OK, so the caller must check the flags to
        /// tell them from APPLY.
        /// </summary>
        public bool staticRunNew;
        public bool staticRunDel;
		public bool staticRunPre;
        public bool staticRunNext;
	    public bool frmexit;
        private DataGridView dataGrid_water;
        private DataGridView dataGrid_layer;
        private DataGridView dataGrid_exc;
        private DataGridView dataGrid_load;
        private Button buttonCalc;
        private Label label2;
        private DataGridViewTextBoxColumn numL;
        private DataGridViewTextBoxColumn elev;
        private DataGridViewTextBoxColumn noElem;
        private DataGridViewTextBoxColumn numLd;
        private DataGridViewTextBoxColumn node;
        private DataGridViewTextBoxColumn fx;
        private DataGridViewTextBoxColumn mxy;
        private DataGridViewTextBoxColumn fy;
        private DataGridViewTextBoxColumn numE;
        private DataGridViewTextBoxColumn layerExe;
        private DataGridViewTextBoxColumn numW;
        private DataGridViewTextBoxColumn xcoor;
        private DataGridViewTextBoxColumn ycoor;
        private Label label5;
        private TextBox textLwstep;
        private Label lb_ywt0;
        private TextBox txt_ywt0;
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Keeps its own copies of the arrays it is given, so each run's form holds that run's
		/// data, and shows the values in the text boxes and grids.
		/// </summary>
		public frmSetupStatic(int i_run, int lstep, int lwstep, int npre, int itermx, double rsload,
			int nl, double[,] pl, double ywt0, int nwatbl, double[,] watbl, int nlay, int[] nadd,
			int iexc, int[,] ie2, double[] el_lay)
		{
			InitializeComponent();
			this.i_run = i_run;
			this.lstep = lstep;
			this.lwstep = lwstep;
			this.npre = npre;
			this.itermx = itermx;
			this.rsload = rsload;
			this.nl = nl;
			// Apply writes the grid rows into these copies in place, so each array needs a row for
			// every grid line the user may add.
			this.pl = (double[,])pl.Clone();
			this.ywt0 = ywt0;
			this.nwatbl = nwatbl;
			this.watbl = (double[,])watbl.Clone();
			this.nlay = nlay;
			this.nadd = (int[])nadd.Clone();
			this.iexc = iexc;
			this.ie2 = (int[,])ie2.Clone();
			this.el_lay = (double[])el_lay.Clone();

			textLstep.Text = lstep.ToString();
			textLwstep.Text = lwstep.ToString();
			textNpre.Text = npre.ToString();
			textItermx.Text = itermx.ToString();
			textForce.Text = rsload.ToString();
			txt_ywt0.Text = ywt0.ToString();
			radioYes.Checked = (iexc == 1);
			radioNo.Checked = (iexc != 1);

			for (int i = 1; i <= nlay; i++)
			{
				row0 = new string[] { i.ToString(), el_lay[i].ToString(), nadd[i].ToString() };
				dataGrid_layer.Rows.Add(row0);
			}
			for (int i = 1; i <= nl; i++)
			{
				row0 = new string[] { i.ToString(), pl[i, 1].ToString(), pl[i, 2].ToString(), pl[i, 3].ToString(), pl[i, 4].ToString() };
				dataGrid_load.Rows.Add(row0);
			}
			if (iexc == 1)
			{
				// Two limits keep ie2 in range. The row index stays below ie2's first length, and
				// the element count is clipped to the columns after 0. For example, nadd[i]=5 with
				// ie2 four columns wide gives Min(5,3)=3 entries, shown as "a,b,c".
				for (int i = 1; i <= nlay && i < ie2.GetLength(0); i++)
				{
					ie2_elem = new string[Math.Min(nadd[i], ie2.GetLength(1) - 1)];
					for (int j = 1; j <= ie2_elem.Length; j++) ie2_elem[j - 1] = ie2[i, j].ToString();
					row0 = new string[] { i.ToString(), string.Join(",", ie2_elem) };
					dataGrid_exc.Rows.Add(row0);
				}
			}
			for (int i = 1; i <= nwatbl; i++)
			{
				row0 = new string[] { i.ToString(), watbl[i, 1].ToString(), watbl[i, 2].ToString() };
				dataGrid_water.Rows.Add(row0);
			}
		}

		private void frmSetupStatic_Load(object sender, System.EventArgs e)
		{
			lblRun.Text="RUN "+i_run.ToString();
			// Done on Load rather than in the constructor, so the flags start cleared each time
			// the form is shown.
			staticRunNew=false;
			staticRunDel=false;
			frmexit=false;
			staticRunPre=false;
			staticRunNext=false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.groupLayer = new System.Windows.Forms.GroupBox();
            this.buttonCalc = new System.Windows.Forms.Button();
            this.txt_ywt0 = new System.Windows.Forms.TextBox();
            this.dataGrid_layer = new System.Windows.Forms.DataGridView();
            this.numL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.elev = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.noElem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lb_ywt0 = new System.Windows.Forms.Label();
            this.groupLoad = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dataGrid_load = new System.Windows.Forms.DataGridView();
            this.numLd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.node = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mxy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.textLstep = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupExcavation = new System.Windows.Forms.GroupBox();
            this.dataGrid_exc = new System.Windows.Forms.DataGridView();
            this.numE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.layerExe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.radioNo = new System.Windows.Forms.RadioButton();
            this.radioYes = new System.Windows.Forms.RadioButton();
            this.groupWater = new System.Windows.Forms.GroupBox();
            this.textLwstep = new System.Windows.Forms.TextBox();
            this.dataGrid_water = new System.Windows.Forms.DataGridView();
            this.numW = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xcoor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ycoor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblNpre = new System.Windows.Forms.Label();
            this.lblItermx = new System.Windows.Forms.Label();
            this.lblForce = new System.Windows.Forms.Label();
            this.textNpre = new System.Windows.Forms.TextBox();
            this.textItermx = new System.Windows.Forms.TextBox();
            this.textForce = new System.Windows.Forms.TextBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lblRun = new System.Windows.Forms.Label();
            this.buttonPre = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonDel = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.groupLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_layer)).BeginInit();
            this.groupLoad.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_load)).BeginInit();
            this.groupExcavation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_exc)).BeginInit();
            this.groupWater.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_water)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupLayer
            // 
            this.groupLayer.Controls.Add(this.buttonCalc);
            this.groupLayer.Controls.Add(this.txt_ywt0);
            this.groupLayer.Controls.Add(this.dataGrid_layer);
            this.groupLayer.Controls.Add(this.lb_ywt0);
            this.groupLayer.Location = new System.Drawing.Point(0, 332);
            this.groupLayer.Name = "groupLayer";
            this.groupLayer.Size = new System.Drawing.Size(360, 268);
            this.groupLayer.TabIndex = 0;
            this.groupLayer.TabStop = false;
            this.groupLayer.Text = "Apply No of Elements in a Layer (construction/excavation)";
            // 
            // buttonCalc
            // 
            this.buttonCalc.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCalc.ForeColor = System.Drawing.Color.Blue;
            this.buttonCalc.Location = new System.Drawing.Point(212, 12);
            this.buttonCalc.Name = "buttonCalc";
            this.buttonCalc.Size = new System.Drawing.Size(129, 24);
            this.buttonCalc.TabIndex = 42;
            this.buttonCalc.Text = "CALCULATE,  SHOW";
            this.buttonCalc.UseVisualStyleBackColor = true;
            this.buttonCalc.Click += new System.EventHandler(this.buttonCalc_Click);
            // 
            // txt_ywt0
            // 
            this.txt_ywt0.Location = new System.Drawing.Point(260, 235);
            this.txt_ywt0.Name = "txt_ywt0";
            this.txt_ywt0.Size = new System.Drawing.Size(86, 22);
            this.txt_ywt0.TabIndex = 41;
            this.txt_ywt0.Text = "0.0";
            // 
            // dataGrid_layer
            // 
            this.dataGrid_layer.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid_layer.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.numL,
            this.elev,
            this.noElem});
            this.dataGrid_layer.Location = new System.Drawing.Point(8, 40);
            this.dataGrid_layer.Name = "dataGrid_layer";
            this.dataGrid_layer.Size = new System.Drawing.Size(344, 154);
            this.dataGrid_layer.TabIndex = 3;
            // 
            // numL
            // 
            this.numL.HeaderText = "No.";
            this.numL.Name = "numL";
            this.numL.Width = 40;
            // 
            // elev
            // 
            this.elev.HeaderText = "El. Y(m, ft) at Layer Top ";
            this.elev.Name = "elev";
            this.elev.Width = 120;
            // 
            // noElem
            // 
            this.noElem.HeaderText = "Number of elements";
            this.noElem.Name = "noElem";
            // 
            // lb_ywt0
            // 
            this.lb_ywt0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lb_ywt0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_ywt0.Location = new System.Drawing.Point(5, 200);
            this.lb_ywt0.Name = "lb_ywt0";
            this.lb_ywt0.Size = new System.Drawing.Size(347, 62);
            this.lb_ywt0.TabIndex = 40;
            this.lb_ywt0.Text = "TARGET reservoir level (ywt0) for the RUN to achive it in LWSTEP incremetns. Water" +
    " loads and W.T. are auto updated as the level rises (0, no function)";
            // 
            // groupLoad
            // 
            this.groupLoad.Controls.Add(this.label2);
            this.groupLoad.Controls.Add(this.dataGrid_load);
            this.groupLoad.Controls.Add(this.textLstep);
            this.groupLoad.Location = new System.Drawing.Point(368, 0);
            this.groupLoad.Name = "groupLoad";
            this.groupLoad.Size = new System.Drawing.Size(360, 172);
            this.groupLoad.TabIndex = 1;
            this.groupLoad.TabStop = false;
            this.groupLoad.Text = "Applying Nodal Forces or Loads";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(75, 149);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(213, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Only Loads are divided in LSTEP=";
            // 
            // dataGrid_load
            // 
            this.dataGrid_load.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid_load.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.numLd,
            this.node,
            this.fx,
            this.mxy,
            this.fy});
            this.dataGrid_load.Location = new System.Drawing.Point(6, 21);
            this.dataGrid_load.Name = "dataGrid_load";
            this.dataGrid_load.Size = new System.Drawing.Size(346, 121);
            this.dataGrid_load.TabIndex = 4;
            // 
            // numLd
            // 
            this.numLd.HeaderText = "No.";
            this.numLd.Name = "numLd";
            this.numLd.Width = 40;
            // 
            // node
            // 
            this.node.HeaderText = "Node";
            this.node.Name = "node";
            this.node.Width = 50;
            // 
            // fx
            // 
            this.fx.HeaderText = "Fx";
            this.fx.Name = "fx";
            this.fx.Width = 90;
            // 
            // mxy
            // 
            this.mxy.HeaderText = "Mxy";
            this.mxy.Name = "mxy";
            this.mxy.Width = 40;
            // 
            // fy
            // 
            this.fy.HeaderText = "Fy";
            this.fy.Name = "fy";
            this.fy.Width = 90;
            // 
            // textLstep
            // 
            this.textLstep.Location = new System.Drawing.Point(292, 146);
            this.textLstep.Name = "textLstep";
            this.textLstep.Size = new System.Drawing.Size(60, 22);
            this.textLstep.TabIndex = 3;
            this.textLstep.Text = "1";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(280, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "ywt0=0: Loads/PWP are divided to LWSTEP=";
            // 
            // groupExcavation
            // 
            this.groupExcavation.Controls.Add(this.dataGrid_exc);
            this.groupExcavation.Controls.Add(this.radioNo);
            this.groupExcavation.Controls.Add(this.radioYes);
            this.groupExcavation.Location = new System.Drawing.Point(368, 328);
            this.groupExcavation.Name = "groupExcavation";
            this.groupExcavation.Size = new System.Drawing.Size(360, 143);
            this.groupExcavation.TabIndex = 2;
            this.groupExcavation.TabStop = false;
            this.groupExcavation.Text = "Performing Excavation ?";
            // 
            // dataGrid_exc
            // 
            this.dataGrid_exc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid_exc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.numE,
            this.layerExe});
            this.dataGrid_exc.Location = new System.Drawing.Point(7, 32);
            this.dataGrid_exc.Name = "dataGrid_exc";
            this.dataGrid_exc.Size = new System.Drawing.Size(282, 107);
            this.dataGrid_exc.TabIndex = 2;
            // 
            // numE
            // 
            this.numE.HeaderText = "Layer No.";
            this.numE.Name = "numE";
            this.numE.Width = 50;
            // 
            // layerExe
            // 
            this.layerExe.HeaderText = "element numbers ";
            this.layerExe.Name = "layerExe";
            this.layerExe.Width = 185;
            // 
            // radioNo
            // 
            this.radioNo.Checked = true;
            this.radioNo.Location = new System.Drawing.Point(175, 10);
            this.radioNo.Name = "radioNo";
            this.radioNo.Size = new System.Drawing.Size(57, 22);
            this.radioNo.TabIndex = 1;
            this.radioNo.TabStop = true;
            this.radioNo.Text = "NO";
            // 
            // radioYes
            // 
            this.radioYes.Location = new System.Drawing.Point(238, 10);
            this.radioYes.Name = "radioYes";
            this.radioYes.Size = new System.Drawing.Size(65, 22);
            this.radioYes.TabIndex = 0;
            this.radioYes.Text = "YES";
            // 
            // groupWater
            // 
            this.groupWater.Controls.Add(this.label5);
            this.groupWater.Controls.Add(this.textLwstep);
            this.groupWater.Controls.Add(this.dataGrid_water);
            this.groupWater.Controls.Add(this.label1);
            this.groupWater.Location = new System.Drawing.Point(368, 174);
            this.groupWater.Name = "groupWater";
            this.groupWater.Size = new System.Drawing.Size(360, 148);
            this.groupWater.TabIndex = 3;
            this.groupWater.TabStop = false;
            this.groupWater.Text = "TARGET Water Table (w.t.)";
            // 
            // textLwstep
            // 
            this.textLwstep.Location = new System.Drawing.Point(291, 123);
            this.textLwstep.Name = "textLwstep";
            this.textLwstep.Size = new System.Drawing.Size(60, 22);
            this.textLwstep.TabIndex = 6;
            this.textLwstep.Text = "1";
            // 
            // dataGrid_water
            // 
            this.dataGrid_water.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrid_water.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.numW,
            this.xcoor,
            this.ycoor});
            this.dataGrid_water.Location = new System.Drawing.Point(6, 19);
            this.dataGrid_water.Name = "dataGrid_water";
            this.dataGrid_water.Size = new System.Drawing.Size(283, 103);
            this.dataGrid_water.TabIndex = 5;
            // 
            // numW
            // 
            this.numW.HeaderText = "No.";
            this.numW.Name = "numW";
            this.numW.Width = 40;
            // 
            // xcoor
            // 
            this.xcoor.HeaderText = "X-Coor";
            this.xcoor.Name = "xcoor";
            this.xcoor.Width = 95;
            // 
            // ycoor
            // 
            this.ycoor.HeaderText = "Y-Coor";
            this.ycoor.Name = "ycoor";
            this.ycoor.Width = 95;
            // 
            // lblNpre
            // 
            this.lblNpre.Location = new System.Drawing.Point(16, 192);
            this.lblNpre.Name = "lblNpre";
            this.lblNpre.Size = new System.Drawing.Size(152, 36);
            this.lblNpre.TabIndex = 4;
            this.lblNpre.Text = "No. of elements having stresses (NPRE)";
            // 
            // lblItermx
            // 
            this.lblItermx.Location = new System.Drawing.Point(16, 232);
            this.lblItermx.Name = "lblItermx";
            this.lblItermx.Size = new System.Drawing.Size(136, 32);
            this.lblItermx.TabIndex = 5;
            this.lblItermx.Text = "Maximum no. iterations  (ITERMX)";
            // 
            // lblForce
            // 
            this.lblForce.Location = new System.Drawing.Point(16, 276);
            this.lblForce.Name = "lblForce";
            this.lblForce.Size = new System.Drawing.Size(168, 36);
            this.lblForce.TabIndex = 6;
            this.lblForce.Text = "Allowed unbalanced force before quitting analysis";
            // 
            // textNpre
            // 
            this.textNpre.Location = new System.Drawing.Point(184, 196);
            this.textNpre.Name = "textNpre";
            this.textNpre.Size = new System.Drawing.Size(88, 22);
            this.textNpre.TabIndex = 8;
            this.textNpre.Text = "0";
            // 
            // textItermx
            // 
            this.textItermx.Location = new System.Drawing.Point(184, 236);
            this.textItermx.Name = "textItermx";
            this.textItermx.Size = new System.Drawing.Size(88, 22);
            this.textItermx.TabIndex = 9;
            this.textItermx.Text = "10";
            // 
            // textForce
            // 
            this.textForce.Location = new System.Drawing.Point(184, 280);
            this.textForce.Name = "textForce";
            this.textForce.Size = new System.Drawing.Size(88, 22);
            this.textForce.TabIndex = 10;
            this.textForce.Text = "0.5";
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new System.Drawing.Point(620, 505);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(100, 24);
            this.buttonApply.TabIndex = 11;
            this.buttonApply.Text = "APPLY";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(620, 529);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 24);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "CANCEL";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblNpre);
            this.groupBox1.Controls.Add(this.textNpre);
            this.groupBox1.Controls.Add(this.lblItermx);
            this.groupBox1.Controls.Add(this.textItermx);
            this.groupBox1.Controls.Add(this.lblForce);
            this.groupBox1.Controls.Add(this.textForce);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(360, 327);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Parameters for Static Analyses of the Six Application Cases:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(184, 22);
            this.label3.TabIndex = 11;
            this.label3.Text = "1. Adding Soil Layers";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 160);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(296, 22);
            this.label4.TabIndex = 16;
            this.label4.Text = "6.  Combination of any of the above five cases;";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(16, 136);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(184, 22);
            this.label10.TabIndex = 15;
            this.label10.Text = "5. Modify Material Properties";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(16, 112);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(184, 22);
            this.label11.TabIndex = 14;
            this.label11.Text = "4. Revoming Soil Layers";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(16, 88);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(280, 22);
            this.label12.TabIndex = 13;
            this.label12.Text = "3. Applying a Water Table or Pore Pressure";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(16, 64);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(184, 22);
            this.label13.TabIndex = 12;
            this.label13.Text = "2.  Applying Nodal Loads";
            // 
            // lblRun
            // 
            this.lblRun.BackColor = System.Drawing.Color.Silver;
            this.lblRun.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblRun.Font = new System.Drawing.Font("Arial Black", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRun.ForeColor = System.Drawing.Color.Red;
            this.lblRun.Location = new System.Drawing.Point(381, 556);
            this.lblRun.Name = "lblRun";
            this.lblRun.Size = new System.Drawing.Size(100, 24);
            this.lblRun.TabIndex = 17;
            this.lblRun.Text = "RUN 1";
            // 
            // buttonPre
            // 
            this.buttonPre.Location = new System.Drawing.Point(381, 505);
            this.buttonPre.Name = "buttonPre";
            this.buttonPre.Size = new System.Drawing.Size(100, 24);
            this.buttonPre.TabIndex = 15;
            this.buttonPre.Text = "PREVIOUS";
            this.buttonPre.Click += new System.EventHandler(this.buttonPre_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(381, 529);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(100, 24);
            this.buttonNext.TabIndex = 16;
            this.buttonNext.Text = "NEXT";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(496, 505);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(100, 24);
            this.buttonNew.TabIndex = 17;
            this.buttonNew.Text = "NEW RUN";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonDel
            // 
            this.buttonDel.Location = new System.Drawing.Point(496, 529);
            this.buttonDel.Name = "buttonDel";
            this.buttonDel.Size = new System.Drawing.Size(100, 24);
            this.buttonDel.TabIndex = 14;
            this.buttonDel.Text = "DELETE LAST";
            this.buttonDel.Click += new System.EventHandler(this.buttonDel_Click);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.button1.Location = new System.Drawing.Point(582, 474);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(138, 24);
            this.button1.TabIndex = 18;
            this.button1.Text = "EXIT SETUP";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(291, 58);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 63);
            this.label5.TabIndex = 9;
            this.label5.Text = "ywt0>0 w.t. increases gradually in LWSTEP";
            // 
            // frmSetupStatic
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(738, 605);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.groupWater);
            this.Controls.Add(this.groupExcavation);
            this.Controls.Add(this.groupLoad);
            this.Controls.Add(this.groupLayer);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.buttonDel);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.buttonPre);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.lblRun);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmSetupStatic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Setup Static Analyses";
            this.Load += new System.EventHandler(this.frmSetupStatic_Load);
            this.groupLayer.ResumeLayout(false);
            this.groupLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_layer)).EndInit();
            this.groupLoad.ResumeLayout(false);
            this.groupLoad.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_load)).EndInit();
            this.groupExcavation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_exc)).EndInit();
            this.groupWater.ResumeLayout(false);
            this.groupWater.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_water)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		private void buttonDel_Click(object sender, System.EventArgs e)
		{
			// The Yes/No answer is first held in the form's own DialogResult. It is replaced by OK
			// on Yes, or reset to None on No so the form stays open.
			DialogResult=MessageBox.Show("Delete this run?","VERSAT-2D Options",MessageBoxButtons.YesNo);
			if(this.DialogResult==DialogResult.Yes)
			{
                staticRunDel = true;
				DialogResult=DialogResult.OK;
				Close();		
			}
			else DialogResult=DialogResult.None;

		}

		private void buttonPre_Click(object sender, System.EventArgs e)
		{
			// Only the flag tells the caller that this OK means "go to the previous run". The same
			// holds for NEXT below.
			staticRunPre=true;
			DialogResult=DialogResult.OK;
			Close();
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			staticRunNext=true;
			DialogResult=DialogResult.OK;
			Close();
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// Same pattern as delete: the answer is stored in DialogResult and then replaced by OK
			// on Yes, or reset on No so the form stays open.
			DialogResult=MessageBox.Show("Add a new run?","VERSAT-2D Options",MessageBoxButtons.YesNo);	
			if(this.DialogResult==DialogResult.Yes)
			{
                staticRunNew = true;
                DialogResult=DialogResult.OK;
				Close();		
			}
			else DialogResult=DialogResult.None;

		}

		/// <summary>
		/// No flag or DialogResult is set here. Closing a modal form this way leaves its result as
		/// Cancel, so the caller sees neither APPLY nor a navigation request.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			try
			{

				lwstep=Int32.Parse(textLwstep.Text);
				textLstep.Enabled=true;
				// A multi-step water rise forces the load steps to match. For example, LWSTEP=4
				// writes 4 into the LSTEP box and locks it, and the parse of that box below then
				// reads 4 back. A value of 1 or less, such as 0 or -3, becomes 1 and leaves the
				// box editable.
				if(lwstep>1)
				{
					lstep=lwstep;
					textLstep.Text=lwstep.ToString();
					textLstep.Enabled=false;
				}
				else
				{
					lwstep=1;
				}
				npre=Int32.Parse(textNpre.Text);
				itermx=Int32.Parse(textItermx.Text);
				rsload=Double.Parse(textForce.Text);
				lstep=Int32.Parse(textLstep.Text);
                ywt0 = Double.Parse(txt_ywt0.Text);


                // The layer count is rebuilt from the grid. The grid's last row is the blank row
                // for adding entries, so the loop stops once the count reaches RowCount-1. With
                // three filled rows plus the blank one, RowCount is 4 and rows 1 to 3 are read.
                nlay = 0;
                foreach (DataGridViewRow iRow in dataGrid_layer.Rows)
                {
                    if (nlay == this.dataGrid_layer.RowCount - 1)
                    {
                        break;
                    }
                    nlay++;

                    // The elevation is read by column name and the element count by position 2
                    // (noElem).
                    this.el_lay[nlay] = Double.Parse(Convert.ToString(iRow.Cells["elev"].Value));
                    this.nadd[nlay] = Int32.Parse(Convert.ToString(iRow.Cells[2].Value));
                }


                nl = 0;
                foreach (DataGridViewRow iRow in dataGrid_load.Rows)
                {
                    if (nl == this.dataGrid_load.RowCount - 1)
                    {
                        break;
                    }
                    nl++;

                    // Column "node" goes to pl[nl,1] as a double. Columns 2 to 4 (Fx, Mxy, Fy) go
                    // to pl[nl,2..4].
                    this.pl[nl, 1] = Double.Parse(Convert.ToString(iRow.Cells["node"].Value));
                    for (int i = 2; i <= 4; i++)
                    {
                        this.pl[nl, i] = Double.Parse(Convert.ToString(iRow.Cells[i].Value));
                    }
                }

                nwatbl = 0;
                foreach (DataGridViewRow iRow in dataGrid_water.Rows)
                {
                    if (nwatbl == this.dataGrid_water.RowCount - 1)
                    {
                        break;
                    }
                    nwatbl++;

                    // Column 1 holds X and column "ycoor" holds Y, matching watbl's two columns.
                    this.watbl[nwatbl, 1] = Double.Parse(Convert.ToString(iRow.Cells[1].Value));
                    this.watbl[nwatbl, 2] = Double.Parse(Convert.ToString(iRow.Cells["ycoor"].Value));
                }

				this.DialogResult=DialogResult.OK;
				Close();
			}
			catch
			{
				// Any parse or index failure lands here and the form stays open. Values parsed
				// before the failure already hold their new contents.
				MessageBox.Show("Input number error.");
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Exit also closes with OK, so the caller must check frmexit to stop the setup loop.
			frmexit=true;
			this.DialogResult=DialogResult.OK;
			Close();
		}


        private void buttonCalc_Click(object sender, EventArgs e)
        {
            // The counter starts at 0 and is raised before use, so grid rows map to nadd[1],
            // nadd[2] and so on. The blank last row also gets a value.
            int n = 0;
            i_calc = 1;
            foreach (DataGridViewRow iRow in dataGrid_layer.Rows)
            {
                n++;
                // Only copies the element counts held in nadd into the grid; no count is computed
                // here.
                iRow.Cells[2].Value = this.nadd[n].ToString();
            }
            // Repaints the grid before the modal message box blocks the form.
            this.Refresh();
            MessageBox.Show("Continue with APPLY, then the SHOW button again! ", "CALCULATION OF NUMBER OF ELEMENTS FROM EL.(m or ft)");
        }
    }
}

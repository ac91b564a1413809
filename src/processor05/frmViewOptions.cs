//---------------------------------------------------
// What the main window draws: mesh parts, results and their colours
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// On OK pltarray[1..13] gives back pltnode, pltelem, pltaxis, pltmat, pltdef, pltvar,
	/// pltvar2, pltbound, pltwat, pltload, pltlayer, pltlegend, pltmatNo; radioButtonNode and
	/// radioButtonElem the column of disp and sig to show (0 none); fmtvar the number format;
	/// pltvar3 the colour order (0), thresholds (1..6), legend position (7, 8) and the scale
	/// factor of element result 5 (9).
	/// </summary>
	public class frmViewOptions : System.Windows.Forms.Form
	{
		private CheckBox checkNode;
		private CheckBox checkElem;
		private CheckBox checkAxis;
		private CheckBox checkMat;
		private CheckBox checkVar;
		private CheckBox checkVar2;
		private CheckBox checkBound;
		private CheckBox checkWat;
		private CheckBox checkLoad;
		private CheckBox checkLayer;
		private CheckBox checkLegend;
		private CheckBox checkMatNo;
		private Label lblThr1;
		private TextBox textThr1;
		private Label lblThr2;
		private TextBox textThr2;
		private Label lblThr3;
		private TextBox textThr3;
		private Label lblThr4;
		private TextBox textThr4;
		private Label lblThr5;
		private TextBox textThr5;
		private Label lblThr6;
		private TextBox textThr6;
		private Label lblLegendX;
		private TextBox textLegendX;
		private Label lblLegendY;
		private TextBox textLegendY;
		private Label lblFactor;
		private TextBox textFactor;
		private Label lblFmt;
		private TextBox textFmt;
		private CheckBox checkReverse;
		private Label lblDef;
		private ComboBox comboDef;
		private Label lblNodeVar;
		private ComboBox comboNodeVar;
		private Label lblElemVar;
		private ComboBox comboElemVar;
		private Button buttonApply;
		private Button buttonCancel;
		public Form OtherForm;
		/// <summary>
		/// Sized 14 so the flags sit at 1 to 13; slot 0 is never set here and stays 0.
		/// </summary>
		public int[] pltarray = new int[14];
		public int radioButtonNode, radioButtonElem;
		public string fmtvar;
		/// <summary>
		/// Needs at least ten entries, indices 0 to 9, or the constructor and OK handler throw.
		/// </summary>
		public double[] pltvar3;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Stores the given settings, then sets every control from them; InitializeComponent must
		/// come first, as the controls exist only after it.
		/// </summary>
		public frmViewOptions(int pltnode, int pltelem, int pltaxis, int pltmat, int pltdef, int pltvar,
			int pltvar2, int pltbound, int pltwat, int pltload, int radioButtonNode, int radioButtonElem,
			int pltlayer, int pltlegend, int pltmatNo, string fmtvar, double[] pltvar3)
		{
			InitializeComponent();
			pltarray[1] = pltnode; pltarray[2] = pltelem; pltarray[3] = pltaxis; pltarray[4] = pltmat;
			pltarray[5] = pltdef; pltarray[6] = pltvar; pltarray[7] = pltvar2; pltarray[8] = pltbound;
			pltarray[9] = pltwat; pltarray[10] = pltload; pltarray[11] = pltlayer; pltarray[12] = pltlegend;
			pltarray[13] = pltmatNo;
			this.radioButtonNode = radioButtonNode;
			this.radioButtonElem = radioButtonElem;
			this.fmtvar = fmtvar;
			// A copy, so the caller's array is untouched whether the user presses OK or Cancel; OK
			// hands back a new array instead.
			this.pltvar3 = (double[])pltvar3.Clone();

			// A box is ticked only for exactly 1; a stored 2 shows unticked and OK then writes 0.
			checkNode.Checked = (pltarray[1] == 1);
			checkElem.Checked = (pltarray[2] == 1);
			checkAxis.Checked = (pltarray[3] == 1);
			checkMat.Checked = (pltarray[4] == 1);
			// Slot 5 is skipped here: it holds the deformed-mesh choice, shown by comboDef.
			checkVar.Checked = (pltarray[6] == 1);
			checkVar2.Checked = (pltarray[7] == 1);
			checkBound.Checked = (pltarray[8] == 1);
			checkWat.Checked = (pltarray[9] == 1);
			checkLoad.Checked = (pltarray[10] == 1);
			checkLayer.Checked = (pltarray[11] == 1);
			checkLegend.Checked = (pltarray[12] == 1);
			checkMatNo.Checked = (pltarray[13] == 1);
			// Clamped to the list, so pltdef 5 shows as 2 and -1 as 0; OK saves the clamped index.
			comboDef.SelectedIndex = Math.Max(0, Math.Min(2, pltdef));
			// Same clamping, to 0..4 here and 0..10 below; radioButtonNode 7 comes back as 4 on
			// OK.
			comboNodeVar.SelectedIndex = Math.Max(0, Math.Min(4, radioButtonNode));
			comboElemVar.SelectedIndex = Math.Max(0, Math.Min(10, radioButtonElem));
			// Any value above 0.01 ticks the box; OK writes back exactly 1.0 or 0.0, so 0.5
			// becomes 1.0.
			checkReverse.Checked = (pltvar3[0] > 0.01);
			// ToString and the later Double.Parse both follow the current culture, so a value
			// shown here reads back under the same decimal separator.
			textThr1.Text = pltvar3[1].ToString(); textThr2.Text = pltvar3[2].ToString();
			textThr3.Text = pltvar3[3].ToString(); textThr4.Text = pltvar3[4].ToString();
			textThr5.Text = pltvar3[5].ToString(); textThr6.Text = pltvar3[6].ToString();
			textLegendX.Text = pltvar3[7].ToString(); textLegendY.Text = pltvar3[8].ToString();
			textFactor.Text = pltvar3[9].ToString();
			textFmt.Text = fmtvar;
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
			this.checkNode = new System.Windows.Forms.CheckBox();
			this.checkElem = new System.Windows.Forms.CheckBox();
			this.checkAxis = new System.Windows.Forms.CheckBox();
			this.checkMat = new System.Windows.Forms.CheckBox();
			this.checkVar = new System.Windows.Forms.CheckBox();
			this.checkVar2 = new System.Windows.Forms.CheckBox();
			this.checkBound = new System.Windows.Forms.CheckBox();
			this.checkWat = new System.Windows.Forms.CheckBox();
			this.checkLoad = new System.Windows.Forms.CheckBox();
			this.checkLayer = new System.Windows.Forms.CheckBox();
			this.checkLegend = new System.Windows.Forms.CheckBox();
			this.checkMatNo = new System.Windows.Forms.CheckBox();
			this.lblThr1 = new System.Windows.Forms.Label();
			this.textThr1 = new System.Windows.Forms.TextBox();
			this.lblThr2 = new System.Windows.Forms.Label();
			this.textThr2 = new System.Windows.Forms.TextBox();
			this.lblThr3 = new System.Windows.Forms.Label();
			this.textThr3 = new System.Windows.Forms.TextBox();
			this.lblThr4 = new System.Windows.Forms.Label();
			this.textThr4 = new System.Windows.Forms.TextBox();
			this.lblThr5 = new System.Windows.Forms.Label();
			this.textThr5 = new System.Windows.Forms.TextBox();
			this.lblThr6 = new System.Windows.Forms.Label();
			this.textThr6 = new System.Windows.Forms.TextBox();
			this.lblLegendX = new System.Windows.Forms.Label();
			this.textLegendX = new System.Windows.Forms.TextBox();
			this.lblLegendY = new System.Windows.Forms.Label();
			this.textLegendY = new System.Windows.Forms.TextBox();
			this.lblFactor = new System.Windows.Forms.Label();
			this.textFactor = new System.Windows.Forms.TextBox();
			this.lblFmt = new System.Windows.Forms.Label();
			this.textFmt = new System.Windows.Forms.TextBox();
			this.checkReverse = new System.Windows.Forms.CheckBox();
			this.lblDef = new System.Windows.Forms.Label();
			this.comboDef = new System.Windows.Forms.ComboBox();
			this.lblNodeVar = new System.Windows.Forms.Label();
			this.comboNodeVar = new System.Windows.Forms.ComboBox();
			this.lblElemVar = new System.Windows.Forms.Label();
			this.comboElemVar = new System.Windows.Forms.ComboBox();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkNode
			// 
			this.checkNode.Location = new System.Drawing.Point(12, 12);
			this.checkNode.Name = "checkNode";
			this.checkNode.Size = new System.Drawing.Size(260, 22);
			this.checkNode.TabIndex = 0;
			this.checkNode.Text = "Node numbers and markers";
			// 
			// checkElem
			// 
			this.checkElem.Location = new System.Drawing.Point(12, 38);
			this.checkElem.Name = "checkElem";
			this.checkElem.Size = new System.Drawing.Size(260, 22);
			this.checkElem.TabIndex = 1;
			this.checkElem.Text = "Element numbers";
			// 
			// checkAxis
			// 
			this.checkAxis.Location = new System.Drawing.Point(12, 64);
			this.checkAxis.Name = "checkAxis";
			this.checkAxis.Size = new System.Drawing.Size(260, 22);
			this.checkAxis.TabIndex = 2;
			this.checkAxis.Text = "Axis";
			// 
			// checkMat
			// 
			this.checkMat.Location = new System.Drawing.Point(12, 90);
			this.checkMat.Name = "checkMat";
			this.checkMat.Size = new System.Drawing.Size(260, 22);
			this.checkMat.TabIndex = 3;
			this.checkMat.Text = "Materials in colour";
			// 
			// checkVar
			// 
			this.checkVar.Location = new System.Drawing.Point(12, 116);
			this.checkVar.Name = "checkVar";
			this.checkVar.Size = new System.Drawing.Size(260, 22);
			this.checkVar.TabIndex = 4;
			this.checkVar.Text = "Print the result values";
			// 
			// checkVar2
			// 
			this.checkVar2.Location = new System.Drawing.Point(12, 142);
			this.checkVar2.Name = "checkVar2";
			this.checkVar2.Size = new System.Drawing.Size(260, 22);
			this.checkVar2.TabIndex = 5;
			this.checkVar2.Text = "Colour the results (contours)";
			// 
			// checkBound
			// 
			this.checkBound.Location = new System.Drawing.Point(12, 168);
			this.checkBound.Name = "checkBound";
			this.checkBound.Size = new System.Drawing.Size(260, 22);
			this.checkBound.TabIndex = 6;
			this.checkBound.Text = "Boundary codes";
			// 
			// checkWat
			// 
			this.checkWat.Location = new System.Drawing.Point(12, 194);
			this.checkWat.Name = "checkWat";
			this.checkWat.Size = new System.Drawing.Size(260, 22);
			this.checkWat.TabIndex = 7;
			this.checkWat.Text = "Water table";
			// 
			// checkLoad
			// 
			this.checkLoad.Location = new System.Drawing.Point(12, 220);
			this.checkLoad.Name = "checkLoad";
			this.checkLoad.Size = new System.Drawing.Size(260, 22);
			this.checkLoad.TabIndex = 8;
			this.checkLoad.Text = "Nodal loads";
			// 
			// checkLayer
			// 
			this.checkLayer.Location = new System.Drawing.Point(12, 246);
			this.checkLayer.Name = "checkLayer";
			this.checkLayer.Size = new System.Drawing.Size(260, 22);
			this.checkLayer.TabIndex = 9;
			this.checkLayer.Text = "Layers";
			// 
			// checkLegend
			// 
			this.checkLegend.Location = new System.Drawing.Point(12, 272);
			this.checkLegend.Name = "checkLegend";
			this.checkLegend.Size = new System.Drawing.Size(260, 22);
			this.checkLegend.TabIndex = 10;
			this.checkLegend.Text = "Legend";
			// 
			// checkMatNo
			// 
			this.checkMatNo.Location = new System.Drawing.Point(12, 298);
			this.checkMatNo.Name = "checkMatNo";
			this.checkMatNo.Size = new System.Drawing.Size(260, 22);
			this.checkMatNo.TabIndex = 11;
			this.checkMatNo.Text = "Material numbers";
			// 
			// lblThr1
			// 
			this.lblThr1.Location = new System.Drawing.Point(290, 12);
			this.lblThr1.Name = "lblThr1";
			this.lblThr1.Size = new System.Drawing.Size(180, 22);
			this.lblThr1.Text = "Colour threshold 1";
			// 
			// textThr1
			// 
			this.textThr1.Location = new System.Drawing.Point(476, 12);
			this.textThr1.Name = "textThr1";
			this.textThr1.Size = new System.Drawing.Size(90, 22);
			this.textThr1.TabIndex = 12;
			// 
			// lblThr2
			// 
			this.lblThr2.Location = new System.Drawing.Point(290, 40);
			this.lblThr2.Name = "lblThr2";
			this.lblThr2.Size = new System.Drawing.Size(180, 22);
			this.lblThr2.Text = "Colour threshold 2";
			// 
			// textThr2
			// 
			this.textThr2.Location = new System.Drawing.Point(476, 40);
			this.textThr2.Name = "textThr2";
			this.textThr2.Size = new System.Drawing.Size(90, 22);
			this.textThr2.TabIndex = 13;
			// 
			// lblThr3
			// 
			this.lblThr3.Location = new System.Drawing.Point(290, 68);
			this.lblThr3.Name = "lblThr3";
			this.lblThr3.Size = new System.Drawing.Size(180, 22);
			this.lblThr3.Text = "Colour threshold 3";
			// 
			// textThr3
			// 
			this.textThr3.Location = new System.Drawing.Point(476, 68);
			this.textThr3.Name = "textThr3";
			this.textThr3.Size = new System.Drawing.Size(90, 22);
			this.textThr3.TabIndex = 14;
			// 
			// lblThr4
			// 
			this.lblThr4.Location = new System.Drawing.Point(290, 96);
			this.lblThr4.Name = "lblThr4";
			this.lblThr4.Size = new System.Drawing.Size(180, 22);
			this.lblThr4.Text = "Colour threshold 4";
			// 
			// textThr4
			// 
			this.textThr4.Location = new System.Drawing.Point(476, 96);
			this.textThr4.Name = "textThr4";
			this.textThr4.Size = new System.Drawing.Size(90, 22);
			this.textThr4.TabIndex = 15;
			// 
			// lblThr5
			// 
			this.lblThr5.Location = new System.Drawing.Point(290, 124);
			this.lblThr5.Name = "lblThr5";
			this.lblThr5.Size = new System.Drawing.Size(180, 22);
			this.lblThr5.Text = "Colour threshold 5";
			// 
			// textThr5
			// 
			this.textThr5.Location = new System.Drawing.Point(476, 124);
			this.textThr5.Name = "textThr5";
			this.textThr5.Size = new System.Drawing.Size(90, 22);
			this.textThr5.TabIndex = 16;
			// 
			// lblThr6
			// 
			this.lblThr6.Location = new System.Drawing.Point(290, 152);
			this.lblThr6.Name = "lblThr6";
			this.lblThr6.Size = new System.Drawing.Size(180, 22);
			this.lblThr6.Text = "Colour threshold 6";
			// 
			// textThr6
			// 
			this.textThr6.Location = new System.Drawing.Point(476, 152);
			this.textThr6.Name = "textThr6";
			this.textThr6.Size = new System.Drawing.Size(90, 22);
			this.textThr6.TabIndex = 17;
			// 
			// lblLegendX
			// 
			this.lblLegendX.Location = new System.Drawing.Point(290, 180);
			this.lblLegendX.Name = "lblLegendX";
			this.lblLegendX.Size = new System.Drawing.Size(180, 22);
			this.lblLegendX.Text = "Legend position x";
			// 
			// textLegendX
			// 
			this.textLegendX.Location = new System.Drawing.Point(476, 180);
			this.textLegendX.Name = "textLegendX";
			this.textLegendX.Size = new System.Drawing.Size(90, 22);
			this.textLegendX.TabIndex = 18;
			// 
			// lblLegendY
			// 
			this.lblLegendY.Location = new System.Drawing.Point(290, 208);
			this.lblLegendY.Name = "lblLegendY";
			this.lblLegendY.Size = new System.Drawing.Size(180, 22);
			this.lblLegendY.Text = "Legend position y";
			// 
			// textLegendY
			// 
			this.textLegendY.Location = new System.Drawing.Point(476, 208);
			this.textLegendY.Name = "textLegendY";
			this.textLegendY.Size = new System.Drawing.Size(90, 22);
			this.textLegendY.TabIndex = 19;
			// 
			// lblFactor
			// 
			this.lblFactor.Location = new System.Drawing.Point(290, 236);
			this.lblFactor.Name = "lblFactor";
			this.lblFactor.Size = new System.Drawing.Size(180, 22);
			this.lblFactor.Text = "Scale factor of result 5";
			// 
			// textFactor
			// 
			this.textFactor.Location = new System.Drawing.Point(476, 236);
			this.textFactor.Name = "textFactor";
			this.textFactor.Size = new System.Drawing.Size(90, 22);
			this.textFactor.TabIndex = 20;
			// 
			// lblFmt
			// 
			this.lblFmt.Location = new System.Drawing.Point(290, 264);
			this.lblFmt.Name = "lblFmt";
			this.lblFmt.Size = new System.Drawing.Size(180, 22);
			this.lblFmt.Text = "Number format (e.g. f2)";
			// 
			// textFmt
			// 
			this.textFmt.Location = new System.Drawing.Point(476, 264);
			this.textFmt.Name = "textFmt";
			this.textFmt.Size = new System.Drawing.Size(90, 22);
			this.textFmt.TabIndex = 21;
			// 
			// checkReverse
			// 
			this.checkReverse.Location = new System.Drawing.Point(290, 292);
			this.checkReverse.Name = "checkReverse";
			this.checkReverse.Size = new System.Drawing.Size(276, 22);
			this.checkReverse.TabIndex = 22;
			this.checkReverse.Text = "Reverse the colour order";
			// 
			// lblDef
			// 
			this.lblDef.Location = new System.Drawing.Point(12, 330);
			this.lblDef.Name = "lblDef";
			this.lblDef.Size = new System.Drawing.Size(130, 22);
			this.lblDef.Text = "Deformed mesh";
			// 
			// comboDef
			// 
			this.comboDef.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDef.Items.AddRange(new object[] {
			"0: not shown",
			"1: drawn over the mesh",
			"2: materials on the deformed mesh"});
			this.comboDef.Location = new System.Drawing.Point(150, 330);
			this.comboDef.Name = "comboDef";
			this.comboDef.Size = new System.Drawing.Size(416, 22);
			this.comboDef.TabIndex = 23;
			// 
			// lblNodeVar
			// 
			this.lblNodeVar.Location = new System.Drawing.Point(12, 360);
			this.lblNodeVar.Name = "lblNodeVar";
			this.lblNodeVar.Size = new System.Drawing.Size(130, 22);
			this.lblNodeVar.Text = "Node result";
			// 
			// comboNodeVar
			// 
			this.comboNodeVar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboNodeVar.Items.AddRange(new object[] {
			"0: none",
			"1: displacement x",
			"2: displacement y",
			"3: result column 3 (velocity or acceleration x)",
			"4: result column 4 (velocity or acceleration y)"});
			this.comboNodeVar.Location = new System.Drawing.Point(150, 360);
			this.comboNodeVar.Name = "comboNodeVar";
			this.comboNodeVar.Size = new System.Drawing.Size(416, 22);
			this.comboNodeVar.TabIndex = 24;
			// 
			// lblElemVar
			// 
			this.lblElemVar.Location = new System.Drawing.Point(12, 390);
			this.lblElemVar.Name = "lblElemVar";
			this.lblElemVar.Size = new System.Drawing.Size(130, 22);
			this.lblElemVar.Text = "Element result";
			// 
			// comboElemVar
			// 
			this.comboElemVar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboElemVar.Items.AddRange(new object[] {
			"0: none",
			"1: sig-x",
			"2: sig-y",
			"3: tau-xy",
			"4: shear strain (absolute)",
			"5: result column 5 (times the scale factor)",
			"6: result column 6",
			"7: result column 7",
			"8: result column 5",
			"9: result column 6",
			"10: result column 7"});
			this.comboElemVar.Location = new System.Drawing.Point(150, 390);
			this.comboElemVar.Name = "comboElemVar";
			this.comboElemVar.Size = new System.Drawing.Size(416, 22);
			this.comboElemVar.TabIndex = 25;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(358, 424);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 26;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(466, 424);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 27;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmViewOptions
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(580, 464);
			this.Controls.Add(this.checkNode);
			this.Controls.Add(this.checkElem);
			this.Controls.Add(this.checkAxis);
			this.Controls.Add(this.checkMat);
			this.Controls.Add(this.checkVar);
			this.Controls.Add(this.checkVar2);
			this.Controls.Add(this.checkBound);
			this.Controls.Add(this.checkWat);
			this.Controls.Add(this.checkLoad);
			this.Controls.Add(this.checkLayer);
			this.Controls.Add(this.checkLegend);
			this.Controls.Add(this.checkMatNo);
			this.Controls.Add(this.lblThr1);
			this.Controls.Add(this.textThr1);
			this.Controls.Add(this.lblThr2);
			this.Controls.Add(this.textThr2);
			this.Controls.Add(this.lblThr3);
			this.Controls.Add(this.textThr3);
			this.Controls.Add(this.lblThr4);
			this.Controls.Add(this.textThr4);
			this.Controls.Add(this.lblThr5);
			this.Controls.Add(this.textThr5);
			this.Controls.Add(this.lblThr6);
			this.Controls.Add(this.textThr6);
			this.Controls.Add(this.lblLegendX);
			this.Controls.Add(this.textLegendX);
			this.Controls.Add(this.lblLegendY);
			this.Controls.Add(this.textLegendY);
			this.Controls.Add(this.lblFactor);
			this.Controls.Add(this.textFactor);
			this.Controls.Add(this.lblFmt);
			this.Controls.Add(this.textFmt);
			this.Controls.Add(this.checkReverse);
			this.Controls.Add(this.lblDef);
			this.Controls.Add(this.comboDef);
			this.Controls.Add(this.lblNodeVar);
			this.Controls.Add(this.comboNodeVar);
			this.Controls.Add(this.lblElemVar);
			this.Controls.Add(this.comboElemVar);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmViewOptions";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "View Options";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Reads the choices into the public members and closes with OK; a number that does not
		/// parse leaves them as given and the form open.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Parsing goes into a copy: if textThr3 holds "abc", the values already read into
				// slots 1 and 2 are dropped and pltvar3 keeps its old contents.
				double[] pltvar31 = (double[])pltvar3.Clone();
				pltvar31[1] = Double.Parse(textThr1.Text); pltvar31[2] = Double.Parse(textThr2.Text);
				pltvar31[3] = Double.Parse(textThr3.Text); pltvar31[4] = Double.Parse(textThr4.Text);
				pltvar31[5] = Double.Parse(textThr5.Text); pltvar31[6] = Double.Parse(textThr6.Text);
				pltvar31[7] = Double.Parse(textLegendX.Text); pltvar31[8] = Double.Parse(textLegendY.Text);
				pltvar31[9] = Double.Parse(textFactor.Text);
				pltvar31[0] = checkReverse.Checked ? 1.0 : 0.0;
				// The formatted text is thrown away; the call is there so a format string the
				// formatter rejects raises an exception here, before any member is changed.
				string.Format("{0:" + textFmt.Text + "}", 1.0);
				int[] pltarray1 = new int[14];
				pltarray1[1] = checkNode.Checked ? 1 : 0;
				pltarray1[2] = checkElem.Checked ? 1 : 0;
				pltarray1[3] = checkAxis.Checked ? 1 : 0;
				pltarray1[4] = checkMat.Checked ? 1 : 0;
				pltarray1[6] = checkVar.Checked ? 1 : 0;
				pltarray1[7] = checkVar2.Checked ? 1 : 0;
				pltarray1[8] = checkBound.Checked ? 1 : 0;
				pltarray1[9] = checkWat.Checked ? 1 : 0;
				pltarray1[10] = checkLoad.Checked ? 1 : 0;
				pltarray1[11] = checkLayer.Checked ? 1 : 0;
				pltarray1[12] = checkLegend.Checked ? 1 : 0;
				pltarray1[13] = checkMatNo.Checked ? 1 : 0;
				pltarray1[5] = comboDef.SelectedIndex;
				// Members are replaced only after every parse and the format check passed, so the
				// caller sees all new values or all old ones.
				pltarray = pltarray1;
				pltvar3 = pltvar31;
				fmtvar = textFmt.Text;
				// Combo indices are stored as result column numbers, 0 meaning none.
				radioButtonNode = comboNodeVar.SelectedIndex;
				radioButtonElem = comboElemVar.SelectedIndex;
				this.DialogResult = DialogResult.OK;
				Close();
			}
			catch
			{
				// Any exception from the try block ends here; DialogResult is not set, so the form
				// stays open for correction.
				MessageBox.Show("Input number error.");
			}
		}
	}
}

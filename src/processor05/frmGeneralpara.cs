//---------------------------------------------------
// General parameters of the model: title, gravity, units, analysis type and mesh update
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace processor05
{
	/// <summary>
	/// Shows the model's general parameters; on OK the public members hold the values entered.
	/// </summary>
	public class frmGeneralpara : System.Windows.Forms.Form
	{
		private Label lblTitle;
		private Label lblGacce;
		private Label lblUnitww;
		private Label lblPa;
		private Label lblIchang;
		private TextBox textTitle;
		private TextBox textGacce;
		private TextBox textUnitww;
		private TextBox textPa;
		private CheckBox checkGravity;
		private CheckBox checkImsh;
		private ComboBox comboIchang;
		private Button buttonApply;
		private Button buttonCancel;
		/// <summary>
		/// These fields start as the values passed in and are overwritten only by a successful OK,
		/// so after Cancel they still hold the caller's values.
		/// </summary>
		public string title;
		public int igacc;
		public int ichang;
		public int imsh;
		public double gacce;
		public double unitww;
		public double pa;
		private System.ComponentModel.Container components = null;

		public frmGeneralpara(bool dyn_AdvOptions, string title, int igacc, int ichang, int dynamic,
			int imsh, double gacce, double unitww, double pa)
		{
			InitializeComponent();
			this.title = title;
			this.igacc = igacc;
			this.ichang = ichang;
			this.imsh = imsh;
			this.gacce = gacce;
			this.unitww = unitww;
			this.pa = pa;

			textTitle.Text = title;
			textGacce.Text = gacce.ToString();
			textUnitww.Text = unitww.ToString();
			textPa.Text = pa.ToString();
			// The gravity flag is inverted: igacc 0 ticks the box and any other value clears it,
			// while OK writes back only 0 or 1.
			checkGravity.Checked = (igacc == 0);
			checkImsh.Checked = (imsh == 1);
			// the effective stress analysis (2) is a dynamic one only
			if (dynamic == 1) comboIchang.Items.Add("2: effective stress non-linear");
			// The index is clamped to the items present, so ichang 2 with dynamic 0 selects item 1
			// (min(2, 1)) and OK then returns 1; a negative ichang selects item 0.
			comboIchang.SelectedIndex = Math.Max(0, Math.Min(ichang, comboIchang.Items.Count - 1));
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblGacce = new System.Windows.Forms.Label();
			this.lblUnitww = new System.Windows.Forms.Label();
			this.lblPa = new System.Windows.Forms.Label();
			this.lblIchang = new System.Windows.Forms.Label();
			this.textTitle = new System.Windows.Forms.TextBox();
			this.textGacce = new System.Windows.Forms.TextBox();
			this.textUnitww = new System.Windows.Forms.TextBox();
			this.textPa = new System.Windows.Forms.TextBox();
			this.checkGravity = new System.Windows.Forms.CheckBox();
			this.checkImsh = new System.Windows.Forms.CheckBox();
			this.comboIchang = new System.Windows.Forms.ComboBox();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(150, 22);
			this.lblTitle.Text = "Title";
			// 
			// textTitle
			// 
			this.textTitle.Location = new System.Drawing.Point(170, 12);
			this.textTitle.Name = "textTitle";
			this.textTitle.Size = new System.Drawing.Size(300, 22);
			this.textTitle.TabIndex = 0;
			// 
			// checkGravity
			// 
			this.checkGravity.Location = new System.Drawing.Point(12, 44);
			this.checkGravity.Name = "checkGravity";
			this.checkGravity.Size = new System.Drawing.Size(300, 22);
			this.checkGravity.TabIndex = 1;
			this.checkGravity.Text = "Gravity (own weight) is on";
			// 
			// lblGacce
			// 
			this.lblGacce.Location = new System.Drawing.Point(12, 76);
			this.lblGacce.Name = "lblGacce";
			this.lblGacce.Size = new System.Drawing.Size(150, 22);
			this.lblGacce.Text = "Gravity acceleration";
			// 
			// textGacce
			// 
			this.textGacce.Location = new System.Drawing.Point(170, 76);
			this.textGacce.Name = "textGacce";
			this.textGacce.Size = new System.Drawing.Size(100, 22);
			this.textGacce.TabIndex = 2;
			// 
			// lblUnitww
			// 
			this.lblUnitww.Location = new System.Drawing.Point(12, 106);
			this.lblUnitww.Name = "lblUnitww";
			this.lblUnitww.Size = new System.Drawing.Size(150, 22);
			this.lblUnitww.Text = "Unit weight of water";
			// 
			// textUnitww
			// 
			this.textUnitww.Location = new System.Drawing.Point(170, 106);
			this.textUnitww.Name = "textUnitww";
			this.textUnitww.Size = new System.Drawing.Size(100, 22);
			this.textUnitww.TabIndex = 3;
			// 
			// lblPa
			// 
			this.lblPa.Location = new System.Drawing.Point(12, 136);
			this.lblPa.Name = "lblPa";
			this.lblPa.Size = new System.Drawing.Size(150, 22);
			this.lblPa.Text = "Atmospheric pressure";
			// 
			// textPa
			// 
			this.textPa.Location = new System.Drawing.Point(170, 136);
			this.textPa.Name = "textPa";
			this.textPa.Size = new System.Drawing.Size(100, 22);
			this.textPa.TabIndex = 4;
			// 
			// lblIchang
			// 
			this.lblIchang.Location = new System.Drawing.Point(12, 166);
			this.lblIchang.Name = "lblIchang";
			this.lblIchang.Size = new System.Drawing.Size(150, 22);
			this.lblIchang.Text = "Analysis";
			// 
			// comboIchang
			// 
			this.comboIchang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboIchang.Items.AddRange(new object[] {
			"0: elastic linear",
			"1: elastic non-linear"});
			this.comboIchang.Location = new System.Drawing.Point(170, 166);
			this.comboIchang.Name = "comboIchang";
			this.comboIchang.Size = new System.Drawing.Size(300, 22);
			this.comboIchang.TabIndex = 5;
			// 
			// checkImsh
			// 
			this.checkImsh.Location = new System.Drawing.Point(12, 198);
			this.checkImsh.Name = "checkImsh";
			this.checkImsh.Size = new System.Drawing.Size(400, 22);
			this.checkImsh.TabIndex = 6;
			this.checkImsh.Text = "Large strain (mesh follows the cumulative displacement)";
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(170, 234);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(100, 28);
			this.buttonApply.TabIndex = 7;
			this.buttonApply.Text = "OK";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(280, 234);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(100, 28);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmGeneralpara
			// 
			this.AcceptButton = this.buttonApply;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(490, 276);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.textTitle);
			this.Controls.Add(this.checkGravity);
			this.Controls.Add(this.lblGacce);
			this.Controls.Add(this.textGacce);
			this.Controls.Add(this.lblUnitww);
			this.Controls.Add(this.textUnitww);
			this.Controls.Add(this.lblPa);
			this.Controls.Add(this.textPa);
			this.Controls.Add(this.lblIchang);
			this.Controls.Add(this.comboIchang);
			this.Controls.Add(this.checkImsh);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmGeneralpara";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "General Parameters";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Reads every box into the public members and closes with OK; a number that does not
		/// parse leaves them as given and the form open.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			try
			{
				// All three numbers are parsed into locals before any field is assigned, so a bad
				// third entry leaves gravity acceleration and water weight unchanged as well.
				double gacce1 = Double.Parse(textGacce.Text);
				double unitww1 = Double.Parse(textUnitww.Text);
				double pa1 = Double.Parse(textPa.Text);
				gacce = gacce1;
				unitww = unitww1;
				pa = pa1;
				title = textTitle.Text;
				igacc = checkGravity.Checked ? 0 : 1;
				imsh = checkImsh.Checked ? 1 : 0;
				// The item index is the analysis code, since item i is the one labelled with i;
				// the list always holds at least two items and an index was set, so this is 0, 1
				// or 2.
				ichang = comboIchang.SelectedIndex;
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

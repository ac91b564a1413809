/*
 * Holds the pre-processor main window's model state and the program entry point. The state is
 * fixed-size arrays for nodes, elements, materials, loads, boundaries and water tables, plus
 * drawing and display settings, each array sized one past its limit constant. Main shows a splash
 * form first and asks it through echo whether to go on. It then runs this form's message loop and
 * reopens fresh windows while the static flag i_new is set. Each constructor clears that flag,
 * bumps the shared instance counter and records the result as this window's ID before building the
 * controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace processor05
{
	/// <summary>
	/// v_pre05 の概要の説明です。
	/// </summary>
	public partial class v_pre05 : System.Windows.Forms.Form
	{
		//メニュー
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuMaker_Number;
		private System.Windows.Forms.MenuItem menuNumber_only;
		private System.Windows.Forms.MenuItem menuMarker_only;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuArial;
		private System.Windows.Forms.MenuItem menuCalibri;
		private System.Windows.Forms.MenuItem menuTimesR;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuPWP_all;
		private System.Windows.Forms.MenuItem menuPWP_dyn;
		private System.Windows.Forms.MenuItem menuPWP_sta;
		private System.Windows.Forms.MenuItem menuPrint_LegendName;
		private System.Windows.Forms.MenuItem menuSetNewWin;
		private System.Windows.Forms.ToolBarButton toolBarSetNewWin;
		private System.Windows.Forms.MenuItem menuSettingForEMF;
		private System.Windows.Forms.MenuItem menuRun1;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuView_Img;
		private System.Windows.Forms.MenuItem menuView_Dwg;

		//自クラスの二重起動防止用
		public int i_pre05;

		/// <summary>
		/// These are hard capacity limits, and every model array below is allocated at these sizes
		/// when the form is constructed. A model with more nodes, elements or materials than these
		/// has no room in the arrays.
		/// </summary>
		private const int ndmax=30200; // 節点最大数
		private const int nemax=30200; // 要素最大数
		/// <summary>
		/// Two slots per node, so 2*30200 = 60400. It sizes the rows of model_var, which is 60401
		/// by 8.
		/// </summary>
		private const int ixmax=ndmax*2; // 2*ndmax
		private const int nmmax=500; // 材料最大数
		private const int nlaymx=500;
		private const int maxnl=1000; // 節点荷重最大数
		private const int maxwat=500; // 水位最大数
		private const int maxhis=500;
		private const int ibnmax=500;
		private const int maxnld=500;
		private const int maxtxt=500;

		private const int n_print_max=3000;

		// ユーザ-設定
		private int view_image;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarNew;
		private System.Windows.Forms.ToolBarButton toolBarOpen;
		private System.Windows.Forms.ToolBarButton toolBarSave;
		private System.Windows.Forms.ToolBarButton toolBarView;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuLoadData;
		private System.Windows.Forms.MenuItem menuSaveData;
		private System.Windows.Forms.MenuItem menuLoadOutput;
		private System.Windows.Forms.MenuItem menuLoadDrawing;
		private System.Windows.Forms.MenuItem menuSaveDrawing;
		private System.Windows.Forms.MenuItem menuPrintDrawing;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuDrawing;
		private System.Windows.Forms.MenuItem menuDyn;
		private System.Windows.Forms.MenuItem menuBackgroundColor;
		private System.Windows.Forms.MenuItem menuSetScale;
		private System.Windows.Forms.MenuItem menuSaveSetting;
		private System.Windows.Forms.MenuItem menuLoadSetting;
		private System.Windows.Forms.MenuItem menuSetupStatic;
		private System.Windows.Forms.MenuItem menuFEgrid;
		private System.Windows.Forms.MenuItem menuViewOptions;
		private System.Windows.Forms.MenuItem menuView;
		private System.Windows.Forms.MenuItem menuFree_boundary;
		private System.Windows.Forms.MenuItem menuHelp_web;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		private System.Windows.Forms.Label lblxy;
        private System.Windows.Forms.ToolBarButton toolBarDrawNo;
        private System.Windows.Forms.ToolBarButton toolBarDrawTxt;
        private System.Windows.Forms.ToolBarButton toolBarDrawLine;
        private System.Windows.Forms.ToolBarButton toolBarCut;
        private System.Windows.Forms.ToolBarButton toolBarDrawElm;
        private System.Windows.Forms.ToolBarButton toolBarAssignMat;
        private System.Windows.Forms.ToolBarButton toolBarDefineBoundary;
        private System.Windows.Forms.ToolBarButton toolBarDefineWater;
        private System.Windows.Forms.ToolBarButton toolBarMoveGridLine;
        private System.Windows.Forms.ToolBarButton toolBarApplyPressureBoundary;
        private System.Windows.Forms.ToolBarButton toolBarDefineBeam_Bar;
        private System.Windows.Forms.SaveFileDialog saveFileSetting;
        private System.Windows.Forms.OpenFileDialog openFileSetting;
        private System.Windows.Forms.MenuItem menuDrawtxt;
        private System.Windows.Forms.MenuItem menuDrawline;
        private System.Windows.Forms.MenuItem menuDrawgrid;
        private System.Windows.Forms.MenuItem menuCut;
        private System.Windows.Forms.MenuItem menuDrawmat;
        private System.Windows.Forms.MenuItem menuDrawbound;
        private System.Windows.Forms.MenuItem menuDrawwater;
        private System.Windows.Forms.MenuItem menuMovegrid;
        private System.Windows.Forms.MenuItem menuApplyload;
        private System.Windows.Forms.MenuItem menuAssignbeam;
        private System.Windows.Forms.MenuItem menuDrawcircle;
        private System.Windows.Forms.MenuItem menuGeneral_para;
        private System.Windows.Forms.MenuItem menuViewElem;
        private System.Windows.Forms.MenuItem menuInputMat;
        private System.Windows.Forms.MenuItem menuSetupDyn;
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MenuItem menuNodeSort_vh;
        private System.Windows.Forms.MenuItem menuNodeSort_vv;
        private System.Windows.Forms.MenuItem menuElemSort_hh;
        private System.Windows.Forms.MenuItem menuElemSort_hv;
        private System.Windows.Forms.MenuItem menuClearNodeElem;
        private System.Windows.Forms.OpenFileDialog openFileOutput;
        private System.Windows.Forms.SaveFileDialog saveFileDraw;
        private System.Windows.Forms.PrintDialog printerGraph;
        private System.Drawing.Printing.PrintDocument printGraph;
        private System.Windows.Forms.OpenFileDialog openFileDraw;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuRun_s2d;
        private System.Windows.Forms.MenuItem menuRun_d2d;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileCstDyn;
        private System.Windows.Forms.OpenFileDialog openFileCstDyn;
        private System.Windows.Forms.MenuItem menuPreRun;
        private System.Windows.Forms.MenuItem menuNextRun;
        private System.Windows.Forms.MenuItem menuSetUp;
        private System.Windows.Forms.MenuItem menuVersion;
        private System.Windows.Forms.ToolBarButton toolBar_ywt0;
        private System.Windows.Forms.MenuItem menu_ywt0;
        private System.Windows.Forms.Label lb_tool;
        private System.Windows.Forms.MenuItem menuUndo;
        private System.Windows.Forms.ToolBarButton toolBarUndo;
        
		/// <summary>
		/// Sized ndmax+1 so that index ndmax itself is valid, as with the other arrays sized
		/// limit+1.
		/// </summary>
		int[] ix = new int[ndmax+1]; // 節点距離の始め 
		int[] iy = new int[ndmax+1]; // 節点毎の距離
		int[] ixy = new int[ndmax+1]; //距離*IDOF　固定定義
		int[] nvar=new int[ndmax+1]; // 制御パラメータ
		double[,] nodes=new double[nemax+1,3]; // 要素番号.  +x,  +y,  2
		/// <summary>
		/// Five columns, indexes 0 to 4, one for each quantity named in the comment, in that order.
		/// </summary>
		double[,] disp=new double[ndmax+1,5]; // u,  v,  Vx, Vy,  pore pressure
		double gacce; // 重力加速度

		//要素情報
		int[] ietype=new int[ndmax+1]; //要素タイプ
		int[] imat=new int[ndmax+1]; // 材料グループ
		/// <summary>
		/// Seven connectivity entries per element row, indexes 0 to 6.
		/// </summary>
		int[,] ico=new int[nemax+1,7]; // 要素連結
		double[] pp=new double[ndmax+1]; //SAVE WORK ARRAY 

		// 要素応力
		double[,] sig=new double[ndmax+1,8]; // Stress and strain terms

		//材料
		int[] mgroup=new int[nmmax+1];       //Material type 
		/// <summary>
		/// Up to 25 property values per material, indexes 0 to 24, with material rows running up to
		/// nmmax.
		/// </summary>
		double[,] emat=new double[nmmax+1,25]; // Material property 
		int[] nadd=new int[nmmax+1];         //pointer in add[] 
		double[] el_lay=new double[nmmax+1]; // Layer number in soil 
		double unitww; // Unit weight of water

		//荷重
		double pa;
		double rsload;

		// Element Layer
		int[,] ie2=new int[6,101];
		int[,] npout=new int[nmmax+1,3]; // No.of initial out 

		// Boundaries
		int[] ibndx=new int[ibnmax+1]; // Boundary number
		double pwp0; // Initial water pressure
		double timepp; // Time corresponding to pore pressure
		double ywt0; // Elevation of initial groundwater table
		double pl_mult; // Point load multiplier 
		int lwstep; // Loading step to start partial saturation
		double time_nc; //time for secondary consolidation
		double time_numd;

		/// <summary>
		/// Five values per point load, with rows up to maxnl, so 1001 rows in all.
		/// </summary>
		double[,] pl = new double[maxnl+1,5];
		int[] nldof=new int[maxnld+1]; // DOF node No
		double[] fdof=new double[maxnld+1]; // DOF nodal load

		// Water table
		double[,] watbl=new double[maxwat+1,3]; // water boundary

		// ユーザー制御パラメータ
		int nnodes;   //節点数
		int ne;       //要素番号
		int nmat;     //材料数
		int nl;       //節点荷重数
		int nwatbl;   //水位境界数
		string title; //Analysis title

		/// <summary>
		/// Length 3, so indexes 1 and 2 are usable alongside 0.
		/// </summary>
		double[] dlamdm=new double[2+1];
		double[] dlamdk=new double[2+1];
		double sort_limit = 0.0001;

		//保存されているキーワード
		private int igacc; // Gravity calculation
		private int nnodel;
		private int npre;
		private int dynamic; // Dynamic flag
		private int nbf;
		private int nrvsub; // Run flag
		private int nlay;
		private int iexc; // Excavation computation
		private int lstep;
		private int itermx; // Number of NR iteration
		private int imsh; // Mesh generation
		private int nc;
		private int numd; // Dynamic loading steps
		private int npost;
		private double snap_x_limit;
		private double snap_y_limit;
		private int nnpout; // Number of plotting nodes

		private int nbndx; // Number of boundary
		private int nld; // Number of DOF nodal loading

		private int npdyn;
		private int points;
		private int mat_no; // No. of selected material
		private int elem_1, elem_2;
		private string fmtvar;
		private int drawop1, txtno; // Drawing option parameter        

		private double[] xblk = new double[5]; // 面と面に荷重を加えるときに使用
		private double[] yblk = new double[5];

		private double[] pltvar3 = new double[11]; // 断面力を図示するときの尺度指定した値
		/// <summary>
		/// Has the same row count as txt, so text entry i and its four coordinate values share
		/// index i.
		/// </summary>
		private double[,] txtxy = new double[nlaymx + 1, 4];
		private double[] axis = new double[7];
		private string[] txt = new string[nlaymx + 1];
		private Color colortxt; //　文字色
		private Color colorb;
		private Color colorf;
		private int fontsize_txt;
		private int fontsize_number;
		private string font_type;
		/// <summary>
		/// One colour per material index, up to nmmax.
		/// </summary>
		private Color[] color_mat = new Color[nmmax + 1];
		/// <summary>
		/// These extents are static, so every v_pre05 window in the process shares one set. A
		/// window that Main opens later sees the values the previous window left.
		/// </summary>
		private static double winwidth;   //ウインドウ幅
		private static double winheight;  //ウインドウ高さ
		private static double win_xmin;   // 最小ｘ値
		private static double win_ymin;
		private static double win_xmax;
		private int i_colorb;
		private int ichang;
		private int i_version;

		// グラフ表示用
		private int pltnode, pltelem, pltaxis, pltmat;
		private int pltdef, pltvar, pltvar2, pltbound, pltwat, pltload;
		private int pltnd, pltel;
		private int pltnd2, pltel2, pltlayer;
		private int pltlegend;
		private int point_size;
		private int marker_number;
		private int pwp_show;
		private int print_legend;

		// 描画データ用
		bool isDrawing = false;
		double x0, y0;
		Point p1 = new Point(0,0);
		Point[] p0 = new Point[9];
		string filename_output;
		string filename_setting;

		// 共通変数
		int i_run;
		int n_run;
		int model_nodes;
		int model_ne;
		int model_nl;
		int model_max;
		int radioButtonNode;
		int radioButtonElem;
		int pltmatNo;
		System.Drawing.Image img0;
		double xy0, v_wave, rho, vs, vp;
        private frmRun_s2d frm_runS2d;
        private frmRun_d2d frm_runD2d;

        /// <summary>
        /// Up to 99 static setup forms and 99 material input forms can be held, one per slot.
        /// i_npre also has 99 entries, one per slot.
        /// </summary>
        private frmSetupStatic[] staticRuns = new frmSetupStatic[99];
        private frmInpMat[] inpMats = new frmInpMat[99];
        private bool staticRunNew = true;
        private int[] i_npre = new int[99];
        private bool dyn_AdvOptions;
        /// <summary>
        /// 60401 rows by 8 columns, one row per two-per-node slot plus one.
        /// </summary>
        private double[,] model_var = new double[ixmax + 1, 8];

		/// <summary>
		/// Windows Forms needs a single-threaded apartment for its dialogs and clipboard.
		/// </summary>
		[STAThread]
		static void Main() 
		{
            // h stays 0 unless echo changes it. Only the value 1 opens the main window; any other
            // value ends the program right after the splash.
            int h=0;
            //スプラッシュ表示
            frmSplash f_splash = new frmSplash();
            // Application.Run blocks until the splash form closes. echo is therefore called
            // afterwards and reads the state the splash left when it closed.
            Application.Run(f_splash);
            f_splash.echo(ref h);

            // With h equal to 1, the first main window runs, and its message loop blocks until it
            // is closed.
            if (h==1)
            {
                //v_pre05クラスのインスタンスを作成する
                Application.Run(new v_pre05());

                // Allows up to 999 further windows, each pass starting a fresh form if i_new is
                // true at that moment. The constructor resets i_new to false, so another window
                // follows only when the flag has been set to true again before the running form
                // closes. Otherwise the remaining passes just test the flag and do nothing.
                for (int j = 1; j<=999;j++)
                {
                    if (i_new)
                    {
                        Application.Run(new v_pre05());
                    }
                }
            }

            // Reached after the last window closes, or directly when the splash did not give 1.
            Console.WriteLine(" program terminates");
		}

		/// <summary>
		/// Clears i_new so that Main's loop opens no further window unless the flag is raised
		/// again. It then counts this instance and keeps the counter value as its ID; for example,
		/// a counter at 2 becomes 3 and i_pre05 is 3. InitializeComponent runs after these steps.
		/// </summary>
		public v_pre05()
		{
            i_new = false;
			n_ReferenceCount++;
			Console.WriteLine("constructor count={0}", n_ReferenceCount);
			i_pre05 =  n_ReferenceCount;
			Console.WriteLine("this ID(i_pre05)={0}", i_pre05);
			InitializeComponent();
        }

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true when the call comes through Dispose rather than the finalizer.
			// Only in that case are managed components released.
			if( disposing )
			{
				// Guards the case where no component container was ever assigned, which would
				// otherwise throw on Dispose.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call runs whether or not disposing is true, so the form's own resources are
			// released in both paths.
			base.Dispose( disposing );
		}
	}
}

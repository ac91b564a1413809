/*
 * A Windows Forms window that authorizes its user against a web licensing service and then runs
 * v_d2d05 analyses on a chosen .dyn input, either once or as a batch described by a CSV file.
 * buttonConnect_Click compares the server's Date header and the local clock with the expiry date,
 * then sends an encrypted user/password/nonce string to a web service and checks the reply against
 * a value derived from the nonce. The CSV handler loads scale-factor pairs, record names and
 * stochastic-variable tables, and expands the variables into every level combination with its
 * joint probability. Choosing the .dyn file writes a check file when a batch is defined. It then
 * starts a worker thread that runs the analyses, writing a summary CSV in batch mode, and a second
 * thread that posts progress updates to the UI.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using processor05.wsVersatAuth_melmelor;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using VERDSAT_D2D;




namespace processor05 {
	/// <summary>
	/// Description of Form1.
	/// </summary>
	public partial class frmRun_d2d : System.Windows.Forms.Form
	{
        const string appname = "versat-d2d";
		/// <summary>
		/// Static, so these outlive one form instance within the process; i_entry becomes 999 after
		/// a successful connect, and later instances then lock the password box and reuse the
		/// stored password.
		/// </summary>
		static string password=null;
		static int i_entry=0;
		static string username = "jdoe";
		static int i_runs=0;
		/// <summary>
		/// n_runs is n_Prob * n_EQ after a CSV load; any nonzero value switches the start path to
		/// batch mode. runs_max also caps the number of stochastic-variable combinations.
		/// </summary>
		static int n_runs=0;					const int runs_max = 78125;
		private bool isBusy;
		private bool authorization;
		
		private Random random=new Random();
		/// <summary>
		/// Shown in label5 and compared with both the server date and the local date in
		/// buttonConnect_Click.
		/// </summary>
		private DateTime expiredate = new DateTime(2024, 12, 31);

		public bool dyn_AdvOptions;
		string adv_model;
        /// <summary>
        /// Tables are 1-based with index 0 unused; Prob[i,1] and Prob[i,2] are the x and y scale
        /// factors written as sf_x and sf_y in the summary.
        /// </summary>
        private int n_Prob;                             const int Prob_mx =40;
        private int n_EQ;                               const int EQ_mx =45;
        private string[] Prob_ID =new string[Prob_mx+1];
        private float[,] Prob=new float[Prob_mx+1,3];
        private float []sf_EQ=new float[3];
        /// <summary>
        /// EQ[j,0] is the record base name used to find the .ACX/.VEX files and name outputs;
        /// EQ[j,1] holds the rest of that CSV line.
        /// </summary>
        private string[,] EQ =new string[EQ_mx+1,2];
        string file_d2d_in;
        string multiRun_csv;

        /// <summary>
        /// Up to sv_max variables, each with up to sv_each_max levels; prob_sv[i,0] holds the
        /// running sum of that variable's level probabilities.
        /// </summary>
        private int n_sv;                               const int sv_max = 7;
	    private int n_sv_samples;                       const int max_his = 302;
                                                      const int sv_each_max=5;
			private string[] name_svi=new string[sv_max+1];
			private int []n_svi=new int[sv_max+1];
	        private float []id_svi=new float[sv_max+1];
            private float[,] prob_sv=new float[sv_max+1,sv_each_max+1];
		    private float[,] para_sv=new float[sv_max+1,sv_each_max+1];
		
		                                              const int sv_samples_max=runs_max;
                    double []sv_sample=new double[sv_max+1];
		            /// <summary>
		            /// One row per level combination: column 0 is the joint probability, columns
		            /// 1..7 the level values, with columns past n_sv left at zero.
		            /// </summary>
		            double[,] para_sv_samples=new double[sv_samples_max+1,sv_max+1];
		string folderPath;
                    
        /// <summary>
        /// Slot 0 runs the analysis, slot 1 pumps progress updates; buttonStop_Click aborts and
        /// interrupts them.
        /// </summary>
        Thread[] d2dThread = new Thread[2];
        v_d2d05[] D2D = new v_d2d05[2];
		int iequations;
		int items;
        /// <summary>
        /// Copies of v_d2d05's static PSPA names and values, capped at max_his entries.
        /// </summary>
        string[] tPSPA=new string[max_his+1];
        double[,] rPSPA=new double[max_his+1,3];
		
		public frmRun_d2d()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			rTextUser.Text = username;
			label5.Text="This license expires on: " + expiredate.ToString();
			// A prior successful connect in this process skips password entry.
			if(i_entry==999){
				rTextUser.Text = username;
				rTextPw.Text = "********";
				rTextPw.Enabled = false ;
			}		
		}
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be
		/// disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		private System.Windows.Forms.ProgressBar progressBar_d2d;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.OpenFileDialog openFile_d2d;
		private System.Windows.Forms.TextBox textFile_d2d;
		private System.Windows.Forms.Button buttonConnect;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.RichTextBox rTextUser;
		private System.Windows.Forms.RichTextBox rTextPw;
		private System.Windows.Forms.Button buttonMultiRuns;
		private System.Windows.Forms.OpenFileDialog openFile_multiRuns;
		private System.Windows.Forms.ListBox listBox_D1;
		private System.ComponentModel.Container components;

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		
		void InitializeComponent()
		{
            this.progressBar_d2d = new System.Windows.Forms.ProgressBar();
            this.textFile_d2d = new System.Windows.Forms.TextBox();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.openFile_d2d = new System.Windows.Forms.OpenFileDialog();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rTextPw = new System.Windows.Forms.RichTextBox();
            this.rTextUser = new System.Windows.Forms.RichTextBox();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonMultiRuns = new System.Windows.Forms.Button();
            this.openFile_multiRuns = new System.Windows.Forms.OpenFileDialog();
            this.listBox_D1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // progressBar_d2d
            // 
            this.progressBar_d2d.Location = new System.Drawing.Point(4, 166);
            this.progressBar_d2d.Name = "progressBar_d2d";
            this.progressBar_d2d.Size = new System.Drawing.Size(584, 20);
            this.progressBar_d2d.TabIndex = 5;
            this.progressBar_d2d.Click += new System.EventHandler(this.progressBar_d2d_Click);
            // 
            // textFile_d2d
            // 
            this.textFile_d2d.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.textFile_d2d.Location = new System.Drawing.Point(7, 680);
            this.textFile_d2d.Name = "textFile_d2d";
            this.textFile_d2d.Size = new System.Drawing.Size(584, 22);
            this.textFile_d2d.TabIndex = 8;
            this.textFile_d2d.Text = "data file: *.dyn";
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(282, 22);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(269, 44);
            this.buttonStop.TabIndex = 7;
            this.buttonStop.Text = "Abort Analysis (warning: don\'t use x-button to stop a run)";
            this.buttonStop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.BackColor = System.Drawing.Color.Chartreuse;
            this.buttonStart.Location = new System.Drawing.Point(282, 116);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(269, 44);
            this.buttonStart.TabIndex = 6;
            this.buttonStart.Text = "Step 2b: Select .dyn File >> START";
            this.buttonStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // openFile_d2d
            // 
            this.openFile_d2d.FileOk += new System.ComponentModel.CancelEventHandler(this.openFile_d2d_FileOk);
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(282, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(269, 44);
            this.label5.TabIndex = 20;
            this.label5.Text = " ";
            this.label5.Click += new System.EventHandler(this.label5_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(47, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 28);
            this.label4.TabIndex = 19;
            this.label4.Text = "Password";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(47, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 28);
            this.label3.TabIndex = 18;
            this.label3.Text = "User Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(27, -3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(240, 28);
            this.label2.TabIndex = 17;
            this.label2.Text = "Step 1: Get Authorization from Internet";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // rTextPw
            // 
            this.rTextPw.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.rTextPw.Location = new System.Drawing.Point(153, 60);
            this.rTextPw.Name = "rTextPw";
            this.rTextPw.Size = new System.Drawing.Size(114, 28);
            this.rTextPw.TabIndex = 16;
            this.rTextPw.Text = "";
            // 
            // rTextUser
            // 
            this.rTextUser.Location = new System.Drawing.Point(153, 28);
            this.rTextUser.Name = "rTextUser";
            this.rTextUser.Size = new System.Drawing.Size(114, 28);
            this.rTextUser.TabIndex = 15;
            this.rTextUser.Text = "";
            // 
            // buttonConnect
            // 
            this.buttonConnect.BackColor = System.Drawing.Color.Orange;
            this.buttonConnect.Location = new System.Drawing.Point(153, 86);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(114, 28);
            this.buttonConnect.TabIndex = 13;
            this.buttonConnect.Text = "Connect Now";
            this.buttonConnect.UseVisualStyleBackColor = false;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonMultiRuns
            // 
            this.buttonMultiRuns.BackColor = System.Drawing.Color.Chartreuse;
            this.buttonMultiRuns.ForeColor = System.Drawing.Color.Black;
            this.buttonMultiRuns.Location = new System.Drawing.Point(7, 116);
            this.buttonMultiRuns.Name = "buttonMultiRuns";
            this.buttonMultiRuns.Size = new System.Drawing.Size(260, 44);
            this.buttonMultiRuns.TabIndex = 21;
            this.buttonMultiRuns.Text = "Step 2a. Load csv File for multi-runs:\r\nm_EQ levels  with n_EQ records";
            this.buttonMultiRuns.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonMultiRuns.UseVisualStyleBackColor = false;
            this.buttonMultiRuns.Click += new System.EventHandler(this.buttonMultiRuns_Click);
            // 
            // openFile_multiRuns
            // 
            this.openFile_multiRuns.FileOk += new System.ComponentModel.CancelEventHandler(this.openFile_multiRuns_FileOk);
            // 
            // listBox_D1
            // 
            this.listBox_D1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.listBox_D1.HorizontalScrollbar = true;
            this.listBox_D1.ItemHeight = 16;
            this.listBox_D1.Location = new System.Drawing.Point(4, 184);
            this.listBox_D1.Name = "listBox_D1";
            this.listBox_D1.Size = new System.Drawing.Size(584, 484);
            this.listBox_D1.TabIndex = 22;
            this.listBox_D1.SelectedIndexChanged += new System.EventHandler(this.listBox_D1_SelectedIndexChanged);
            // 
            // frmRun_d2d
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(594, 716);
            this.Controls.Add(this.listBox_D1);
            this.Controls.Add(this.buttonMultiRuns);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.rTextPw);
            this.Controls.Add(this.rTextUser);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.textFile_d2d);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.progressBar_d2d);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmRun_d2d";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Running VERSAT-D2D";
            this.Load += new System.EventHandler(this.frmRun_d2d_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        public void dyn_advoption()
        {
            // Called on every connect click before any check, so the option flag and its message
            // are set even when authorization later fails.
            dyn_AdvOptions = true;
            adv_model = "  Advanced options for dynamic are enabled!";

        }
		void buttonConnect_Click(object sender, System.EventArgs e){
			// Once authorized, further clicks do nothing.
			if (authorization) return;
			string logging_notes=username + " license expires on: ";
			dyn_advoption();		//=== release for all users ===
			IWebProxy m_defaultWebProxy;
			m_defaultWebProxy = WebRequest.DefaultWebProxy;


			// The proxy is resolved for the licensing host, bypasses local addresses, carries
			// default credentials, and is reused for the web service call below.
			WebProxy proxy = new WebProxy(m_defaultWebProxy.GetProxy(new Uri("http://www.licensing.example")), true);        
			proxy.Credentials = CredentialCache.DefaultCredentials;
			//=== start: connection time-out
			try {
				HttpWebRequest request=(HttpWebRequest)WebRequest.Create("http://www.licensing.example");
				request.Timeout=5000;                                // 5 sec timeout
				request.Proxy=proxy;
				textFile_d2d.Text=logging_notes+expiredate.ToString()+" LocalComputer:"+DateTime.Today.ToString();
				
				HttpWebResponse Response =(HttpWebResponse)request.GetResponse();
				textFile_d2d.Text = "STAGE 2 output:  Header=" + Response.Headers + "  Uri=" + Response.ResponseUri + "  Server=" + Response.Server
					+ "  Length=" + Response.ContentLength;
				textFile_d2d.Text = logging_notes + expiredate.ToString() + "  Vendor:" + (DateTime.Parse(Response.Headers.Get("Date"))).ToString() + adv_model;
				label5.Text="WebDate.Time Response Okay";
				// Either the server's date or the local date past expiry triggers the expiry
				// message.
				if (DateTime.Parse(Response.Headers.Get("Date"))>expiredate || DateTime.Today>expiredate){
					MessageBox.Show("License Expired !!!");
					Close();
				}
			} catch {
				MessageBox.Show("001 ERROR Internet Connection: WebDate.Time Response");
				Close();
			}//=== end: connection time-out

			// Only on first entry is the password read from the box and the user name compared;
			// after i_entry is 999 the static password is reused.
			if (i_entry==0) {
				password=rTextPw.Text;
				bool flag = rTextUser.Text.Equals(username);        
				if (!flag) {
					label5.Text="ERROR:  userName";
					return;
				}
			}
			int randNumber = NextNonce(1000000);
			// Expected echo from the service. For randNumber 250000: 0.1*sqrt = 50,
			// 100000*sin(1.57) ≈ 99999.97, sum ≈ 100049.97, truncated to 100049.
			int t1 = (int)(0.1 * Math.Sqrt(randNumber) + 100000 * Math.Sin(6.28 * randNumber / 1000000));			
			string str = username + "," + password + ",versat-d2d," + randNumber;
			int i = 0;
			byte[] bytes = new byte[100];
			encrypt enc = new encrypt();
			// The encrypt helper fills bytes and the count i, and both are handed to
			// webConnection.
			enc.btnEncrypt(str, ref i, ref bytes);
			string returnmessage;
			try{
				windowsApplication2012 wapplication = new windowsApplication2012();
			
				wapplication.Proxy = proxy;
				returnmessage = wapplication.webConnection(i, bytes);
				char[] chararr = new char[]{',', ','};
				// At most three parts, so the third keeps any further commas; a reply with fewer
				// than three parts throws and reaches the catch below.
				string[] returnmessarr=returnmessage.Split(chararr,3);
				string returnm1=returnmessarr[0];
				string returnm2=returnmessarr[1];
				int charse = returnmessarr[2].Length;
				// The last character of the third field is dropped before the rest is parsed as
				// the integer echo.
				int returnm3=int.Parse(returnmessarr[2].Remove((charse-1),1));
                // All three must hold: status text, balance text, and the echo equal to t1.
                if ((returnm1.Equals("Successful")) && (returnm2.Equals("BalanceOk")) && t1 == returnm3)
				{
					label5.Text="Successful! Goto STEP 2a, then 2b for multiple runs; or Step 2b for a single run";
					authorization = true;
					i_entry=999;
					rTextPw.Text=  "********";
					rTextPw.Enabled= false;
				}
				else{
					// Only the first failing check is reported in label5.
					if (!returnm1.Equals("Successful")) label5.Text="ERROR:  "+ returnm1;
					else if (!returnm2.Equals("BalanceOk")) label5.Text="ERROR:  "+ returnm2;
					else if (t1 != returnm3) label5.Text="ERROR: internet address";
					
					MessageBox.Show("003 ERROR: User Account Data Don't Match");
					Close();
				}
			}
			catch{
				// Exceptions from the service call or from parsing its reply end here.
				MessageBox.Show("002 ERROR: webService");
				Close();
			}			
		}//=== end  of button

		/// <summary>
		/// Rejection sampling for a uniform value in [0, maxExclusive); maxExclusive must be
		/// positive or the modulo throws.
		/// </summary>
		private static int NextNonce(int maxExclusive)
		{
			byte[] buf = new byte[4];
			uint range = (uint)maxExclusive;
			// Largest multiple of range not above uint.MaxValue. For 1000000: 4294967295 % 1000000
			// = 967295, so limit = 4294000000; draws at or above it are redrawn so v % range
			// favours no value.
			uint limit = uint.MaxValue - (uint.MaxValue % range);
			uint v;
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) {
				do {
					rng.GetBytes(buf);
					v = BitConverter.ToUInt32(buf, 0);
				} while (v >= limit);
			}
			return (int)(v % range);
		}

        //======= start multiple run
		void buttonMultiRuns_Click(object sender, System.EventArgs e)
        {
            // The selected file is processed in openFile_multiRuns_FileOk.
            openFile_multiRuns.Filter = "*.csv|*.csv";
            openFile_multiRuns.ShowDialog();
        }
		void openFile_multiRuns_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Expected layout: an n_Prob line, a header line, n_Prob rows of ID,sf_x,sf_y; an n_EQ
            // line and n_EQ record rows; an n_sv line, then per variable a row of name plus 5
            // values and a row of id plus 5 probabilities.
            multiRun_csv= openFile_multiRuns.FileName;
            FileStream fileStream = new FileStream(multiRun_csv, FileMode.Open, FileAccess.Read);
            StreamReader strReader = new StreamReader(fileStream);
			// Both entries are commas, so this splits on commas only.
			char[] parser= {',',','};
            
			string strLine=strReader.ReadLine();
            // Only the first field of the count line is used.
            string[] strArray=strLine.Split(parser,2);
			n_Prob = Int32.Parse(strArray[0]);
            // Exceeding a cap returns before n_runs is set, so any earlier batch definition stays
            // in force.
            if (n_Prob > Prob_mx) { MessageBox.Show(" Error: Prob_mx exceeded ", "n_Prob =  " + n_Prob.ToString()); strReader.Close(); return; }
			strLine=strReader.ReadLine();                              // skip a header line
            for (int i=1;i<=n_Prob; i++){           // count=numbers of the haz-curves.
                strLine = strReader.ReadLine();
                // The fourth part collects any remaining fields; only fields 1 and 2 are parsed.
                string[] strArray4=strLine.Split(parser,4);
                Prob_ID[i]=strArray4[0] ;
                Prob[i,1] =float.Parse(strArray4[1]);
                Prob[i,2] =float.Parse(strArray4[2]);
            }
			strLine=strReader.ReadLine();
            string[] strArray2=strLine.Split(parser,2);
			n_EQ =Int32.Parse(strArray2[0]);
            if (n_EQ > EQ_mx) { MessageBox.Show(" Error: EQ_max exceeded ", "n_EQ =  " + n_EQ.ToString()); strReader.Close(); return; }
			for(int j=1;j<=n_EQ;j++){
				strLine=strReader.ReadLine();//101, pacoima_wash-n000e_pcrdr_1994-1-17.EQX, 0.70, 0.70
                // With a limit of 2, EQ[j,1] receives everything after the first comma.
                string[] strArray3=strLine.Split(parser,2);
				EQ[j,0]=strArray3[0] ;
                EQ[j,1]=strArray3[1] ;
			}
			
			// For example, 3 scale-factor rows and 10 records give 30 runs.
			n_runs=n_Prob * n_EQ;

            label5.Text = "Okay multiple runs defined:  Go to Step 2b";
            // n_svi defaults to 1 so variables beyond n_sv contribute a single pass to the nested
            // loops below; n_sv_samples starts at 1 and multiplies by each variable's level count.
            n_sv_samples = 1;
            for (int i = 1; i <= sv_max; i++){
                n_svi[i] = 1;            }
            strLine = strReader.ReadLine();
            string[] strArray5 = strLine.Split(parser, 2);
            n_sv = Int32.Parse(strArray5[0]);
            try
            {
                for (int i = 1; i <= sv_max; i++)
                {
                    // Clears the running sums left by a previous load.
                    prob_sv[i, 0] = 0.0f;
                }
                for (int i = 1; i <= n_sv; i++)
                {
                    strLine = strReader.ReadLine();
                    string[] strArray6 = strLine.Split(parser, 7);
                    name_svi[i] = strArray6[0];
                    for (int j = 1; j <= 5; j++)
                    {
                        para_sv[i, j] = float.Parse(strArray6[j]);
                    }
                    strLine = strReader.ReadLine();
                    string[] strArray7 = strLine.Split(parser, 7);
                    id_svi[i] = float.Parse(strArray7[0]);
                    for (int j = 1; j <= 5; j++)
                    {
                        prob_sv[i, j] = float.Parse(strArray7[j]);
                    }
                    // The first level at which the running sum reaches 0.999 fixes the level count
                    // and later levels are ignored. Probabilities 0.2, 0.5, 0.3 give sums 0.2,
                    // 0.7, 1.0, so n_svi = 3. If the sum never reaches 0.999, n_svi stays 1.
                    for (int j = 1; j <= 5; j++)
                    {
                        prob_sv[i, 0] = prob_sv[i, 0] + prob_sv[i, j];
                        if (prob_sv[i, 0] >= 0.999)
                        {
                            n_svi[i] = j;
                            n_sv_samples = n_sv_samples * j;
                        }
                        if (prob_sv[i, 0] >= 0.999){ break;}
                    }
                    // Only a warning; loading continues.
                    if (Math.Abs(prob_sv[i, 0] - 1.0f) > 0.001)
                    {
                        MessageBox.Show(" Warning: Probability <> 1.0 ", "For Stochastic Variable (sv) #   " + i.ToString());
                    }
                }
            }
            catch
            {
                // Parse errors stop the variable loop but keep what was read so far.
                MessageBox.Show(" ERROR in reading data in PSPA input file");
            }
            strReader.Close();
            // Checked before expansion because para_sv_samples has only sv_samples_max rows.
            if (n_sv_samples > sv_samples_max)
            {
                MessageBox.Show(" Error: maximum exceeded ", "sv_samples_max= " + sv_samples_max.ToString()); return;
            }
            // Reset so the loops below count the rows actually written.
            n_sv_samples = 0;
            for (int is_ = 1; is_ <= sv_samples_max; is_++) {for (int i = 1; i <=sv_max ; i++){para_sv_samples[is_,i]=0.0;}}
            // i1 varies slowest and i7 fastest. With variable 1 probabilities 0.2, 0.5, 0.3 and
            // variable 2 probabilities 0.4, 0.6, row 1 gets 0.2*0.4 = 0.08 and row 2 gets 0.2*0.6
            // = 0.12.
            for (int i1 = 1; i1 <= n_svi[1]; i1++) {
                for (int i2 = 1; i2 <= n_svi[2]; i2++) {
                    for (int i3 = 1; i3 <= n_svi[3]; i3++) {
                        for (int i4 = 1; i4 <= n_svi[4]; i4++) {
                            for (int i5 = 1; i5 <= n_svi[5]; i5++) {
                                for (int i6 = 1; i6 <= n_svi[6]; i6++) {
                                    for (int i7 = 1; i7 <= n_svi[7]; i7++) {
                                        n_sv_samples++;
                                        double dblprob = prob_sv[1, i1];
                                        para_sv_samples[n_sv_samples, 1] = para_sv[1, i1];
                                        if (n_sv > 1) { dblprob = dblprob * prob_sv[2, i2]; para_sv_samples[n_sv_samples, 2] = para_sv[2, i2]; }
                                        if (n_sv > 2) { dblprob = dblprob * prob_sv[3, i3]; para_sv_samples[n_sv_samples, 3] = para_sv[3, i3]; }
                                        if (n_sv > 3) { dblprob = dblprob * prob_sv[4, i4]; para_sv_samples[n_sv_samples, 4] = para_sv[4, i4]; }
                                        if (n_sv > 4) { dblprob = dblprob * prob_sv[5, i5]; para_sv_samples[n_sv_samples, 5] = para_sv[5, i5]; }
                                        if (n_sv > 5) { dblprob = dblprob * prob_sv[6, i6]; para_sv_samples[n_sv_samples, 6] = para_sv[6, i6]; }
                                        if (n_sv > 6) { dblprob = dblprob * prob_sv[7, i7]; para_sv_samples[n_sv_samples, 7] = para_sv[7, i7]; }
                                        para_sv_samples[n_sv_samples, 0] = dblprob;
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }//= end of multiple runs


        void buttonStart_Click(object sender, System.EventArgs e)
        {
            // Blocks a second start while the worker thread is running.
            if (isBusy) { MessageBox.Show("This modulus is busy. Try later!"); return; }
            openFile_d2d.Filter = "*.dyn|*.dyn";
            openFile_d2d.ShowDialog();
        }
        void openFile_d2d_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            file_d2d_in = openFile_d2d.FileName;
            // Record files for batch runs are looked up in this folder.
            folderPath = Path.GetDirectoryName(file_d2d_in) + @"\";
            textFile_d2d.Text= "data file: " + file_d2d_in;
            // Strips trailing d/y/n letters in either case, leaving a path that ends in '.', e.g.
            // model.dyn becomes model.
            file_d2d_in = file_d2d_in.TrimEnd(new Char[] { 'd', 'y', 'n', 'D', 'Y', 'N' });

            //---------- write checking results for multirun ---------
            if (n_runs != 0) {
                string fileCheck = multiRun_csv;
                // runs.csv becomes runs. and the check file becomes runs.Check.OUD.
                fileCheck=fileCheck.TrimEnd(new Char[] { 'c', 's', 'v' ,'C','S','V'});
                fileCheck = fileCheck.TrimEnd(new Char[] { 'c', 's', 'v', 'C', 'S', 'V' }) +"Check" + ".OUD";
                FileStream f_checkOut = new FileStream(fileCheck, FileMode.Create, FileAccess.Write);
                StreamWriter check_out = new StreamWriter(f_checkOut);
                for (int ip = 1; ip <= n_Prob; ip++){for (int j = 1; j <= n_EQ; j++) {
                        // Run number across the grid: ip 2, j 3 with n_EQ 10 gives 13.
                        i_runs = (ip - 1) * n_EQ + j;
                        string filename_motion = folderPath + EQ[j,0] + ".ACX";
                        string filename_load = folderPath + EQ[j,0] + ".VEX";
                        string filename_ACCXY = folderPath + EQ[j,0] + ".FXY";
                        sf_EQ[1]= Prob[ip,1];
                        sf_EQ[2] = Prob[ip,2];
                        FileStream fileStreamMotion = null;
                        // The .ACX file is tried first and the .VEX file as a fallback; if neither
                        // opens, the check file is closed and the start is abandoned.
                        try{fileStreamMotion = new FileStream(filename_motion, FileMode.Open, FileAccess.Read);}
                        catch { label5.Text = "input motion ACX file NOT found; search for VEX";}
                        if (fileStreamMotion == null) {
                            try { fileStreamMotion = new FileStream(filename_load, FileMode.Open, FileAccess.Read); }
                            catch{ label5.Text = "input motion/load file NOT found:  return"; check_out.Close(); return; }
                        }
                        StreamReader strReaderMotion = new StreamReader(fileStreamMotion);
                        // Only the first line of each motion or load file is copied into the check
                        // file.
                        string strLineMotion = strReaderMotion.ReadLine();
                        strReaderMotion.Close();
                        check_out.WriteLine(i_runs.ToString() + "  " + strLineMotion + "  SF_(x,y)= " + sf_EQ[1].ToString() + ",  " + sf_EQ[2].ToString());
                    }
                }
                if (n_sv != 0) {
                    // The header always names all seven variables, whatever n_sv is.
                    check_out.WriteLine(" {0},  prob.,  {1},  {2},  {3},  {4},  {5},  {6},  {7}", n_sv_samples,
                        name_svi[1] + "_" + id_svi[1].ToString(), name_svi[2] + "_" + id_svi[2].ToString(), name_svi[3] + "_" + id_svi[3].ToString(),
                        name_svi[4] + "_" + id_svi[4].ToString(), name_svi[5] + "_" + id_svi[5].ToString(), name_svi[6] + "_" + id_svi[6].ToString(),
                        name_svi[7] + "_" + id_svi[7].ToString());
                    for (int ip = 1; ip <= n_sv_samples; ip++) {
                        check_out.WriteLine(" {0} {1:f8} {2:f2} {3:f2} {4:f2} {5:f2} {6:f2} {7:f2} {8:f2}", ip, 
                            para_sv_samples[ip,0], para_sv_samples[ip,1], para_sv_samples[ip,2], para_sv_samples[ip,3], 
                            para_sv_samples[ip,4], para_sv_samples[ip,5], para_sv_samples[ip,6], para_sv_samples[ip,7]);
                    }
                    check_out.WriteLine("  n_sv_samples= {0}   END", n_sv_samples);
                }
                check_out.Close();
            }//---------- end of writing check results for 7/11/2013 ----------

            // Checked after the check file, so that file is written even without authorization.
            if (!authorization){label5.Text="ERROR in authorization."; return;}
            
            d2dThread[0]= new  System.Threading.Thread(new ThreadStart(d2dThreadFunc1));
            // Only the analysis thread is marked background; the progress thread is started
            // without that flag.
            d2dThread [0].IsBackground = true;
            d2dThread [0].Start();
            d2dThread[1]= new  System.Threading.Thread(new ThreadStart(d2dThreadProg1));
            d2dThread[1].Start();
        }

        void d2dThreadFunc1()
        {
            try
            {
                isBusy = true;
                // Single-run mode: unit scale factors, the trimmed .dyn path for all three file
                // arguments, and zero stochastic variables.
                if (n_runs == 0)
                {
                    sf_EQ[1] = 1; sf_EQ[2] = 1;
                    D2D[0] = new v_d2d05(file_d2d_in, file_d2d_in, file_d2d_in, sf_EQ, 0, id_svi, sv_sample, authorization, dyn_AdvOptions);
                }
                else
                {
                    // runs.csv gives runs.PSPA.csv.
                    string summaryFile = multiRun_csv.TrimEnd(new Char[] { 'c', 's', 'v', 'C', 'S', 'V' }) + "PSPA.csv";
                    StreamWriter summary = new StreamWriter(new FileStream(summaryFile, FileMode.Create, FileAccess.Write));
                    // Drops the trailing dot, so each run's outputs are named like model-13. or,
                    // with variables, model-13-2.
                    string runRadix = file_d2d_in.TrimEnd('.');
                    // Without stochastic variables each grid cell runs once.
                    int n_samples = (n_sv > 0) ? n_sv_samples : 1;
                    bool firstRow = true;
                    try
                    {
                        for (int ip = 1; ip <= n_Prob; ip++)
                            for (int j = 1; j <= n_EQ; j++)
                            {
                                i_runs = (ip - 1) * n_EQ + j;
                                sf_EQ[1] = Prob[ip, 1];
                                sf_EQ[2] = Prob[ip, 2];
                                for (int is_ = 1; is_ <= n_samples; is_++)
                                {
                                    string run = i_runs.ToString();
                                    string probability = Prob_ID[ip];
                                    if (n_sv > 0)
                                    {
                                        // sv_sample is passed to v_d2d05, and the probability
                                        // column then holds the joint probability instead of the
                                        // Prob_ID text.
                                        for (int i = 1; i <= n_sv; i++) sv_sample[i] = para_sv_samples[is_, i];
                                        run = run + "-" + is_.ToString();
                                        probability = para_sv_samples[is_, 0].ToString();
                                    }
                                    D2D[0] = new v_d2d05(runRadix + "-" + run + ".", file_d2d_in, folderPath + EQ[j, 0] + ".",
                                        sf_EQ, n_sv, id_svi, sv_sample, authorization, dyn_AdvOptions);

                                    // Results are read from v_d2d05's static PSPA fields after the
                                    // constructor returns, limited to max_his entries.
                                    int n_PSPA = Math.Min(v_d2d05.iPSPA, max_his);
                                    string row = run + "," + probability + "," + sf_EQ[1].ToString() + "," + sf_EQ[2].ToString() + "," + EQ[j, 0];
                                    string header = "run,probability,sf_x,sf_y,record";
                                    for (int k = 1; k <= n_PSPA; k++)
                                    {
                                        tPSPA[k] = v_d2d05.tPSPA[k];
                                        rPSPA[k, 1] = v_d2d05.rPSPA[k, 1];
                                        rPSPA[k, 2] = v_d2d05.rPSPA[k, 2];
                                        row = row + "," + rPSPA[k, 2].ToString();
                                        header = header + "," + tPSPA[k] + "_" + rPSPA[k, 1].ToString();
                                    }
                                    // the columns are named once, after the first run has filled the names
                                    if (firstRow) summary.WriteLine(header);
                                    // Later rows assume the same column layout as the first.
                                    firstRow = false;
                                    summary.WriteLine(row);
                                }
                            }
                    }
                    finally
                    {
                        // The summary is closed even when a run throws.
                        summary.Close();
                    }
                }
            }
            catch
            {
                // Any failure in either mode shows the last message recorded by v_d2d05.
                MessageBox.Show(v_d2d05.d2dMessage + "Check Message in File: *.OUD ", "Error in running " + appname);
            }
            isBusy = false;
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(Close)); // closed on the form's own thread
        }

        void d2dThreadProg1()
        {
            try
            {
                
                // Posts updateProgress1 to the UI thread every 250 ms until Interrupt from
                // buttonStop_Click raises ThreadInterruptedException during Sleep.
                System.Windows.Forms.MethodInvoker f = new MethodInvoker(updateProgress1);                
                while (true){
                    BeginInvoke(f);
                    System.Threading.Thread.Sleep(250);
                }
        	}
        	catch(System.Threading.ThreadInterruptedException A){
        		// When a thread is interrupted, a System.Threading.ThreadInterruptedException is raised
    			// in the target thread at the point where it is executing.
        		System.Console.WriteLine("Interruption Exception in d2dThreadProg(jdoe):{0}", A);
            }	
        	catch(Exception e){
        		System.Console.WriteLine("Exception in d2dThreadProg(jdoe):{0}", e);
            }
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(Close)); // closed on the form's own thread        
        }
        public void updateProgress1()
        {
            // Wraps the bar back to its minimum, so it shows ongoing activity rather than a
            // percentage.
            if (progressBar_d2d.Value == progressBar_d2d.Maximum){ progressBar_d2d.Value = progressBar_d2d.Minimum;}
            progressBar_d2d.PerformStep();
            // A message is added only when v_d2d05.n_equations has grown since the last tick;
            // after more than 30 additions the list is cleared and counting restarts.
            if (v_d2d05.n_equations > iequations)
            {
                listBox_D1.Items.Add(v_d2d05.d2dMessage); iequations = v_d2d05.n_equations; items++;
                if (items > 30) { listBox_D1.Items.Clear(); items = 0; }
            }

        }

        void buttonStop_Click(object sender, System.EventArgs e)
        {
            try{
                // Clearing isBusy here allows a new start immediately; if no run was ever started
                // the slot is null and the message below is shown.
                d2dThread[0].Abort();
                isBusy=false;
                d2dThread[1].Interrupt();
                d2dThread[1] = null;
            }catch { MessageBox.Show("  There is no process to abort! "); }
        }
		/// <summary>
		/// The load, label click, list selection and progress bar click handlers hooked up in
		/// InitializeComponent have empty bodies.
		/// </summary>
		void frmRun_d2d_Load(object sender, System.EventArgs e)
		{
		}
		
		void label5_Click(object sender, System.EventArgs e)
		{
			
		}

		void label2_Click(object sender, System.EventArgs e)
		{
			
		}

		void listBox_D1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
		}

		void TextBox_runs_Thd_TextChanged(object sender, System.EventArgs e)
		{
			
		}
		
		void progressBar_d2d_Click(object sender, System.EventArgs e)
		{
		
		}
	}//=========== end Form1
}

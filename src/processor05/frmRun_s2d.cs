/*
 * A Windows Forms front end that first authorizes a user against a remote web service and then
 * runs an S2d05 analysis on a chosen file. Connect Now checks a web server's Date header against
 * the expiry date. It then sends an encrypted challenge and accepts only a reply that echoes a
 * value derived from the same random number. Success sets the authorization flag and the static
 * i_entry marker, which later instances of this form read. Picking a file starts a worker that
 * runs the analysis and a second thread that refreshes the progress bar and message list every 250
 * ms until interrupted.
 */
using System;
using System.Web;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net;
using System.Security.Cryptography;



using S2d05;

namespace processor05 
{
	public class frmRun_s2d : System.Windows.Forms.Form
	{
		private const string appname = "versat-s2d";
		private System.Windows.Forms.ProgressBar progressBar_s2d;
		private System.Windows.Forms.ListBox listBox_s2d;
		private System.Windows.Forms.OpenFileDialog openFile_s2d;
		private System.Windows.Forms.TextBox textFile_s2d;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.RichTextBox rTextUser;
		private System.Windows.Forms.RichTextBox rTextPw;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Button buttonStart;
        /// <summary>
        /// Static, so the password and the i_entry marker outlive one form instance. i_entry stays
        /// 0 until a successful authorization sets it to 999.
        /// </summary>
        private static String password = null;
        private static int i_entry = 0;

        private static string username = "jdoe";
		private string file_s2d;
		/// <summary>
		/// Set and cleared by the analysis worker thread and read by buttonStart_Click to refuse a
		/// second run.
		/// </summary>
		private bool isBusy = false;
	    private bool authorization = false;
        /// <summary>
        /// The last S2d05.n_equations count seen by updateProgress. A list entry is added only when
        /// the live count rises above it.
        /// </summary>
        private int iequations=0;
        private int items = 0;
        /// <summary>
        /// Slot 0 holds the analysis worker and slot 1 the progress thread; buttonStop_Click
        /// addresses them by these indices.
        /// </summary>
        private System.Threading.Thread[] s2dThread = new System.Threading.Thread[2];
         
        private DateTime expiredate = new DateTime(2024, 12, 31);
      

        
        Random random = new Random();

		/// 
		/// Required designer variable.
		/// 
		private System.ComponentModel.Container components = null;

		public frmRun_s2d()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            rTextUser.Text = username;

            // data and time
            label5.Text = "This license expires on: " + expiredate.ToString();
            

            // A form created after an earlier successful authorization in the same process shows
            // the password masked and disabled.
            if (i_entry == 999)
            {
                this.rTextUser.Text = username;
                this.rTextPw.Text = "********";
                this.rTextPw.Enabled = false;
            }

		
		}

		/// 
		/// Clean up any resources being used.
		/// 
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
		/// 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 
		private void InitializeComponent()
		{
            this.progressBar_s2d = new System.Windows.Forms.ProgressBar();
            this.listBox_s2d = new System.Windows.Forms.ListBox();
            this.openFile_s2d = new System.Windows.Forms.OpenFileDialog();
            this.textFile_s2d = new System.Windows.Forms.TextBox();
            this.rTextUser = new System.Windows.Forms.RichTextBox();
            this.rTextPw = new System.Windows.Forms.RichTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBar_s2d
            // 
            this.progressBar_s2d.Location = new System.Drawing.Point(10, 188);
            this.progressBar_s2d.Name = "progressBar_s2d";
            this.progressBar_s2d.Size = new System.Drawing.Size(568, 20);
            this.progressBar_s2d.TabIndex = 0;
            // 
            // listBox_s2d
            // 
            this.listBox_s2d.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.listBox_s2d.HorizontalScrollbar = true;
            this.listBox_s2d.ItemHeight = 16;
            this.listBox_s2d.Location = new System.Drawing.Point(10, 212);
            this.listBox_s2d.Name = "listBox_s2d";
            this.listBox_s2d.Size = new System.Drawing.Size(568, 196);
            this.listBox_s2d.TabIndex = 3;
            // 
            // openFile_s2d
            // 
            this.openFile_s2d.FileOk += new System.ComponentModel.CancelEventHandler(this.openFile_s2d_FileOk);
            // 
            // textFile_s2d
            // 
            this.textFile_s2d.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.textFile_s2d.Location = new System.Drawing.Point(10, 410);
            this.textFile_s2d.Name = "textFile_s2d";
            this.textFile_s2d.Size = new System.Drawing.Size(568, 22);
            this.textFile_s2d.TabIndex = 4;
            this.textFile_s2d.Text = "data file: *.cst";
            // 
            // rTextUser
            // 
            this.rTextUser.Location = new System.Drawing.Point(120, 32);
            this.rTextUser.Name = "rTextUser";
            this.rTextUser.Size = new System.Drawing.Size(113, 28);
            this.rTextUser.TabIndex = 7;
            this.rTextUser.Text = "";
            // 
            // rTextPw
            // 
            this.rTextPw.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.rTextPw.Location = new System.Drawing.Point(120, 64);
            this.rTextPw.Name = "rTextPw";
            this.rTextPw.Size = new System.Drawing.Size(113, 28);
            this.rTextPw.TabIndex = 8;
            this.rTextPw.Text = "";
            // 
            // label5
            // 
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(244, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(195, 28);
            this.label5.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(48, 64);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 24);
            this.label4.TabIndex = 23;
            this.label4.Text = "Password";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(38, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 24);
            this.label3.TabIndex = 22;
            this.label3.Text = "User Name";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(240, 24);
            this.label2.TabIndex = 21;
            this.label2.Text = "Step 1: Get Authorization from Internet";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(120, 100);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(113, 28);
            this.button1.TabIndex = 20;
            this.button1.Text = "Connect Now";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(270, 52);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(194, 40);
            this.buttonStop.TabIndex = 25;
            this.buttonStop.Text = "Abort Analysis (warning: don\'t use x-button to stop a run)";
            this.buttonStop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(7, 144);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(229, 28);
            this.buttonStart.TabIndex = 24;
            this.buttonStart.Text = "Step 2: Select File to  Start";
            this.buttonStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // frmRun_s2d
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(602, 488);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.rTextPw);
            this.Controls.Add(this.rTextUser);
            this.Controls.Add(this.textFile_s2d);
            this.Controls.Add(this.listBox_s2d);
            this.Controls.Add(this.progressBar_s2d);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmRun_s2d";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Running VERSAT-S2D ";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region programButton
		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			if(isBusy)
			{
				MessageBox.Show("This modulus is busy. Try later!");
				return;
			}
        
			openFile_s2d.Filter = "*.sta|*.sta";
			// Threads are started by the FileOk handler rather than here, so cancelling the dialog
			// starts nothing.
			openFile_s2d.ShowDialog();
		}
		private void openFile_s2d_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			file_s2d = openFile_s2d.FileName;
			textFile_s2d.Text = "data file: " + file_s2d;
         
			//Start the s2d-Thread
			s2dThread[0] = new Thread(new ThreadStart(s2dThreadFunc));
			// A background thread does not keep the process alive. The progress thread below is a
			// foreground thread and runs until it is interrupted or its loop throws.
			s2dThread[0].IsBackground = true;
			s2dThread[0].Start();
        
			//Start the prg-Thread
			s2dThread[1] = new Thread(new ThreadStart(s2dThreadProg));
			s2dThread[1].Start();
		}
      


        
		#endregion
      
		#region Button1 = Web Service

		private void button1_Click(object sender, System.EventArgs e)
		{
			string expiredate_print = username + " license expires on: ";



            
            ////////Proxy//////////////////////////////////
            System.Net.WebRequest.DefaultWebProxy = System.Net.WebRequest.GetSystemWebProxy();
            System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;

            proxy.Credentials = CredentialCache.DefaultCredentials;
            System.Net.HttpWebRequest webrequest1;
            System.Net.HttpWebResponse webresponse1;

	
            //Check Internet Web Date and Time Server 
            try
            {
                webrequest1 = (HttpWebRequest)System.Net.HttpWebRequest.Create(@"http://www.wutecgeo.example");
                webrequest1.Proxy = proxy;
                textFile_s2d.Text = expiredate_print + expiredate.ToString() + " LocalComputer:" + System.DateTime.Today.ToString();
                webresponse1 = (HttpWebResponse)webrequest1.GetResponse();
                textFile_s2d.Text = "STAGE 2 output:  Header=" + webresponse1.Headers + "  Uri=" + webresponse1.ResponseUri + "  Server=" + webresponse1.Server + "  Length=" + webresponse1.ContentLength;
                textFile_s2d.Text = expiredate_print + expiredate.ToString() + "  Britefen:" + System.DateTime.Parse(webresponse1.Headers.Get("Date")).ToString();
                label5.Text ="WebDate.Time Response Okay";

                // Both the server's Date header and the local date must be on or before
                // expiredate. A missing or unparsable header throws into the catch below.
                if (System.DateTime.Parse(webresponse1.Headers.Get("Date")) > expiredate || System.DateTime.Today > expiredate)
                {
                    MessageBox.Show("License Expired !!!");
                    Close();
                }
		

            }
            catch
            {
                MessageBox.Show("001 ERROR Internet Connection: WebDate.Time Response");
                Close();
            }

            // Only the first attempt reads the password box and checks the user name. After a
            // success, i_entry is 999 and the stored static password is reused.
            if(i_entry == 0)  
            {
                password = rTextPw.Text;

                bool check = false;
                check = rTextUser.Text.Equals(username);

                if (!check)
                {
                    label5.Text = "ERROR:  userName";
                    return;
                }
		
            }
	
            // A random challenge in 0..999999 that is sent to the service and also used locally to
            // compute the expected answer t3.
            int p1 = NextChallenge(1000000);
            // Example: p1 = 250000 gives 0.1*500 = 50, plus 100000*sin(1.57) ≈ 99999.97, so the
            // sum ≈ 100049.97 truncates to t3 = 100049.
            int t3 = (int)(.1*Math.Sqrt((double)p1) + 100000.0*Math.Sin(6.28*(double)(p1/1000000.0)));
            string s1 = username + ",";
            s1 = s1 + password;
            s1 = s1 + ",versat-s2d,";
            s1 = s1 + p1.ToString();
            int length = 0;
            byte []ss = new byte[100];
            encrypt dotencrypt = new encrypt();
            // btnEncrypt fills the 100-byte buffer ss and sets length; both are passed unchanged
            // to webConnection.
            dotencrypt.btnEncrypt(s1, ref length, ref ss);
            try
            {
                processor05.wsVersatAuth_wutecgeo.windowsApplication2012 ws = new processor05.wsVersatAuth_wutecgeo.windowsApplication2012();
                ws.Proxy = proxy;
                String s = ws.webConnection(length, ss);
                char[] splitter = { ',', ',' };
                // Splitting into at most three fields keeps any further commas inside tmp[2]. A
                // reply with fewer than three fields throws on indexing and lands in the catch.
                String[] tmp = s.Split(splitter, 3);
                string s01 = tmp[0];
                string s02 = tmp[1];
                int sLength = tmp[2].Length;
                // The last character of the third field is dropped before parsing. A non-numeric
                // remainder throws into the catch.
                int ss03 = int.Parse(tmp[2].Remove(sLength-1, 1));

                // All three must hold: status text, balance text, and the echoed number equal to
                // the locally computed t3.
                if (s01.Equals("Successful") && (s02.Equals("BalanceOk")) && 
                    (ss03 == t3))
                {
                    label5.Text = "Successful!  Goto STEP 2";
                    authorization = true;         //jump authorization

                    i_entry = 999;
                    this.rTextPw.Text = "********";
                    this.rTextPw.Enabled = false;
                }
                else
                {
                    if (!s01.Equals("Successful")) 
                    {
                      label5.Text = "ERROR:  " + s01; 
                    }
                    else if (!s02.Equals("BalanceOk"))
                    {
                      label5.Text = "ERROR:  " + s02;
                    }
                    else if (ss03 != t3)
                    {
                        label5.Text = "ERROR: internet address";
                    }

                    MessageBox.Show("003 ERROR: User Account Data Don't Match");
                    Close();

                }
            }
            catch
            {
 
               MessageBox.Show("002 ERROR: webService");
               Close();
            }

		}

		private static int NextChallenge(int maxExclusive)
		{
			byte[] buf = new byte[4];
			// This is rejection sampling. uint.MaxValue % 1000000 = 967295, so limit = 4294000000.
			// Rejecting values at or above it leaves exactly 4294 full blocks of 1000000, so every
			// result is equally likely. maxExclusive must be positive.
			uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxExclusive);
			uint v;
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				do
				{
					rng.GetBytes(buf);
					v = BitConverter.ToUInt32(buf, 0);
				} while (v >= limit);
			}
			// The result lies in 0..maxExclusive-1.
			return (int)(v % (uint)maxExclusive);
		}

		#endregion

        #region Thread S2d05-functions
        private void s2dThreadFunc()
        {
            // Without a prior successful Connect Now, the analysis is never started.
            if(!authorization)
            {
                label5.Text = "ERROR in authorization.";
                return;
            }
            
            try
            {
                    isBusy = true;
                    // The instance is constructed with the selected file path and is not used
                    // afterward. Any exception shows S2d05.s2dMessage instead.
                    S2d05.S2d05 s = new S2d05.S2d05(file_s2d, authorization);  //input local user file.
            }
            catch
            {
                
                MessageBox.Show(S2d05.S2d05.s2dMessage + "Check Message in File: *.OUT ", "Error in running VERSAT-S2D");
            }
            isBusy = false;
            // BeginInvoke runs Close on the UI thread. The IsHandleCreated check skips it once the
            // window handle no longer exists.
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(Close)); // closed on the form's own thread
        }

        private void s2dThreadProg()
        {
            try 
            {
                MethodInvoker updateProgressInvoker = new MethodInvoker(updateProgress);
                // The loop only ends through an exception: Interrupt from buttonStop_Click wakes
                // Sleep with ThreadInterruptedException, and BeginInvoke throws once the form's
                // handle is gone.
                while(true)
                {
                    this.BeginInvoke(updateProgressInvoker);
                    Thread.Sleep(250);
                }
            }
            catch(ThreadInterruptedException exception)
            {
                System.Console.WriteLine("Interruption Exception in s2dThreadProg(jdoe):{0}",exception);
            }
            catch(System.Exception exc)
            {
                System.Console.WriteLine("Exception in s2dThreadProg(jdoe):{0}",exc);
            }
	  if (IsHandleCreated) BeginInvoke(new MethodInvoker(Close)); // closed on the form's own thread
        }

        public void updateProgress()
        {
          
            // This wraps the bar so it keeps cycling. With the ProgressBar defaults of Step 10 and
            // Maximum 100, one cycle takes 10 ticks, about 2.5 s.
            if (progressBar_s2d.Value == progressBar_s2d.Maximum)
            {
                progressBar_s2d.Value = progressBar_s2d.Minimum;
            } 
            progressBar_s2d.PerformStep();
            if (S2d05.S2d05.n_equations > iequations)
            {
                listBox_s2d.Items.Add(S2d05.S2d05.s2dMessage);
                iequations = S2d05.S2d05.n_equations;
                items ++;
                // The 13th addition clears the list, so it shows at most 12 messages before it
                // starts over empty.
                if (items > 12)
                {
                    listBox_s2d.Items.Clear();
                    items = 0;
                }
            }
        }
        #endregion

        private void buttonStop_Click(object sender, System.EventArgs e)
        {
            try
            {
                // If no run was started, slot 0 is null and the resulting NullReferenceException
                // shows the message below. A second press also reaches it, because slot 1 is set
                // to null below.
                s2dThread[0].Abort();
                isBusy = false;
                s2dThread[1].Interrupt();
                s2dThread[1] = null;
            }
            catch
            {
                MessageBox.Show("  There is no process to abort! ");
            }
        }
    }
}

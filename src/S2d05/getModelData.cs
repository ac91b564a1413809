/*
 * Reads a finite element model's control lines, run blocks, nodes and elements from a
 * comma-separated reader, echoes them to a text report and writes a node and element table to a
 * file with the "oug" suffix. The model lives in static, 1-based arrays shared by every instance,
 * so zeroStaticModelData must run before a new model is loaded. layout comes first: it fills the
 * node, degree-of-freedom and element tables and the per-run setRuns blocks. Get_prex then reads
 * initial Gauss-point stresses for the first run, and Get_i_runData copies one run's data into the
 * statics and picks its step count. Errors set istop to a code and return early.
 */
using System;
using System.IO;

namespace S2d05 {

	public class getModelData {
		/// <summary>
		/// Capacity limits; the arrays below are sized one past their limit because slot 0 is left
		/// unused and data starts at index 1.
		/// </summary>
		private const int ixmax = 65000;
		private const int nemax = 32000;
		private const int maxsig = 128000;
		private const int ndmax = 32500;
		private const int nmmax = 300;
		private const int ntnmax = 1000;
		private const int maxnl = 1000;
		private const int maxie2 = 500;
		private const int maxwt = 100;
		private const int nlaymax = 200;

		/// <summary>
		/// Current-run state shared by all instances; Get_i_runData overwrites these from the
		/// chosen run block, and zeroStaticModelData clears them.
		/// </summary>
		protected static ushort nl = 0, nlay = 0, nwatbl = 0, iexc = 0, lstep = 0, lwstep = 0;
		//  iexc indicates excavations
		protected static ushort ne_exc = 0;
		protected static ushort[] ie2 = new ushort[maxie2+1]; //int (maxie2)
		protected static ushort[] nadd = new ushort[nlaymax+1]; //int (nlaymax)
		protected static float[,] pl = new float[maxnl+1, 5]; //real (maxnl,4)
		protected static float[,] watbl = new float[maxwt+1, 4]; //real (maxwt,3)
		protected static ushort ne=0, nnodes=0, ichang=0, igacc=0, imsh=0, nnodel=0, nmat = 0, itermx=0, ntn=0,
			nm = 0;
		protected static float acceg=0, unitww=0, pa=0, rsload=0;
		protected static float ywt0 = 0, pl_mult = 0;
		protected static float[] x = new float[ndmax+1];
		protected static float[] y = new float[ndmax+1];
		protected static ushort[] ntnode = new ushort[ntnmax+1];
		protected static ushort[] nvar = new ushort[ndmax+1]; // int (ndmax)
		protected static ushort[] ndloc = new ushort[ndmax+1]; //int (ndmax)
		/// <summary>
		/// jx maps each variable slot, ndloc[node]+j, to an equation number, or to 0 for a slot
		/// whose input flag was 0.
		/// </summary>
		protected static ushort[] jx = new ushort[ixmax+1]; //int (ixmax)
		protected static ushort[] ielexc = new ushort[nemax+1]; //int (nemax)
		protected static ushort[] nmtype = new ushort[nemax+1]; //int (nemax)
		protected static ushort[] netype = new ushort[nemax+11]; //int (nemax)
		protected static ushort[] nsubm = new ushort[nemax+11]; //int (nemax)
		protected static ushort[,] ico = new ushort[nemax+1, 9]; //int (nemax, 8)
		protected static float[,] emat = new float[nmmax+1, 19]; //real (nmmax, 18)
		protected static ushort[] mgroup = new ushort[nmmax+1]; //int (nmmax)
		/// <summary>
		/// Stays 0 until the first Get_i_runData call, so the first run keeps pp0 while later runs
		/// that set a water table clear it.
		/// </summary>
		private static int iwat = 0;

		protected static float y_max = 0;

		protected static int[] nyld = new int[maxsig+1]; //int (maxsig)
		protected static double[] yldmax = new double[maxsig+1]; //real (maxsig)
			/*-----------------------------------------------------------------------------------------
		subroutine 'layout' begins:  inputs ELEMENT CONNECTIVITY ,MATERIAL PROPERT ordata input
		-----------------------------------------------------------------------------------------*/
		protected static float x_min = 0;
		protected static float y_min = 0;
		protected static float x_max = 0;

		private int nngaus;
		private int ngauss;
		private ushort nnet;
		private ushort index;
		/// <summary>
		/// One entry per run block read by layout, filled from index 1; n_run gives the last filled
		/// index.
		/// </summary>
		public setRuns[] runs = new setRuns[999];
		private ushort[] ix1 = new ushort[6];

		/// <summary>
		/// Clears every static array and scalar so a second model read in the same process starts
		/// from zeros; instance fields such as runs are left as they are.
		/// </summary>
		public static void zeroStaticModelData() {
			iwat = 0; ywt0 = 0;
			nl = 0; nlay = 0; nwatbl = 0; iexc = 0; lstep = 0; lwstep = 0; //  iexc indicates excavations
			ne_exc = 0;
			for (int i=0; i<ie2.Length; i=i+1) {
				ie2[i] = 0;
			}
			for (int i=0; i<nadd.Length; i=i+1) {
				nadd[i] = 0;
			}
			for (int i=0; i<pl.GetLength(0); i=i+1) {
				for (int j=0; j<5; j=j+1) {
					pl[i,j] = 0;
				}
			}
			for (int i=0; i<watbl.GetLength(0); i=i+1) {
				for (int j=0; j<4; j=j+1) {
					watbl[i,j] = 0;
				}
			}
			ne = 0; nnodes = 0; ichang = 0; igacc = 0; imsh = 0; nnodel = 0;
			nmat = 0; itermx = 0; ntn = 0; nm = 0;
			acceg = 0; unitww = 0; pa = 0; rsload = 0;
			for (int i=0; i<x.Length; i=i+1) {
				x[i] = 0;
			}
			for (int i=0; i<y.Length; i=i+1) {
				y[i] = 0;
			}
			for (int i=0; i<ntnode.Length; i=i+1) {
				ntnode[i] = 0;
			}
			for (int i=0; i<nvar.Length; i=i+1) {
				nvar[i] = 0;
			}
			for (int i=0; i<ndloc.Length; i=i+1) {
				ndloc[i] = 0;
			}
			for (int i=0; i<jx.Length; i=i+1) {
				jx[i] = 0;
			}
			for (int i=0; i<ielexc.Length; i=i+1) {
				ielexc[i] = 0;
			}
			for (int i=0; i<nmtype.Length; i=i+1) {
				nmtype[i] = 0;
			}
			for (int i=0; i<netype.Length; i=i+1) {
				netype[i] = 0;
			}
			for (int i=0; i<nsubm.Length; i=i+1) {
				nsubm[i] = 0;
			}
			for (int i=0; i<ico.GetLength(0); i=i+1) {
				for (int j=0; j<9; j=j+1) {
					ico[i,j] = 0;
				}
			}
			for (int i=0; i<emat.GetLength(0); i=i+1) {
				for (int j=0; j<19; j=j+1) {
					emat[i,j] = 0;
				}
			}
			for (int i=0; i<mgroup.Length; i=i+1) {
				mgroup[i] = 0;
			}
			for (int i=0; i<=maxsig; i=i+1) {
				nyld[i] = 0;
				yldmax[i] = 0;
			}
		}
		
		/// <summary>
		/// The maxsig parameter is the caller's Gauss-point limit and hides the class constant of
		/// the same name inside this method.
		/// </summary>
		protected void layout(int maxsig, ref int npre, ref int istop, ref int n_run, 
			ref double[] pp0, string filename, StreamReader fr5, StreamWriter fw6 ) { 
		
		string hdr, str1;
		// Both entries are commas, so lines split on commas only; the count passed to Split caps
		// the fields, leaving any extra commas inside the last field.
		char[] delimiterChars = {',',','};
		hdr = fr5.ReadLine();
		str1 = fr5.ReadLine();
		var words1 = str1.Split(delimiterChars, 5);
		// First control line: gravity flag, gravity acceleration, unit weight of water,
		// atmospheric pressure and the linear or non-linear switch.
		igacc = ushort.Parse(words1[0]);
		acceg = float.Parse(words1[1]);
		unitww = float.Parse(words1[2]);
		pa = float.Parse(words1[3]);
		ichang = ushort.Parse(words1[4]);
		
		str1 = fr5.ReadLine();
		var words2 = str1.Split(delimiterChars, 4);
		nnodes = ushort.Parse(words2[0]);
		ne = ushort.Parse(words2[1]);
		nnodel = ushort.Parse(words2[2]);
		npre = int.Parse(words2[3]);

		str1 = fr5.ReadLine();
		var words3 = str1.Split(delimiterChars, 3);
		itermx = ushort.Parse(words3[0]);
		rsload = float.Parse(words3[1]);
		imsh = ushort.Parse(words3[2]);

		fw6.WriteLine("  ");
		fw6.WriteLine("      {0}", hdr);
		fw6.WriteLine("  ");
		fw6.WriteLine("    *********************************************************");
		fw6.WriteLine("     gravity is on (0=yes; 1=no)         {0:f0}", igacc);
		fw6.WriteLine("     gravity acceleration=               {0:f2}", acceg);
		fw6.WriteLine("     unit weight of water=               {0:f2}", unitww);
		fw6.WriteLine("     atmospheric pressure=               {0:f2}", pa);
		if(ichang==0) fw6.WriteLine("     ichang=0:  elastic linear analysis    ");
		if(ichang==1) fw6.WriteLine("     ichang=1:  elastic non-linear analysis");
		fw6.WriteLine("  ");

		// If the .oug file cannot be created, the exception is written to the report, the report
		// is closed and the exception is rethrown.
		FileStream fs7 = null;
		try {
			fs7 = new FileStream(filename +"oug", FileMode.Create, FileAccess.Write);
		}
		catch (Exception p) {
			fw6.WriteLine("{0}", p);
			fw6.Close();
			throw;
		}
		StreamWriter fw7 = new StreamWriter(fs7);
		try {
			
		fw6.WriteLine("     total number of nodes               {0:f0}", nnodes);
		fw6.WriteLine("     total number of elements            {0:f0}", ne);
		fw6.WriteLine("     maximum number of nodes in an element{0:f0}", nnodel);
		fw6.WriteLine("     number of elements having stresses  {0:f0}", npre);
		fw6.WriteLine(" ");
		fw6.WriteLine("     maximum number of iterations =      {0:f0}", itermx);
		fw6.WriteLine("     residual (unbalanced) force allowed {0:f2}", rsload);
		if(imsh==0) fw6.WriteLine("     imsh=0:    small strain application              ");
		if(imsh==1) fw6.WriteLine("     imsh=1:    large strain (cumulative displacement)");
		fw6.WriteLine(" ");

		// call input for run-id data, element material data
		for(var i=1; i<999;i++){
			// setRuns reads one run block per pass; istop 999 marks the normal end of runs and is
			// reset to 0, while any other positive code ends layout. n_run is set only after a
			// block completes, so the block that raised istop is not counted.
			runs[i] = new setRuns(ref istop, igacc, nvar, fr5, fw6);

			if(istop>0) {
				if(istop!=999) break;
				istop = 0;
				break;
			}
			fw6.WriteLine("    ******************** end of data for RUN {0} ******************", i);

			n_run = i;
		}
		// a limit check of a run block stops the run here, its message already in .out
		if(istop>0) return;
		// Capacity checks run before the node and element lines are read, so oversized counts stop
		// the read with codes 111 or 113.
		if(ne > nemax) { istop=111; fw6.WriteLine("too many element"); return;}
		if(nnodes > ndmax) { istop=113; fw6.WriteLine("too many nodes"); return;}
		nnet = 0; nmat = 0; ntn = 0;
		fw7.WriteLine();
		fw7.WriteLine("    node        x-cord      ycord         variables");
		// Coordinates go into x and y by line order, while variable counts and slot offsets are
		// keyed by the node number nn read from the line.
		for(var i= (ushort) 1; i<=nnodes; i=(ushort) (i+1)) {
			str1 = fr5.ReadLine();
			var words5 = str1.Split(delimiterChars, 7);
			var nn = ushort.Parse(words5[0]);
			var ns = ushort.Parse(words5[1]);
			x[i] = float.Parse(words5[2]);
			y[i] = float.Parse(words5[3]);
			ix1[1] = ushort.Parse(words5[4]);
			ix1[2] = ushort.Parse(words5[5]);
			ix1[3] = ushort.Parse(words5[6]);
			// A two-variable node takes its second flag from the third input field and clears the
			// third, so its flags are the first and third values.
			if(ns==2) ix1[2]=ix1[3];
			if(ns==2) ix1[3]=0;
			// A count of 4 is stored as a three-variable node that is also listed in ntnode.
			if(ns==4) {
				ns=3;
				ntn = (ushort) (ntn + 1);
				if(ntn>ntnmax) { istop=115; fw6.WriteLine("too many element"); return;}
				ntnode[ntn] = nn;
			}
			// nmat is the running total of variable slots and ndloc is where this node's slots
			// begin. Example: a first node with ns 2 gives nmat 2 and ndloc 0; a next node with ns
			// 3 gives nmat 5 and ndloc 2, so slots 3 to 5.
			nvar[nn]=ns; nmat=(ushort) (nmat + ns);
			if(nmat > ixmax) { istop=117; fw6.WriteLine("too many dof"); return;}
			ndloc[nn]=(ushort) (nmat-nvar[nn]);
			for(int j=1; j<=ns;j++) {
				ushort k = (ushort) (ndloc[nn] + j);
				jx[k]=ix1[j];
				if(jx[k]<0) jx[k]=(ushort) (nnet + jx[j] + 1);
				// Each slot with a positive flag gets the next equation number; a 0 flag leaves it
				// 0. With flags 0,1,1 on the second node above and nnet 2 before it, jx[3], jx[4]
				// and jx[5] become 0, 3 and 4.
				if(jx[k]>0) {
					nnet=(ushort) (nnet+1);
					jx[k]=nnet;
				}
			}
			int u = 0; ushort loc = ndloc[nn];
			if(ns==2) fw7.WriteLine("   {0}  {1:f4}  {2:f4}  {3}  {4}  {5}",nn,x[i],y[i],jx[loc+1],u,jx[loc+2] );
			if(ns==3) fw7.WriteLine("   {0}  {1:f4}  {2:f4}  {3}  {4}  {5}",nn,x[i],y[i],jx[loc+1],jx[loc+2],jx[loc+3]);
		}
		nngaus = 0;

		// element connectivity
		int nd = 4+nnodel;
		for(ushort i=1; i<=ne;i=(ushort) (i+1)) {
			str1 = fr5.ReadLine();
			var words5 = str1.Split(delimiterChars, nd);
			ushort k = ushort.Parse(words5[0]);
			netype[k] = ushort.Parse(words5[1]);
			nmtype[k] = ushort.Parse(words5[2]);
			pp0[k] = double.Parse(words5[3]);
			for(ushort j=1; j<=nnodel;j=(ushort) (j+1)) {
				ico[k, j] = ushort.Parse(words5[j+3]);
			}
			// Element data is stored under the number read, k, while ielexc records which number
			// appeared at line position i; any mismatch sets index so a message is written after
			// the loop.
			if(k!=i) {
				index = 1;
			}
			ielexc[i]=k;

			// need define elements may have stress
			int m = netype[k];
			// nngaus sums the Gauss points of all elements, with gaussp giving the count for each
			// element type; the total must stay within the maxsig argument or the read stops with
			// code 119.
			FemRoutines.gaussp(2, m, ref ngauss);
			// we assume even initial stresses/yield functions
			nngaus = nngaus+ngauss;
			if(nngaus>maxsig) {
				fw6.WriteLine("  too many elements; maxsig failure");
			}
			if(nngaus>maxsig) {
				istop=119;
				return;
			}

			// Types 0, 4, 5, 9 and 19 pass; any other type only logs an error and reading
			// continues.
			switch(netype[k]) {
				case 0: break;
				case 5: break;
				case 4: 
				case 9: 
				case 19: break;
				default: {
					fw6.WriteLine("  error: wrong element type in element={0}", i);
					break;
				}
			}
			// Type 9 needs its first two nodes to carry three variables, entered as 3 or 4 in the
			// node lines, else the read stops with code 121.
			if(netype[k]==9) {
				if(nvar[ico[k,1]]!=3 || nvar[ico[k,2]]!=3) {
					fw6.WriteLine("  input error; set nvari=4 for the nodes in elem={0}", i);
				}
				if(nvar[ico[k,1]]!=3 || nvar[ico[k,2]]!=3) {
					istop=121;
					return;
				}
			}
		}
		fw7.WriteLine("     element  elem type   material  pwp           node numbers ");
		if(index==1) {
			fw6.WriteLine(" Element numbers have been sorted in v-s2d.oug; re-enter&re-do");
			Console.WriteLine(" Element numbers have been sorted in v-s2d.oug; re-enter&re-do");
						}

		// The element table is written by element number, not in input order.
		for(ushort i=1; i<=ne; i=(ushort) (i+1)) {
			fw7.WriteLine("  {0}  {1}  {2} {3:f2}  {4} {5} {6} {7} {8} {9} {10} {11}",
				i, netype[i], nmtype[i], pp0[i],
				ico[i,1], ico[i,2], ico[i,3],
				ico[i,4], ico[i,5], ico[i,6], ico[i,7],
				ico[i,8]);
		}
		// Starting the bounds at plus and minus 1.0e9 lets the first node set each one.
		x_min = 1.0e+09f; x_max = -1.0e+09f; y_min = 1.0e+09f; y_max = -1.0e+09f;
		for(var j=1; j<=nnodes; j++) {
			x_min = Math.Min(x[j],x_min); x_max = Math.Max(x[j], x_max);
			y_min = Math.Min(y[j],y_min); y_max = Math.Max(y[j], y_max);
		}

		fw7.WriteLine("    ");
		fw7.WriteLine("    Model X_min={0:f2} X_max={1:f2} Y_min={2:f2} Y_max={3:f2}", x_min, x_max, y_min, y_max);
		// Water table points left of x_min or below y_min are moved onto the model edge and each
		// move is logged; points past the upper bounds are kept.
		for(int m=1; m<=n_run; m++) {
			for(int k=1; k<=runs[m].nwatbl; k++) {
				if(runs[m].watbl[k,1]<x_min) { runs[m].watbl[k,1]=x_min;
					fw6.WriteLine("Correction W.T. RUN# {0} pt#{1} to X={2:f2}",
						m, k,runs[m].watbl[k,1]);
				}
				if(runs[m].watbl[k,2]<y_min) { runs[m].watbl[k,2]=y_min;
					fw6.WriteLine("Correction W.T. RUN# {0} pt#{1} to Y={2:f2}",
						m,k,runs[m].watbl[k,2]);
				}
			}
		}
		} finally {
			// Closing here releases the .oug file on the early istop returns and on exceptions as
			// well.
			fw7.Close();
		}

	}

	/*--------------------------------------------------------------------
	!  subroutine 'get_prex'
	-------------------------------------------------------------------*/
	protected void Get_prex(int i_run, int npre, ref double[,] sig, 
		ref double[] sigm, ref double[,] sigav, string filename, StreamReader fr5, StreamWriter fw6) {

		string str1;
		char[] delimiterChars = {',',','};
		int j1, j2;
		// Acts only for the first run and only when npre is positive; it reads the file with the
		// "prx" suffix, one line per Gauss point.
		if(i_run!=1) return;
		if(npre<=0) return;
		fw6.WriteLine("  -----------------------------------------------------");
		fw6.WriteLine(" ielexc elem  averaged (sig x  sig-y    sig-m)  ");
		fw6.WriteLine("  -----------------------------------------------------");
		j1 = 0; j2 = 0;
		FileStream fs7 = null;
		try {
			fs7 = new FileStream(filename +"prx", FileMode.Open, FileAccess.Read);
		}
		catch (Exception p) {
			fw6.WriteLine("{0}", p);
			fw6.Close();
			throw;
		}
		StreamReader fr12 = new StreamReader(fs7);
		
		// For element n, j1 is the last line position holding n, and nngaus becomes the Gauss
		// points of all elements before that position, so sig rows follow input order. Example: n
		// at position 3 with 4 points at each of positions 1 and 2 fills rows 9 to 12.
		for(ushort n=1; n<=npre; n++) {
			nngaus = 0;
			for(ushort i=1; i<=ne; i=(ushort) (i+1)){
				if(ielexc[i] == n) { j1 = i; }
			}
			for(ushort i=1; i<=j1-1; i=(ushort) (i+1)){
				j2 = netype[ielexc[i]];
				FemRoutines.gaussp(2, j2, ref ngauss);
				nngaus = nngaus + ngauss;
			}
			j2 = netype[n];
			FemRoutines.gaussp(2, j2, ref ngauss);
			double sumx = 0, sumy = 0, sumxy = 0;
			for(ushort i=1; i<=ngauss; i=(ushort) (i+1)){
				nngaus = nngaus + 1;
				str1 = fr12.ReadLine();
				var words5 = str1.Split(delimiterChars, 6);
				for(short j=1; j<=4; j=(short) (j+1)) {
					sig[nngaus,j] = float.Parse(words5[j]);
				}
				// sigm[n] is overwritten by each line, so the last Gauss point's value is kept;
				// only fields 1 and 2 are averaged into sigav.
				sigm[n] = float.Parse(words5[5]);
				sumx = sumx + sig[nngaus,1];
				sumy = sumy + sig[nngaus,2];
				sumxy = sumxy + sig[nngaus, 3];
			}
			sigav[n, 1] = sumx/ngauss; sigav[n, 2] = sumy/ngauss;
		}
		fr12.Close();
		// The report lists elements in input order, with their numbers and the averages stored
		// under each number.
		for(ushort i=1; i<=ne; i=(ushort) (i+1)) {
			ushort k = ielexc[i];
			fw6.WriteLine(" {0} {1} {2:e4} {3:e4} {4:e4}", i, k, sigav[k,1], sigav[k,2], sigm[k]);

		}
	}

	/// <summary>
	/// Parts a run block leaves empty, such as nm, nl or nwatbl of 0, keep the previous run's
	/// values, since the statics are not cleared between runs.
	/// </summary>
	protected void Get_i_runData(int i_run, ref int nesum, int npre, ref int nstep, double[] pp0,
		StreamWriter fw6) {
		lstep = runs[i_run].lstep; lwstep = runs[i_run].lwstep;
		fw6.WriteLine(" ");
		fw6.WriteLine("    DATA ECHO ************** RUN {0} ********", i_run);
		if(runs[i_run].nm>0)  {
			nm = runs[i_run].nm;
			// Only material columns 1 to 15 are copied from the run block.
			for(int i=1; i<=nm; i++) { mgroup[i] = runs[i_run].mgroup[i];
				for(int j=1; j<=15; j++) { emat[i,j] = runs[i_run].emat[i,j]; }
			}
		}
		//======================================================
		for(int i=1; i<=nm; i++) {
			int m = mgroup[i];
			// Material group 1 always has column 11 set to 3 before the echo.
			if(m==1) { emat[i, 11] = 3.0f; }
			if(m==1) {
				fw6.WriteLine("    SAND {0} {1:f2} {2:f2}   {3:f2}   {4:f2}   {5:f2}   {6:f2}   {7:f2} {8:f2}" ,
					i,emat[i,1],emat[i,2],emat[i,3],emat[i,4],emat[i,5],emat[i,7],emat[i,8],emat[i,11]);
			}
			if(m==2) {
				fw6.WriteLine("    CLAY {0} {1:f2} {2:f2}   {3:f2}   {4:f2}   {5:f2}   {6:f2}   {7:f2} {8:f2}" ,
					i,emat[i,1],emat[i,2],emat[i,3],emat[i,4],emat[i,5],emat[i,7],emat[i,8],emat[i,11]);
			}
			if(m==4) {
				fw6.WriteLine("    SILT {0} {1:f2} {2:f2}   {3:f2}   {4:f2}   {5:f2}   {6:f2}   {7:f2} {8:f2}",
					i,emat[i,1],emat[i,2],emat[i,3],emat[i,4],emat[i,5],emat[i,7],emat[i,8],emat[i,11]);
			}
			if(m==3) {
				fw6.WriteLine("    ELAS {0} {1:f2}       {2:f2}     {3:f2}" ,
					i,emat[i,1],emat[i,2],emat[i,3]);
			}
			if(m==5) {
				fw6.WriteLine("    BEAM {0} {1:f2}     {2:f2}   {3:f2}   {4:f2}   {5:f2}" ,
					i,emat[i,1],emat[i,2],emat[i,3],emat[i,4],emat[i,5]);
			}
		}
		//==============================================================
		nlay = runs[i_run].nlay;
		for(int i=1; i<=nlay; i++) { 
			nadd[i] = runs[i_run].nadd[i];
			fw6.WriteLine("    no. of elements to in layer {0}  = {1}", i,nadd[i]);
		}
		if(runs[i_run].nl>0)  {
			nl = runs[i_run].nl;
			ywt0 = runs[i_run].ywt0;
			for(int i=1; i<=nl; i++) {
				for(int j=1; j<=4; j++) { pl[i,j] = runs[i_run].pl[i,j]; }
				// pl[i,1] holds a node number; for a two-variable node the value in column 4 moves
				// to column 3 and column 4 is cleared, so fx and fy sit in columns 2 and 3.
				if(nvar[(int) pl[i, 1]] == 2) { pl[i, 3] = pl[i, 4]; pl[i, 4] = 0; }
			}
		}
		if(nl>0) {
			fw6.WriteLine("  ");
			fw6.WriteLine("    nl={0}, lstep={1}", nl, lstep);
			fw6.WriteLine("    node      node loads ");
			for(int n=1; n<=nl; n++) {
				if(nvar[(int) pl[n, 1]] == 2) {
					fw6.WriteLine("     {0}  fx,fy={1:f4} {2:f4}", pl[n, 1], pl[n, 2], pl[n, 3]);
				} else {
					fw6.WriteLine("     {0}  fx,mxy,fy={1:f4} {2:f4} {3:F4}", pl[n, 1], pl[n, 2], pl[n, 3], pl[n,4]);
				}
			}
		}

		if(runs[i_run].nwatbl> 0) {
			nwatbl = runs[i_run].nwatbl;
			for(int m=1; m<=nwatbl; m++) {
				for(int n=1; n<=2; n++) { watbl[m,n] = runs[i_run].watbl[m,n]; }
			}
		}
		if(nwatbl>0) {
			fw6.WriteLine("  ");
			fw6.WriteLine("    nwat={0}, lwstep={1} ",nwatbl,lwstep);
			for(int m=1; m<=nwatbl; m++) {
				fw6.WriteLine("      {0}   {1:f2}   {2:f2}",m, watbl[m, 1], watbl[m, 2] );
			}
		}
		// pp0 is cleared only on a later call with a water table, because iwat is 0 on the first
		// call and set to 1 right after.
		if(nwatbl>0 && iwat==1) {
			for (int m=0; m<pp0.Length; m=m+1) {
				pp0[m] = 0f;
			}
		}
		iwat = 1;
		if(nwatbl>0)   iwat = 1;
		//iexc indicates excavations
		iexc = runs[i_run].iexc;
		// Excavated element numbers are copied only when the run flags an excavation; otherwise
		// ie2 and ne_exc keep earlier values.
		if(iexc == 1) {
			ne_exc = runs[i_run].ne_exc;
			fw6.WriteLine("  ");
			for(int m=1; m<=ne_exc; m++) { ie2[m] = runs[i_run].ie2[m];}
		}
		// Layers take precedence and reset ywt0, lwstep and lstep; otherwise node loads use lstep,
		// then a water table uses lwstep, each raised to at least 1; with none of these the run
		// has one step.
		if(nlay != 0) {
			nesum = npre; nstep = nlay;
			ywt0 = 0; lwstep = 1; lstep = 1;
			fw6.WriteLine("  ");
			fw6.WriteLine("    Set to DEFAULT values (adding Layers): ywt0={0:f1},lwstep= {1}, lstep={2}",
				ywt0,lwstep ,lstep );
		} else if(nl != 0) {
			if(lstep == 0) { lstep = 1; }
			nstep = lstep;
		} else if(nwatbl != 0) {
			if(lwstep == 0) { lwstep = 1; }
			nstep = lwstep;
		} else {
			nstep = 1;
		}

		double val = 0.0001;
		// A positive ywt0 makes the water table steps drive the run. Example: nl 3, lstep 0,
		// lwstep 4 and ywt0 2.5 first give nstep 1, then nstep and lstep 4. The layer branch sets
		// ywt0 to 0, so this never follows it.
		if(ywt0 > val) {
			nstep = lwstep;
			lstep = lwstep;
		}

		fw6.WriteLine("    CHECK ywt0, lwstep, lstep used for the RUN = {0:f3}, {1} , {2}", ywt0, lwstep, lstep);
		fw6.WriteLine("  ");
	}
	}
}

using System;
using System.IO;

namespace S2d05 {
	class getElemData :getModelData
	{
		public   static int n_elemData = 0;

		private const int nsize = 16;
		private static double ddl = 0.0;

		private static double[]     pele  = new double[31];
		private static double[]     p7    = new double[7];
		private static double[]     p17   = new double[17];
		private static double[,]    tr1   = new double[17,17];
		private static double[,]    tr2   = new double[7,7];
		private static double[,]    s0    = new double[7,7];
		private static double[,]    s1    = new double[7,7];
		private static double[,]    st    = new double[17,17];
		private static double[,]    b     = new double[4,17];
		private static double[,]    c     = new double[17,4];
		private static double[,]    d     = new double[4,4];

		private static double[]     sige = new double[5];


		/*  integration point parameters   up
		   numerical integration coefficients  */ 
		private static float[] xi1 = new float[]
		{0F, -0.57735026F, -0.57735026F, 0.57735026F, 0.57735026F };
		private static float[] yi1 = new float[]
		{0F, -0.57735026F, 0.57735026F, -0.57735026F, 0.57735026F };
		private static float[] w1 = new float[]{0F, 1F, 1F, 1F, 1F };
		private static float[] xi2 = new float[]
		{0F, -0.7745967F, -0.7745967F, -0.7745967F,  0F,  0F,  0F,
 0.7745967F,  0.7745967F,  0.7745967F };
		private static float[] yi2 = new float[]
		{0F, -0.7745967F,  0F,  0.7745967F,
 
 -0.7745967F,  0F,  0.7745967F,
 
 -0.7745967F,  0F,  0.7745967F };
		private static float[] w2 = new float[]
		{0F, 0.30864197F,  0.49382716F,  0.30864197F,  0.49382716F,  0.79012346F,  0.49382716F,  0.30864197F,  0.49382716F,  0.30864197F };
		private static float[] xi3 = new float[]
		{0F, 0.33333334F,  0.47014207F,  0.05971587F,
 
 0.47014207F,  0.10128651F,  0.797427F,
 0.10128651F };
		private static float[] yi3 = new float[]
		{0F, 0.33333334F,  0.47014207F,  0.47014207F,  0.05971587F,  0.10128651F,  0.10128651F,  0.797427F };
		private static float[] w3 = new float[]
		{0F, 0.1125F,  0.066197075F,  0.066197075F,  0.066197075F,  0.06296959F,  0.06296959F,
 0.06296959F };

		private static double[]     ptt = new double[17];
		private static double[]     pdd = new double[17];

		private static double[]     eps  = new double[5];
		private static double[]     deps = new double[5];
		private static double[]     desig= new double[5];
		private static double[]     flowa= new double[5];
		private static double[]     dvect= new double[5];
		private static double[]     dsige= new double[5];
		
		/*data items */
		public int ngauss;
		public int ndims;
		public int imodel;
		public int nnode;
		public int ietype;
		public int imtypg;
		public int imtype;
		public double unitw;
		public double area;
		public double rba;
		public double eb;
		public double gmod;
		public double bmod;
		public double emu;
		public double hards;
		public double frict;
		public double uniyld;
		public double sgmax;
		public double bulkm;
		public double taum0;

		public int[] nvare;
		public int[] ndloce;
		
		public int[] lix;
		
		public double[] pelem;
		public double[] pelem0;
		public double[] pelem1;
		
		public double[] xx;
		public double[] yy;

		private static double det;
		private static double wi;
		private static double wj;
		private static double es;
		private static double et;
		private static double pcorr;
/*
 *
 *  gathers element node coordinates and equation numbers
 *
 *   for 2-d stress analysis
 *
 *  on input:   iel = element number
 *             ix() = array of element eqns
 *
 *  on exit:    lix(i) = element equation numbers
 *
 */

	public getElemData (int iel, int ntn, int[] ix)
		{
			n_elemData++;
			nvare = new int[17];
			ndloce = new int[17];
			lix = new int[17];
			pelem = new double[17] ;
			pelem0 = new double[17] ;
			pelem1 = new double[17] ;
			xx = new double[9];
			yy = new double[9];
			
			int[] node = new int[9];

	
// lix is 1-based and entries left at zero mark variables with no global equation; setup and eload0
// skip any entry that is not positive.
for(int i = 0;i < lix.Length;i++)lix[i] = 0;
ietype = netype[iel];
imtype = nmtype[iel];
imtypg = mgroup[imtype];
imodel = (int)emat[imtype,11];
nnode = 4;
ngauss = 4;
ndims = nsize;

// The defaults of four nodes, four Gauss points and 16 element equations apply unless the group or
// element type overrides them; the ietype tests below run after this one and can override it.
if(imtypg == 5){  /* truss or beam element */
  nnode = 2;
  ngauss = 1;
  ndims = 6;
  }

// Types 1 and 2 take seven nodes but keep the four-point quadrature and ndims of 16 unless a later
// test changes them.
if(ietype == 1 || ietype == 2) nnode = 7;

if(ietype == 0 || ietype == 10) {  /* axi- and plane-strain quad */
		nnode = 8;
		ngauss = 9;
		ndims = nsize;
		}
if(ietype == 4) {  /* axi- and plane-strain triangles */
		nnode = 6;
		ngauss = 7;
		ndims = 12;
		}

int  @fixed = 0;
int  k = 0;
for(int nd = 1;nd <= nnode;nd++){       /*  do for each node on element */
		node[nd] = ico[iel,nd];
		xx[nd] = x[node[nd]];
		yy[nd] = y[node[nd]];
		nvare[nd] = nvar[node[nd]];
		ndloce[nd] = ndloc[node[nd]];

		@fixed = @fixed + nvare[nd];

		for(int j = 1;j <= nvare[nd];j++){
 /*  At this point, all node numbers are internal, C numbering starting at 0 */
			int ixx = ndloce[nd] + j;
			if(ietype != 9) {
				// For elements other than type 9, variables 2 and 4 of a node listed in ntnode get
				// no slot in lix; k counts those skips.
				for(int jj = 1;jj <= ntn;jj++)if(j == 2 || j== 4)if(node[nd] == ntnode[jj]){
					k = k + 1;
					goto G333;
					}
				}
			// Position in lix is the running count of this element's variables less the k entries
			// skipped so far, so later variables shift down to fill the gaps and the slots stay
			// contiguous.
			int locel = @fixed + j - nvare[nd] - k;
			lix[locel] = ix[ixx];
	G333:	;
			}      /* j */
		}

}                   /*   end of getElemData   */


	public void eUpmesh(int iel, int[] ix, double[] q) {
			int[] node = new int[9];
		for(int nd = 1;nd <= nnode;nd++){       /*  do for each node on element */
		node[nd] = ico[iel,nd];
		int nvaren = nvar[node[nd]];

    // For a node with three variables the vertical displacement is the third one, so lv is taken
    // from offset 3 instead of 2.
    int  lu = ix[ndloc[node[nd]] + 1];
    int  lv = ix[ndloc[node[nd]] + 2];
   if(nvaren == 3)lv = ix[ndloc[node[nd]] + 3];

    // A zero equation number means the variable has no solved value, and the coordinate is left as
    // it was.
    if(lu != 0) xx[nd] = x[node[nd]] + q[lu];
    if(lv != 0) yy[nd] = y[node[nd]] + q[lv];
			}        /* nd */
		}  /* end eUpmesh */


/// <summary>
/// Clears the shared static work arrays (they are common to every instance), so each beam or truss
/// routine has to call this before it fills them.
/// </summary>
private void  zeroStatic()
{

       for(int i = 0; i <= nsize; i++)p17[i]  = 0.0;
  for(int i = 0; i <= 6; i++) p7[i]  = 0.0;
  for(int i = 0; i <= 30; i++)pele[i]= 0.0;

  for(int i = 0; i <= 6; i++) {
       for(int j = 0; j <= 6; j++) {
  tr2[i,j]= 0.0;
  s0[i,j] = 0.0;
  s1[i,j] = 0.0;
		}
	}

  for(int i = 0; i <= nsize; i++) {
       for(int j = 0; j <= nsize; j++) {
  tr1[i,j]= 0.0;
  st[i,j] = 0.0;
		}}

  for(int i = 0; i <= 3; i++) {
       for(int j = 0; j <= nsize; j++) {
  b[i,j]= 0.0;
  c[j,i] = 0.0;
		}}
  for(int i = 0; i <= 3; i++) {
       for(int j = 0; j <= 3; j++) {
  d[i,j]= 0.0;
		}}
}     /* end  zeroStatic */




/// <summary>
/// dmodu0 must run before dmodul, because dmodul copies sgmax and bulkm into gmod and bmod and
/// derives emu from them.
/// </summary>
public void  getElemS(int  iel, int npre, int  niter, ref int  nngaus,double[,] sig, double[,] s)

{
       for(int i = 0; i < pelem0.Length; i++)pelem0[i]= 0.0;
 	dmodu0( niter, iel, npre, nngaus, sig);

 	dmodul(iel);

	if(imtypg == 5){
	  beam1d(iel, ref nngaus, ref s);
		}     /* end truss  or beam element */
	else {  /* not a truss or a beam */
	  elemS(ichang, ref nngaus, sig,ref s);
		}       /* end truss or beam */
}    /* end getElemS */


private void  elemS(int ichang, ref int nngaus,double[,] sig, ref double[,] s)
{
 /* Element stiffness */

  for(int k = 1; k<= 4; k++) sige[k] = 0.0;
  for(int i = 1; i <= nsize; i++) {
		for(int j = 1; j <= nsize; j++) {
 			s[i,j] = 0.0;
			}
		}

for(int intg = 1; intg <= ngauss; intg++){       /* do for each gauss point */
	nngaus = nngaus + 1;
  
  // Each branch selects the quadrature table and shape routine matching ngauss; the tables are
  // 1-based and entry 0 is unused.
  if(ngauss == 9)  {     /* nine gauss points for axisymmetric and 2-d element;  doesn't work for triangles */
  	es = xi2[intg];     /*initialize  gausspoints and weights */
  	et = yi2[intg];
  	wi = w2[intg];
		FemRoutines.bqiso(es,et,xx,yy,ref det,ref b);    
  	
		}			     /* end if_9 */
  else if(ngauss == 4) { /* four gauss points for for axisymmetric and 2-d element */ 
  	es = xi1[intg];  /* initialize gausspoints and weights */
  	et = yi1[intg];
  	wi = w1[intg];
			FemRoutines.bliso(es,et,xx,yy,ref det,ref b);    
	  	
				}   /* end else if_4 */

  else if(ngauss == 7)  {     /* seven gauss points for triangle axisym and plstrain */
  	es = xi3[intg];     /*initialize  gausspoints and weights */
  	et = yi3[intg];
  	wi = w3[intg];
			FemRoutines.bqtri(es,et,xx,yy,ref det,ref b);    
		}    /* end else if_7 */
 
  wj = 1.0;
 /* compute element stiffness matrix */
  int  iyild = nyld[nngaus];
  // The previous stresses at this Gauss point choose the plastic branch in dmatrx together with
  // the yield flag nyld.
  for (int j1 = 4, jj = 1; jj <= j1; jj++) 
   					sige[jj] = sig[nngaus,jj];
  dmatrx(ichang, iyild, sige, ref d);

 //  Below are  B^t D B  where  B is an input and the transposes are taken in the subroutines.

 MatrixRoutines.dmult0(b,d,c,3,nsize,3);  
 MatrixRoutines.dmult1(c,b,st,nsize,3,nsize);
 
	for(int i = 1; i <= nsize; i++) {
		for(int j = 1; j <= nsize; j++) {
 			// Adds B^T D B times weight and Jacobian; wj is always 1, so only wi weights the
 			// point.
 			s[i,j] = s[i,j] + wi*wj*st[i,j]*det;
			}
		}
		 if(igacc == 0)      /* add gravity loading terms */
		    {
		if(ngauss == 9) FemRoutines.dload8(es,et,unitw,wi,wj,ref det,ref pelem0);
		if(ngauss == 4) FemRoutines.dload4(es,et,unitw,wi,wj,ref det,ref pelem0);
		if(ngauss == 7) FemRoutines.dload6(es,et,unitw,wi,wj,ref det,ref pelem0);
		  }
		}          /* do for each integration point */ 
		 

}    /* end elemS */


private  void dmatrx(int ichang, int iyield, double[] sige, ref double[,] d)
{

for(int i = 0; i <= 4; i++){
  flowa[i] = 0.0;
  dvect[i] = 0.0;
  }

  double dnom = 0.0;
  double yld  = 0.0;

  FemRoutines.d2strn(gmod,bmod,d);

  // Group 3 materials, a zero ichang and an elastic Gauss point all keep the purely elastic
  // matrix.
  if(imtypg == 3) return;
  if(ichang == 0) return;
  if(iyield == 0) return;   

/* compute the flow vector */
  FemRoutines.flvect(2,imodel,sige,frict,ref flowa,ref yld);

/* computes the denominator and modified flow vector*/
  FemRoutines.flowpl(gmod,emu,hards,ref dnom,flowa,dvect);
 

// A zero denominator is only reported; the division that follows still runs.
if(dnom == 0.0)Console.WriteLine("denom=0 gmod, emu= {0} {1}",gmod,emu);

    for(int i = 1; i <= 3; i++) {
      for(int j = 1; j <= 3; j++) {
 		  // Plastic reduction D - v v^T / dnom, applied only to the leading 3x3 block.
 		  d[i,j] =  d[i,j] - dvect[i]*dvect[j]/dnom;
		  }}

return;
} /* end dmatrx   */
    
private void  dmodu0( int niter,int iel,int npre,int nngaus,double[,] sig)
{
/*
 *     special subroutine to look  at first iter. and compute constant
 *     model parameters
 *
 *     on input:  niter  = current iteration number
 *                  iel  = current element number
 *                 npre  = irrelevent
 *               nngaus  = number of gauss points done so far in this elem
 *            sig(i,j)   = stresses at the gauss points
 *     on output:
 *                sige(k) = avg. stresses of the element
 *              unitw     = unit weight
 *              sgmax     = shear modulus
 *              bulkm     = bulk modulus
 *              taum0     = strength parameter for the yield surface
 *
 */
  double  sigma=0.0;
  double psi = 0.0;

  for(int i = 1; i <= 4; i++) sige[i] = 0.0; 
  double rrr,rrr1,ttt,ttt1;
/* if first iter. must check for stress-free state and adjust for buoyancy */


 if((niter == 1) && (iel > npre)) {
 
     // On the first iteration the stresses are a geostatic estimate instead of a Gauss-point
     // average: vertical stress from the depth below the highest corner times 1.5 times unitww,
     // and horizontal stress half of that.
     unitw = unitww*1.5;     /* sets the wall weight of a normal solid */
 
      // Only corners 1 to 4 are used, so for triangles the centroid and top come from those four
      // nodes alone.
      rrr = 0.25*(yy[1] + yy[2] + yy[3] +yy[4]);
 		/* y5 has been taken out for the pl strn triangles */
     rrr1= System.Math.Max(yy[1],yy[2]);
     ttt = System.Math.Max(yy[3],yy[4]);
     ttt1= System.Math.Max(ttt,rrr1);
  	sige[2]    = - Math.Abs((ttt1-rrr)*unitw);
  	sige[1]    =   0.5*sige[2];
  	sigma      =   Math.Abs(sige[2]*2.0/3.0);
		} 	/* end if*/
else {   /* not first iteration */
     // Averages the ngauss stresses of this element, which sit at rows nngaus+1 to nngaus+ngauss
     // because nngaus counts the points done before it.
     for(int i = 1; i <= ngauss; i++){            /*gausspoint loop */
		 for(int j = 1; j <= 4; j++){
		 sige[j] = sige[j] + sig[nngaus+i,j]/ngauss;
		   } /*j */
		 } /*i */
  		sigma = (sige[1] + sige[2] + sige[4])/3.0;
			} /* end if_1st iter */
 		

/* define sigma never <0.001 times atmospheric*/
  double tstr = Math.Abs(sigma);       /* trap for zero mean stress */
  // Keeps the mean stress at least pa/1000 so the power laws below never see zero; for example
  // with pa = 100 the floor is 0.1.
  tstr   = System.Math.Max(pa/1000.0,tstr);
  double s2 = Math.Abs(sige[1]+sige[2]);


switch(imodel)
{ 
case 3:

/* modified cam clay  model*/

  unitw  = emat[imtype,5];
  psi  = 3.14159265*emat[imtype,8]/180.0;
  // Stress-dependent moduli K*pa*(p/pa)^n; with p = 4*pa and n = 0.5 the modulus is twice K*pa.
  sgmax = emat[imtype,3]*pa*System.Math.Pow(tstr/pa,emat[imtype,4]);
  bulkm = emat[imtype,1]*pa*System.Math.Pow(tstr/pa,emat[imtype,2]);
  taum0 = (emat[imtype,7]*System.Math.Cos(psi) + 0.5*s2*System.Math.Sin(psi));
  break;
  
case 2:   /* mohr-coulomb dumbell */
  // Mohr-Coulomb parameters are set only on the first iteration; later ones fall to default, which
  // for other groups keeps the earlier values.
  if (niter != 1) {
    goto default;
  }

    unitw = emat[imtype,5];
    sgmax = emat[imtype,3]*pa*System.Math.Pow((tstr/pa),emat[imtype,4]);
    bulkm = emat[imtype,1]*pa*System.Math.Pow((tstr/pa),emat[imtype,2]);
  
    // A negative friction entry is taken as a linear coefficient on the vertical stress instead of
    // an angle in degrees.
    if(emat[imtype,8] < 0.0 ){
      taum0 = (emat[imtype,7] + Math.Abs(emat[imtype,8])*Math.Abs(sige[2]));}
      else{
      psi = 3.14159265 *emat[imtype,8]/180.0;
      taum0 = (emat[imtype,7]*System.Math.Cos(psi) + 0.5*s2*System.Math.Sin(psi));
     }
  break;

default:  /* constant properties on unequal axes models*/ /* dumbell*/
if(imtypg == 3)
  {
      unitw = emat[imtype,3];          /*mg */
      sgmax = pa*emat[imtype,2];       /*emod */
      bulkm = pa*emat[imtype,1];       /*poas */
  break;
  }
/* truss or beam element */
   if(imtypg == 5) {
  unitw = emat[imtype,4];
  area = emat[imtype,2];
  rba  = emat[imtype,5];
  // Element types 19 and 20 use rba = 1.
  if(ietype == 19 || ietype == 20) rba = 1.0;
  eb    = pa*emat[imtype,1];
  sgmax = eb*emat[imtype,3];
  taum0 = eb*rba;
  bulkm = eb*rba*area;
  }
  break;
}    /* end switch */

   return;

}  /* end dmodu0*/
    


/*                                                               */
/*  set input data that has dimension other than FE space  */
/*                                                               */
private void dmodul(int iel)
{
  gmod   = sgmax;
  bmod   = bulkm;
  double root3 = 1.73205080757;

  if (imtypg == 5) return;

  imodel = (int)emat[imtype,11];
  // Poisson ratio from the bulk to shear modulus ratio r: (3r-2)/(6r+2); with r = 2 this is 4/14,
  // about 0.286.
  emu    = (3.0*bmod/gmod - 2.0)  /
           (6.0*bmod/gmod + 2.0);

  hards  = emat[imtype,12];
  frict  = emat[imtype,8];
  if(imodel==1 || imodel==2)
    uniyld = taum0*root3;
  if(imodel==3)
    {
    uniyld = emat[imtype,7];               /*dfric */
    uniyld = uniyld*(System.Math.Cos(frict*(0.017453292)));
    }
  if(imodel==4){
    uniyld = emat[imtype,7];                  /*dfric*/
    // Yield strength uniyld from cohesion and friction angle frict in degrees: 6 c cos(phi) /
    // (sqrt3 (3 - sin phi)).
    uniyld = 6.0*uniyld*(System.Math.Cos(frict*(0.017453292)))/(root3*(3.0 - System.Math.Sin(frict*(0.017453292))));
    }

}   /*end dmodul  */

  
private  void  eDisp(double[] bb,double[] dbb)
{
/****************************************************
 *
 *  reinitializes element arrays when velocity field
 *  is available from previous iterations
 *
 ***************************************************/
for(int i = 0; i < pelem.Length; i++)pelem[i]= 0;
for(int i = 0; i < pelem1.Length; i++)pelem1[i]= 0;
  for(int j = 1;j <= nsize;j++) { 
  // Only variables with a global equation receive values; the others stay zero from the reset
  // above.
  if(lix[j] != 0) {
	    		pelem[j]  = bb[lix[j]];
	    		pelem1[j] = dbb[lix[j]];
	    		}
	    		}
}

private  void  estrain(double[,] b, ref double[] eps, ref double[] deps)
{
if(imtypg == 5) return;        /*  no need for 1-d element here */
for(int i = 1; i <= nsize; i++){
         ptt[i]   =    pelem[i];
         pdd[i]   =    pelem1[i];
		}
 MatrixRoutines.dmulv1(b,ptt,eps,3,nsize);
 MatrixRoutines.dmulv1(b,pdd,deps,3,nsize);
}
private void  estress(int niter,int ichang,int iopt,int nngaus,double[,] b,double[] deps,ref double[,] sig,
 StreamWriter fw6)
{
       int  nsiz = 4;
       int iyild = 0;
       double sigma = 0.0;
       double facN = 0.0;
       double dum  = 0.0;
       double dnom = 0.0;
 
   for(int i = 0; i <= nsiz; i++){
    desig[i]=0.0;
    flowa[i]=0.0;
    dvect[i]=0.0;
    dsige[i]=0.0;
    }   

  FemRoutines.d2strn(gmod,bmod,d);
 
/*compute stress increment, and total stress */
dsige[1] = d[1,1]*deps[1] + d[1,2]*deps[2];
dsige[2] = d[2,1]*deps[1] + d[2,2]*deps[2];
dsige[3] = d[3,3]*deps[3];
// The out-of-plane stress increment is emu times the sum of the two in-plane increments.
dsige[4] = emu*(dsige[1] + dsige[2]);
// For element types 2 and 7 the increment is rotated by sigrot before use.
if(ietype == 2 || ietype == 7) FemRoutines.sigrot(-1.0,0.0,ref dsige);

  if(imtypg != 3 && ichang != 0)
  {  
   // With iopt 1 the stored stresses are only scaled back to the yield surface and no increment is
   // added.
   if(iopt == 1 ) {
    for(int ii = 1;ii <= nsiz;ii++) sige[ii] = sig[nngaus,ii];
  	FemRoutines.rfact2(imodel,emu,pa, frict,uniyld,sige);
    for(int ii = 1;ii <= nsiz;ii++) sig[nngaus,ii] = sige[ii];
  	return;
  	} /* end ropt if */
/*  plastic solution:  sage(k) = stress at  n+1  from computations of inc. sol.*/
       
 if(uniyld <= 0.0) uniyld = pa/10000.0;      /*dle can be zero*/
 
 		  for(int i = 1; i <= nsiz; i++)sige[i] = sig[nngaus,i];
  FemRoutines.flvect(1,imodel,sige,frict,ref flowa,ref dum); 

  sigma = (sige[1] + sige[2] +sige[4])/3.0;

  facN = uniyld - FemRoutines.yld_mcd(imodel,frict,sigma);            /* f_N */
  double dppyld = dum - FemRoutines.yld_mcd(imodel,frict,sigma);

  // yldmax tracks the largest f_N reached at each Gauss point; the test below compares against it.
  if(yldmax[nngaus] < facN)yldmax[nngaus]=facN;
 
  for(int i = 1; i <= nsiz; i++)	{                
                 sige[i] = sig[nngaus,i] +  dsige[i];
                 desig[i] = dsige[i];
                }

 FemRoutines.flvect(1,imodel,sige,frict,ref flowa,ref dum);
 sigma = (sige[1] + sige[2] +sige[4])/3.0;

 double facNp = uniyld - FemRoutines.yld_mcd(imodel,frict,sigma);          /* f_N+1 */
 double dppN1 = dum - FemRoutines.yld_mcd(imodel,frict,sigma);             /* F(p_N+1,D) */

 // Stays on the elastic-plastic return without sub-stepping unless the new state exceeds all three
 // bounds.
 if(((dppN1 < (yldmax[nngaus] - 0.01)) || (dppN1 <= facNp)  || (dppN1 <= dppyld)))  goto G902;  /* grt 3 tsts */
 
      /* compute correction factor from:  F(p_n) + dF(p_n)da = F(dely)
      **
      **  For f_N+1 > 0  :
      **  For f_N       <= 0  :  F(p_n+1,D_n+1) - F(p_n+1,D_n)     = F(dely,D_n+1) - F(dely,D_n)
      **  For D  > 0 :
      **  For f_N       >  0  :  correct for overshoot  iterate q_k equation
      */

  double	ppp = (dppN1 - System.Math.Max(facNp,yldmax[nngaus]))/(dppN1-dppyld);
  if(ppp > 1.0)ppp = 1.0;   /*too much, can happen with hard soils*/
 if(ppp < 0.0)ppp = 0.0;   /*should not happen*/
  
 int  niter1 = 10*1;
 double equa = niter1;
 for (int ii = 1; ii <= nsiz; ii++){
     // The elastic part (1-ppp) is applied at once and the plastic part is split into niter1 equal
     // sub-steps.
     sige[ii] = sig[nngaus,ii] + (1.0 - ppp)*desig[ii];
     dsige[ii] = ppp * desig[ii] / equa;
 }
  for(int jj = 1; jj <= niter1; jj++){     /* sets up an iter loop  10 is somewhat arbitrary*/
  FemRoutines.flvect(2,imodel,sige,frict,ref flowa,ref dum);

  FemRoutines.flowpl(gmod,emu,hards,ref dnom,flowa,dvect);

  double dpdq = 0.0;
  for(int ii = 1; ii <= nsiz; ii++)   dpdq = dpdq + flowa[ii]*dsige[ii];
  double czeta = dpdq/dnom;
  // A negative plastic multiplier would mean unloading, so it is set to zero.
  if(czeta < 0.0) czeta = 0.0;
  double BB = 0.0;
  for(int ii = 1; ii <= nsiz; ii++){        
     BB = BB + flowa[ii]*sige[ii];
         sige[ii]  = sige[ii] + dsige[ii] - czeta*dvect[ii];
         }
         }
    iyild = 1;

// When the jump to G902 is taken, iyild is still 0, so the point is recorded as elastic for the
// next stiffness.
G902:    nyld[nngaus] = iyild;    /*index set in dmatrx*/
/* factor down to yield surface */
  FemRoutines.rfact2(imodel,emu,pa,frict,uniyld,sige);
} else {
	for (int i = 1; i <= nsiz; i++)	{                        /*  this is an elastic solution */
 		sige[i] = sig[nngaus,i] +  dsige[i];
		}

	}  

	for (int i = 1; i <= nsiz; i++) sig[nngaus,i] = sige[i];
	return;
}    /* end estress */  

private void forc1d(int iel,int nngaus,ref double[,] sig)
{
   /*  Routine for calculation of the stress--strain behaviour of the */
   	/* one-dimensional beam element                                   */
	if(imtypg != 5) return;

	zeroStatic();

     int ii;
	if(ietype == 19 || ietype == 20){
	    sige[1] = 0.0;
	    sige[2] = 0.0;
	    sige[3] = 0.0;
	    FemRoutines.trussg(iel,xx,yy,ref tr1,ref ddl);
     MatrixRoutines.dmulv1(tr1,pelem1,p17,nsize,nsize);
     // Axial stress from the change in axial displacement over the length ddl, using the local
     // nodes 2 and 4 after transformation.
     sige[2]  = bulkm*(p17[4]-p17[2])/ddl;
  	   for(ii = 1; ii <= 4; ii++)	sig[nngaus,ii] = sig[nngaus,ii] + sige[ii];

  return;
  }          /*end truss  */              

if(ietype != 9) Console.WriteLine ("  1-d beam element type may be wrong in elem{0}",iel);

 	FemRoutines.beam1g(1, xx, yy, ref ddl, ref tr2);
 	for(int j = 1; j<= 6; j++)  
  			{
  			p7[j] = 0.0;
  			for(int k = 1; k <= 6; k++)  p7[j] += tr2[j,k]*pelem1[k];
 			}
 	double bulkm1 = bulkm;
 	double sgmax1 = sgmax;
 	// Beam end forces from local displacements, length ddl, axial stiffness bulkm and bending
 	// stiffness sgmax.
 	sige[1] = (double)(sgmax1*(p7[5] - p7[2])/ddl);
 	sige[2] = (double)(bulkm1*(p7[6] - p7[3])/ddl);
 	sige[3] = (double)(sgmax1*(12.0*(p7[1] - p7[4])/ddl + 6.0*(p7[2] + p7[5]))/ddl/ddl);
 	sige[4] = (double)(sgmax1*(6.0*(p7[4] - p7[1])/ddl - 4.0*p7[2] - 2.0*p7[5])/ddl);
	for(int i = 1; i <= 4; i++) sig[nngaus,i] = sig[nngaus,i] + sige[i];
} /* end forc1d*/

    

private  void  beam1d(int iel, ref int nngaus,ref double[,] s)
{
	/*  Computes the stiffness matrix of the   2-nodes 1-d element  */
	zeroStatic();

	double area1 = 0.0;
	nngaus = nngaus + 1;

	for(int i = 1; i <= nsize; i++) {
		for(int j = 1; j <= nsize; j++) {
 			s[i,j] = 0.0;
			}
		}

  if(ietype == 19 || ietype == 20 ) {     /*only 1 gauss point for truss element*/
			truss(iel,s);
  		   return;
				}
FemRoutines.beam1g(1, xx, yy, ref area1, ref tr2);   /* transformation stiffness then back*/
  		double bulkm1 = bulkm;
  		double sgmax1 = sgmax;

	if(area1 <= 0.0) Console.WriteLine(" ddl <= 0.0 for element  {0}", iel);

  		// Holds EI/L^3, so the bending terms follow the standard 12, 6L, 4L^2, 2L^2 pattern; area1
  		// here is the length from beam1g.
  		double ddl2   = sgmax1/area1/area1/area1;
  		s0[1,1] = 12.0*ddl2;
  		s0[1,2] = 6.0*area1*ddl2;
  		s0[1,4] = -s0[1,1];
  		s0[1,5] = s0[1,2];

  		s0[2,1] = s0[1,2];
  		s0[2,2] = 4.0*area1*area1*ddl2;
  		s0[2,4] = -s0[1,2];
  		s0[2,5] = 2.0*area1*area1*ddl2;

  		s0[4,1] = -s0[1,1];
  		s0[4,2] = -s0[1,2];
  		s0[4,4] = s0[1,1];
  		s0[4,5] = -s0[1,2];

  		s0[5,1] = s0[1,2];
  		s0[5,2] = s0[2,5];
  		s0[5,4] = -s0[1,2];
  		s0[5,5] = s0[2,2];

  		s0[3,3] = bulkm1/area1;
  		s0[6,6] = bulkm1/area1;
  		s0[3,6] = -bulkm1/area1;
  		s0[6,3] = -bulkm1/area1;

  		// The stiffness is built in local axes, then turned to global axes by the transformation
  		// on both sides.
  		MatrixRoutines.dmult0(tr2,s0,s1,6,6,6);
  		MatrixRoutines.dmult1(s1,tr2,s0,6,6,6);

  for(int i = 1;i <= 6;i++)for(int j = 1;j <= 6;j++)s[i,j] = s0[i,j];

  if(igacc == 0) FemRoutines.dload1(unitw,area,area1,rba,ref pelem0);

}    /* beam1d */



private void truss(int iel,double[,] s)
{
/*  Strain is  B.transpose(u),  where  u  is  T*pelem1 */
		zeroStatic();
 FemRoutines.trussg(iel,xx,yy,ref tr1,ref ddl);  /*element direction cosine matrix*/

 	// Axial stiffness EA/L acts only between local variables 2 and 4.
 	s[2,2] = bulkm/ddl;
 	s[4,4] = bulkm/ddl;
 	s[2,4] = -s[2,2];
 	s[4,2] = -s[4,4];

 MatrixRoutines.dmult0(tr1,s,st,nsize,nsize,nsize);
 MatrixRoutines.dmult1(st,tr1,s,nsize,nsize,nsize);
 
 	    }  /* end truss*/


public void  eload0(int iopt, int iel,int niter,ref int nngaus, double[] pp,double[] bb,double[] dbb,
ref double[] pmast,ref double[,] sig,StreamWriter fw6)
{

	if(iopt == 2)  eDisp(bb,dbb);   //update this element for 2 iter solutions
  for(int i = 0; i < pele.Length; i++) pele[i]= 0.0;

/*  do  the 2-d cell computation  */
if (imtypg != 5){

for(int i = 1; i <= ngauss; i++) {     /*do loop for each gauss point  */
  		nngaus = nngaus + 1;

  if(ngauss == 4) { /* 4 point gauss quad for plstrn and  axi triangles*/
  			es = xi1[i];  /* initialize gausspoints and weights */
  			et = yi1[i];
  			wi = w1[i];
			FemRoutines.bliso(es,et,xx,yy,ref det,ref b);
  	
				}    /*end ngauss = 4*/

  if(ngauss == 9)  {           /*nine gauss points for quad 2-d element */
  			es = xi2[i];     /*initialize  gausspoints and weights */
  			et = yi2[i];
  			wi = w2[i];
			FemRoutines.bqiso(es,et,xx,yy,ref det,ref b);   	
 		}			     /* end if_9 */

  if(ngauss == 7)  {       /*seven gauss points for triangle plstrn & axisym */
  			es = xi3[i];     /*initialize  gausspoints and weights */
  			et = yi3[i];
  			wi = w3[i];
			FemRoutines.bqtri(es,et,xx,yy,ref det,ref b);
		}    /* end else if_7 */


  		wj = 1.0;
		for(int j = 1; j<= 3; j++)eps[j] = 0.0;
   		for(int j = 1; j<= 3; j++)deps[j] = 0.0;

/*
 *     when  iopt = 1, sums element load vector with gauss integration
 *  otherwise indicates iteration,  and computes strain  and stress
 *
 */

   if(iopt != 2){
   		double bdet = det*wi*wj;
  		estress(niter,ichang,1,nngaus,b,deps,ref sig,fw6);
    		for(int j  = 1; j <= ndims; j++){
       			// Internal force is B^T(sigma - pp) times weight and Jacobian; the pore pressure
       			// pp is taken away only from the normal components.
       			pele[j] = pele[j] + b[1,j]*(sig[nngaus,1] - pp[iel]) * bdet;
	   			pele[j] = pele[j] + b[2,j]*(sig[nngaus,2] - pp[iel]) * bdet;
       			pele[j] = pele[j] + b[3,j]*(sig[nngaus,3] + 0.0) * bdet;
				}   /*  j */
	/*	end element computations*/
			 }     /*  iopt ne2  */
					else{        /*  when two iters  */
			estrain(b,ref eps,ref deps);
			estress(niter,ichang,2,nngaus,b,deps,ref sig,fw6);}    /*iopt is eq2   */

		} /*  i     */
			  // After the 2-d loop, iopt 1 assembles at once, iopt 2 returns, and other values
			  // fall through to the 1-d code.
			  if(iopt == 1) goto L999;
			  if(iopt == 2)return;
		}

       nngaus    = nngaus + 1;
 /*  for gauss point loop 1d element */
       if(iopt == 2)
                forc1d(iel,nngaus,ref sig);
       if(iopt == 2)return;    

       /* 1-d element load vector */
       if(ietype == 9) {
      
        FemRoutines.beam1g(2, xx, yy, ref ddl, ref tr2);
        double pap = pp[iel]*area*ddl;
        p7[1] = sig[nngaus,3];
        // Equilibrium end moments of a beam with end shear sig 3 and moment gradient from sig 1.
        p7[2] = 0.5*(ddl*p7[1] - 2.0*sig[nngaus,1]);
        p7[5] = 0.5*(ddl*p7[1] + 2.0*sig[nngaus,1]);
        p7[4] =  -sig[nngaus,3];
        p7[3] =  -sig[nngaus,2];
        p7[6] = sig[nngaus,2];
            
            for(int j = 1; j <= 6; j++)  {
  			pele[j] = 0.0;
  			for(int k = 1; k <= 6; k++)  pele[j] += tr2[j,k]*p7[k]; //out of the transform
  			}
  			
  			// Pore pressure times area times length is subtracted at both axial variables.
  			pele[3] = pele[3] - pap;
  			pele[6] = pele[6] - pap;
 		}      /* end ietype = 9*/
 		else if(ietype == 19 || ietype == 20) {      /*  one gauss point for  truss element */
       			FemRoutines.trussg(iel,xx,yy,ref tr1,ref ddl);
       			double dum1 = tr1[1,1];
       			double dum2 = tr1[1,2];
       			pele[1] = dum2*sig[nngaus,2];
       			pele[2] = -dum1*sig[nngaus,2];
       			pele[3] = -dum2*sig[nngaus,2];
       			pele[4] = dum1*sig[nngaus,2];
		}       /* end ietype=19,20 */

L999: for(int i = 1; i <= ndims; i++) {
		if (lix[i] > 0) {
     	// The internal load is subtracted so pmast keeps the residual; pcorr accumulates a running
     	// sum across calls.
     	pmast[lix[i]] = pmast[lix[i]] - pele[i];
     	pcorr = pcorr + pmast[lix[i]];
   	 }
  }

} /* end eLoad0*/


public void setup(int lband,double[,] s,double[] pload,double[] ak)
{
int icheck = 0;
int nnn = 0;
int nnn0 = 0;
for(int i = 1; i <= nsize; i++) {
      nnn = lix[i];
      if(nnn <= 0) continue;
      pload[nnn] += pelem0[i];
      for(int j = 1; j <= nsize; j++) {
            nnn0  = lix[j];
            // Only the lower triangle is stored (column no larger than row), in banded form with
            // width lband.
            if(nnn0 <= 0 || nnn0 > nnn) continue;
            // Banded index: with lband 5, row 7 and column 6 give 4*6 + 7 - 4 = 27.
            icheck = (lband-1)*nnn0 + nnn-lband+1;
            ak[icheck] +=  s[i,j];
            }}
} /* end setup */
  }
}

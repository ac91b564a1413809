/*
 * Static numerical routines: lumped mass at an element integration point, a hyperbolic shear
 * stress-strain model with load reversals, modulus limits, sub-stepping of a sampled input record,
 * and inverse power iteration for the lowest eigenpairs of banded matrices. hyper calls trace,
 * which calls taugam. The three share the static yielding state nctype, nipc and rr, so values
 * left by one call steer the next and calls must follow iteration order. dvpowr uses dbmult for
 * banded products and dnorm for norms. It also calls an external banded solver and keeps the
 * unshifted stiffness in a file stream while shifting it in place.
 */
using System;
using System.IO;
 namespace  VERDSAT_D2D
{
    class d2d_static
    {
 /// <summary>
 /// Yielding state shared by hyper and trace. 0 follows the backbone curve from the origin; 1
 /// follows a reversal branch whose rr uses half the gmax0/taumax factor. trace receives this field
 /// by ref, so its changes are what hyper reads.
 /// </summary>
 static int nctype;
 /// <summary>
 /// Set to 2 or 3 inside trace to choose which past maximum becomes the new reversal point, then
 /// reset to 0 in the same call.
 /// </summary>
 static int nipc=0;
        static double gammx;
 /// <summary>
 /// Hyperbolic divisor written by both hyper and taugam. hyper recomputes it after calling trace,
 /// so the value taugam leaves does not reach gt.
 /// </summary>
 static double            rr=0;
 /// <summary>
 /// Scratch stresses of trace: tau00 is the backbone stress at the past maximum, taub the backbone
 /// stress at the current strain, and tau1 and tau2 are branch stresses.
 /// </summary>
 static double tau00, taub;
 static double tau1, tau2;
 static double dpx, dpy;
 /// <summary>
 /// Sub-step position within the current record interval, kept between calls of normal; it starts
 /// at 0.
 /// </summary>
 static int isub=0;
 /// <summary>
 /// Scratch used by dvpowr and its dnorm calls: sum and sum1 hold norms, eval and eval1 the current
 /// and previous eigenvalue estimates, and eps1 and eps2 the convergence measures.
 /// </summary>
 static double sum, sum1,  eval, eval1;
 static double eps1,eps2;
 /// <summary>
 /// Passed unchanged to the banded solver by dvpowr.
 /// </summary>
 static double det=0;
        /// <summary>
        /// h1 to h4 are the bilinear shape functions at (es, et) and always sum to 1, so the
        /// point's mass rho*det*wi*wj is split among the four nodes; at es=et=0 each node gets a
        /// quarter. Only slots 1, 3, 5 and 7 receive mass, one per node in order. pelem0
        /// accumulates across calls, so it must be cleared before the first point of an element.
        /// </summary>
        public static void emass4(double rho,  double  es,  double  et ,  double wi,  double wj,  double det , double[] pelem0 )
        {
            //     lumped mass of the 4-node element at one integration point
            double  h1 = (1.0 - es) * (1.0 - et) / 4.0;
            double  h2 = (1.0 + es) * (1.0 - et) / 4.0;
            double  h3 = (1.0  + es) * (1.0 + et) / 4.0;
            double h4 = (1.0 - es) * (1.0 + et) / 4.0;
            double volm2d = rho * det * wi * wj;
            pelem0[1] = pelem0[1] + volm2d * h1;
            pelem0[3] = pelem0[3] + volm2d * h2;
            pelem0[5] = pelem0[5] + volm2d * h3;
            pelem0[7] = pelem0[7] + volm2d * h4;
        }
        /// <summary>
        /// Returns in gt the tangent shear modulus gmax0/rr² at strain gamnew. Example: gmax0 100,
        /// taumax 1 and |gamnew-gamm0| 0.01 give rr 2 and gt 25 on the backbone, or rr 1.5 and gt
        /// about 44.4 on a reversal branch.
        /// </summary>
        public static void hyper(int niter, ref int ncpp, double pa, double gmax0, double taumax,
                ref  double gt, double gamm0, double gamm1, double gamnew, double tau0, double tauold,
                ref double gammxn, ref double gammxp)
       {
            double tol = 1.0e-5;
            double gamm2 = gamnew;
            //c variable describing the yielding history
            //       NCTYPE is   0 simple loading,
            //                   1 first unloading or reloading (cap) after gmax0
            //       NCPP is     0 no cap-point adjusting
            //                   1 adjust the cap-point, after that NCPP=0
            ncpp = 0;
            if (niter == 1)
            {
                nctype = 0;
             }
            else
            {
                //C  IF THE SIGN of the strain increment CHANGES ...
                double signum1 = System.Math.Sign(gamm1 - gamm0);
                double signum2 = System.Math.Sign(gamm2 - gamm1);
                // Compares the direction of the step gamm0 to gamm1 with that of gamm1 to gamnew.
                // A zero step has sign 0, so a step with no strain change next to a moving one
                // also counts as a reversal.
                if (System.Math.Abs(signum2 - signum1) > tol)
                {
                            ncpp    =1;
                            nctype  =1;
                            // gamm0 and tau0 are value parameters: the new reversal point, and
                            // trace's later changes to it, only shape rr in this call. The caller
                            // sees ncpp, gt, gammxn and gammxp.
                            gamm0   =gamm1;
                            tau0    =tauold;//use the value of previous step
                            gammxp  =Math.Abs(gammxp);
                            gammxn  =Math.Abs(gammxn);
                }
                // trace runs on every iteration after the first, not only after a reversal.
                trace(niter, ref ncpp, gmax0, taumax, ref gamm0, gamm1, gamm2, ref tau0, ref nctype,
                        signum2, ref gammxp, ref gammxn);
              }
            //c simple loading: hyperbolic variable=gmax0
            if(nctype==0) rr = 1 +  gmax0/ taumax * System.Math.Abs(gamm2 - gamm0 );
            //C reloading: hyperbolic value 0.5 gmax0
            else if (nctype==1) rr = 1.0 + 0.5 * gmax0/ taumax * System.Math.Abs(gamm2 - gamm0);
            gt = gmax0 / rr /rr;

        }
        /// <summary>
        /// tau2 = tau1 + gmax*dgamm/rr. Example: gmax 100, taum 1, dgamm 0.01 and tau1 0 give rr 2
        /// and tau2 0.5 for nctype 0, or rr 1.5 and tau2 about 0.667 for nctype 1. Any other nctype
        /// reuses the rr already in the shared field. The tau1 parameter hides the field of the
        /// same name.
        /// </summary>
        public static void taugam(int nctype, double gmax, double taum, double dgamm, double tau1,
                               ref double tau2)
        {
            //c tau2 from dgamm and tau1
                if(nctype==1) rr = 1.0 + 0.5 * gmax / taum *  System.Math.Abs(dgamm);
                else if (nctype==0) rr = 1.0 + gmax / taum *  Math.Abs(dgamm);
                 tau2  = tau1 + dgamm * gmax / rr;
        }
        /// <summary>
        /// Decides whether the current strain gamm2 stays on a reversal branch (nctype 1) or has
        /// rejoined the backbone (nctype 0), and moves the reversal point gamm0, tau0 when needed.
        /// gammxp and gammxn track the largest positive and negative reversal strains as
        /// magnitudes. The nipc step below stores one of them negated, and that sign is what later
        /// sends a call into the gammx&lt;0 branch.
        /// </summary>
        public static void trace(int niter, ref int ncpp, double gmax0, double taumax,
                 ref double gamm0, double gamm1, double gamm2, ref double tau0, ref int  nctype, double sign2,
                  ref double gammxp, ref double  gammxn)
      {
            double tol = 0.00001;
            if (niter == 1)  gammxp = 0.0;
            // A reversal point beyond the stored maximum on its side becomes the new maximum;
            // gammxn is updated only by negative reversal points.
            if (gamm0 > Math.Abs(gammxp)) gammxp = Math.Abs(gamm0);
            if ((gamm0 < 0.0) && (Math.Abs(gamm0) > Math.Abs(gammxn))) gammxn = Math.Abs(gamm0);
            // A reversal at zero strain means loading from the origin, which is the backbone.
            if (gamm0 == 0.0)
            {
                nctype = 0;
                return;
            }
            //c gamm2-gamm0: using current incremental deformation
            double gamm20 = gamm2 - gamm0;
            double gamm21 = gamm1 - gamm0;
            // sign1 is the direction of the total strain and is used to compare branch and
            // backbone stresses on that side.
            double sign1 = Math.Sign(gamm2);
            nctype = 1;
            // gammx for tension, negative strain
            if (sign2 > 0.0) gammx = gammxn;
            // gammx for comp positive strain
            if (sign2 < 0.0) gammx = gammxp;
            // gammx is the past maximum on the side the strain is moving toward: gammxn when the
            // strain increases, gammxp when it decreases. With sign2 zero it keeps the value from
            // the previous call. gammym is the larger of the two maxima.
            double gammym = Math.Max(Math.Abs(gammxp), Math.Abs(gammxn));
            // tau2 and tau1 are branch stresses at gamm2 and gamm1 measured from the reversal
            // point; taub is the backbone stress at gamm2 from the origin. Each of these calls
            // overwrites the shared rr.
            taugam(1, gmax0, taumax, gamm20,  tau0,
                      ref tau2);
            taugam(1, gmax0, taumax, gamm21, tau0,
                      ref tau1);
            taugam(0, gmax0, taumax, gamm2, 0.0,
                  ref taub);
            // The branch rejoins the backbone once the strain passes both past maxima, or passes
            // the maximum it is heading toward while the branch stress exceeds the backbone on the
            // strain's side.
            if (Math.Abs(gamm2) > gammym) nctype = 0;
            if ((Math.Abs(gamm2) > Math.Abs(gammx)) && (sign1 * tau2 > sign1 * taub)) nctype = 0;
            // On the backbone the reversal point resets to the origin, ncpp returns 2, and the
            // maxima are kept as magnitudes.
            if (nctype == 0)
            {
                //    resetting gmax
                gamm0 = 0.0;
                tau0 = 0.0;
                ncpp = 2;
                gammxp = Math.Abs(gammxp);
                gammxn = Math.Abs(gammxn);
                return;
            }
            // Nothing moves when the reversal point already sits within 1e-5 of that maximum.
            // Otherwise tau00 below is the backbone stress at the maximum: gmax0 100, taumax 1 and
            // |gammx| 0.01 give 1/(1+1) = 0.5.
            if (Math.Abs(gamm0 - gammx) <= tol) return;
            // the "pp" shear is estimated as the max, gammx
            tau00 = gmax0 * Math.Abs(gammx) / (1 + gmax0 / taumax * Math.Abs(gammx));
            // A negative gammx marks a maximum negated by an earlier nipc step. The reversal point
            // then jumps to that maximum with a stress of matching sign, and nctype stays 1.
            if (gammx < 0.0) //gammx is negative strain
            {
                //  pp-point depends on the sign
                if (sign2 > 0.0) gamm0 = gammxn;
                if (sign2 > 0.0) tau0 = -tau00;
                if (sign2 < 0.0) gamm0 = -gammxp;
                if (sign2 < 0.0) tau0 = tau00;
                return;
            }//end of gammx<0
            nctype = 1;
            // Compares the current branch stress tau2 with a branch started from the opposite
            // maximum. When the current branch has crossed it, nipc picks that maximum as the new
            // reversal point.
            if (sign2 > 0.0)
            {
                //gammx is a positive max
                gamm20 = gammx + gamm2;
                taugam(1, gmax0, taumax, gamm20, 0.0, ref tau1);
                if (tau1 - tau00 < tau2) nipc = 2;
            }
            else if (sign2 < 0.0)
            {
                gamm20 = gammx - gamm2;
                taugam(1, gmax0, taumax, gamm20, 0.0, ref tau1);
                if (tau00 - tau1 > tau2) nipc = 3;
            }
            if (nipc == 2 || nipc == 3)
            {
                gammxp = Math.Abs(gammxp);
                gammxn = Math.Abs(gammxn);
                // Zero maxima are raised to 1e-6 so the reversal point set below is never exactly
                // zero, which trace would read as loading from the origin.
                if (gammxp == 0.0) gammxp = 1.0e-06;
                if (gammxn == 0.0) gammxn = 1.0e-06;
                // reproduce curve prior to reverse
                if (nipc == 2) gamm0 = -gammxn;
                if (nipc == 3) gamm0 = gammxp;
                // tau0 is the signed backbone stress at gamm0, so the branch restarts on the curve
                // that held before the earlier reversal.
                tau0 = gmax0 * gamm0 / (1.0 + gmax0 / taumax * Math.Abs(gamm0));
                // The maximum just used is stored negated until a reversal in hyper or a return to
                // the backbone makes it positive again.
                if (nipc == 2) gammxn = -gammxn;
                if (nipc == 3) gammxp = -gammxp;
                nipc = 0;
                ncpp = 1;

            }
        }
        /// <summary>
        /// Applies the lower bound pa/gkmin to the shear modulus, then adjusts the bulk modulus so
        /// the Poisson's ratio (3K-2G)/(6K+2G) lies between 0.1 and emuk. Example: shear 100 and
        /// bulk 1000 give a ratio of 2800/6200, about 0.452. With emuk 0.4, bulk becomes
        /// 200*1.4/0.6, about 466.7, which gives exactly 0.4.
        /// </summary>
        public static void mucntr(int iel,  double pa,
                        ref double shear, ref double bulk,
                        double gkmin,
                        double emuk)
        {
                    double ggs = 0.1 ;
                    shear = Math.Max(pa / gkmin, shear);
                    // Poisson's ratio
                    double emuv = (3.0 * bulk - 2.0 * shear) / ( 6.0 * bulk + 2.0 * shear);
                    // 2G(1+v)/(3-6v) is the bulk modulus that yields ratio v with shear G; shear
                    // itself is not changed by these limits.
                    if (emuv > emuk)
                              bulk = 2.0 * shear * (1.0 + emuk) / (3.0 - 6.0 * emuk);
                    else if (emuv < ggs)
                              bulk = 2.0 * shear * (1.0 + ggs) / (3.0 - 6.0 * ggs);

        }
        /// <summary>
        /// Advances one sub-step through a record sampled every dtime, splitting each interval into
        /// nrvsub+1 sub-steps and interpolating linearly into px[2], and into py[2] when nbf is 3.
        /// Example with nrvsub 1 and dtime 0.02: niter 1 gives isub 1, time 0.01 and the interval
        /// midpoint. niter 2 gives isub 2, time 0.02 and pacc1[2] exactly. niter 3 moves num to 2
        /// and isub back to 1, with time 0.03.
        /// </summary>
        public static void normal(int nbf, ref int niter, ref int num, int nc,
                                         int npoint, int nrvsub, ref int istop, ref double dt,
                                         double dtime,  double pmax, ref double time,
                                         ref double[] px, ref double[] py, float[] pacc1,
                                        float[] pacc2, StreamWriter fw6)
     {//c.................  drive algorithm
                 istop = 0;
                 // Once the record index reaches npoint, returns istop 1 before any counter moves.
                 if (num == npoint)
                 {
                     istop = 1;
                     return;
                 }
                 niter = niter + 1;
                 // isub still holds the previous call's value here, so a finished interval moves
                 // num to the next record point before isub is recomputed from the total niter.
                 if (isub == (nrvsub + 1)) num = num + 1;
                 isub = niter - (num - 1) * (nrvsub + 1);
                 dt = dtime / (nrvsub + 1);
                 time = (num - 1) * dtime + dt * isub;
                 dpx = (pacc1[num + 1] - pacc1[num]) / (nrvsub + 1);
                 if (nbf == 3) dpy = (pacc2[num + 1] - pacc2[num]) / (nrvsub + 1);
                 px[2] = pacc1[num] + dpx * isub;
            // The last sub-step takes the record value itself, so round-off in dpx*isub does not
            // build up.
            if (isub == (nrvsub + 1)) px[2] = pacc1[num + 1];
            // dpy and py are only computed when nbf is 3.
            if (nbf != 3) return;
            py[2] = pacc2[num] + dpy * isub;
            if (isub == (nrvsub + 1)) py[2] = pacc2[num + 1];
        }
    /********************************************************/
        public static void dvpowr(ref int ierror, double[] a, double[] b, int n, int lband, int nb, double[,] v,
            int ia, ref double[] evalu, int m, double eps,
            double epsv, int itmx, double[,] scrtch, StreamWriter fw6,
            BinaryReader bfr4, BinaryWriter bfw4, FileStream f4 )
        {
            //subroutine for power iteration to find the m smallest eigenvalues and eigenvectors
           int i, j, k, n1, nsub, ivect, ivsub, irn, irow;
           // Finds the m lowest eigenpairs of K v = λ M v by inverse iteration. K is banded in a
           // with lband entries per row, and M is in b with nb per row. Each vector is iterated in
           // pairs of passes, extrapolated, kept M-orthogonal to the vectors already found, and
           // accelerated by shifting K by x1dehgb times M; evalu[k] adds the shift back. scrtch
           // needs columns 1 to m+2: columns 1 to 3 are work space, and column k+3 keeps the
           // scaled M v of vector k for later deflation.
           double sumdev;
            int lband0 = 0;
            double tmin=1.0e-08;
             int ierr = 0;
            // ivmin is the mode handed to the solver: 1 right after a is rebuilt, 2 for later
            // solves. ishift records whether a currently holds a shifted K, and it carries over
            // from one eigenvalue to the next.
            int ivmin = 1;
            int ishift = 0;
            double x1dehgb = 0.0;
            double[] ev3 = new double[ia + 1];
            double[] ev4 = new double[ia + 1];
            double[] ev = new double[ia + 1];
             //c   Eigenvalues are at evalu( 1)-evalu( m)
             //c   Eigenvectors are at v( j,1)-v( j,m)
            //c   stiffness matrix in a( 1)- a( lband*n), saved to file f4
             //c   mass matrix as b( 1)-b( nb*n)
            int t = n * lband;
            // The unshifted K is written once to f4, so it can be reloaded before each new shift
            // and restored on exit.
            f4.Seek(0, SeekOrigin.Begin);
            for (i = 1; i <= t; i++)
            {
                bfw4.Write(a[i]);
            }
            // Zero or negative tolerances fall back to these defaults.
            if (epsv <= 0.0) epsv = 0.001;
            if (eps <= 0.0) eps = 0.00001;
            for (k = 1; k <= m; k++)
            {
            for (i = 1; i <= n; i++)
            {
                ev[i] = v[i, k];
            }
     //C   it  number of iterations
            int it = 0;
            eval = 0.0;
            //number of shift reductions
            int mitern = 0;
            for (i = 1; i <= n; i++)
            {
                // Start vectors: i+1 for the first eigenvalue; later ones start from the last two
                // iteration changes of the previous vector. dnorm then scales the start vector to
                // unit length.
                if (k == 1)
                {
                    ev[i] =i+1; 
                }
                else
                {
                    //c subsequent vectors
                    ev[i] = scrtch[i, 1] + scrtch[i, 2];
                }
            }
            dnorm(ref ev, n, ref sum);
            //c START POWER ITERATION
            while (it < itmx)
            {
                // reshift marks a round cut short by a failed solve. Each round makes two passes,
                // so the test below always has the last two vector changes, and each pass adds one
                // to it.
                bool reshift = false;
                //c   Compute mass matrix times ev
                for (int itest = 1; itest <= 2; itest++)
                {
                    eval1 = eval;
                    for (i = 1; i <= n; i++)
                    {
                        scrtch[i, itest] = ev[i];
                    }
                    for (i = 1; i <= n; i++)
                    {
                        ev3[i] = scrtch[i, 3];
                    }
                    // ev3 becomes M ev and is handed to the solver as its right side; after the
                    // call, ev3 is used as the solution.
                    dbmult(b, ev, ref ev3, n, nb);
                    //c = Solve matrix = u
                    S2d05.MatrixRoutines.dfband(a, ev3, n, lband, ivmin, ref tmin, det, ierr, lband0);
                    ivmin = 2;
                    //c   Return if not positive definite
                    if (tmin <= 0.0) {
                        // A non-positive tmin is read as a matrix that is not positive definite.
                        // Without a shift the method returns at once, leaving ierror unchanged.
                        // With a shift, the shift is cut by 2.5% and control goes to the reshift
                        // code; after more than 10 cuts the method gives up with ierror 1.
                        if (ishift == 0) return;
                        //c decrease  shift
                        x1dehgb = x1dehgb * 0.975;
                        mitern = mitern + 1;
                        ierror = 0;
                        if (mitern > 10) {
                            fw6.WriteLine("     eigen values not found after iterations  {0}", mitern);
                            ierror = 1;
                            return;                            
                        }
                        reshift = true;
                        break;
                    }
                    if (k != 1)
                    {
                        // Removes from ev3 its component along each earlier eigenvector, using
                        // column ivsub+3 (M v scaled so its product with v is 1) for the
                        // M-weighted projection. The second pass repeats the removal on the
                        // result.
                        for (nsub = 1; nsub <= 2; nsub++)
                        {
                            ivect = k - 1;
                            ivsub = k;
                            for (j = 1; j <= ivect; j++)
                            {
                                ivsub = ivsub - 1;
                                sumdev = 0.0;
                                for (i = 1; i <= n; i++)
                                {
                                    sumdev = sumdev + scrtch[i, ivsub + 3] * ev3[i];
                                }
                                //c.......... eq 6.24
                                for (i = 1; i <= n; i++)
                                {
                                    ev3[i] = ev3[i] - sumdev * v[i, ivsub];
                                }
                            }
                        }
                    }
                    n1 = -n;
                    // A negative length makes dnorm return the norm of ev3 without scaling it. The
                    // new vector is ev3 divided by that norm, and the norm's reciprocal is the
                    // eigenvalue estimate relative to the current shift.
                    dnorm(ref ev3, n1, ref eval);
                    for (i = 1; i <= n; i++)
                    {
                        ev[i] = ev3[i] / eval;
                    }

                    for (i = 1; i <= n; i++)
                    {
                        scrtch[i, 3] = ev3[i];
                    }
                    eval = 1.0 / eval;
                    for (i = 1; i <= n; i++)
                    {
                        // Columns 1 and 2 end each round holding the vector's change in the first
                        // and second pass.
                        scrtch[i, itest] = ev[i] - scrtch[i, itest];
                    }
                    it = it + 1;
                }//end of iteration
                if (!reshift)
                {
                    eps1 = Math.Abs((eval - eval1) / eval);
                    // Until the estimate changes by 1% or less per round, no convergence test,
                    // extrapolation or shift is tried.
                    if (eps1 > 0.01) continue;
                    n1 = -n;
                    for (i = 1; i <= n; i++)
                    {
                        ev4[i] = scrtch[i, 2];
                    }
                    dnorm(ref ev4, n1, ref eps2);
                    for (i = 1; i <= n; i++)
                    {
                        scrtch[i, 2] = ev4[i];
                    }
                    // Converged when the relative change of the estimate is below eps and the norm
                    // of the last vector change is below epsv.
                    if (eps1 < eps && eps2 < epsv) break;
                    sum = 0.0;
                    sum1 = 0.0;
                    for (i = 1; i <= n; i++)
                    {
                        sum1 = sum1 + scrtch[i, 1] * scrtch[i, 1];
                        scrtch[i, 1] = scrtch[i, 1] + scrtch[i, 2];
                        sum = sum + scrtch[i, 1] * scrtch[i, 1];
                    }
                    // If each change is r times the one before, dkp is 1+r and xkp is -r²/(1-r²),
                    // so ev gains r²/(1-r) times the first change, the rest of the geometric
                    // series. Example: r 0.5 gives dkp 1.5 and xkp -1/3, so ev gains 0.5 times the
                    // first change.
                    double dkp = Math.Sqrt(sum / sum1);
                    double xkp = 1.0 + 1.0 / (dkp * (dkp - 2.0));
                    for (i = 1; i <= n; i++)
                    {
                        ev[i] = ev[i] - scrtch[i, 1] * xkp;
                    }
                    dnorm(ref ev, n, ref sum);
                    // For later eigenvalues the shift stays unless the estimate exceeds 1e5 times
                    // the first eigenvalue measured from the shift, or the ratio is NaN. In that
                    // case the shift moves to evalu[1] minus a tenth of the estimate and is
                    // applied below.
                    if (k >= 2)
                    {
                        double dakoty = evalu[1] - x1dehgb;
                        double dakota = eval / dakoty;
                        if (!(dakota <= 100000))
                        {
                            x1dehgb = evalu[1] - eval / 10;
                            ishift = 0;
                        }
                    }
                    // While shifted, iteration continues without reshifting. For the first
                    // eigenvalue, the shift is set at 98% of the current estimate.
                    if (ishift != 0) continue;
                    if (k == 1) x1dehgb = eval * 0.98;
                }
                    //shift of matrix K by the eigenvalue estimate times mass
                    f4.Seek(0, SeekOrigin.Begin);
                    // Reloads the unshifted K, then subtracts the shift times M from the first nb
                    // entries of each row. Rows of a start every lband entries and rows of b every
                    // nb, so each row of M lines up with the diagonal and nearest upper entries of
                    // K's row.
                    for (i = 1; i <= t; i++)
                    {
                        a[i] = bfr4.ReadDouble();
                    }
                    irn=0;
                    for (int irm = 1; irm <= t; irm=irm+lband)
                    {
                        irow = irm-1;
                        for (int irand = 1; irand <= nb;  irand++)
                        {
                            irn++;
                            irow++;
                            a[irow] = a[irow] - x1dehgb*b[irn];
                        }
                    }
                    // Solver mode 1 and a fresh tmin, so the next solve starts from the newly
                    // shifted matrix.
                    ivmin=1;
                    tmin = 1.0e-08;
                    ishift = 1;
            }
                // eval is measured from the shift, so the shift is added back.
                evalu[k] = eval + x1dehgb;
                System.Console.WriteLine("   {0} iterations for eigenvalue {1}. eigenvalue={2}", it, k, evalu[k] );

                // For all but the last vector, column k+3 gets M v divided by v·M v, ready for the
                // projections of later vectors.
                if (k != m)
                {
                    for (i = 1; i <= n; i++)
                    {
                        ev3[i] = scrtch[i, k + 3];
                    }
                    dbmult(b, ev, ref ev3, n, nb);
                    for (i = 1; i <= n; i++)
                    {
                        scrtch[i, k + 3] = ev3[i];
                    }
                    sum = 0.0;
                    for (i = 1; i <= n; i++)
                    {
                        sum = sum + ev[i] * scrtch[i, k + 3];
                    }
                    for (i = 1; i <= n; i++)
                    {
                        scrtch[i, k + 3] = scrtch[i, k + 3] / sum;
                    }
                }
                for (i = 1; i <= n; i++)
                {
                    v[i, k] = ev[i];
                }
            }//end of K-TH EIGENVECTOR
            //restore   K
            f4.Seek(0, SeekOrigin.Begin);
            // a holds the unshifted K again on return.
            for (i = 1; i <= t; i++)
                {
                 a[i] = bfr4.ReadDouble();
                }
        //c   final error check on eigenvectors
        //c   check M * tranpose(V) * eigenvalue = K * tranpose(V)
             for (k = 1; k <= m; k++)
             {
                 // For each eigenpair, K v, M v and λ M v are formed in columns 1 to 3,
                 // overwriting the work columns. v is then rescaled so its largest-magnitude entry
                 // is 1.
                 for (i = 1; i <= n; i++)
                 {
                     ev[i] = v[i, k];
                 }
                 for (i = 1; i <= n; i++)
                 {
                     ev3[i] = scrtch[i, 1];
                 }
                 for (i = 1; i <=n; i++)
                 {
                     ev4[i] = scrtch[i, 2];
                 }
                 dbmult(a, ev, ref ev3, n, lband);

                 dbmult(b, ev, ref ev4, n, nb);
                 //store K*V into scrtch1 and M*V in scrtch 2
                 for (i = 1; i <= n; i++)
                 {
                     scrtch[i, 1] = ev3[i];
                 }
                 for (i = 1; i <= n; i++)
                 {
                     scrtch[i, 2] = ev4[i];
                 }
                 double cm = 0.0;
                 sum = 0.0;
                 double smax = 0.0;
                 for (i = 1; i <= n; i++)
                 {
                     scrtch[i, 3] = scrtch[i, 2] * evalu[k];
                     cm = cm + (scrtch[i, 1] - scrtch[i, 3]) * (scrtch[i, 1] - scrtch[i, 3]);
                     sum = sum + scrtch[i, 1] * scrtch[i, 1];
                     if (Math.Abs(ev[i]) > smax) smax = Math.Abs(ev[i]);
                 }
                 double cmax= Math.Sqrt(cm / sum);
                 //normalize
                 for ( i = 1;i <= n; i++)
                {
                    ev[i] = ev[i]/smax;
                }
                 for(i=1;i <= n; i++) {
                    v[i, k] = ev[i];
                 }
         }
      }

        /// <summary>
        /// Multiplies a symmetric band matrix, stored row by row as the diagonal followed by nb-1
        /// upper entries, by ev into t. The first loop takes each row's stored part; the other two
        /// add the lower half from the rows above. Example with nb 2, n 3 and b =
        /// d1,u1,d2,u2,d3,u3: t1 = d1e1+u1e2, t2 = d2e2+u2e3+u1e1, t3 = d3e3+u3e4+u2e2. ev is read
        /// up to index n+nb-1, so it must be at least that long.
        /// </summary>
        static void dbmult(double[]  b, double[] ev, ref double[] t, int n, int nb)
        {
            //lumped + banded mass mult- for iteration vectors
            int nb1=nb+1;
            for (int i = 1; i <= n; i++)
            {
                double te = 0.0;
                int k = (i - 1) * nb;
                for (int l = 1; l <= nb; l++)
                {
                    te = te + ev[i + l - 1] * b[k + l];
                }
                t[i] = te;
            }
            // With nb 1 the matrix is diagonal and has no lower part.
            if (nb == 1) return;
            for (int j = 2; j <= nb; j++)
            {
                int j1 = j - 1;
                int jj = j;
                double sum1 = 0.0;
                for (int k = 1; k <= j1; k++)
                {
                    sum1 = sum1 + ev[k] * b[jj];
                    // Row k's entry in column j sits at (k-1)*nb+(j-k+1), which grows by nb-1 per
                    // row.
                    jj = jj + nb - 1;
                }
                t[j] = sum1 + t[j];
            }
            if (nb == n) return;
            for (int j = nb1; j <= n; j++)
            {
                // Rows j-nb+1 to j-1 reach column j, and j1 starts at the first of these rows'
                // last band entry, (j-nb+1)*nb.
                int j1 = (j - nb + 1) * nb;
                int nb2 = nb - 1;
                double sum1 = 0.0;
                for (int k = 1; k <= nb2; k++)
                {
                    sum1 = sum1 + ev[j - nb + k] * b[j1];
                    j1 = j1 + nb - 1;
                }
                t[j] = sum1 + t[j];
            }
        }
        /// <summary>
        /// Computes the Euclidean norm of a[1..|n|] into sum and divides the entries by it; a
        /// negative n only computes the norm and leaves a unchanged. Example: 3 and 4 give sum 5
        /// and entries 0.6 and 0.8.
        /// </summary>
        static void dnorm(ref double[] a, int n, ref  double sum)
        {
            //normalizing (to euclidian norm) array a, vector length is n
           int n1, i;
           n1 = Math.Abs(n);
           sum = 0.0;
           for ( i = 1; i <= n1; i++)
           {
           sum = sum + a[i] * a[i];
           }
           sum = Math.Sqrt(sum);
           //do not normalize if n is negative
           if (n < 0) return;
           for ( i = 1; i <=n1; i++)
            {
                a[i] = a[i] / sum;
            }
        }
    }//end of class
}

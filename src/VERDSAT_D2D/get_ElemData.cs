using System;
using System.IO;
using S2d05;

namespace VERDSAT_D2D
{
    /// <summary>
    /// Each instance holds one element's corner data, indexed from 1 with index 0 unused, plus the
    /// material state that the hyperbolic and hardening routines carry between calls.
    /// </summary>
    class get_ElemData : getdata
    {
        /// <summary>
        /// Highest 1-based DOF index for four corners with two DOFs each; the static arrays are
        /// sized nsize+1 so that index nsize is valid.
        /// </summary>
        const int nsize = 8;
        /// <summary>
        /// Counts constructed instances for the whole run; only the constructor changes it.
        /// </summary>
        public static int n_elemData = 0;
        public int[] nvare = new int[9];
        public int[] ndloce = new int[9];
        /// <summary>
        /// Equation numbers per element DOF, taken from ix (lix) and jx (lix0); the assembly loops
        /// skip entries that are not positive.
        /// </summary>
        public int[] lix = new int[9];
        public int[] lix0 = new int[9];
        public double[] xx = new double[9];
        public double[] yy = new double[9];
        public int ncpp, ngauss, ndims;
        public int ietype, imtypg, imtype, imodel;
        public double unitw, area, rba, eb, sgmax, bulkm,
            taum0, su, su_liq, g_liq, su_r, tau_f, gamst, taust,
            gmax0, taumax, gsec, bsec, gmod, bmod, strn0, gamold, gamnew, sig0,
            gammxp, gammxn;
        /// <summary>
        /// Shared scratch: det is the Jacobian determinant from bliso, wi and wj the Gauss weights,
        /// es and et the local point coordinates, and ddl the member length set through beam1g or
        /// trussg.
        /// </summary>
        static double det, wi, wj, es, et, ddl=0;
        /// <summary>
        /// p7 holds six local beam quantities at indices 1..6, or the stress increment in eStress.
        /// </summary>
        static double[] p7 = new double[7];
        static double[] pele = new double[9];
        /// <summary>
        /// tr1 and tr2 are the truss and beam rotation matrices; s0 and s1 hold the beam stiffness
        /// before and after rotation.
        /// </summary>
        static double[,] tr1 = new double[7, 7];
        static double[,] tr2 = new double[7, 7];
        static double[,] s0 =  new double[7, 7];
        static double[,] s1 =  new double[7, 7];
        /// <summary>
        /// st is one Gauss point's stiffness product, b the strain-displacement rows 1..3 by
        /// columns 1..8, d the elasticity matrix and c the intermediate product.
        /// </summary>
        static double[,] st = new double[9, 9];
        static double[,] b = new double[4, 9];
        static double[,] c = new double[9, 4];
        static double[,] d = new double[4, 4];
        /// <summary>
        /// pelem0 and pelem1 are reused: the mass routines leave the two directional mass vectors
        /// in them, while eDisp overwrites them with element displacements and velocities.
        /// </summary>
        static double[] pelem0 = new double[9];
        public static double[] pelem1 = new double[9];
        /// <summary>
        /// s is the element stiffness at indices 1..8; emass[i,1] is the lumped mass per DOF.
        /// </summary>
        static double[,] s = new double[9, 9];
        static double[,] emass = new double[9, 2];
        /// <summary>
        /// Index 0 is the element centre used by eStrain0; indices 1..4 are the 2x2 points at plus
        /// or minus 1/sqrt(3), each with unit weight.
        /// </summary>
        static double[] xi1 = { 0.0, -0.577350269189626, -0.577350269189626, 0.577350269189626, 0.577350269189626 };
        static double[] yi1 = { 0.0, -0.577350269189626, 0.577350269189626, -0.577350269189626, 0.577350269189626 };
        static double[] w1 = { 0.0, 1.000000000000000, 1.0000000000000000, 1.0000000000000000, 1.0000000000000000 };
        /// <summary>
        /// strn0_0 is 0 until eHarden_model first passes its early exits, then 1, and 2 once strain
        /// failure is flagged; hyper_harden selects the stiffening (0) or softening (1) branch.
        /// </summary>
        public int strn0_0, hyper_harden;
        /// <summary>
        /// sig0_0 keeps the trial shear stress from the previous eHarden_model call; tau_f0 follows
        /// tau_f while ppr stays at or below 0.95, and dsu_liq is fixed when failure is first
        /// detected.
        /// </summary>
        double sig0_0, rr, gam_h, g_h, dsu_liq, tau_f0, ru0, fac1, fac2;
        double gamh_0;
        /// <summary>
        /// Pore pressure or imposed-strain stresses added to the Gauss-point stresses in Eload0 and
        /// eSettle.
        /// </summary>
        static double[] sigpg = new double[9];
        /// <summary>
        /// Centroid found by ePwp0; it is static, so it holds the values of whichever element was
        /// processed last.
        /// </summary>
        static double y0 = 0.0;
        static double x0 = 0.0;

        /// <summary>
        /// Fills corner coordinates and DOF maps for element iel and picks imodel: 3 for group 1, 2
        /// for group 2, and for group 4 by the sign of emat[imtype,8]; every other group keeps 0.
        /// </summary>
        public get_ElemData(int iel)
        {
            n_elemData++;
            int[] ix2 = new int[9];
            int n1 = 0;
            // lix starts at 0 so that DOFs skipped below stay unmapped.
            for (int ika = 0; ika < lix.Length; ika++) lix[ika] = 0;
            ietype = netype[iel];
            imtype = nmtype[iel];
            imtypg = mgroup[imtype];
            imodel = 0;
            if (imtypg == 1) imodel = 3;
            if (imtypg == 2) imodel = 2;
            if ((imtypg == 4) && (emat[imtype, 8] > 0)) { imodel = 3; }
            if ((imtypg == 4) && (emat[imtype, 8] <= 0)) { imodel = 2; }
            // By default four corners, four Gauss points and eight DOFs; group 5 members use two
            // nodes, one point and six DOFs.
            n1 = 4; //number of element corners
            ngauss = 4;
            ndims = 8;
            if (imtypg == 5)
            {
                n1 = 2; // for truss and beam elements 1 or 2;
                ngauss = 1;
                ndims = 6;
            }
            int media = 0, kam = 0;
            for (int j = 1; j <= n1; j++)
            {
                ix2[j] = ico[iel, j];
                xx[j] = x[ix2[j]];
                yy[j] = y[ix2[j]];
                nvare[j] = nvar[ix2[j]];
                ndloce[j] = ndloc[ix2[j]];
                // media is the running count of DOFs through corner j and sets where each DOF
                // lands in lix.
                media += nvare[j];
                for (int i1 = 1; i1 <= nvare[j]; i1++)
                {
                    int ik = ndloce[j] + i1;
                    bool tied = false;
                    // Outside beam type 9, DOF 2 or 4 of a node listed in ntnode is dropped, and
                    // kam counts the drops so that later DOFs close the gap.
                    if (ietype != 9)
                    {
                        for (int kk = 1; kk <= ntn; kk++)
                        {
                            if ((i1 == 2) || (i1 == 4))
                                if (ix2[j] == ntnode[kk])
                                {
                                    kam++;
                                    tied = true;
                                    break;
                                }
                        }
                    }
                    if (tied) continue;
                    // Example: corners with two DOFs each fill positions 1,2 and then 3,4; if
                    // corner 1's DOF 2 is tied, kam becomes 1 and corner 2's first DOF lands at
                    // 4+1-2-1 = 2.
                    int mlo = media + i1 - nvare[j] - kam;
                    lix[mlo] = ix[ik];
                    lix0[mlo] = jx[ik];
                }
            }
        }

        /// <summary>
        /// Sets initial moduli and strengths from the mean stress sigm and the stresses sigav; it
        /// must run before dynstn0 and the hyperbolic or hardening routines, which read sgmax,
        /// taum0, su_r and g_liq.
        /// </summary>
        public void dmodu0(int iel, double[,] sigav, double[] sigm)
        {
            // Confinement is floored at 1/pa so the power law never sees zero. Example: pa=100,
            // sigm=-400, emat3=1000, emat4=0.5 give smn=400 and sgmax=1000*100*2=200000.
            double smn = Math.Max(1.0 / pa, Math.Abs(sigm[iel]));
            double s1 = Math.Abs(sigav[iel, 1] + sigav[iel, 2]);
            if (imodel == 3) //MH-DP model
            {
                // The friction angle in degrees is converted to radians; su combines the cohesion
                // emat7 with half the absolute sum of the two normal stresses.
                double ang = 3.14159265 * emat[imtype, 8] / 180.0;
                sgmax = emat[imtype, 3] * pa * Math.Pow(smn / pa, emat[imtype, 4]);
                bulkm = emat[imtype, 1] * pa * Math.Pow(smn / pa, emat[imtype, 2]);
                su = emat[imtype, 7] * Math.Cos(ang) + (0.5 * s1) * Math.Sin(ang);
                taum0 = su;
                double taum_tm_ratio = 0;
                // When emat6 is positive, taum0 is raised to at least sgmax/emat6.
                if (emat[imtype, 6] > 0)
                    taum_tm_ratio = sgmax / emat[imtype, 6];
                taum0 = Math.Max(taum_tm_ratio, taum0);
            }
            else if (imodel == 2) // HB model
            {
                double ang = 3.14159265 * emat[imtype, 8] / 180.0;
                sgmax = emat[imtype, 3] * pa * Math.Pow(smn / pa, emat[imtype, 4]);
                bulkm = emat[imtype, 1] * pa * Math.Pow(smn / pa, emat[imtype, 2]);
                // A non-positive emat8 makes strength grow with |emat8| times sigav[iel,2], or
                // with smn when emat9 is negative.
                if (emat[imtype, 8] <= 0)
                {
                    su = emat[imtype, 7] + Math.Abs(emat[imtype, 8] * sigav[iel, 2]);
                    if (emat[imtype, 9] < 0) su = emat[imtype, 7] + Math.Abs(emat[imtype, 8]) * smn;
                }
                else
                    su = emat[imtype, 7] * Math.Cos(ang) + 0.5 * s1 * Math.Sin(ang);
                taum0 = su;
                double taum_tm_ratio = 0;
                if (emat[imtype, 6] > 0)
                    taum_tm_ratio = sgmax / emat[imtype, 6];
                taum0 = Math.Max(taum_tm_ratio, taum0);
            }
            if (imtypg == 1 || imtypg == 4) // clay (clayish soil)
            {
                // Residual strength and liquefied modulus: g_liq is emat13 times su_r, floored at
                // pa/gkmin, and su_r itself is floored at pa/1000 only after g_liq has been set.
                su_r = emat[imtype, 14] + Math.Abs(emat[imtype, 15] * sigav[iel, 2]);
                g_liq = emat[imtype, 13] * su_r;
                if (g_liq < pa / (double)gkmin) g_liq = pa / gkmin;
                if (su_r < pa / 1000.0) su_r = pa / 1000.0;
                su_liq = su_r;
            }
            else if (imtypg == 3) // MC models
            {
                // Group 3 uses constant moduli scaled by pa, with no dependence on stress.
                sgmax = pa * emat[imtype, 2];
                bulkm = pa * emat[imtype, 1];
            }
            else if (imtypg == 5)
            {
                // Group 5: eb is pa*emat1, and sgmax=eb*emat3 and bulkm=eb*rba*area become the
                // bending and axial stiffness used by beam1d and eForce1d; types 19 and 20 force
                // rba to 1.
                area = emat[imtype, 2];
                rba = emat[imtype, 5];
                if ((ietype == 19) || (ietype == 20)) rba = 1.0;
                eb = pa * emat[imtype, 1];
                sgmax = eb * emat[imtype, 3];
                taum0 = eb * rba;
                bulkm = eb * rba * area;
            }
            // Tangent and secant moduli both start at the initial values, and tau_f starts at su.
            gmod = sgmax; gsec = sgmax;
            bmod = bulkm; bsec = bulkm;
            tau_f = su;
            // The unit weight column depends on the group: 5 by default, 3 for group 3 and 4 for
            // group 5.
            unitw = emat[imtype, 5];
            if (imtypg == 3) unitw = emat[imtype, 3];
            if (imtypg == 5) unitw = emat[imtype, 4];
        }

        /// <summary>
        /// Places the element on the hyperbolic backbone for its static shear stress, so that
        /// dynamic loading starts from the matching strain and tangent modulus; groups 3 and 5, and
        /// ichang 0, are skipped.
        /// </summary>
        public void dynstn0(int iel, double[,] sigav, StreamWriter fwout)
        {
            double eps = 0.05;
            if (imtypg == 5 || imtypg == 3 || ichang == 0) return;
            gamst = 0;
            taust = 0;

            double s1 = sigav[iel, 1]; // ib=1, ie=1
            double s2 = sigav[iel, 2]; // ib=2, ie=2
            double cyle12 = sigav[iel, 3]; // ib=3, ie=3

            if (isymm != 0)
            {
                // The shear is capped at 95% of taum0 to keep the denominator positive. Example:
                // taum0=100, sgmax=10000, cyle12=50 give gamst=50/10000/0.5=0.01.
                double slim = (1.0 - eps) * taum0;
                double tau_dyn = Math.Abs(cyle12);
                if (tau_dyn > slim) tau_dyn = slim;
                double gamst2 = tau_dyn / sgmax / (1.0 - tau_dyn / taum0);
                taust = Math.Sign(cyle12) * tau_dyn;
                gamst = Math.Sign(cyle12) * gamst2;

            }
            // Tangent modulus of the hyperbola: with the numbers above, t1=1+100*0.01=2 and
            // gmod=2500; when isymm is 0, gamst stays 0 and gmod equals sgmax.
            double t1 = 1.0 + sgmax / taum0 * Math.Abs(gamst);
            gmod = sgmax / t1 / t1;
        } //subroutine dynstn0

        /// <summary>
        /// Clears the shared rotation, stiffness, force and strain-displacement arrays from index 0
        /// (p7 and emass are not cleared), so routines that accumulate by addition start from zero.
        /// </summary>
        void zeroStatic()
        {
            for (int i = 0; i <= 6; i++)  // DIMENSION st(9,9)  s0(6,6) s1(6,6) p7(6)
            {
                for (int j = 0; j <= 6; j++)
                {
                    tr1[i, j] = 0.0;
                    tr2[i, j] = 0.0;
                    s0[i, j] = 0.0;
                    s1[i, j] = 0.0;
                }
            }

            for (int i = 0; i <= nsize; i++)  // dimension st(8,8);  s(8,8); pele1(8); pelem1(8)
            {
                pele[i] = 0.0;
                pelem0[i] = 0.0;
                pelem1[i] = 0.0;
                sigpg[i] = 0.0;
                for (int j = 0; j <= nsize; j++)
                {
                    st[i, j] = 0.0;
                    s[i, j] = 0.0;
                }
            }

            for (int i = 0; i <= 3; i++)   // dimension b(3,8); c(8,3); d(3,3)
            {
                for (int j = 0; j <= nsize; j++)
                {
                    b[i, j] = 0.0;
                    c[j, i] = 0.0;
                }
            }

            for (int i = 0; i <= 3; i++) //dimension d(3,3)
            {
                for (int j = 0; j <= 3; j++)
                {
                    d[i, j] = 0.0;
                }
            }
        }//zeroStatic

        public void elemS(int iel)
        {
            // BEWARE- this takes moduli (bulk and shear) from emat data
            //  This is called only to setup damping, so mod0 differences are not important
            zeroStatic();
            double dens;
            int  ij;

            if (imtypg == 5) // for beam or truss element.
            {
                beam1d(iel, ref ddl); return;
            }

            d2d_static.mucntr(iel, pa, ref gmod, ref bmod, gkmin, emuk);
            FemRoutines.d2strn(gmod, bmod, d);

            // Mass density is the unit weight divided by gacce.
            dens = unitw / gacce;
            for (ij = 1; ij <= ngauss; ij++)
            {
                es = xi1[ij]; et = yi1[ij]; wi = w1[ij];
                // bliso fills b and det for the current point; the product of b, d and b is formed
                // through c into st and then summed into s with weight wi*wj*det.
                FemRoutines.bliso(es, et, xx, yy, ref det, ref b);
                // GAUSSIAN QUADRATURE
                wj = 1.0;
                MatrixRoutines.dmult0(b, d, c, 3, 8, 3);
                MatrixRoutines.dmult1(c, b, st, 8, 3, 8);
                for (int i = 1; i <= 8; i++) // 55
                {
                    for (int j = 1; j <= 8; j++) // 55
                    {
                        s[i, j] = s[i, j] + wi * wj * st[i, j] * det;
                    }
                }

                //2DRHS USED
                d2d_static.emass4(dens, es, et, wi, wj, det, pelem0);
            }//ij
            // The value each corner holds at its first DOF is copied to that corner's second DOF
            // in pelem1, giving the same mass in the second direction; emass then holds the sum
            // per DOF.
            for (int i = 1; i <= 4; i++)
            {
                pelem1[2 * i] = pelem0[2 * i - 1];
            }
            for (int i = 1; i <= ndims; i++)
            {
                emass[i, 1] = pelem0[i] + pelem1[i];
            }
        } //subroutine elemS: SAME AS SUBROUTINE EMATRX(iel)

        /// <summary>
        /// When imsh is nonzero, moves the corner coordinates to their displaced positions so that
        /// later bliso calls use the deformed geometry.
        /// </summary>
        public void eUpmesh(int imsh, int iel, double[] disp)
        {
            if (imsh == 0) return;
            int nemax = 4;
            if (imtypg == 5) nemax = 2;
            for (int ne = 1; ne <= nemax; ne++)   //16
            {
                int kns = ico[iel, ne];
                int ndi = nvar[kns];
                int nd1 = ix[ndloc[kns] + 1];
                int nd2 = ix[ndloc[kns] + 2];
                // Nodes with three DOFs take the yy displacement from their third DOF; a zero
                // equation number leaves the stored coordinate as it was.
                if (ndi == 3) nd2 = ix[ndloc[kns] + 3];
                if (nd1 != 0) xx[ne] = x[kns] + disp[nd1];
                if (nd2 != 0) yy[ne] = y[kns] + disp[nd2];
            }
        }//eUpmesh

        /// <summary>
        /// Gathers element displacements and velocities through lix into pelem0 and pelem1, with 0
        /// at unmapped DOFs; eStrain0, eStrainG and eForce1d read pelem0 afterwards, so no mass
        /// routine may run in between.
        /// </summary>
        public void eDisp(double[] disp, double[] velo)
        {
            for (int i = 0; i < pelem0.Length; i++) pelem0[i] = 0.0;
            for (int i = 0; i < pelem1.Length; i++) pelem1[i] = 0.0;
            for (int j = 1; j <= nsize; j++)
            if (lix[j] != 0)
            {
                pelem0[j] = disp[lix[j]];
                pelem1[j] = velo[lix[j]];
            }
        }//eDisp

        /// <summary>
        /// Reduces the backbone modulus and strength by the pore pressure ratio, then lets hyper
        /// update gmod and the reversal flag ncpp for the current shear strain.
        /// </summary>
        public void eHyper_model(int iel, int niter, double tau1, double[] ppr, double[,] sigav,
            StreamWriter fwout)
        {
            gmax0 = sgmax;
            taumax = taum0;
            // ru is capped below 1 so that sqrt(1-ru) stays real. Example: ru=0.75 gives
            // gmax0=0.5*sgmax and taumax=0.25*taum0, floored at g_liq and tau_f respectively.
            double ru = Math.Min(0.9999, ppr[iel]);
            if (ichang >= 2 && ru > 0.01)
            {
                gmax0 = sgmax * Math.Sqrt(1.0 - ru);
                gmax0 = Math.Max(gmax0, g_liq);
                taumax = taum0 * (1.0 - ru);
                taumax = Math.Max(taumax, tau_f);
                // At ru of 0.95 or more, the residual values replace both.
                if (ru >= 0.95)
                {
                    taumax = su_r;
                    gmax0 = g_liq;
                }
            }
            // All strains are shifted by the static strain gamst from dynstn0; a zero strn0 means
            // no reversal point yet, so its shifted value stays 0.
            double str0_1 = strn0 + gamst; //strn0 is given in gather
            double gam0_1 = gamold + gamst; //gamold from strn1(iel,15) from previous load step
            double gam1_1 = gamnew + gamst; //gamnew IS SAME AS gamnf from strn1(iel,15) current load step
            if (strn0 == 0) str0_1 = 0;
            // The moduli in force before hyper runs are kept as secant values for eStress.
            gsec = gmod; bsec = bmod;
            d2d_static.hyper(niter, ref ncpp, pa, gmax0, taumax, ref gmod, str0_1, 
                    gam0_1, gam1_1, sig0, tau1, ref gammxn, ref gammxp);
            bmod = bulkm;
            // ncpp 1 records a reversal at gamold with stress tau1; ncpp 2 clears the reversal
            // point.
            if (ncpp == 1) strn0 = gamold;
            if (ncpp == 2) strn0 = 0;
            if (ncpp == 1) sig0 = tau1;
            if (ncpp == 2) sig0 = 0;
        }//eHyper_model

        /// <summary>
        /// Cyclic hardening for group 4 when ichang is 2 or more: it tracks stress and strain
        /// reversals, sets the reference point strn0/sig0 and picks a stiffening or softening
        /// modulus; failure by strain or pore pressure switches strength and stiffness to residual
        /// values.
        /// </summary>
        public void eHarden_model(int iel, ref int i_harden, double tau1, double[] ppr, double[] cycl,
            StreamWriter fwout)

        {   
            if (ichang < 2 || imtypg != 4) return;

            // Trial shear stress if the strain increment were carried at the secant modulus.
            double taut = tau1 + (gamnew - gamold) * gsec;
            // left1 flags a change of stress sign since the previous call, measured about taust
            // when taut has the same sign as taust; right1 flags a reversal of strain direction
            // relative to strn0.
            bool left1 = (Math.Sign(taut) != Math.Sign(sig0_0));
            if (taust > 0 && taut > 0 || taust < 0 && taut < 0)
                left1 = (Math.Sign(taut - taust) != Math.Sign(sig0_0 - taust));
            bool right1 = (Math.Sign(gamold - strn0) != Math.Sign(gamnew - gamold));
            bool right2 = false;
            if (right1 == true)
            {
                if (tau1 > 0 && gamnew > gamold) right2 = true;
                if (tau1 < 0 && gamnew < gamold) right2 = true;
            }
            // sig0_0 is stored before any early exit, so the next call compares against this trial
            // stress.
            bool step2 = (strn0_0 >= 1 || left1 || right2);
            sig0_0 = taut;
            // Below the emat19 pore pressure ratio, or with no reversal while strn0_0 is still 0,
            // the moduli left by eHyper_model stay in force.
            if (ppr[iel] <= getdata.emat[imtype, 19] || !step2) return;
            
            // A stress reversal, or strn0_0 below 1, restarts stiffening from gamold with zero
            // reference stress; a strain reversal switches to softening and keeps tau1 as the
            // reference if the element was stiffening.
            if (left1 || strn0_0 < 1)
            {
                hyper_harden = 0;
                strn0 = gamold;
                sig0 = 0.0;
            }
            else if (right1 == true)
            {
                if (hyper_harden == 0) sig0 = tau1;
                hyper_harden = 1;
                strn0 = gamold;
            }
            // Unloading while stiffening also switches to softening.
            if (hyper_harden == 0)
            {
                if ((taut > 0 && gamnew < gamold) || (taut < 0 && gamnew > gamold))
                {
                    hyper_harden = 1;
                    sig0 = tau1;
                    strn0 = gamold;
                }
            }
            else if (hyper_harden == 1)
            {
                // Passing the reference stress sig0 while still loading in its direction returns
                // to stiffening.
                if ((sig0 > 0 && taut > sig0 && gamnew > gamold) || (sig0 < 0 && taut < sig0 && gamnew < gamold))
                {
                    hyper_harden = 0;
                    strn0 = gamold;
                    sig0 = 0.0;
                }
            }
            gsec = gmod;bsec = bmod;
            // gmax0, taumax, gam_h and g_h are recomputed only when the reference strain has just
            // been set, with ru0 capped at 0.9501. Example: ru0=0.5 gives
            // g_h=gmax0/100*(10-3.75)=0.0625*gmax0.
            if (strn0 == gamold)
            {
                ru0 = Math.Min(0.9501, ppr[iel]);
                gmax0 = sgmax * Math.Sqrt(1.0 - ru0);  //smT
                gmax0 = Math.Max(gmax0, g_liq);
                taumax = taum0 * (1.0 - ru0);
                // emat20 is compared with strains times 100, so gam_h is divided by 100; gamh_0 is
                // at least 0.05.
                gamh_0 = emat[imtype, 20] - Math.Min(5.0, taum0 / su_liq);
                gamh_0 = Math.Max(0.05, gamh_0);
                gam_h = (gamh_0 + ru0 * emat[imtype, 20]) / 100.0;

                g_h = gmax0 / 100.0 * (10.0 + ru0 * (-7.50) );
            }
            taumax = Math.Max(taumax, tau_f);
            // Failure is a reference strain beyond emat20 on that scale, or ppr above 0.95;
            // dsu_liq below pa/10000 means it is not yet set, and once set it is floored at that
            // bound, which keeps the block from repeating.
            if (Math.Abs(strn0) * 100.0 > getdata.emat[imtype, 20] || ppr[iel] > 0.95)
            {
                if (dsu_liq < pa / 10000)
                {
                    dsu_liq = tau_f0 - su_liq;
                    if (dsu_liq < pa / 10000) dsu_liq = pa / 10000;
                    if (ppr[iel] <= 0.95)
                    {
                        fwout.WriteLine("     Strain failure!!! Elem, ppr, strn0, dsu_liq= {0}  {1:f3}  {2:f3}  {3:f3}",
                            iel, ppr[iel], strn0, dsu_liq);
                    }
                    // The strength-failure message prints only when cycl already holds 16; when
                    // ppr was at most 0.95, cycl becomes 18, ppr is forced to 1 and strn0_0
                    // becomes 2.
                    if (cycl[iel] == 16)   //16(strain fail) or 17(Strength fail)
                    {
                        fwout.WriteLine("   **Strength failure! Elem, ppr, strn0, dsu_liq= {0}  {1:f3}  {2:f3}  {3:f3}",
                            iel, ppr[iel], strn0, dsu_liq);
                    }
                    if (ppr[iel] <= 0.95) cycl[iel] = 18.0;
                    if (ppr[iel] <= 0.95)
                    {
                        ppr[iel] = 1.0;
                        strn0_0 = 2;
                    }
                }
            }
            // gammxp keeps the largest |gamnew| seen so far.
            gammxp = Math.Max(gammxp, Math.Abs(gamnew));
            if (ppr[iel] > 0.95)
            {
                // fac2 falls from 1 at 100*gammxp=emat20 to 0 at emat21, shaped by the exponent
                // emat22. Example: emat20=5, emat21=15, 100*gammxp=10, emat22=1 give fac2=0.5, so
                // su_r=su_liq+0.5*dsu_liq.
                fac2 = (emat[imtype, 21] - Math.Max(gammxp * 100.0, emat[imtype, 20])) / (emat[imtype, 21] - emat[imtype, 20]);
                if (fac2 < 0.0) fac2 = 0.0;
                fac2 = Math.Pow(fac2, emat[imtype, 22]);
                // su_r is block failure strength
                su_r = su_liq + fac2 * dsu_liq;
                // Without strain failure (strn0_0 not 2), the liquefied state uses su_liq and
                // g_liq directly.
                if (strn0_0 != 2) su_r = su_liq;
                if (su_r > taum0) su_r = taum0;
                taumax = su_r;
                gmax0 = g_liq + fac2 * (Math.Max(sgmax * 0.223, g_liq) - g_liq);
                if (strn0_0 != 2) gmax0 = g_liq;
                g_h = 0.025 * gmax0;
                gam_h = Math.Max(0.02, Math.Min(0.035, emat[imtype, 21] / 100.0 - Math.Abs(strn0)));
            }
            else
                tau_f0 = tau_f;
            // Stiffening: rr falls linearly as the strain moves from strn0 toward gam_h, so
            // gmod=g_h/rr^2 rises. Example: gam_h=0.03, strn0=0, gamnew=0.015 give rr=0.5 and
            // gmod=4*g_h, capped at gmax0.
            if (hyper_harden == 0)
            {
                //strain-space hardening (if K-zero currently follows previous cycle)
                rr = 1 - 1 / (gam_h - Math.Abs(strn0)) * Math.Abs(gamnew - strn0);
                if (ppr[iel] > 0.95) rr = 1.0 - 1.0 / gam_h * Math.Abs(gamnew - strn0);
                if (g_h < pa / (double)gkmin) g_h = pa / gkmin;
                // Loading against the sign of strn0 measures the distance over gam_h+|strn0|
                // instead.
                if ((tau1 > 0 && strn0 < 0) || (tau1 < 0 && strn0 > 0))
                    rr = 1 - 1 / (gam_h + Math.Abs(strn0)) * Math.Abs(gamnew - strn0);
                gmod = g_h / rr / rr;
                // An rr outside (0,1] means the limit strain was passed, so gmax0 is used.
                if (rr <= 0 || rr > 1) gmod = gmax0;
                if (gmod > gmax0) gmod = gmax0;
            }
            else if (hyper_harden == 1) //use previous strn0 and fixed gam_h
            {
                // Softening: a hyperbola from gmax0. Example: gmax0/taumax=1000 and a strain
                // change of 0.002 give rr=2 and gmod=gmax0/4.
                rr = 1 + 0.5 * gmax0 / taumax * Math.Abs(gamnew - strn0);
                gmod = gmax0 / rr / rr;
            }   
            // Past the emat21 strain limit, the modulus returns to gmax0.
            if (emat[imtype, 21] / 100.0 - Math.Abs(strn0) < 0) gmod = gmax0;
            if (strn0_0 < 1) strn0_0 = 1;
            // i_harden tells the caller that this rule set gmod.
            i_harden = 1;
            bmod = bulkm;

        }//eHarden_model

        /// <summary>
        /// At the element centre (k=5), after eDisp, computes the strain vector and moves the shear
        /// strain history: gamold takes the stored value, and gamnew and strn1_15 take the new
        /// eps[3].
        /// </summary>
        public void eStrain0(int k, ref double strn1_15, ref double[] eps)
        {
            if (imtypg == 5 || k != 5) return;
            gamold = strn1_15; // gamold
            es = xi1[0]; et = yi1[0];
            FemRoutines.bliso(es, et, xx, yy, ref det, ref b);
            MatrixRoutines.dmulv1(b, pelem0, eps, 3, 8);
            gamnew = eps[3];
            strn1_15 = eps[3];
        }//eStrain0

        /// <summary>
        /// For Gauss point k from 1 to 4, computes the strain from pelem0, returns its change
        /// against the value stored in strn1 and stores the new value.
        /// </summary>
        public void eStrainG(int iel, int nj, int k, ref double[,] strn1, ref double[] deps)
        {
            double[] epsg = new double[5];
            if (imtypg == 5 || k == 5) return;
            es = xi1[k];
            et = yi1[k];
            FemRoutines.bliso(es, et, xx, yy, ref det, ref b);
            MatrixRoutines.dmulv1(b, pelem0, epsg, 3, 8);
            for (int i = 1; i <= nj; i++)
            {
                // Columns run (k-1)*nj+i, so with nj=3, point 2 uses columns 4 to 6.
                int j = (k - 1) * nj + i;
                deps[i] = epsg[i] - strn1[iel, j]; ;
                strn1[iel, j] = epsg[i];
            }
        }//eStrainG

        /// <summary>
        /// Member forces from pelem0 for group 5, added to the initial values held in sig1 columns
        /// 7 to 9.
        /// </summary>
        public void eForce1d(int iel, ref double[,] sig1, StreamWriter fwout)
        {
            if (imtypg != 5) return;
            double p;
            if (ietype == 19 || ietype == 20)
            {
                FemRoutines.trussg(iel, xx, yy, ref tr1, ref ddl);
                // Truss: rows 2 and 4 of tr1, the local axial positions used in truss, turn the
                // four global DOFs into end displacements; the axial force is bulkm times their
                // difference over the length.
                double d1 = tr1[2, 1] * pelem0[1] + tr1[2, 2] * pelem0[2] + tr1[2, 3] * pelem0[3] + tr1[2, 4] * pelem0[4];
                double d4 = tr1[4, 1] * pelem0[1] + tr1[4, 2] * pelem0[2] + tr1[4, 3] * pelem0[3] + tr1[4, 4] * pelem0[4];
                p = bulkm * (d4 - d1) / ddl;
                sig1[iel, 2] = p + sig1[iel, 8]; // ib=2, ie=2
                return;
            }
            if (ietype != 9)
                fwout.WriteLine(" 1-d beam element type wrong, elem {0}", iel);
            FemRoutines.beam1g(1, xx, yy, ref ddl, ref tr2);
            // Beam: rotates into local DOFs; following the stiffness in beam1d, 1 and 4 are
            // transverse, 2 and 5 rotations, and 3 and 6 axial.
            for (int j1 = 1; j1 <= 6; j1++)
            {
                p7[j1] = 0.0;
                for (int lo1 = 1; lo1 <= 6; lo1++)
                    p7[j1] = p7[j1] + tr2[j1, lo1] * pelem0[lo1];
            }
            // Column 1 gets bending from the rotation difference, column 2 the axial force, and
            // column 3 the shear from end displacements and rotations.
            sig1[iel, 1] = sgmax * (p7[5] - p7[2]) / ddl + sig1[iel, 7]; //ib=1, ie=1
            sig1[iel, 2] = bulkm * (p7[6] - p7[3]) / ddl + sig1[iel, 8]; //ib=2, ie=2
            sig1[iel, 3] = sgmax * (12.0 * (p7[1] - p7[4]) / ddl + 6.0 * (p7[2] + p7[5])) / ddl / ddl + sig1[iel, 9]; //ib=3, ie=3
        }//eForce1d

        /// <summary>
        /// Adds D(gsec,bsec)*deps to the stresses of point k; for cohesive groups it then adds pore
        /// pressure and limits the shear to the available strength.
        /// </summary>
        public void eStress(int iel, int nj, int k, double[] deps, double[,] strnmx,
            ref double[,] sig1, double[,] sigav, double[] ppi, double[] ppr)
        {
            double sux;
            // j is the column offset of point k; k=5 gives 12, which points at the averaged
            // columns 13 to 15.
            int j = (k - 1) * nj;
            FemRoutines.d2strn(gsec, bsec, d);   //hyperbolic model
            for (int i = 1; i <= nj; i++)
            {
                int nz = j + i;
                p7[i] = 0.0;
                for (int jj = 1; jj <= nj; jj++)
                {
                    p7[i] = p7[i] + d[i, jj] * deps[jj];
                }
                sig1[iel, nz] = p7[i] + sig1[iel, nz];  //stress follows from strain and current online stiffness
            }
            if (ichang == 0) return;
            // Following block applies only to cohesive materials imtypg =1,2, or 4
            if (imtypg != 1 && imtypg != 2 && imtypg != 4) return;
            // PWP affects the effective stress (but not total stress) in cohesive material.
            if (ichang >= 2)
            {
                // ppi is added to both normal components but not to the shear.
                sig1[iel, j + 1] = sig1[iel, j + 1] + ppi[iel];
                sig1[iel, j + 2] = sig1[iel, j + 2] + ppi[iel];
            }
            //	differential axial stress is minimal in cohesive material
            double s1, s2, t12;
            // At k=5, the centre stress is the mean of the four Gauss points.
            if (k == 5)
            {
                s1 = 0.0; s2 = 0.0; t12 = 0.0;
                for (int k1 = 1; k1 <= 4; k1++)
                {
                    int k1z = (k1 - 1) * nj;
                    s1 = s1 + sig1[iel, k1z + 1];
                    s2 = s2 + sig1[iel, k1z + 2];
                    t12 = t12 + sig1[iel, k1z + 3];
                }
                sig1[iel, 13] = s1 / 4.0;
                sig1[iel, 14] = s2 / 4.0;
                sig1[iel, 15] = t12 / 4.0;

            }
            s1 = sig1[iel, j + 1];
            s2 = sig1[iel, j + 2];
            t12 = sig1[iel, j + 3];

            // small shear strength attributable to active earth pressure is deducted from internal shear stress
            double su1 = su;  // P-y liquefaction strength
            double ang = 0;
            if (imodel == 3) // mohr-phi type  
            {
                // For imodel 3, the strength is cohesion plus pa/100 with a friction angle;
                // otherwise it is su with no friction term.
                su1 = (emat[imtype, 7] + pa / 100.0); //additional strength to density of sand in addition to cohesion avg. in an element vol of 1m3
                ang = 3.14159265 * emat[imtype, 8] / 180;
            }
            // Without built-in gravity (igacc 0), the normal stresses are capped at su1.
            if (igacc == 0)
            {
                if (s1 > su1) s1 = su1;
                if (s2 > su1) s2 = su1;
            }
            double savg = 0.5 * (s1 + s2);
            double dsig = 0.5 * (s1 - s2);
            double tmax = Math.Sqrt(dsig * dsig + t12 * t12);
            // The available shear sux shrinks as the mean stress savg rises, scaled by the sine of
            // the angle, and never drops below 0.
            sux = su1 * Math.Cos(ang) - savg * Math.Sin(ang);
            sux = Math.Max(0, sux);
            double ru = ppr[iel];
            // block failed at place with su_r 	
            if (igacc == 1 && imodel == 3)
            {
                sux = su;
                if (ichang >= 2) sux = su1 * Math.Cos(ang) + (1 - ru) * (su - su1 * Math.Cos(ang));
            }
            // With a pore pressure ratio above 0.01, residual su_r is the floor, and from 0.95
            // upward it is the value.
            if (ichang >= 2 && ru > 0.01)
            {
                sux = Math.Max(sux, su_r);
                if (ru >= 0.95) sux = su_r;
            }
            // The centre point also sets tau_f, and gmod drops to pa/gkmin when the shear is at
            // strength and the strain keeps moving that way.
            if (k == 5)
            {
                tau_f = sux;
                if (t12 >= tau_f && (gamnew > gamold)) gmod = pa / gkmin;
                if (t12 <= -tau_f && (gamnew < gamold)) gmod = pa / gkmin;
            }
            //   sux =sigma-shear (max. internal  shear stress)
            if (sux < tmax)  //reset s1, s2 and t12 to maximum shear stress level sux.
            {
                // Scales dsig and t12 by sux/tmax while keeping savg. Example: dsig=30, t12=40,
                // tmax=50, sux=25 give aa=0.5, so dsig becomes 15 and t12 becomes 20.
                double aa = 1.0 - sux / tmax;
                double bb = t12 * aa;
                double cc = dsig * aa;
                s1 = s1 - cc;
                s2 = s2 + cc;
                t12 = t12 - bb;
            }

            sig1[iel, j + 1] = s1;
            sig1[iel, j + 2] = s2;
            sig1[iel, j + 3] = t12;
        }//eStress

        /// <summary>
        /// Beam stiffness in local axes, with sgmax as EI and bulkm as EA, rotated by tr2. Types 19
        /// and 20 go to truss.
        /// </summary>
        public  void beam1d(int iel, ref double ddl)
        {
            zeroStatic();
            //dimension s(8,8); pele1(8)
            for (int i = 1; i <= nsize; i++)
                for (int j = 1; j <= nsize; j++)
                    s[i, j] = 0.0;
            // Truss types take a separate path that also fills the mass arrays.
            if (ietype == 19 || ietype == 20)
            {
                truss(iel);
                return;
            }
            FemRoutines.beam1g(1, xx, yy, ref ddl, ref tr2);
            // A zero length leaves s empty and sets no mass.
            if (ddl == 0.0) return;
            // xmlq is sgmax/L^3, which gives the bending terms 12, 6L, 4L^2 and 2L^2 times
            // sgmax/L^3 below, plus the bulkm/L axial terms at DOFs 3 and 6.
            double xmlq = sgmax / ddl / ddl / ddl;
            s0[1, 1] = 12.0 * xmlq; //primary
            s0[1, 2] = 6.0 * ddl * xmlq;  //primary
            s0[1, 4] = -s0[1, 1];  //primary
            s0[1, 5] = s0[1, 2]; //primary
            s0[2, 1] = s0[1, 2]; //primary
            s0[2, 2] = 4.0 * ddl * ddl * xmlq;   //primary
            s0[2, 4] = -s0[1, 2];  //primary
            s0[2, 5] = 2.0 * ddl * ddl * xmlq; //primary
            s0[4, 1] = -s0[1, 1];  //primary
            s0[4, 2] = -s0[1, 2];  //primary
            s0[4, 4] = s0[1, 1];  //primary
            s0[4, 5] = -s0[1, 2]; //primary
            s0[5, 1] = s0[1, 2]; //primary
            s0[5, 2] = s0[2, 5]; //primary
            s0[5, 4] = -s0[1, 2]; //primary
            s0[5, 5] = s0[2, 2]; //primary
            s0[3, 3] = bulkm / ddl;  //primary
            s0[6, 6] = bulkm / ddl; //primary
            s0[3, 6] = -bulkm / ddl; //primary
            s0[6, 3] = -bulkm / ddl; //primary

            // The stiffness is rotated with tr2 on both sides, through s1 and back into s0, then
            // copied into s.
            MatrixRoutines.dmult0(tr2, s0, s1, 6, 6, 6);
            MatrixRoutines.dmult1(s1, tr2, s0, 6, 6, 6);

            for (int i = 1; i <= 6; i++)
                for (int j = 1; j <= 6; j++)
                    s[i, j] = s0[i, j];
            // Total member mass; each DOF gets half of it, except rotational DOFs 2 and 5, which
            // get dens*L^2/78.
            double dens = unitw * area * ddl / gacce;
            for (int i = 1; i <= 8; i++)
            {
                emass[i, 1] = 0.5 * dens;
                if (i == 2 || i == 5)
                    emass[i, 1] = dens * ddl * ddl / 78.0;
            }
            // pelem0 gets half the mass at DOFs 1 and 4, and pelem1 at DOFs 3 and 6; setup adds
            // these to gmassx and gmassy.
            pelem0[1] = 0.5 * dens;
            pelem0[2] = 0.0;
            pelem0[4] = 0.5 * dens;
            pelem0[5] = 0.0;
            pelem1[3] = 0.5 * dens;
            pelem1[6] = 0.5 * dens;
        }//beam1d 

        /// <summary>
        /// Axial-only stiffness bulkm/L at local positions 2 and 4, rotated by tr1; half the mass
        /// goes to each node in both directions.
        /// </summary>
        void truss(int iel)
        {
            zeroStatic();
            FemRoutines.trussg(iel, xx, yy, ref tr1, ref ddl);
            s[2, 2] = bulkm / ddl;
            s[4, 4] = bulkm / ddl;
            s[2, 4] = -s[2, 2];
            s[4, 2] = -s[4, 4];  // adding more nonzeros !!  
            MatrixRoutines.dmult0(tr1, s, st, 6, 6, 6);
            MatrixRoutines.dmult1(st, tr1, s, 6, 6, 6);
            double dens = unitw * area * ddl / gacce;
            pelem0[1] = 0.5 * dens;
            pelem0[3] = 0.5 * dens;
            pelem1[2] = 0.5 * dens;
            pelem1[4] = 0.5 * dens;
            for (int j = 1; j <= 4; j++)
            {
                emass[j, 1] = pelem0[j] + pelem1[j];
            }
        } // truss


        /// <summary>
        /// Adds this element's mass vectors and stiffness s into the global arrays through lix,
        /// after a stiffness routine has filled the shared arrays.
        /// </summary>
        public void setup(int nbf, int lband, ref double[] gmy2, ref double[] gmassx, ref double[] gmassy,
            ref double[] gmass, ref double[] ak, ref double[] gmass0, ref double[] ak0)
        {
            int j2, k, l, k2;
            for (int j = 1; j <= ndims; j++)
            {
                j2 = lix[j];
                if (j2 > 0)
                {
                    //element mass (for seismic input) and stiffness
                    gmassx[j2] = gmassx[j2] + pelem0[j];  //mass (two translations)
                    gmassy[j2] = gmassy[j2] + pelem1[j];  //mass (two translations)
                    // gmy2 collects the second-direction mass only when igacc is 0.
                    if (igacc == 0) gmy2[j2] = gmy2[j2] + pelem1[j]; //YINOU mass
                    gmass[j2] = gmass[j2] + emass[j, 1]; //total mass (all direction)
                    for (int k1 = 1; k1 <= ndims; k1++)
                    {
                        k2 = lix[k1];
                        // Only the lower band (k2<=j2) is stored, with entry (j2,k2) at
                        // (k2-1)*lband+(j2-k2)+1. Example: lband=5, k2=3, j2=4 give 12; a diagonal
                        // entry sits at (j2-1)*lband+1.
                        if (k2 > 0 && k2 <= j2)
                        {
                            k = (lband - 1) * k2 + j2 - lband + 1;
                            l = (lband - 1) * k2 + j2 - lband + 1;
                            ak[l] = ak[l] + s[j, k1];
                        }
                    }
                }
            }
            //Consistent mass and stiffness
            if (nbf != 4) return;
            for (int j = 1; j <= ndims; j++)
            {
                j2 = lix0[j];
                if (j2 > 0)
                {
                    gmass0[j2] += emass[j, 1]; //element nodal mass (negative jx)
                    for (int j1 = 1; j1 <= ndims; j1++)
                    {
                        k2 = lix0[j1];
                        if (k2 > 0 && k2 <= j2)
                        {
                            k = (lband - 1) * k2 + j2 - lband + 1;
                            ak0[k] = ak0[k] + s[j, j1];
                        }
                    }
                }
            }
        } //subroutine setup

        //*	add damping correction (mass proportional C0 and stiffness proportional C1
        //*	but need to remove 2% of the peculiar coeff. of initial distribution
        public void damp_correction(int iel, int lband, double ca, double cb, ref double[] damp)
        {
            // Only groups 3 and 5 with emat7 of at least 0.01 are corrected.
            if (imtypg != 3 && imtypg != 5) return;
            if (emat[imtype, 7] < 0.01) return;
            // elemS rebuilds s and emass for this element, overwriting the shared arrays.
            elemS(iel);
            for (int j = 1; j <= ndims; j++)
            {
                int j2 = lix[j];
                if (j2 <= 0) continue;
                int ix0 = (j2 - 1) * lband + 1;
                // The diagonal gets (emat8-ca) times the mass, and band entries in the same layout
                // as setup get (emat9-cb) times the stiffness.
                damp[ix0] = damp[ix0] + (emat[imtype, 8] - ca) * emass[j, 1];
                int cs1;
                for (int l = 1; l <= ndims; l++)
                {
                    int k2 = lix[l];
                    if (k2 <= 0 || k2 > j2) continue;
                    cs1 = (lband - 1) * k2 + j2 - lband + 1;
                    damp[cs1] = damp[cs1] + (emat[imtype, 9] - cb) * s[j, l];
                }
            }
        }//damp_correction

        /// <summary>
        /// Subtracts the element's internal force vector from pmast: for continua, the integral of
        /// b-transpose times the Gauss stress plus pore pressure; for beams and trusses, the member
        /// end forces.
        /// </summary>
        public void Eload0(int iel, int nj, double[] pp0, double[] pp, double[,] sig1, ref double[] pmast)
        {
            zeroStatic();
            if (imtypg != 5)
            {
                // first gravity pore pressure, increment pp and earthquake pre-static anti-swing force directly applied to solid grain 
                if (ichang >= 2)
                {
                    // Pore pressure enters as equal negative normal stresses; when ichang is 2 or
                    // more, pp is added to the gravity value pp0.
                    sigpg[1] = -pp[iel] - pp0[iel];
                    sigpg[2] = -pp[iel] - pp0[iel];
                    sigpg[3] = 0.0;
                }
                else  // only gravity pore pressure
                {
                    sigpg[1] = -pp0[iel];
                    sigpg[2] = -pp0[iel];
                    sigpg[3] = 0.0;
                }
                if (igacc == 1) // for built in gravity loading, sigpg = 0
                    for (int i = 1; i <= 3; i++)
                        sigpg[i] = 0.0;
                for (int k = 1; k <= ngauss; k++)
                {
                    es = xi1[k]; et = yi1[k]; wi = w1[k];
                    FemRoutines.bliso(es, et, xx, yy, ref det, ref b);
                    wj = 1.0;
                    for (int l2 = 1; l2 <= ndims; l2++)
                    {
                        for (int l1 = 1; l1 <= nj; l1++)
                        {
                            // The stresses of Gauss point k sit at columns (k-1)*nj+1 through
                            // (k-1)*nj+nj.
                            int j = (k - 1) * nj + l1;
                            pele[l2] = pele[l2] + b[l1, l2] * (sig1[iel, j] + sigpg[l1]) * det * wi * wj;
                        }
                    }
                }
            }
            // Beam: local end forces come from moment sig1[1], axial force sig1[2] and shear
            // sig1[3], with end moments formed from half the shear times the length minus or plus
            // twice the moment, and are then rotated by tr2.
            if (ietype == 9) //beam element
            {
                FemRoutines.beam1g(2, xx, yy, ref ddl, ref tr2);  //ddl is L (length) in common eload0
                //dimension p7(6)
                double p = 0; // t4=t2; t5=t3
                p7[1] = sig1[iel, 3]; // if imtypg=5 then  ib=3 and ie=3
                p7[2] = 0.5 * (ddl * p7[1] - 2.0 * sig1[iel, 1]); // if imtypg=5 then ib=1 and ie=1
                p7[5] = 0.5 * (ddl * p7[1] + 2.0 * sig1[iel, 1]); // if imtypg=5 then ib=1 and ie=1
                p7[4] = -sig1[iel, 3]; // if imtypg=5 then  ib=3 and ie=3
                p7[3] = -sig1[iel, 2]; // if imtypg=5 then  ib=2 and ie=2
                p7[6] = sig1[iel, 2]; // if imtypg=5 then  ib=2 and ie=2
                for (int j = 1; j <= ndims; j++)
                {
                    pele[j] = 0.0;
                    for (int l = 1; l <= ndims; l++)
                        pele[j] = pele[j] + tr2[j, l] * p7[l];
                    pele[3] = pele[3] - p; pele[6] = pele[6] - p;
                }
            }
            else if (ietype == 19 || ietype == 20)  //truss element
            {
                FemRoutines.trussg(iel, xx, yy, ref tr1, ref ddl);
                // Truss: the axial force sig1[iel,2] is split into node components using the first
                // row of tr1.
                pele[1] = tr1[1, 2] * sig1[iel, 2];
                pele[2] = -tr1[1, 1] * sig1[iel, 2];
                pele[3] = -tr1[1, 2] * sig1[iel, 2];
                pele[4] = tr1[1, 1] * sig1[iel, 2];

            }
            // Forces are subtracted only at DOFs with a positive equation number.
            for (int j = 1; j <= ndims; j++)
            {
                if (lix[j] > 0) pmast[lix[j]] += -pele[j];
            }
        }//subroutine Eload0


        /// <summary>
        /// Applies an imposed strain of vol/100 in the second normal direction as a load and
        /// assembles the matching stiffness; beams only assemble the beam1d stiffness.
        /// </summary>
        public void eSettle(int iel, int nj, int lband, double[] vol, double[] ppr, ref double[] pmast, ref double[] ak)
        {
            zeroStatic();
            double[] eps = new double[5];
            if (imtypg == 5) //beam element
            {
                beam1d(iel, ref ddl);
            }
            else
            {
                eps[1] = 0.0 * vol[iel] / 100.0;
                eps[2] = 1.0 * vol[iel] / 100.0;
                eps[3] = 0.00000;
                // The stiffness is scaled by the square root of 1-ppr, floored at 0.05. Example:
                // ppr=0.99 gives rud=0.05 and smod1 about 0.224*sgmax, with bmod1 at 2.6667 times
                // that.
                double rud = Math.Max(0.05, (1.0 - ppr[iel]));
                double smod1 = sgmax * Math.Sqrt(rud);
                double bmod1 = 2.6667 * smod1;
                FemRoutines.d2strn(smod1, bmod1, d);
                // sigpg is d times the imposed strain, converted below into nodal forces.
                sigpg[1] = d[1, 1] * eps[1] + d[1, 2] * eps[2]; sigpg[2] = d[2, 1] * eps[1] + d[2, 2] * eps[2]; sigpg[3] = 0.0;

                for (int ij = 1; ij <= ngauss; ij++)
                {
                    es = xi1[ij]; et = yi1[ij]; wi = w1[ij];
                    // GAUSSIAN QUADRATURE
                    FemRoutines.bliso(es, et, xx, yy, ref det, ref b);
                    wj = 1.0;
                    for (int j1 = 1; j1 <= ndims; j1++)
                    {
                        for (int k1 = 1; k1 <= nj; k1++)
                        {
                            pele[j1] = pele[j1] + b[k1, j1] * sigpg[k1] * det * wi * wj;
                        }
                    }
                    MatrixRoutines.dmult0(b, d, c, 3, 8, 3);
                    MatrixRoutines.dmult1(c, b, st, 8, 3, 8);
                    for (int j1 = 1; j1 <= 8; j1++) //original loop
                        for (int k1 = 1; k1 <= 8; k1++)
                            s[j1, k1] = s[j1, k1] + wi * wj * st[j1, k1] * det;
                }//ij

                for (int j = 1; j <= ndims; j++)
                {
                    if (lix[j] > 0) pmast[lix[j]] += -pele[j];
                }
            }
            // Banded assembly in the same layout as setup.
            for (int j = 1; j <= ndims; j++)
            {
                int j2 = lix[j];
                if (j2 > 0)
                {
                    for (int k = 1; k <= ndims; k++)
                    {
                        int k2 = lix[k];
                        if (k2 > 0 && k2 <= j2)
                        {
                            int l = (lband - 1) * k2 + j2 - lband + 1;
                            ak[l] = ak[l] + s[j, k];
                        }
                    }
                }
            }
        }//eSettle

        /// <summary>
        /// Builds nodal forces from each Gauss point's first normal stress, less pore pressure,
        /// through row 1 of b on every DOF, and from its shear through row 3 on even DOFs only,
        /// then subtracts them from pload1.
        /// </summary>
        public void eFbndx(int iel, int nj, double[] pp0, double[] pp, double[,] sig1,
            ref double[] pload1)
        {
            zeroStatic();
            for (int k = 1; k <= ngauss; k++)
            {
                es = xi1[k]; et = yi1[k]; wi = w1[k];
                FemRoutines.bliso(es, et, xx, yy, ref det, ref b);
                wj = 1.0;
                int j1 = 1;
                int l1 = (k - 1) * nj + j1;
                // When ichang is 2 or more, pp is removed along with pp0.
                double dn = sig1[iel, l1] - pp0[iel];
                if (ichang >= 2) dn = sig1[iel, l1] - pp[iel] - pp0[iel]; //effective axial stress
                int j;
                for (j = 1; j <= ndims; j++)
                {
                    pele[j] = pele[j] + b[j1, j] * dn * det * wi * wj;
                }
                j1 = 3;
                l1 = (k - 1) * nj + j1;
                double tau = sig1[iel, l1];
                for (j = 2; j <= ndims; j = j + 2)
                {
                    pele[j] = pele[j] + b[j1, j] * tau * det * wi * wj;
                }
            }
            for (int j = 1; j <= ndims; j++)
            {
                if (lix[j] > 0) pload1[lix[j]] += -pele[j];
            }

        } //eFbndx

        /// <summary>
        /// Sets the initial pore pressure pp0 for one element: positive values are kept, negative
        /// values act as a ratio of -sigav[iel,2], and values near zero come from the water table
        /// at the element centroid.
        /// </summary>
        public void ePwp0(int iel, ref int istop, double[] pp0, double[,] sigav)
        {
            double eps = 0.00001;
            if (pp0[iel] > eps) return; //already set to positive because of the watr_table file
            if (pp0[iel] < (-eps))
            {
                // Example: pp0=-0.5 with sigav[iel,2]=-200 gives 0.5*200=100.
                pp0[iel] = -pp0[iel] * (-sigav[iel, 2]);
                return;
            } //means like river basin input PWP
            if (nwatbl == 1) return; // water table input is not provided in the water_table file
            if (imtypg == 5)
            {
                y0 = (yy[2] + yy[1]) * 0.5;
                x0 = (xx[2] + xx[1]) * 0.5;
            }
            else if (ietype == 5 || ietype == 11) //Q1 or Q1b
            {
                y0 = (yy[2]+yy[1]+yy[3]+yy[4])*0.25;
                x0 = (xx[2]+xx[1]+xx[3]+xx[4])*0.25;
            }
            else if (ietype == 0 || ietype == 10) //Q2 or Q2b
            {
                // only the four corners are stored in xx and yy
                y0 = (yy[2] + yy[1] + yy[3] + yy[4]) * 0.25;
                x0 = (xx[2] + xx[1] + xx[3] + xx[4]) * 0.25;
            }
            else if (ietype == 4) //T2
            {
                y0 = (yy[2] + yy[1] + yy[3] + yy[4] + yy[5] + yy[6]) / 6;
                x0 = (xx[2] + xx[1] + xx[3] + xx[4] + xx[5] + xx[6]) / 6;
            }
            double slopxz, zoned, hw;
            // Finds the first table point at or right of x0 and interpolates the water level
            // linearly from row j-1, starting with row 0; if x0 lies right of every point, pp0 is
            // unchanged.
            for (int j = 1; j <= nwatbl; j++)
            {
                if (x0 <= watbl[j, 1])
                {
                    double denta_x = watbl[j, 1] - watbl[j - 1, 1];
                    if (denta_x == 0)
                        Console.WriteLine("data error in water table; element {0}", iel);
                    // A zero-width segment stops the run with istop 201.
                    if (denta_x == 0)
                    {
                        istop = 201;
                        return;
                    }
                    double denta_y = watbl[j, 2] - watbl[j - 1, 2];
                    slopxz = denta_y / denta_x;
                    // Example: points (0,10) and (20,14) with x0=10 and y0=6 give slope 0.2, hw=12
                    // and zoned=6, so pp0=6*unitww.
                    hw = watbl[j - 1, 2] + slopxz * (x0 - watbl[j - 1, 1]);
                    zoned = Math.Max(0, hw - y0);
                    // Members get unitww itself, continua get depth times unitww, and above the
                    // water level pp0 is left as it was.
                    if (zoned > 0 && imtypg == 5) pp0[iel] = unitww;  //this is a unit pore water pressure
                    if (zoned > 0 && imtypg != 5) pp0[iel] = zoned * unitww;
                    if (iel == 1)
                        Console.WriteLine("  wt  {0}  {1:f3} {2:f3} {3:f3} {4:f3}",
                            iel, x0, y0, hw, pp0[iel]);
                    break;
                }
            }
            return;
        }//subroutine ePwp0
    }
}

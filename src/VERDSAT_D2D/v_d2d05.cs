/*
 * Runs a two-dimensional dynamic finite element analysis with a Wilson-theta step scheme. The
 * constructor reads the problem, opens the report and result files, and advances a time loop until
 * istop becomes nonzero or the output count nout passes npoint. Each step reassembles the banded
 * stiffness ak and the lumped masses, forms the residual load in pmast (wilson case 2, fbndx,
 * vbndxy), updates the Rayleigh damping matrix, builds the effective system (wilson case 0),
 * solves it in place with dfband, and advances acce, velo and disp (wilson case 1); the elements
 * then update strains, stresses and pore pressure ratios. All methods share the class fields,
 * which are indexed from 1 with equation numbers taken through ix and ndloc. When the loop ends
 * through istop, postStatic runs extra static solves, out2d writes the end-state and peak tables,
 * and settle solves for settlement when ichang is 2 or more.
 */
using System;
using System.IO;

namespace VERDSAT_D2D
{
    class v_d2d05 : getdata
    {
        /// <summary>
        /// Capacity bounds: ixmax sizes every equation-indexed vector and nemax every
        /// element-indexed one; loops run from 1 up to the bound, so each array is allocated one
        /// slot larger.
        /// </summary>
        const int ixmax = 65000, nemax = 32000;
        /// <summary>
        /// Step state shared by all methods: istop becomes nonzero to end the time loop (300 from
        /// bandth, 777 from fbndx, 888 from vbndxy, 1 on excess unbalanced force), niter is the
        /// step counter passed by reference to d2d_static.normal and read as 1 on the first step,
        /// lband is the band width from bandth, idamp tells damping to average the damping matrix,
        /// and mop selects lumped (0) or banded (1) mass inside wilson.
        /// </summary>
        private int istop, niter, lband, idamp, mop, imtypg, imtype, ncpp, ierror, jexp;

        /// <summary>
        /// dt is the step length and time the current time, both set through d2d_static.normal;
        /// wtime is theta times dt, the extended interval that wilson works over.
        /// </summary>
        private double dt, time, wtime;

        /// <summary>
        /// ca and cb are the Rayleigh mass and stiffness coefficients from damping; pcorr is the
        /// unbalanced-force sum from fbndx; time_0 and time_d are the next times for an instant
        /// out2d table and for the next eigen analysis; omeg1, omeg5 and omeg0 are the first, fifth
        /// and first-step circular frequencies.
        /// </summary>
        private double ca, cb, pcorr, time_0, time_d, omeg1, omeg5, det, crr15, omeg0;
        const int maxak = 2400000;
        /// <summary>
        /// Global stiffness in band storage: row i starts at (i-1)*lband+1 with its diagonal,
        /// followed by its entries to the right of the diagonal; bandth sets istop if the last
        /// row's start lband*(nnet-1)+1 reaches maxak.
        /// </summary>
        private double[] ak = new double[maxak + 1];

        const int maxhis = 303;
        /// <summary>
        /// Stays 0 until wilson case 2 runs; once it is 1, wilson case 0 adds the effective load to
        /// the residual already in pmast instead of clearing it.
        /// </summary>
        private int iunbal;
        /// <summary>
        /// Band index written by wilson while it walks a row.
        /// </summary>
        private int nn;

        /// <summary>
        /// Banded damping matrix in the same layout as ak; damping builds it on the first step and
        /// averages it at later eigen analyses, and wilson case 0 adds 3/wtime times it into ak.
        /// </summary>
        private double[] damp = new double[maxak + 1];
        /// <summary>
        /// gmass is the lumped mass per equation; wilson multiplies gmassx by the base acceleration
        /// px and gmassy by py, and fbndx multiplies gmy2 by -gacce as the gravity load. setup adds
        /// into all of them, so they are cleared before each assembly.
        /// </summary>
        private double[] gmass = new double[ixmax + 1],
                        gmassx = new double[ixmax + 1],
                        gmassy = new double[ixmax + 1],
                        gmy2 = new double[ixmax + 1];
        /// <summary>
        /// pmast holds the residual and effective load and, after each dfband call, is read as the
        /// solved increment; pload1 is the current step's boundary load, first the free-field
        /// forces from fbndx and then the viscous-base forces from vbndxy.
        /// </summary>
        private double[] pmast = new double[ixmax + 1],
                        pload1 = new double[ixmax + 1];
        /// <summary>
        /// Nodal state by equation number: disp, velo and acce are advanced by wilson case 1,
        /// dispmx and accemx keep the signed value of largest magnitude via resp2d, and aa1, aa2
        /// are scratch vectors for the effective load.
        /// </summary>
        private double[] disp = new double[ixmax + 1],
                        dispmx = new double[ixmax + 1],
                        velo = new double[ixmax + 1],
                        velomx = new double[ixmax + 1],
                        acce = new double[ixmax + 1],
                        accemx = new double[ixmax + 1],
                        aa1 = new double[ixmax + 1],
                        aa2 = new double[ixmax + 1];
        /// <summary>
        /// Per-element stresses and strains in five sets of three components: sets 1 to 4 are
        /// filled through icon 1 to 4, and set 5 in columns 13 to 15 is read as the element value,
        /// with column nsig its shear term.
        /// </summary>
        private double[,] sig1 = new double[nemax + 1, nsig + 1],
                            strn1 = new double[nemax + 1, nsig + 1];

        private const int nsize = 8;
        /// <summary>
        /// nj is the number of components per set; nsig = 15 is the last column of the five sets.
        /// </summary>
        private const int nj = 3, nsig = 3 * 5;
        /// <summary>
        /// Columns 1 to 3 by component: sigav is the reference stress that scales pore pressure,
        /// while strnmx and sigmx keep signed peaks; column 0 holds extras, the largest shear
        /// strain in strnmx and the 1-D stress ratio in sigmx.
        /// </summary>
        private double[,] sigav = new double[nemax + 1, nj + 1],
                            strnmx = new double[nemax + 1, nj + 1],
                            sigmx = new double[nemax + 1, nj + 1];
        private double[] sigm = new double[nemax + 1];
        /// <summary>
        /// Per-element pore-pressure state: ppr is the ratio to the reference stress, dpp the
        /// pending ratio increment, pprmx the cap from pwpmax, pp and ppi the capped pore pressure
        /// and its step change, pp0 the static value, cycl the counted cycles, vol the term
        /// accumulated at strain reversals, gamm0 and tau0 the shear strain and stress at the last
        /// reversal, and CRR15, k2_m_crr the strengths from elemData.
        /// </summary>
        private double[] ppr = new double[nemax + 1],
                        pp = new double[nemax + 1],
                        CRR15 = new double[nemax + 1],
                        k2_m_crr = new double[nemax + 1],
                        ppi = new double[nemax + 1],
                        dpp = new double[nemax + 1],
                        pprmx = new double[nemax + 1],
                        pp0 = new double[nemax + 1],
                        cycl = new double[nemax + 1],
                        vol = new double[nemax + 1],
                        gamm0 = new double[nemax + 1],
                        tau0 = new double[nemax + 1];
        /// <summary>
        /// Workspace for the eigen solver dvpowr, with leading dimension ixmax; evalu receives the
        /// eigenvalues, read at indices 1 and 5, and px, py keep the base accelerations of the
        /// previous (1) and current (2) step.
        /// </summary>
        private double[,] v = new double[ixmax + 1, 10],
                            scrtch = new double[ixmax + 1, 10];
        private double[] evalu = new double[10],
                        px = new double[4],
                        py = new double[4],
                        eps = new double[5],
                        pelem2 = new double[9];
        private double[] deps = new double[16];

        /// <summary>
        /// One object per element, created in the constructor and used by every later phase.
        /// </summary>
        private get_ElemData[] elem_data = new get_ElemData[nemax + 1];

        /// <summary>
        /// nitin is 0 until fbndx has collected its boundary nodes and elements; nbnde counts the
        /// elements that touch those nodes.
        /// </summary>
        private int nitin, nbnde;

        /// <summary>
        /// nvbndxy counts viscous-base nodes and nnet0 counts the equations left once their
        /// horizontal DOFs are removed; vbndxy sets both on its first call.
        /// </summary>
        private ushort nvbndxy, nnet0;
        /// <summary>
        /// Next time at which resp2d writes a history row.
        /// </summary>
        private double time1;
        /// <summary>
        /// Node numbers on the viscous base and each node's tributary width along x.
        /// </summary>
        private int[] ivbndxy = new int[vbnmax + 1];
        private double[] dx_vbndxy = new double[vbnmax + 1];
        /// <summary>
        /// pload0 is the viscous-base load of the previous step, which wilson uses for the load
        /// increment and the residual; dashpot holds rho*vs times tributary width at each
        /// viscous-base horizontal equation and 0 elsewhere.
        /// </summary>
        private double[] pload0 = new double[ixmax + 1],
                        dashpot = new double[ixmax + 1];
        /// <summary>
        /// Reduced stiffness and mass numbered through jx, used for the eigen analysis and the
        /// static solves when nbf is 4.
        /// </summary>
        private double[] ak0 = new double[maxak + 1];
        private double[] gmass0 = new double[ixmax + 1];

        /// <summary>
        /// Progress text: fbndx replaces it on each call and damping appends to it.
        /// </summary>
        public static string d2dMessage;
        /// <summary>
        /// Counts the calls to fbndx.
        /// </summary>
        public static int n_equations = 0;
        private static int[] nee = new int[7];

        /// <summary>
        /// Selected results for PSPA: tPSPA holds labels, rPSPA holds the node or element number in
        /// column 1 and the value in column 2, with the time in rPSPA[0,2]; iPSPA is the row count,
        /// reset when the end-of-shaking table starts.
        /// </summary>
        public static string[] tPSPA = new string[maxhis + 1];
        public static int iPSPA = 0;
        public static double[,] rPSPA = new double[maxhis + 1 + 2, 2 + 1];

        public v_d2d05(
            string file_d2d,        /* input/output filename radix                   */
            string file_d2d_in,     /* filename radix   */
            string file_d2d_EQ,     /* filename EQ   */
            float[] sf_EQ,
            int n_sv, float[] id_svi, double[] sv_sample,
            bool authorization,
            bool dyn_AdvOptions
            )

        {
            int i;
            // Report file name: the radix followed by the suffix oud.
            string file_d2d_oud = file_d2d + "oud";
            // The problem input is opened first; if it is missing, the constructor throws before
            // anything is written.
            StreamReader r02 = new System.IO.StreamReader(new System.IO.FileStream(file_d2d_in + "dyn", System.IO.FileMode.Open, System.IO.FileAccess.Read));

            System.IO.FileStream fsx = null;
            try
            {
                // If the report cannot be created, the message goes to d2dMessage, the input is
                // closed and the exception is rethrown.
                fsx = new System.IO.FileStream(file_d2d_oud, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            }
            catch
            {
                d2dMessage = " Can not write on " + file_d2d_oud;
                r02.Close();
                throw;
            }

            StreamWriter fw6 = new System.IO.StreamWriter(fsx);

            // Without authorization the constructor returns here, after creating the report file
            // but before the banner or any analysis.
            if (authorization == false)
            {
                return;
            }

            /* --open files--------------------------------------------------------*/
            fw6.WriteLine("       ******************************************************");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       | versat-d2d:  dynamic  2-dimensional                |");
            fw6.WriteLine("       |              finite element analysis of continua   |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |              versions 1998 - 2013; 2016            |");
            fw6.WriteLine("       |                2018.05 (PSPA)- 2021.06-sv          |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |              copyright (c) 1998-2023 Dr. J. Doe    |");
            fw6.WriteLine("       |              copyright (c) 1998-2023 XYZ           |");
            fw6.WriteLine("       |                 Example Engineering Group          |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |     input: *.dyn; *.prx; *.ACX; (*.ACY;*.FXY;*.SIN)|");
            fw6.WriteLine("       |    output: *.oud; *.csv; *.oug; *.dis; *.sig       |");
            fw6.WriteLine("       |            *.o21; *.o23; *.soil-strength.csv       |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       ******************************************************");
            fw6.WriteLine("       ");
            fw6.WriteLine("    compiled 2023.01.01; 1.3 GB; max size of [K], variables= {0}   {1}", maxak, ixmax);

            /* --zero out 2-D variables------------------------------------------*/
            zeroStaticData();

            // Six result files; if any cannot be created, the exception is written to the report,
            // the report and input are closed, and it is rethrown.
            FileStream fssig = null, fsstn = null, fs6 = null, fs0 = null, fs9 = null, fsout = null;
            try
            {
                fssig = new System.IO.FileStream(file_d2d + "o23", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fsstn = new System.IO.FileStream(file_d2d + "o21", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fs6 = new System.IO.FileStream(file_d2d_in + "oug", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fs0 = new System.IO.FileStream(file_d2d + "csv", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fs9 = new System.IO.FileStream(file_d2d + "dis", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fsout = new System.IO.FileStream(file_d2d + "sig", System.IO.FileMode.Create, System.IO.FileAccess.Write);
            }
            catch (Exception e)
            {
                fw6.WriteLine("{0}", e);
                fw6.Close();
                r02.Close();
                throw;
            }

            // Writer to file: fq6 goes to oug, fqcsv to csv (time histories), fw12 to o23, fw13 to
            // o21 (damping rows and pore-pressure notes), fw9 to dis and out12 to sig.
            StreamWriter fq6 = new System.IO.StreamWriter(fs6);
            StreamWriter fqcsv = new System.IO.StreamWriter(fs0);
            StreamWriter fw12 = new System.IO.StreamWriter(fssig);
            StreamWriter fw13 = new System.IO.StreamWriter(fsstn);
            StreamWriter fw9 = new System.IO.StreamWriter(fs9);
            StreamWriter out12 = new System.IO.StreamWriter(fsout);

            /* --layout of problem-------------------------------------------------*/

            layout(ref istop,
                ref pp0,
                ref sig1, ref sigav, ref sigm,
                file_d2d, file_d2d_in, file_d2d_EQ, sf_EQ, n_sv, id_svi, sv_sample, dyn_AdvOptions,
                fq6, r02, fw6);

            // Only layout reads the input, so it can close here.
            r02.Close();

            // With nbf 4 (viscous base), the reduced numbering jx, the dashpots and the tributary
            // widths are built once, before element setup, bandwidth and the first eigen analysis.
            if (nbf == 4)
            {
                vbndxy(0, ref istop, 0, file_d2d, fw6);
            }

            /* stresses and strains for each element */

            for (int iel = 1; iel <= ne; iel++)
            {
                // Each element object gets its initial modulus and strain state from sigav and
                // sigm before any step.
                elem_data[iel] = new get_ElemData(iel);
                elem_data[iel].dmodu0(iel, sigav, sigm);
                elem_data[iel].dynstn0(iel, sigav, fw12);

                /* --ePwp0----------------------------------------------------------*/
                if (nwatbl >= 1)
                {
                    // The static pore pressure pp0 is set only when nwatbl is at least 1.
                    elem_data[iel].ePwp0(iel, ref istop, pp0, sigav);
                }
            }
            /* --get band width--------------------------------------------------*/

            bandth(ref istop, ref lband, fw6);

            /* --elemData-------------------------------------------------------*/

            elemData(ref istop, file_d2d_in, fw6);

            // Only layout wrote to the oug file.
            fq6.Close();
            // Header for the rows that damping writes at each eigen analysis.
            fw13.WriteLine("     time   omeg 1st;  v. damping (1st mode)%   omeg 5th");

            /* =============== time integration ======================= */
            int nout = 1;

            // mop 0 makes wilson use the lumped diagonal gmass[i] instead of banded mass entries.
            mop = 0;
            // First instant-table time and first repeated eigen-analysis time; each is advanced by
            // its own interval once it is reached.
            time_0 = time_nc;
            time_d = time_numd;
            // A nonzero istop from layout, vbndxy or bandth ends the run before any step and
            // closes the result writers.
            if (istop != 0)             /* in bandth */
            {
                fw6.WriteLine("error encountered! istop={0}", istop);
                fw6.Close();
                fw12.Close(); fw13.Close(); fw9.Close(); out12.Close(); fqcsv.Close();
                return;
            }
            else
            {
                // Writes the column headings of the time-history file once, before stepping.
                resp2d(2, nj, niter, dt, time, px[2], py[2], sig1, strn1, fw6, fqcsv);
            }


            /* t loop start */

            do
            {
                /*  ---------------- static and Newmark-beta ---------------*/

                d2d_static.normal(nbf,
                                    ref niter, ref nout, nc, npoint, nrvsub, ref istop,
                                    ref dt, dtime, pmax,
                                    ref time, ref px, ref py,
                                    pacc1, pacc2,
                                    fw6);

                // Wilson extended interval: for example theta 1.4 and dt 0.01 give wtime 0.014, so
                // wilson uses 3/wtime = 214.3 and 6/wtime^2 = 30612.
                wtime = dt * theta;
                /* dt is real */

                /* zero ak, gmass, and gmass0 */
                for (i = 1; i <= maxak; i++)
                {
                    // setup accumulates into ak, ak0, gmass and gmass0, so they must be zeroed on
                    // every step before reassembly.
                    ak[i] = 0.0;
                    ak0[i] = 0;
                }
                for (i = 1; i <= ixmax; i++)
                {
                    gmass[i] = 0.0;
                    gmassx[i] = 0.0;
                    gmassy[i] = 0.0;
                    gmy2[i] = 0.0;
                    gmass0[i] = 0;
                }

                for (int iel = 1; iel <= ne; iel++)
                {
                    // elemS runs first for each element; setup then adds the element stiffness and
                    // masses at its equation numbers, using lband for the band positions.
                    elem_data[iel].elemS(iel);
                    elem_data[iel].setup(nbf, lband, ref gmy2, ref gmassx, ref gmassy, ref gmass, ref ak, ref gmass0, ref ak0);
                }

                // Keeps zero lumped mass on the horizontal equation of each viscous-base node.
                if (nbf == 4)
                    for (int k = 1; k <= nvbndxy; k++)
                        gmass[ix[ndloc[ivbndxy[k]] + 1]] = 0.0;

                /* internal load reset */
                for (i = 1; i <= ixmax; i++)
                {
                    // Clears the loads so that pmast starts each step from the element terms that
                    // Eload0 adds next.
                    pmast[i] = 0.0;
                    pload1[i] = 0.0;
                }

                for (int iel = 1; iel <= ne; iel++)
                {
                    // Each element adds a load term built from pp0, pp and its current stresses
                    // into pmast.
                    elem_data[iel].Eload0(iel, nj, pp0, pp, sig1, ref pmast);
                }

                /* a constant added during iteration for mass and stiff. matices */

                wilson(2, mop, niter, lband, wtime, dt);

                // pmast now holds the element terms less the damping, inertia and base terms from
                // wilson case 2; fbndx adds boundary, pressure and gravity loads and sets pcorr
                // from the result.
                fbndx(ref istop, niter, time, gmy2, fw6, fw12);


                /* modal damping */
                damping(file_d2d, fw6, fw13);

                // This must follow fbndx: vbndxy clears pload1, which fbndx has already added to
                // pmast, and refills it with viscous-base forces that wilson case 0 uses next.
                if (nbf == 4)
                {
                    vbndxy(1, ref istop, nout, file_d2d, fw6);
                }
                // Builds the effective load and the effective stiffness ak + 3/wtime*damp +
                // 6/wtime^2*gmass, so damp must already be updated by damping.
                wilson(0, mop, niter, lband, wtime, dt);
                /* is used to also update Mat.ak0->ak, Mat.pmast  */

                /* =============== solution for acce and velo  ======================= */

                double
                    alin = 1.0e-08;
                det = 0;
                // Solves the banded effective system; wilson case 1 then reads pmast as the
                // displacement increment over wtime.
                S2d05.MatrixRoutines.dfband(ak, pmast, nnet, lband, 1, ref alin, det, jexp, 0); /* Gauss elim., S2d05 computed [n x n x band] simultaneous equations */

                // Advances acce, velo and disp from that increment before the elements read them.
                wilson(1, mop, niter, lband, wtime, dt);

                for (int iel = 1; iel <= ne; iel++)
                {
                    imtypg = elem_data[iel].imtypg;     /* material group */
                    imtype = elem_data[iel].imtype;     /* material number */

                    // Passes the new nodal displacements and velocities to the element.
                    elem_data[iel].eDisp(disp, velo);
                    // icon 5 selects the element-level point for eStrain0, whose shear term goes
                    // to strn1[iel, nsig].
                    int icon = 5;
                    // Group 5 elements get their forces from eForce1d and skip strains, pore
                    // pressure and the mesh update.
                    if (imtypg == 5)
                    {
                        elem_data[iel].eForce1d(iel, ref sig1, fw6);
                    }
                    else
                    {
                        // No pore pressure is computed when ichang is 0 or for group 3.
                        if (ichang == 0 || imtypg == 3)
                        {

                            elem_data[iel].eStrain0(icon, ref strn1[iel, nsig], ref eps);

                        }
                        else
                        //--------------------------------------------------------------------
                        {
                            /*ppr=effective stress ratio (p-u1)/p_ave*/
                            double gamold = strn1[iel, nsig];
                            // eHarden_model leaves this at 0 when eHyper_model must also run.
                            int id_skeleton_curve = 0;

                            // gamold was read before this call, so ePwp receives the shear strain
                            // of both the previous and the current step.
                            elem_data[iel].eStrain0(icon, ref strn1[iel, nsig], ref eps);

                            //max_shear_strain: % unit
                            strnmx[iel, 0] = Math.Max(strnmx[iel, 0],
                                Math.Sqrt((eps[1] - eps[2]) * (eps[1] - eps[2]) + eps[3] * eps[3]));


                            // Uses the element-level shear stress and the current ppr and cycl
                            // values.
                            elem_data[iel].eHarden_model(iel, ref id_skeleton_curve, sig1[iel, nsig], ppr, cycl, fw13);
                            if (id_skeleton_curve == 0)
                            {
                                elem_data[iel].eHyper_model(iel, niter, sig1[iel, nsig], ppr, sigav, fw13);
                            }

                            /*backbone curve                        */
                            if (time < timepp)
                                ePwp(niter, iel, imtype, imtypg, gamold, eps[3], sig1[iel, nsig], fw12);

                            /* 
                            *       calculate maximum sig' value found so far for every
                            *       integration point
                            */
                            pwpmax(niter, iel, imtypg);

                        }               /* controls whether no pwp is done or pwp is done */

                        // Strain increment and stress at each of the four points, then the
                        // element-level stress (set 5), then the mesh update from the new
                        // displacements.
                        for (icon = 1; icon <= 4; icon++)
                        {
                            elem_data[iel].eStrainG(iel, nj, icon, ref strn1, ref deps);
                            elem_data[iel].eStress(iel, nj, icon, deps, strnmx, ref sig1, sigav, ppi, ppr);
                        }
                        elem_data[iel].eStress(iel, nj, 5, deps, strnmx, ref sig1, sigav, ppi, ppr);
                        elem_data[iel].eUpmesh(imsh, iel, disp);
                    }
                }               /* loop end of elements*/

                /* save Maximum results at time=t in fw6, at selected locations */
                if (time >= time_0)
                {

                    {
                        // Writes an instant table each time_nc once time reaches time_0; with
                        // time_nc 1.0 the tables come at the first steps that reach 1, 2, 3
                        // seconds.
                        out2d(2, py[2], px[2], disp, acce, sig1, strn1, fw6, fw9, out12);
                        /*  strnmx[][] is used for PEAK maxtrix  ; time_0 is  unnecessary */
                        /* fw6,time, era; peak */
                        time_0 += time_nc;
                    }
                }

                /* save nodal data at time steps, for all nodes */
                {
                    // Called on every step: resp2d uses time1 to decide whether to write a row,
                    // and it updates the peaks in either case.
                    resp2d(0, nj, niter, dt, time, px[2], py[2], sig1, strn1, fw6, fqcsv);
                }
                /* --advance time step-----------------------------------------------*/

                if (istop != 0)
                {
                    // A nonzero istop, such as 1 from fbndx, leaves the loop and leads to the
                    // post-shaking solves below.
                    break;
                }

                // Once the output count passes npoint (only the npoint=0 check run, whose report
                // damping has closed) the constructor closes the other writers and returns. The
                // post-shaking and settlement steps below run only when the loop is left by the
                // istop break.
                if (nout > npoint)
                {
                    fw12.Close(); fw13.Close(); fw9.Close(); out12.Close(); fqcsv.Close();
                    return;
                }
                //*  ---------------- end of static and Newmark-beta ---------------*/

            }
            while (true);

            /* t loop end */

            postStatic(npost, fw6, fw12);

            /* save peak results at time=tmax in fw6 */
            out2d(3, py[2], px[2], disp, acce, sig1, strn1, fw6, fw9, out12);

            // Peak table: accemx is already in g, and out2d with iop 1 reads the element peaks
            // from columns 1 to 3 of sigmx and strnmx.
            out2d(1, pmax2, pmax1, dispmx, accemx, sigmx, strnmx, fw6, fw9, out12);

            /* `time' here stands for max. time () */
            if (ichang >= 2)
            {
                // Settlement is solved only when ichang is 2 or more.
                settle(lband, fw6);
            }

            fw6.Close();
            fw12.Close();
            fw13.Close();
            fw9.Close();
            out12.Close();
            fqcsv.Close();
            fs0.Close();

        }               /* End of program thru cond 1 */


        /// <summary>
        /// Computes the damping matrix every time step increment.
        /// </summary>
        private void damping(string filename, StreamWriter fw6, StreamWriter fw21 //out
            )
        {
            int i, nl0;
            int nindex;
            double am;

            // Progress note appended once, on the second step.
            if (niter == 2)
                d2dMessage = d2dMessage + "...Omeg-found...";

            // Eigen analysis runs on the first step and again each time time_numd has elapsed;
            // with time_numd 2.0 it runs at step 1 and then at the first steps reaching 2, 4 and 6
            // seconds.
            if (niter == 1 || time >= time_d)
            {
                // do eigen analysis for rayleigh damping

                if (time >= time_d)
                    time_d += time_numd;
                // Six modes are requested; nrow is the leading dimension of v and scrtch.
                int kmod = 6;
                int nrow = ixmax;
                System.IO.FileStream rfile = null;
                try
                {
                    // Scratch file with the suffix 004 for the eigen solver; if it cannot be
                    // created, the exception is reported and rethrown.
                    rfile = new System.IO.FileStream(filename + "004", System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                }
                catch (Exception e)
                {
                    fw6.WriteLine("{0}", e);
                    fw6.Close();
                    throw;
                }
                d2dMessage = d2dMessage + "...computing eigen values...";
                System.IO.BinaryWriter wfilem = new System.IO.BinaryWriter(rfile);
                System.IO.BinaryReader rfilem = new System.IO.BinaryReader(rfile);
                // With a viscous base the eigen analysis uses the reduced ak0 and gmass0 of size
                // nnet0; otherwise it uses the full ak and gmass assembled at this step.
                if (nbf == 4)
                    d2d_static.dvpowr(ref ierror, ak0, gmass0, nnet0, lband, 1, v,
                                      nrow, ref evalu, kmod, 1.0e-12, 1.0e-10, 600,
                                      scrtch, fw6, rfilem, wfilem, rfile);
                else
                    d2d_static.dvpowr(ref ierror, ak, gmass, nnet, lband, 1, v,
                                      nrow, ref evalu, kmod, 1.0e-12, 1.0e-10, 600,
                                      scrtch, fw6, rfilem, wfilem, rfile);

                rfile.Close();

                //reopen this file to overwrite; this way you do not need to delete
                rfile = new System.IO.FileStream(filename + "004", System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);

                rfilem.Close();
                wfilem.Close();
                rfile.Close();

                // The frequencies change only when dvpowr reports no error; otherwise the previous
                // omeg1 and omeg5 stay.
                if (ierror == 0)
                {
                    /* 	compute the circular frequency of the 1st mode (j-mode; 2<=j<=kmod) */
                    omeg1 = Math.Sqrt(evalu[1]);
                    omeg5 = Math.Sqrt(evalu[5]);

                }

                // The first-step frequency is the reference for the one-tenth test below.
                if (niter == 1)
                {
                    omeg0 = omeg1;
                }

                /*  compute 1st mode (j-mode) rayleigh-damping coefficients */



                if (omeg1 >= 0.1 * omeg0)
                {
                    // Rayleigh coefficients for a target ratio at omeg1 (inputs in percent):
                    // dlamdm 2.5, dlamdk 2.5 and omeg1 10 give ca 0.5, cb 0.005 and dm = (0.025 +
                    // 0.025)*100 = 5 percent.
                    ca = 0.01 * dlamdm[1] * omeg1 * 2.0;
                    cb = 0.01 * dlamdk[1] * 2.0 / omeg1;
                    var dm = (ca / (2.0 * omeg1) + cb * omeg1 / 2.0) * 100.0;
                    fw21.WriteLine("      {0:f3}   {1:f2}   {2:f2}   {3:f2} {4}  {5}", time, omeg1, dm, omeg5, ca, cb);

                }
                else
                {
                    // When omeg1 falls below a tenth of omeg0, ca and cb keep their previous
                    // values.
                    fw21.WriteLine("      Eigen values not found  ......");
                }

                // A check run with npoint 0 closes the report and returns before damp is built.
                if (npoint == 0)
                {
                    fw6.WriteLine("      program stops for checking npoint=0");
                    fw6.Close();
                    return;
                }

                // first loop one: formation damping matrix Mat.damp[]
                if (niter == 1)
                {
                    // First step: damp = cb*ak over the whole band, then ca*gmass plus the dashpot
                    // on each diagonal at (k-1)*lband+1 (k 3 and lband 8 give 17), then the
                    // element corrections.
                    for (nindex = 1; nindex <= maxak; nindex++)
                    {
                        damp[nindex] = cb * ak[nindex];
                    }
                    for (int k = 1; k <= nnet; k++)
                    {
                        int j1 = (k - 1) * lband + 1;
                        damp[j1] += ca * gmass[k] + dashpot[k];     /* dashpot; Rayleigh damping */
                    }
                    for (i = 1; i <= ne; i++)
                    {
                        elem_data[i].damp_correction(i, lband, ca, cb, ref damp);
                    }
                }
                else
                {
                    // Later eigen analyses set idamp and first remove the dashpot from the
                    // diagonal, so the averaging below does not halve it; it is added back in full
                    // afterwards.
                    idamp = 1;
                    /* Rayleigh damping not changed */
                    {
                        for (int k = 1; k <= nnet; k++)
                        {
                            int j1 = (k - 1) * lband + 1;
                            damp[j1] += -dashpot[k];
                        }
                    }
                }
            }

            if (idamp == 1)
            {
                // k counts equations and j1 follows their diagonal positions 1, 1+lband,
                // 1+2*lband, so ca*gmass[k] lands only on diagonals.
                int k = 1;
                int j1 = 1;
                /*  COMPUTE CURRENT MATRIX-DAMP and convert to damp	*/
                for (nl0 = 1; nl0 <= maxak; nl0++)
                {
                    am = cb * ak[nl0];
                    /*  add Rayleigh mass-matrix damping at diagonal positions	*/
                    if (nl0 == j1 && k < ixmax)
                    {
                        am += ca * gmass[k];
                        k++;
                        j1 += lband;
                    }

                    // The new matrix is the mean of the old one and the newly computed Rayleigh
                    // matrix; an old entry 4.0 and a new 2.0 give 3.0, so each eigen analysis
                    // moves damping halfway.
                    damp[nl0] = (damp[nl0] + am) / 2.0;
                }

                // Puts the full dashpot back on each diagonal after averaging.
                for (k = 1; k <= nnet; k++)
                {
                    int j2 = (k - 1) * lband + 1;
                    damp[j2] += dashpot[k];
                }

                /* elementwise correction to Mat.damp[] */
                for (k = 1; k <= ne; k++)
                {
                    imtype = elem_data[k].imtype;
                    // Element corrections use the mean of the global coefficients and the
                    // material's emat column 9 (for cb) and column 8 (for ca).
                    double cb1 = 0.5 * (cb + emat[imtype, 9]);
                    double ca1 = 0.5 * (ca + emat[imtype, 8]);
                    elem_data[k].damp_correction(k, lband, ca1, cb1, ref damp);
                }
                // Cleared so the averaging happens once per eigen analysis rather than on every
                // step.
                idamp = 0;
            }
        }

        /// <summary>
        /// Band width is one plus the largest spread of equation numbers within any element; it
        /// grows from the incoming lband value and is then checked against the ak storage.
        /// </summary>
        protected void bandth(ref int istop, ref int lband, StreamWriter fw6)
        {
            int[] li = new int[nsize + 1];
            int i, j, nn1, nl, nl1, k;

            for (i = 1; i <= ne; i++)
            {
                for (j = 1; j <= nsize; j++)
                {
                    // lix holds the element's equation numbers, with 0 for a fixed DOF.
                    li[j] = elem_data[i].lix[j];
                }

                nn1 = 0;
                // Start values for the largest and smallest equation numbers; 200000 is above any
                // equation number up to ixmax.
                nl = 200000;

                for (nl1 = 1; nl1 <= nsize; nl1++)
                {
                    // Fixed DOFs (0) are ignored, so they do not widen the band.
                    if (li[nl1] != 0)
                    {
                        if (li[nl1] - nn1 > 0)
                            nn1 = li[nl1];
                        if (li[nl1] - nl < 0)
                            nl = li[nl1];
                    }
                }

                // Spread of one element: lix 5, 6, 11, 12, 0, 0, 7, 8 gives 12 - 5 = 7.
                k = nn1 - nl;
                if (k > lband)
                    lband = k;
            }

            lband = lband + 1;                  //to allow for the uase of an unsymmetric matrix decomposition

            // Start of the last row in band storage: lband 8 and nnet 1000 give 8*999+1 = 7993,
            // which must stay below maxak.
            int kt = lband * (nnet - 1) + 1;
            fw6.WriteLine("  ");
            fw6.WriteLine("     net degrees of freedom= {0} bandwidth={1}", nnet, lband);
            if (kt >= maxak)
            {
                System.Console.WriteLine("    lband*(nnet-1)+1= {0} exceeds ak dimension {1}", kt, maxak);
                fw6.WriteLine("    lband*(nnet-1)+1= {0} exceeds ak dimension {1}", kt, maxak);
                // istop 300 stops the run before time stepping.
                istop = 300;
            }
            else
            {
                fw6.WriteLine("    lband*(nnet-1)+1= {0}  <  ak dimension {1}", kt, maxak);
            }

        }

        /// <summary>
        /// Sets the per-element strength terms CRR15 and k2_m_crr from material data, then writes
        /// them to soil-strength.csv (ichang below 3) or reads edited values back from that file
        /// (ichang 3).
        /// </summary>
        private void elemData(ref int istop, string file_d2d_in, StreamWriter fqo)
        {
            // alin is the tolerance for comparing the model number and strength to whole values or
            // zero.
            double alin = 0.00001, crr0 = 0;

            if (ichang == 1)
            {
                fqo.WriteLine("     **ichang=1: pwp computed but not used in the analysis");
            }
            if (ichang == 2)
            {
                fqo.WriteLine("     **ichang=2: pwp computed and also used in the analysis");
            }

            for (int iel = 1; iel <= ne; iel++)
            {
                k2_m_crr[iel] = 0;
                CRR15[iel] = 0;
                int imtyp = nmtype[iel];
                // emat column 9 selects the pore-pressure model and column 12 holds its strength
                // input; columns 16 and 13 are read further on.
                double imodel = emat[imtyp, 9];
                double ctau = emat[imtyp, 12];
                // A zero column 12 gives no strength term; models 0 and 1 take column 12 directly.
                if (Math.Abs(ctau) < alin)
                {
                    k2_m_crr[iel] = 0;
                }
                else if (Math.Abs(imodel) < alin)
                {
                    k2_m_crr[iel] = emat[imtyp, 12];
                }
                else if (Math.Abs(imodel - 1.0) < alin)
                {
                    k2_m_crr[iel] = emat[imtyp, 12];
                }
                else
                {
                    /*
                     The sustainability of strain softening effect is limited by the cycles to liquefaction accumulated so far.  	  
                    */
                    cycl[iel] = 0;

                    /*soil types */
                    if (Math.Abs(imodel - 2.0) < alin)
                    {
                        // Model 2 converts column 12 piecewise: 20 gives max(0.05, 0.22) = 0.22
                        // and 30 gives 0.275 + 5*0.045 = 0.5; both pieces give 0.275 at 25.
                        crr0 = emat[imtyp, 12];
                        if (crr0 <= 25.0)
                            CRR15[iel] = Math.Max(0.05, 0.011 * crr0);
                        if (crr0 > 25.0)
                            CRR15[iel] = 0.275 + (crr0 - 25.0) * 0.045;

                    }
                    else if (Math.Abs(imodel - 3.0) < alin)
                    {
                        // Model 3 takes CRR15 straight from column 12; any other model number
                        // leaves CRR15 at 0.
                        CRR15[iel] = emat[imtyp, 12];
                    }

                    double alpha = emat[imtyp, 16];
                    // Stress correction with exponent emat column 16: pa/|sigav| of 0.5 with alpha
                    // 0.2 gives 0.87, so CRR15 0.22 becomes k2_m_crr 0.191.
                    double si1 = Math.Pow((pa / Math.Abs(sigav[iel, 2])), alpha);
                    // The factor is capped at 1, so elements under less vertical stress than pa
                    // keep CRR15 unchanged.
                    k2_m_crr[iel] = CRR15[iel] * Math.Min(1.0, si1);
                }
            }

            /*      Create and open a file for Writing         */
            FileStream fss = null;
            StreamWriter suc5;
            int i;
            string lineD; char[] separator = new char[] { ',', ',' };
            // ichang 0, 1 or 2 writes the file; 3 reads it; higher values do neither.
            if (ichang < 3)
            {
                try
                {
                    fss = new System.IO.FileStream(file_d2d_in + "soil-strength.csv", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                }
                catch (Exception e)
                {
                    fqo.WriteLine("{0}", e);
                    fqo.Close();
                    throw;
                }
                suc5 = new System.IO.StreamWriter(fss);

                // These column headings fix the field order that the ichang 3 branch parses.
                suc5.WriteLine("ELEM #, MAT#, pp0, B, G_max, Tau_ult0, Tau_f0, CRR15, k2_m_crr15, Su_liq");

                for (i = 1; i <= ne; i++)
                {
                    // Elements with no strength term are written with Su_liq 0.
                    if (k2_m_crr[i] < alin)
                    {
                        elem_data[i].su_liq = 0;
                    }
                    suc5.WriteLine("{0}, {1}, {2:f2}, {3:f1}, {4:f1}, {5:f1}, {6:f8}, {7:f4}, {8:f8},{9:f8}",
                        i, nmtype[i], pp0[i], elem_data[i].bulkm, elem_data[i].sgmax, elem_data[i].taum0,
                        elem_data[i].su, CRR15[i], k2_m_crr[i], elem_data[i].su_liq);
                    /*	Bulk modulus is dummy in d2d */
                }
                suc5.Close();
            }
            else if (ichang == 3)
            {

                fqo.WriteLine("     **ichang=3:  effective stress  non-linear analysis");
                fqo.WriteLine("     **ichang=3: same as ichang=2, i.e., pwp computed and also used in the analysis.  ");
                fqo.WriteLine("     **ichang=3: input values for Tau_f0, CRR15, k2_m_crr15, Su_liq are read from: *.soil-strength.csv  ");

                //READ input file based on the columns of OUTPUT file
                try
                {
                    // The file must already exist, normally from an earlier run with a lower
                    // ichang; otherwise the exception is reported and rethrown.
                    fss = new System.IO.FileStream(file_d2d_in + "soil-strength.csv", System.IO.FileMode.Open, System.IO.FileAccess.Read);
                }
                catch (Exception e)
                {
                    fqo.WriteLine("{0}", e);
                    fqo.Close();
                    throw;
                }
                StreamReader suc5r = new System.IO.StreamReader(fss);

                // Skips the heading line; the next ne lines are read in element order.
                suc5r.ReadLine();
                int jj;
                for (jj = 1; jj <= ne; jj++)
                {
                    lineD = suc5r.ReadLine();
                    string[] res;
                    // Splitting on commas into at most 10 fields gives the written column order:
                    // index 6 is Tau_f0, 8 is k2_m_crr15 and 9 is Su_liq.
                    res = lineD.Split(separator, 10);
                    elem_data[jj].su = double.Parse(res[6]);
                    k2_m_crr[jj] = double.Parse(res[8]);
                    elem_data[jj].su_liq = double.Parse(res[9]);
                    elem_data[jj].su_r = elem_data[jj].su_liq;
                    // su_r starts at su_liq, and g_liq is emat column 13 times su_liq; CRR15 keeps
                    // the value computed above.
                    elem_data[jj].g_liq = emat[nmtype[jj], 13] * elem_data[jj].su_liq;
                }
                suc5r.Close();
            }
        }

        /// <summary>
        /// function return PWP curve: pwp increment and PWP at time steps; and the four sets of "gg" and "pporstrain"
        /// called when system exist liquefiable materials.
        /// </summary>
        private void ePwp(int niter, int iel, int imtype, int imtypg, double gamold, double gamnew,
                            double tauold, StreamWriter fw23)
        {

            // Tolerance below which a strain excursion is treated as no change.
            double alin = 0.00001;


            // Only groups 1 and 4 change pore pressure; other groups return unchanged.
            switch (imtypg)
            {
                case 1:
                case 4:
                    {
                        if (ichang == 0) //no -pwp
                        {
                            return;
                        }
                        // On the first step the current shear stress becomes the reference for the
                        // first reversal.
                        if (niter == 1)
                        {
                            tau0[iel] = tauold;
                        }

                        // The reference stress is the larger magnitude of sigav columns 1 and 2;
                        // increments below are ratios to it.
                        double sigm = Math.Max(Math.Abs(sigav[iel, 1]), Math.Abs(sigav[iel, 2]));
                        /* --------------for the beginning of dynamic loading-------------------*/
                        double old_dpp;
                        double aa;

                        // A tenth of the pending increment is released each call, so dpp 0.1 adds
                        // 0.01 to ppr and leaves 0.09, then 0.009 and 0.081, and so on until the
                        // next reversal.
                        old_dpp = dpp[iel] / 10.0;
                        ppr[iel] = ppr[iel] + old_dpp;
                        dpp[iel] = dpp[iel] - old_dpp;
                        double new_dpp = old_dpp;

                        //==============================


                        double dgam = gamold - gamm0[iel];
                        // Nothing more happens until the strain has moved more than alin from the
                        // last reversal point.
                        if (Math.Abs(dgam) <= alin)
                            return;

                        // g1 is positive while the strain keeps moving away from gamm0, so the
                        // rest runs only at a reversal; gamm0 0, gamold 0.004 and gamnew 0.003
                        // give g1 = -0.25.
                        double g1 = (gamnew - gamold) / dgam;
                        if (g1 > 0) return;

                        // Half the excursion in percent: a 0.004 excursion gives gg1 0.2, and
                        // gamold becomes the new reversal point.
                        double gg1 = 0.5 * Math.Abs(dgam) * 100.0;
                        gamm0[iel] = gamold;

                        double dpp2;
                        double bb = emat[imtype, 10];        /* 10 constant pwp for zero pp. */
                        double dd = emat[imtype, 11];        /* 11 pwp rate */
                        // Accumulation per half cycle using emat columns 10 and 11: bb 1, dd 0.5,
                        // gg1 0.2 and vol 0.1 give 0.1*exp(-0.25) = 0.078, and growing vol slows
                        // later gains.
                        dpp2 = 0.5 * bb * gg1 * Math.Exp(-dd * vol[iel] / gg1);

                        // vol grows even when column 12 is zero and the method returns next.
                        vol[iel] = vol[iel] + dpp2;


                        if (emat[imtype, 12] == 0.0)
                            return;

                        // The rest of the previous pending increment is added at once at a
                        // reversal; on paths that reach the end, dpp is then replaced by the new
                        // increment.
                        ppr[iel] = ppr[iel] + dpp[iel];
                        /* update pwp - formerly ppr */

                        double aaa = sigm * (1.0 - ppr[iel]);
                        double emtype = emat[imtype, 9];
                        // Model 1 scales dpp2 by a factor of the remaining effective stress aaa,
                        // the reference stress and the strength crr.
                        if (Math.Abs(emtype - 1.0) < alin)
                        {
                            double crr, gamm = 0.43;

                            double eta = 0.62;

                            crr = k2_m_crr[iel];

                            // Above 0.95, the increment is the whole remaining stress, so the
                            // ratio goes to 1.
                            if (ppr[iel] > 0.95)
                                new_dpp = sigm * (1.0 - ppr[iel]);
                            else
                            {
                                /* --(lee and albaisa, 1974)-----------------------------*/
                                aa = Math.Pow(aaa, 1.0 - gamm) / Math.Pow(sigm, (eta - gamm)) / gamm / crr;

                                new_dpp = aa * dpp2;                   /* dpp2 is new pwp */
                            }
                        }
                        else if (Math.Abs(emtype - 0.0) < alin)
                        {
                            // Model 0: the target ratio is 1 - exp(-alam*vol/100), and the
                            // increment is the gap to the current ratio.
                            double alam = k2_m_crr[iel];/* 12; CRR15===f(sigavv) */
                            if (ppr[iel] > 0.95)
                                new_dpp = sigm * (1.0 - ppr[iel]);
                            else
                            {
                                // alam 5 and vol 2 give a target 0.095*sigm; with ppr 0.05 the
                                // increment is 0.045*sigm.
                                double test = sigm * (1.0 - Math.Exp(-alam * vol[iel] / 100.0));
                                new_dpp = test - ppr[iel] * sigm;
                            }
                        }
                        else if (Math.Abs(emtype - 2.0) < alin || Math.Abs(emtype - 3.0) < alin)
                        {
                            // Models 2 and 3 count cycles from half the shear stress change since
                            // the last reversal; a zero change returns with tau0 kept.
                            double cyz = 0.5 * Math.Abs(tauold - tau0[iel]);
                            if (cyz == 0.0)
                                return;         /* updated only at the wave reversal time */
                            tau0[iel] = tauold;
                            double alam = k2_m_crr[iel];/*alam=f(ppr)*/
                            double alpha = emat[imtype, 17];

                            double aaa1 = cyz / Math.Abs(sigav[iel, 2]) / alam;
                            double dcycl = 0.5 * Math.Pow(aaa1, alpha);
                            // Cycles from stress ratio to strength: cyz 10, |sigav| 100, alam 0.2
                            // and alpha 2 give 0.5*(0.5)^2 = 0.125 cycles.
                            cycl[iel] = cycl[iel] + dcycl;
                            /*(1)--[emat==3] (dash-dot line) a circle is 15--30 degree (~16 cycles for 20% shear strain)  in FLAC;  5 for each large strain (not small 5% strain)*/
                            if (imtypg == 4)
                            {
                                // For group 4, a peak ratio sigmx[iel,0] at or above
                                // alam*15^(1/alpha) adds 5 cycles, with the total capped at 16.
                                double tmp = alam * Math.Pow(15.0, (1.0 / alpha));
                                if (Math.Abs(sigmx[iel, 0]) >= tmp)
                                {
                                    /* after producing large shear strian (> 15+-2*pa, getting to solid ,add dcyc 5 */
                                    cycl[iel] = cycl[iel] + 5;

                                    cycl[iel] = Math.Min(16, cycl[iel]);

                                }

                            }

                            /* Give (cycle/15.0) value to the power of {0.5/emt(nm,18)} */
                            double beta = emat[imtype, 18];
                            // Cycle ratio to the power 0.5/beta, kept between 0.001 and 1; cycl
                            // 3.75 and beta 0.7 give 0.25^0.714 = 0.372.
                            double si1 = Math.Min(1.0, Math.Pow(Math.Max(0.001, cycl[iel] / 15.0), (0.5 / beta)));

                            /* compute pwp increment in terms of sigm, dpp[is] = f(cycl[is], beta) */
                            double dpp3 = sigm * 2.0 / 3.14159265 * Math.Asin(si1);
                            // The target ratio is (2/pi)*asin(si1): 0.372 gives 0.242, and from 15
                            // cycles onward it is 1; the increment is the gap to the current
                            // ratio.
                            new_dpp = dpp3 - ppr[iel] * sigm;

                            /*  compute change in pore water pressure  */
                            /*      dpp=del(pore pressure)/steady plane stress  */
                            /*      dcycl=del (cycles)=0.5*((tau-tau(i-1))/p_av/k2]**alpha     */
                        }
                        else if (emtype > 4.0)
                        {
                            // Model numbers above 4 only get this note in the o23 file.
                            fw23.WriteLine("  model >= 4.0; pore water pressure model not available!!");
                        }

                        // Converts the increment to a ratio of the reference stress.
                        new_dpp = new_dpp / sigm;
                        // The pending increment never exceeds 1 - ppr at the time it is computed.
                        dpp[iel] = Math.Min(new_dpp, (1.0 - ppr[iel]));   /* limit of maximum pwp in each step increment */

                        break;
                    }                       /*___case 1, set in dyn*/
            }                   //--------switch imtypg { 1: 4:  }
            return;
        }

        /// <summary>
        /// called when system exist liquefiable materials.
        /// </summary>
        private void pwpmax(int niter, int iel, int imtypg)
        {
            // Upper bound for the ratio used in pp and ppi.
            double pprmax = 0.85;

            switch (imtypg)
            {
                case 1:
                case 4:
                    {
                        if (ichang == 0) //no -pwp
                        {
                            return;
                        }

                        if (niter == 1)
                        {
                            // The cap starts at 0.85 on the first step.
                            pprmx[iel] = pprmax;
                        }

                        // Same reference stress as in ePwp.
                        double signm2 = Math.Max(Math.Abs(sigav[iel, 1]), Math.Abs(sigav[iel, 2]));

                        // When the negated element-level sig-y (column 14) is below 5 percent of
                        // the reference, the cap shrinks by 5 percent per call (0.85 to 0.8075);
                        // above 15 percent it grows back by dividing by 0.95, never past 0.85.
                        if (-sig1[iel, 14] < 0.05 * signm2)
                        {
                            pprmx[iel] = pprmx[iel] * 0.95;
                        }
                        if (-sig1[iel, 14] > (1.0 - pprmax) * signm2)
                        {
                            pprmx[iel] = Math.Min(pprmax, pprmx[iel] / 0.95);
                        }
                        /* - large cyclic stress might result in "pprmx[is] < ppr[is]" for initial stress ppr==0.8 */

                        if (igacc == 0)
                        {
                            // With igacc 0, ppi is the step change of capped pore pressure: ppr
                            // 0.9, cap 0.85 and reference 100 give 85, so a previous pp of 80
                            // gives ppi 5.
                            ppi[iel] = Math.Min(pprmx[iel], ppr[iel]) * signm2 - pp[iel];	/* 11-97 */
                        }

                        /* output for PWP*sigma' */
                        pp[iel] = Math.Min(pprmx[iel], ppr[iel]) * signm2;	/* 11-97 */

                        break;
                    }
            }                   //end of Switch(imtypg)

        }

        /// <summary>
        /// new stiffness matrix ak <-- ak + 3/t * [C]
        /// new pmast(nn) -=[C][Vel] - gmass*acce - gmass[D]{Dispe}   {veloc}  ->  pmast  ==  {force} - [C][Velo]
        /// when  exist force{} history, pmast(nn) ==  {force} - [C][Velo]
        /// acce[] <-- pmast/gmass[]  in Eload0() call-back function, pmast(nn) ==  {force} - [C][Velo]
        /// return Global conditions if (mop == 0).
        ///  	GG.t. ak = 6/t/t*gmass[] ; ak= 3/t*[Mat.damp[nn],  ak[lband*(nn-1)+1] += gmass*6/t/t,
        ///     pmast <-- external - [C](acc)
        /// </summary>
        private void wilson(int iop, int mop, int niter, int lband, double wtime, double dt)
        {
            double gg1, ff1, ff2;
            double dacc, dvel, ddis;
            int jl, k, newpoin;

            // Case 2 forms the residual, case 0 the effective load and stiffness, and any other
            // value updates the motion; the constructor calls them in the order 2, 0, 1 on each
            // step.
            switch (iop)
            {
                case 0:
                    for (int i = 1; i <= nnet; i++)
                    {
                        // Wilson terms over wtime: aa1 = 3v + wtime*a/2 multiplies damp and aa2 =
                        // 6v/wtime + 3a multiplies mass in the effective load.
                        aa1[i] = 3.0 * velo[i] + 0.5 * wtime * acce[i];
                        aa2[i] = 6.0 / wtime * velo[i] + 3.0 * acce[i];
                    }

                    for (int i = 1; i <= nnet; i++)
                    {
                        // nb is the half band; offsets j from -nb to nb cover every column that
                        // row i couples to.
                        int nb = lband - 1;
                        newpoin = nnet - i + 1;
                        if (iunbal == 0) //update pmast; ForIter==0
                        {
                            pmast[i] = 0.0;
                        }
                        for (int j = -nb; j <= nb; j++)
                        {
                            // The two tests keep the partner row i+j at least 1 and bound it from
                            // above by newpoin.
                            if (j >= 0 || (i > Math.Abs(j)))
                            {
                                if (j <= newpoin)
                                {
                                    if (j < 0)
                                    { nn = i * lband + (j - 1) * (lband - 1); }
                                    if (j >= 0)
                                    { nn = (i - 1) * lband + j + 1; }

                                    jl = i + j;
                                    // Adds damp times aa1 over the band; the mass term is added
                                    // per entry only when mop is 1, and on the diagonal when mop
                                    // is 0.
                                    pmast[i] = pmast[i] + damp[nn] * aa1[jl];            /* [C]v0, damp moving [ak] */
                                    if (mop == 1)
                                        pmast[i] = pmast[i] + gmass[nn] * aa2[jl];          /* mass moving [ak] */
                                }
                            }
                        }
                        /* solve accelerations dynamics */
                        if (mop == 0)
                            pmast[i] = pmast[i] + gmass[i] * aa2[i];
                    }

                    for (int i = 1; i <= nnet; i++)
                    {
                        gg1 = gmassx[i];      /* get gmass[]*ax0=gmassx[] */
                        ff1 = gmassy[i];
                        if (nbf == 2)
                        {
                            // Base excitation load is the mass vector times theta times the change
                            // in base acceleration; nbf 2 uses x only, 3 uses x and y.
                            pmast[i] = -gg1 * theta * (px[2] - px[1]) + pmast[i];
                        }
                        else if (nbf == 3)
                        {
                            pmast[i] = -gg1 * theta * (px[2] - px[1]) - ff1 * theta * (py[2] - py[1]) + pmast[i];
                        }
                        else if (nbf < 0)
                        {
                            // With nbf below 0, each listed DOF in nldof gets fdof times theta
                            // times the change in px.
                            for (int j = 1; j <= nld; j++)
                            {
                                if (i == nldof[j])
                                {
                                    ff2 = 1.0 * fdof[j] * theta * (px[2] - px[1]);
                                    pmast[i] = ff2 + pmast[i];
                                }
                            }
                        }

                        if (nbf == 4)
                        {
                            // Viscous base: adds theta times the change in boundary load since the
                            // previous step.
                            ff2 = theta * (pload1[i] - pload0[i]);
                            pmast[i] = pmast[i] + ff2;
                        }
                    }

                    // The current base accelerations become the previous ones, so the next case 2
                    // uses them.
                    px[1] = px[2]; py[1] = py[2];

                    if (nbf == 4)
                    {
                        for (int i = 1; i <= nnet; i++)
                        {
                            // Keeps this step's viscous load for the next residual and increment.
                            pload0[i] = pload1[i];
                        }
                    }

                    /* solve stiffness */
                    for (int i = (lband * nnet), j = 1; j <= i; j++)
                    {
                        // Adds 3/wtime*damp to the whole band; with wtime 0.014 the factor is
                        // 214.3.
                        ak[j] = ak[j] + 3.0 / wtime * damp[j];			/* damp[] is only changed when rayleigh damping is changed */
                        if (mop == 1)
                            ak[j] = ak[j] + gmass[j] * 6.0 / wtime / wtime;
                    }

                    /* solve stiffness */

                    if (mop == 0)           /* prescribed by 2d-unsta*/
                    {
                        // Lumped mass goes only on the diagonals, scaled by 6/wtime^2 (30612 for
                        // wtime 0.014).
                        for (int i = 1; i <= nnet; i++)
                        {
                            k = (i - 1) * lband + 1;
                            ak[k] += gmass[i] * 6.0 / wtime / wtime;
                        }
                    }
                    break;

                case 2:
                    // From now on, case 0 adds to the residual left in pmast rather than clearing
                    // it.
                    iunbal = 1;
                    double unbalforce = 0.0;
                    for (int i = 1; i <= nnet; i++)
                    {
                        int nb = lband - 1;
                        newpoin = nnet - i + 1;
                        for (int j = -nb; j <= nb; j++)
                        {
                            if (j >= 0 || (i > Math.Abs(j)))
                            {
                                if (j <= newpoin)
                                {
                                    if (j < 0)
                                    { nn = i * lband + (j - 1) * (lband - 1); }
                                    if (j >= 0)
                                    { nn = (i - 1) * lband + j + 1; }
                                    jl = i + j;
                                    // Subtracts the damping force over the band at the current
                                    // velocities, then the inertia of the current accelerations.
                                    pmast[i] = pmast[i] - damp[nn] * velo[jl];
                                    if (mop == 1)
                                        pmast[i] = pmast[i] - gmass[nn] * acce[jl];
                                }
                            }
                        }

                        if (mop == 0)
                            pmast[i] = pmast[i] - gmass[i] * acce[i];

                        gg1 = gmassx[i];
                        ff1 = gmassy[i];

                        // Base terms at the previous step's accelerations, with the same signs as
                        // the load increments in case 0.
                        if (nbf == 2)
                            pmast[i] = pmast[i] - (gg1) * px[1];
                        else if (nbf == 3)
                            pmast[i] = pmast[i] - (gg1) * px[1] - ff1 * py[1];
                        else if (nbf < 0)
                        {
                            for (int j = 1; j <= nld; j++)
                            {
                                if (i == nldof[j])
                                    pmast[i] = pmast[i] + 1.0 * px[1] * fdof[j];
                            }
                        }
                        // Adds the previous step's viscous-base load.
                        if (nbf == 4)
                            pmast[i] = pmast[i] + pload0[i];

                        unbalforce = pmast[i] + unbalforce;
                    }

                    break;

                default:
                    {
                        /* update acceleration, velocity and displacement */
                        for (k = 1; k <= nnet; k++)
                        {
                            // Wilson update with pmast as the increment over wtime: dt 0.01, theta
                            // 1.4, v = a = 0 and pmast 1e-4 give dacc 2.187, dvel 0.0109 and ddis
                            // 3.64e-5.
                            dacc = (6.0 * pmast[k] / wtime / wtime - 6.0 * velo[k] / wtime - 3.0 * acce[k]) / theta;
                            dvel = acce[k] * dt + 0.5 * dt * dacc;
                            ddis = dt * velo[k] + 0.5 * dt * dt * acce[k] + dt * dt * dacc / 6.0;
                            acce[k] = acce[k] + dacc;
                            disp[k] = disp[k] + ddis;
                            velo[k] = velo[k] + dvel;
                            // aa1 keeps the displacement increment of the step.
                            aa1[k] = ddis;
                        }
                        break;
                    }
            }
        }

        #region Boundary Conditions: no load or fixed boundary
        /// fbndx: forces boundary; used in iteration
        private void fbndx(ref int istop, int niter, double time, double[] gmy2, StreamWriter fw6, StreamWriter fw23)
        {
            int i, j, isbn, k, n, iel, ii;

            // Runs once: collects nodes marked -1 in ixx and the elements that contain their x
            // equation.
            if (nitin == 0)
            {
                nitin = 1;
                nbnde = 0;
                nbndx = 0;

                for (i = 1; i <= nnodes; i++)
                {
                    int m = ixx[i];
                    if (m == -1)
                    {
                        nbndx++;
                        ibndx[nbndx] = (ushort)i;
                    }
                }

                // The count is checked after the list is filled; istop 777 ends the run.
                if (nbndx > ibnmax)
                {
                    fw6.WriteLine(" no. of nodes with stress boundary exceeded limits ={0}", ibnmax);
                    istop = 777;
                    return;
                }
                fw6.WriteLine(" ");
                fw6.WriteLine("     number of nodes with free field stress boundary={0}", nbndx);

                for (i = 1; i <= ne; i++)
                {
                    for (j = 1; j <= nbndx; j++)
                    {
                        // Equation number of the boundary node's x DOF; 0 means it is fixed and is
                        // only reported.
                        isbn = ix[ndloc[ibndx[j]] + 1];
                        if (isbn == 0)
                        {
                            fw6.WriteLine("     stress boundary can not be applied node={0}", ibndx[j]);
                            continue;
                        }

                        for (k = 1; k <= nsize; k++)
                        {
                            if (isbn == elem_data[i].lix[k])
                            {
                                // Each element is listed once, because the goto jumps to the next
                                // element after the first match.
                                nbnde = nbnde + 1;
                                ibnde[nbnde] = i;
                                goto cond0;
                            }
                        }
                    }
                cond0:
                    continue;
                }

                if (nbnde > ibnmax)
                {
                    fw6.WriteLine("     no. of elem. with stress boundary={0}; exceeds limit ibnmax={1}", nbnde, ibnmax);
                    istop = 777;
                    return;
                }
            }                       // end of nitin loop

            if (nbndx != 0)
            {
                for (n = 1; n <= nbnde; n++)
                {
                    iel = ibnde[n];
                    // Boundary elements add their forces to pload1 from pp0, pp and the current
                    // stresses.
                    elem_data[iel].eFbndx(iel, nj, pp0, pp, sig1, ref pload1);
                }

                for (ii = 1; ii <= nnet; ii++)
                {
                    // The forces are negated and kept only at the x and y equations of boundary
                    // nodes; every other equation is cleared.
                    pload1[ii] = -pload1[ii];

                    for (int m = 1; m <= nbndx; m++)
                    {
                        if (ii == ix[ndloc[ibndx[m]] + 1] || ii == ix[ndloc[ibndx[m]] + 2])
                        { goto cond1; }
                    }
                    pload1[ii] = 0.0;
                cond1:
                    continue;
                }
            }

            // pcorr will be the absolute sum of the residual, and app the absolute sum of the
            // applied loads.
            pcorr = 0.0;
            double app = 0.0;
            double gz1 = 0.00001;
            int[] l3 = new int[3];
            double[] xw3 = new double[3], yw3 = new double[3];

            // When ywt0 is above 0.00001, pp0 and the pressure loads in pl columns 2 to 4 are
            // rebuilt each call from the deformed geometry.
            if (ywt0 > gz1)
            {
                for (n = 1; n <= ne; n++)
                {
                    pp0[n] = 0;
                    elem_data[n].ePwp0(n, ref istop, pp0, sigav);
                }
                for (n = 1; n <= nl; n++)
                {
                    pl[n, 2] = 0.0F;
                    pl[n, 3] = 0.0F;
                    pl[n, 4] = 0.0F;
                }
                for (i = 1; i < nl; i++)
                {
                    for (j = 1; j <= 2; j++)
                    {
                        // For consecutive nodes i and i+1 of the pl list, the coordinates include
                        // the current displacements; the y DOF is DOF 3 for 3-DOF nodes.
                        l3[j] = (int)pl[i + j - 1, 1];
                        xw3[j] = x[l3[j]];
                        yw3[j] = y[l3[j]];
                        int nvv = nvar[l3[j]];
                        int ixx1 = ix[ndloc[l3[j]] + 1];
                        int ixy1 = ix[ndloc[l3[j]] + 2];
                        if (nvv == 3) ixy1 = ix[ndloc[l3[j]] + 3];
                        if (ixx1 != 0) xw3[j] = x[l3[j]] + disp[ixx1];
                        if (ixy1 != 0) yw3[j] = y[l3[j]] + disp[ixy1];
                    }

                    double pw1 = Math.Max(0.0, ywt0 - yw3[1]) * unitww;
                    double pw2 = Math.Max(0.0, ywt0 - yw3[2]) * unitww;
                    // Pressure is depth below ywt0 times unitww, zero above it: ywt0 10, y 4 and
                    // 6, unitww 9.81 give pw 58.86 and 39.24, so dy 2 gives pwfx 0.5025*49.05*2 =
                    // 49.3 on each of the two nodes.
                    double pwfx = 0.5025 * (pw1 + pw2) / 2.0 * (yw3[2] - yw3[1]);
                    double pwfy = 0.5025 * (pw1 + pw2) / 2.0 * (xw3[2] - xw3[1]);
                    pl[i, 2] += (float)pwfx;
                    pl[i + 1, 2] += (float)pwfx;
                    pl[i, 4] += -(float)pwfy;
                    pl[i + 1, 4] += -(float)pwfy;
                }

                for (n = 1; n <= nl; n++)
                {
                    // Nodes with two DOFs carry y in DOF 2 (column 3), so the y force moves there
                    // from column 4.
                    if (nvar[(int)pl[n, 1]] == 2)
                    {
                        pl[n, 3] = pl[n, 4];
                        pl[n, 4] = 0.0F;
                    }
                }
            }

            /* Load vector */
            if (nl > 0)
            {
                for (i = 1; i <= nl; i++)
                {
                    // Adds pl columns 2 onward to the node's DOF equations, skipping fixed DOFs.
                    int jj = (int)pl[i, 1];
                    for (j = 1; j <= nvar[jj]; j++)
                    {
                        int ij = ndloc[jj] + j;
                        if (ix[ij] != 0)
                        {
                            pmast[ix[ij]] += pl[i, j + 1];
                            app += Math.Abs(pl[i, j + 1]);
                        }
                    }
                }
            }

            /* other horizontal boundaries */
            for (i = 1; i <= nnet; i++)
            {
                // Gravity load is -gacce times gmy2, and the free-field forces in pload1 are added
                // as well.
                pmast[i] = pmast[i] + (gmy2[i] * (-gacce) + pload1[i]);
                app += Math.Abs(gmy2[i] * (gacce));
            }

            /* check the unbalanced force */
            for (i = 1; i <= nvbndxy; i++)
            {
                // Horizontal equations on the viscous base and at free-field nodes are cleared
                // before the residual is summed.
                k = ix[ndloc[ivbndxy[i]] + 1];
                pmast[k] = 0.0;
            }
            for (i = 1; i <= nbndx; i++)
            {
                k = ix[ndloc[ibndx[i]] + 1];
                pmast[k] = 0.0;
            }
            for (i = 1; i <= nnet; i++)
            {
                pcorr = pcorr + Math.Abs(pmast[i]);
            }            /* pcorr  or  pcorr/app  comparizing */

            n_equations = n_equations + 1;
            d2dMessage = "     time=" + String.Format("{0:f3}", time) + "  steps=" + String.Format("{0}", niter)
                         + "  unbalanced force=" + String.Format("{0:f2}", pcorr) + "  gravity force = " + String.Format("{0:f2}", app);
            fw23.WriteLine("     time, steps, unbal force, gravity force {0:f3}  {1}  {2:f2}  {3:f2}", time, niter, pcorr, app);

            Console.WriteLine("     time, steps, unbal force, gravity force {0:f3}  {1}  {2:f2}  {3:f2}", time, niter, pcorr, app);

            // With igacc 0, a residual larger than the applied loads sets istop 1, which ends the
            // time loop.
            if (pcorr > app && igacc == 0)
            {
                istop = 1;
                fw23.WriteLine("Calculation terminated due to unbalanced force > gravity force ___________________!!!");
            }
        }

        /// <summary>
        /// vbndxy: forces boundary (viscous boundary); used in iteration;
        /// also computes the node forces acting on the damping dashpots
        /// </summary>
        private void vbndxy(int ini_vbndxy, ref int istop, int num,
                            string filename, StreamWriter fw6)
        {
            int i, nd;
            // The first call builds jx, nnet0, the tributary widths and the dashpots; later calls
            // only form loads.
            if (ini_vbndxy == 0)
            {
                ini_vbndxy = 1;
                nvbndxy = 0;
                /* ereate a new jx[] ... to take care sub-trings of nodes along the bottom */
                for (i = 1; i <= ixmax; i++)
                {
                    // jx starts as a copy of ix, and then each viscous node's x entry is cleared.
                    jx[i] = ix[i];
                }

                for (i = 1; i <= nnodes; i++)         /* find out all the nodes with v-h boundary conditions */
                {
                    if (ixx[i] == -2)
                    {
                        nvbndxy++;
                        ivbndxy[nvbndxy] = i;
                        jx[ndloc[i] + 1] = 0;      /* forced "0" to Jx for removing the node from the free DOF set */
                    }
                }

                for (i = 1; i <= ixmax; i++)
                {
                    // Remaining equations are renumbered 1, 2, 3 in the order of ix positions,
                    // giving the reduced numbering with nnet0 equations.
                    if (jx[i] > 0)
                    {
                        nnet0++;
                        jx[i] = nnet0;      /* convert the ix for nodes with x-fixed, y-viscous into Jx; the same as ix[] of the sub-lattice */
                    }
                    dashpot[i] = 0.0;       //to avoid undefined value (small number) in the small matrix during decomposition time
                }
                for (i = 1; i <= nvbndxy; i++)
                {
                    // Tributary width along x from the neighbours in list order: nodes at x 0, 2
                    // and 6 give 1, 3 and 2.
                    if (i == 1)
                    {
                        dx_vbndxy[i] = 0.5 * (x[ivbndxy[i + 1]] -
                                              x[ivbndxy[i]]);
                    }
                    else if (i == nvbndxy)
                    {
                        dx_vbndxy[i] = 0.5 * (x[ivbndxy[i]] -
                                              x[ivbndxy[i - 1]]);
                    }
                    else
                    {
                        dx_vbndxy[i] = 0.5 * (x[ivbndxy[i + 1]] -
                                              x[ivbndxy[i - 1]]);
                    }
                }

                for (i = 1; i <= nvbndxy; i++)
                {
                    nd = ix[ndloc[ivbndxy[i]] + 1];
                    // Dashpot rho*vs*width on the node's horizontal equation; a width of 0 or less
                    // (nodes not in increasing x) sets istop 888.
                    dashpot[nd] = rho * vs * dx_vbndxy[i];
                    if (dx_vbndxy[i] <= 0.0)
                    { fw6.WriteLine("*** ERROR: effective area at viscous base ={0}", dx_vbndxy[i]); istop = 888; return; }
                }

                // The limit is checked after the lists are filled; istop 888 ends the run.
                if (nvbndxy > vbnmax)
                {
                    fw6.WriteLine("     no. of nodes on viscous boundary={0}; exceeds limit vbnmax={1}", nvbndxy, vbnmax);
                    istop = 888;
                    return;
                }

                fw6.WriteLine("    number of nodes on viscous boundary = {0} ", nvbndxy);

            }                       /* if (ini_vbndxy==0) */

            /* Load vector for viscous boundary conditions */
            for (i = 1; i <= ixmax; i++)
            {
                // Clears all boundary loads, including any free-field forces fbndx left, before
                // the viscous loads are written.
                pload1[i] = 0.0;
            }

            /* time segmentation (t<tm) : nrvsub=nivsub----------------*/
            int lit = niter - (num - 1) * (nrvsub + 1);

            for (i = 1; i <= nvbndxy; i++)
            {
                int n = ivbndxy[i];
                int nb;

                nb = ix[ndloc[n] + 1];

                double vwave2 = 0.0;
                // Delay from the distance between xy0 and the node at speed v_wave, counted in
                // input intervals of dtime: 100 at 500 over 0.02 gives 10.
                double dij = Math.Abs(xy0 - x[ivbndxy[i]]) / v_wave;
                int dt_index = (int)(dij / dtime);
                int time_index = num - dt_index;

                // Before the delayed wave arrives (time_index below 1), the node gets no load.
                if (time_index >= 1)
                {
                    double dt0 = (velox0[time_index + 1] - velox0[time_index]) / (nrvsub + 1);
                    // Linear interpolation within the input interval by sub-step lit: nrvsub 3 and
                    // lit 2 give the midpoint of velox0[10] and velox0[11]; lit nrvsub+1 takes the
                    // next value exactly.
                    vwave2 = velox0[time_index] + dt0 * lit;
                    if (lit == nrvsub + 1)
                        vwave2 = velox0[time_index + 1];
                }

                // Force equals dashpot coefficient times the interpolated velocity.
                pload1[nb] = rho * vs * vwave2 * dx_vbndxy[i];
            }
        }
        #endregion

        private void postStatic(int npost, StreamWriter fw6, StreamWriter fw23)
        {
            int i, iel;

            // Static passes use kntst as the step number, from 2 up to npost; the do-while makes
            // at least one pass.
            int kntst = 2;
            do
            {
                for (i = 1; i <= maxak; i++)
                {
                    ak[i] = 0.0;
                    ak0[i] = 0;
                }

                // Motion is cleared, so the solves below carry no inertia or damping.
                for (i = 1; i <= ixmax; i++)
                {
                    acce[i] = 0.0;
                    velo[i] = 0.0;
                    gmass[i] = 0.0;
                    gmy2[i] = 0.0;
                    aa1[i] = 0.0;               /* temp storage */
                    aa2[i] = 0.0;               /* temp storage */
                }

                for (iel = 1; iel <= ne; iel++)
                {
                    elem_data[iel].elemS(iel);
                    elem_data[iel].setup(nbf, lband, ref gmy2, ref gmassx, ref gmassy, ref gmass, ref ak, ref gmass0, ref ak0);
                }

                for (i = 1; i <= ixmax; i++)
                {
                    pmast[i] = 0.0;
                    pload1[i] = 0.0;
                }

                for (iel = 1; iel <= ne; iel++)
                {
                    elem_data[iel].Eload0(iel, nj, pp0, pp, sig1, ref pmast);
                }

                // With nitin already set, fbndx only adds the boundary, pressure and gravity loads
                // and may set istop.
                fbndx(ref istop, kntst, time, gmy2, fw6, fw23);

                /* -------------------------------------------------------------------*/
                double alin = 1.0e-08;
                // Solves the stiffness alone against the residual, with no Wilson terms.
                if (nbf != 4)
                    S2d05.MatrixRoutines.dfband(ak, pmast, nnet, lband, 1, ref alin, det, jexp, 0); /* Gauss elim., S2d05 computed [k x k x band] simultaneous equations */
                else if (nbf == 4)
                {
                    // For nbf 4 the load is copied through pload0 into the reduced numbering:
                    // reduced equation jx[m] gets the value of full equation ix[m].
                    for (int m = 1; m <= ixmax; m++)
                    {
                        pload0[m] = pmast[m];      /*Temporary load storage*/
                    }
                    for (int m = 1; m <= ixmax; m++)
                    {
                        if (jx[m] != 0)
                        {
                            pmast[jx[m]] = pload0[ix[m]];
                        }
                    }

                    // Solves with the reduced stiffness of size nnet0.
                    S2d05.MatrixRoutines.dfband(ak0, pmast, nnet0, lband, 1, ref alin, det, jexp, 0);

                    for (int m = 1; m <= ixmax; m++)
                    {
                        pload0[m] = pmast[m];
                        pmast[m] = 0.0;
                    }
                    for (int m = 1; m <= ixmax; m++)
                    {
                        if (jx[m] != 0)
                        {
                            // Maps the result back; viscous-base horizontal equations have no jx
                            // entry and keep a zero increment.
                            pmast[ix[m]] = pload0[jx[m]];
                        }
                    }
                }
                /* -------------------------------------------------------------------*/
                for (i = 1; i <= ixmax; i++)
                {
                    // The static increment is added to the displacements.
                    disp[i] = disp[i] + pmast[i];
                }

                // Element update as in the time loop, with kntst in place of niter.
                for (iel = 1; iel <= ne; iel++)
                {
                    imtypg = elem_data[iel].imtypg;
                    imtype = elem_data[iel].imtype;
                    elem_data[iel].eDisp(disp, velo);

                    int icon0 = 5;

                    if (imtypg == 5)
                    {
                        elem_data[iel].eForce1d(iel, ref sig1, fw6);
                    }
                    else
                    {
                        if (ichang == 0 || imtypg == 3)
                        {
                            elem_data[iel].eStrain0(icon0, ref strn1[iel, nsig], ref eps);
                        }
                        else
                        {
                            //ppr: pwp uses effective stress ratio for STC and LIQ soil types == (p-u1)/p_ave;

                            double gamold = strn1[iel, nsig];
                            int id_skeleton_curve = 0;

                            elem_data[iel].eStrain0(icon0, ref strn1[iel, nsig], ref eps);
                            strnmx[iel, 0] = Math.Max(strnmx[iel, 0],
                                Math.Sqrt((eps[1] - eps[2]) * (eps[1] - eps[2]) + eps[3] * eps[3]));

                            elem_data[iel].eHarden_model(iel, ref id_skeleton_curve, sig1[iel, nsig], ppr, cycl, fw6);
                            if (id_skeleton_curve == 0)
                            {
                                elem_data[iel].eHyper_model(iel, kntst, sig1[iel, nsig], ppr, sigav, fw6);
                            }

                            /*backbone curve                        */
                            if (time < timepp)
                                ePwp(kntst, iel, imtype, imtypg, gamold, eps[3], sig1[iel, nsig], fw23);

                            /* 
                            *       calculate maximum sig' value found so far for every
                            *       integration point
                            */
                            pwpmax(kntst, iel, imtypg);

                        }               /* controls whether no pwp is done or pwp is done */

                        for (icon0 = 1; icon0 <= 4; icon0++)
                        {
                            elem_data[iel].eStrainG(iel, nj, icon0, ref strn1, ref deps);

                            elem_data[iel].eStress(iel, nj, icon0, deps, strnmx, ref sig1, sigav, ppi, ppr);
                        }
                        elem_data[iel].eStress(iel, nj, 5, deps, strnmx, ref sig1, sigav, ppi, ppr);
                        elem_data[iel].eUpmesh(imsh, iel, disp);
                    }
                }               /* loop end of elements*/
                // Next static pass.
                kntst++;
            }
            while (kntst <= npost);
        }

        ///settlement of soils from cyclic volume water loss or pore water pressure
        private void settle(int lband, StreamWriter fw6)
        {
            int i, j, id1, id2;
            double s1, s2;

            for (i = 1; i <= ixmax; i++)
            {
                pmast[i] = 0;
            }

            for (i = 1; i <= maxak; i++)
            {
                ak[i] = 0;
            }

            /* skip the far edges of NZ soil models */
            for (i = 1; i <= ne; i++)
            {
                // For non-group-5 elements, corner nodes with two DOFs whose x is free and y fixed
                // are switched to x fixed and y free for this solve: lix 40, 0 becomes 0, 40.
                if (elem_data[i].imtypg != 5)
                {
                    for (j = 1; j <= 4; j++)
                    {
                        int li = ico[i, j];
                        if (nvar[li] != 3 && ix[ndloc[li] + 1] > 0 && ix[ndloc[li] + 2] == 0)
                        {
                            elem_data[i].lix[2 * j] = elem_data[i].lix[2 * j - 1];
                            elem_data[i].lix[2 * j - 1] = 0; /* Hor. fixed only at far ends */

                        }
                    }
                }
            }

            for (i = 1; i <= ne; i++)
            {
                // Each element adds a stiffness and a load built from vol and ppr.
                elem_data[i].eSettle(i, nj, lband, vol, ppr, ref pmast, ref ak);
            }

            double alin = 1.0e-08;
            // Solves the settlement system in place in pmast.
            S2d05.MatrixRoutines.dfband(ak, pmast, nnet, lband, 1, ref alin, det, jexp, 0); /* Gauss elim., S2d05 computed [k x k x band] simultaneous equations */

            fw6.WriteLine("     ");
            fw6.WriteLine("     ");
            fw6.WriteLine("     **** Deformations from cyclic volume change or consolidation of dynamic PWP *********");
            fw6.WriteLine("     Node  Displacements(x, y)  [Note: F.F. boundary is changed to x-fixed, y-free herein]");
            for (i = 1; i <= nnodes; i++)
            {
                id1 = ix[ndloc[i] + 1];
                id2 = ix[ndloc[i] + 2];
                if (nvar[i] == 3)
                    id2 = ix[ndloc[i] + 3];
                s1 = 0.0;
                s2 = 0.0;
                if (id1 != 0)
                {
                    s1 = pmast[id1];
                }
                if (id2 != 0)
                {
                    s2 = pmast[id2];
                }
                // For switched nodes the value solved at the x equation is printed as the y
                // displacement, matching the lix swap.
                if (nvar[i] != 3 && id1 > 0 && id2 == 0)
                {
                    s2 = s1;
                    s1 = 0.0;
                }

                fw6.WriteLine("     {0}     {1:f4}     {2:f4}", i, s1, s2);
            }
        }

        private void resp2d(int ires, int nj, int niter, double dt, double time, double px0, double py0,
                            double[,] sig, double[,] strn, StreamWriter fw6, StreamWriter fw8)
        {

            /* output time history*/
            int i, j, n;
            double temp0, acce1, veloc;
            int m;
            string pout;
            // m 5 selects the element-level set, columns 13 to 15, for element outputs.
            m = 5;        /*s  mat group for other materials */
            n = 0;        /*set to 1 when Peak at Gepeak (last point)*/
            // ires 1 only updates peaks, 2 only writes headings, and 0 writes a row when due and
            // then updates peaks.
            switch (ires)
            {
                case 1:
                    goto cond12;
                case 2:
                    goto cond13;
                default:
                    break;
            }

            temp0 = 0.0;
            // On the first step the next output time is one dtime ahead.
            if (niter == 1)
                time1 = dtime;
            // With dtime 0.02, time 0.01 skips to the peaks; time 0.02 writes a row and moves
            // time1 to 0.04; a step past time1 without hitting it also writes and advances.
            if (Math.Abs(time - time1) < 1e-8)
            {
                time1 = time1 + dtime;
            }
            else
            {
                if (time < time1 && n == 0) goto cond12;
                time1 = time1 + dtime;
            }

            /*   output after each dtime   */
            pout = time.ToString();
            // Node and base columns come first, in npout order, which is also the order of the
            // headings.
            for (n = 1; n <= nnpout; n++)
            {
                if (npout[n, 2] >= 0)
                {
                    // Codes 7 and 8 give the base acceleration in g without a node.
                    if (npout[n, 2] == 7)
                    {
                        temp0 = px0 / (gacce);  //gacce=1g
                        pout = pout + "," + String.Format("{0:f4}", temp0);
                    }
                    else if (npout[n, 2] == 8)
                    {
                        temp0 = py0 / (gacce);
                        pout = pout + "," + String.Format("{0:f4}", temp0);
                    }
                    else
                    {
                        // Codes 1 to 3 read the node's first DOF, codes 4 to 6 its last DOF (y).
                        j = nvar[Math.Abs(npout[n, 1])];
                        int k = 1;
                        if (npout[n, 2] >= 4)
                            k = j;
                        int nii = ix[ndloc[Math.Abs(npout[n, 1])] + k];

                        double cx = 0.0;
                        if (k == 1)
                            cx = px0;
                        if (k == j)
                            cx = py0;

                        // cx is the base acceleration in that direction, taken as 0 when nbf is
                        // below 0.
                        if (nbf < 0) cx = 0.0;
                        temp0 = 0.0;
                        // A fixed DOF reports only its acceleration, as the base value in g; a
                        // free DOF gives relative displacement or velocity, or absolute
                        // acceleration (acce + cx) in g.
                        if (nii == 0)
                        {
                            if (npout[n, 2] == 3 || npout[n, 2] == 6)
                            {
                                temp0 = cx / gacce;
                            }
                        }
                        else if (nii != 0)
                        {
                            if (npout[n, 2] == 1 || npout[n, 2] == 4)
                            {
                                temp0 = disp[nii];
                            }
                            if (npout[n, 2] == 2 || npout[n, 2] == 5)
                            {
                                temp0 = velo[nii];/* TIME HISTORY OF ABS VELOCITY */
                            }
                            if (npout[n, 2] == 3 || npout[n, 2] == 6)
                            {
                                temp0 = (acce[nii] + cx) / gacce;
                            }
                        }
                        pout = pout + "," + String.Format("{0:f8}", temp0);
                    }
                }
            }

            // Element columns follow the node columns; codes -1 to -8 read stresses, strains in
            // percent, ppr or vol.
            for (n = 1; n <= nnpout; n++)
            {
                if (npout[n, 2] < 0)
                {
                    i = Math.Abs(npout[n, 1]);
                    imtypg = mgroup[nmtype[i]];
                    temp0 = 0.0;
                    // Group 5 elements read sig columns 1, 2, 3 and 5 for codes -1 to -4.
                    if (imtypg == 5)
                    {
                        if (npout[n, 2] == -1)
                        {
                            temp0 = sig[i, 1];
                        }
                        if (npout[n, 2] == -2)
                        {
                            temp0 = sig[i, 2];
                        }
                        if (npout[n, 2] == -3)
                        {
                            temp0 = sig[i, 3];
                        }
                        if (npout[n, 2] == -4)
                        {
                            temp0 = sig[i, 5];  /* 1D activity factor output */
                        }
                    }
                    else
                    {
                        if (npout[n, 2] == -1)
                        {
                            temp0 = sig[i, (m - 1) * 3 + 1];
                        }
                        if (npout[n, 2] == -2)
                        {
                            temp0 = strn[i, (m - 1) * 3 + 3] * 100;
                        }
                        if (npout[n, 2] == -3)
                        {
                            temp0 = sig[i, (m - 1) * 3 + 3];
                        }
                        if (npout[n, 2] == -4)
                        {
                            temp0 = ppr[i];
                        }
                        if (npout[n, 2] == -5)
                        {
                            temp0 = sig[i, (m - 1) * 3 + 2];
                        }
                        if (npout[n, 2] == -6)
                        {
                            temp0 = strn[i, (m - 1) * 3 + 1] * 100;
                        }
                        if (npout[n, 2] == -7)
                        {
                            temp0 = strn[i, (m - 1) * 3 + 2] * 100;
                        }
                        if (npout[n, 2] == -8)
                        {
                            temp0 = vol[i];
                        }
                    }
                    pout = pout + "," + String.Format("{0:f3}", temp0);
                }
            }
            fw8.WriteLine("{0}", pout);


        /* save PEAK */
        cond12:

            for (i = 1; i <= nnodes; i++)
            {
                // Peaks per equation keep the signed value of largest magnitude; accemx holds
                // absolute acceleration in g.
                j = nvar[i];

                for (n = 1; n <= j; n++)
                {
                    m = ix[ndloc[i] + n];
                    if (m != 0)
                    {
                        acce1 = 0.0;
                        if (n == 1) acce1 = px0;
                        if (n == j) acce1 = py0;
                        if (nbf < 0) acce1 = 0.0;

                        veloc = (acce[m] + acce1) / gacce;

                        if (Math.Abs(dispmx[m]) < Math.Abs(disp[m]))
                            dispmx[m] = disp[m];
                        if (Math.Abs(accemx[m]) < Math.Abs(veloc))
                            accemx[m] = veloc;

                    }
                }
            }

            // Element peaks use set 5 (columns 13 to 15), or set 1 for group 5, and the peak
            // arrays store them in columns 1 to 3.
            for (i = 1; i <= ne; i++)
            {
                int icon0 = 5;
                imtypg = mgroup[nmtype[i]];
                if (imtypg == 5)
                    icon0 = 1;
                for (j = 1; j <= nj; j++)
                {
                    if (Math.Abs(sigmx[i, j]) < Math.Abs(sig[i, (icon0 - 1) * 3 + j]))
                        sigmx[i, j] = sig[i, (icon0 - 1) * 3 + j];

                    if (Math.Abs(strnmx[i, j]) < Math.Abs(strn[i, (icon0 - 1) * 3 + j]))
                        strnmx[i, j] = strn[i, (icon0 - 1) * 3 + j];
                }
            }

            for (i = 1; i <= ne; i++)
            {
                // For netype 5 elements, sigmx column 0 keeps the ratio (sig[i,nsig] - sigav[i,3])
                // / sigav[i,2] of largest magnitude.
                if (netype[i] == 5)
                {
                    double tempH = (sig[i, nsig] - sigav[i, 3]) / sigav[i, 2];

                    if (Math.Abs(sigmx[i, 0]) < Math.Abs(tempH))
                    {
                        sigmx[i, 0] = tempH;	/* strain held in sigmax(i,0) for 1D */
                    }
                }
            }           /* interim output points */

            return;

            /* output 1D time histories onto a single external file named *.csv */
        cond13:
            temp0 = 0.0;
            // Heading block: column 1 is time and the rest follow the row order used for ires 0.
            fw8.WriteLine("   ===================   Time History Data  ====================");
            fw8.WriteLine("   Note:  Acceleration is absolute, Displacement and Velocity are relative to the model base.");
            fw8.WriteLine("\t\t\t\t\t\t\t\t\t  ");

            /* headings */
            j = 1;
            fw8.WriteLine("Column 1 , time (sec) ");


            // Headings for node and base codes are written first, then those for element codes, so
            // the column numbers j match the data rows.
            for (n = 1; n <= nnpout; n++)
            {
                if (npout[n, 2] >= 0)
                {
                    j++;
                    if (npout[n, 2] == 1)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Displacement-x  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == 2)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Velocity    -x  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == 3)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Acceleration-x  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == 4)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Displacement-y  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == 5)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Velocity    -y  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == 6)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Acceleration-y  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == 7)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Base Acceleration-x ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == 8)
                        fw8.WriteLine("Column {0} , Node, {1}, {2}=Base Acceleration-y ", j, npout[n, 1], npout[n, 2]);

                    else
                    {
                        fw8.WriteLine("node/elem {0} ERROR - invalid response code assigned {1}", npout[n, 1], npout[n, 2]);
                    }
                }               /* positive npout[][2] */
            }

            for (n = 1; n <= nnpout; n++)
            {
                if (npout[n, 2] < 0)
                {
                    j++;
                    if (npout[n, 2] == -1)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Stress (sig-x) or Bending Moment(mx0) ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == -2)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Shear Strain(%)(gamxy)/Axial Force(Ta)", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == -3)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Shear Stress (tauxy)/Shear Force(sh)  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == -4)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Pore Pressure Ratio(ppr)/B. Mom(mxj)  ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == -5)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Stress (sig-y)                        ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == -6)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Normal strain (%) (eps-x)             ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == -7)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Normal strain (%) (eps-y)             ", j, npout[n, 1], npout[n, 2]);
                    else if (npout[n, 2] == -8)
                        fw8.WriteLine("Column {0} , Element, {1}, {2}=Volumetric strain (%)                 ", j, npout[n, 1], npout[n, 2]);
                    else
                    {
                        fw8.WriteLine("node/elem {0} ERROR - invalid response code assigned {1}", npout[n, 1], npout[n, 2]);
                    }

                }
            }

            // The final line numbers the columns 1 to nnpout + 1.
            pout = "1";
            for (i = 2; i <= nnpout + 1; i++)
            {
                pout = pout + "," + i.ToString();
            }
            fw8.WriteLine("\t\t\t");
            fw8.WriteLine(" {0}", pout);
        }

        private void out2d(int iop, double py0, double px0, double[] aa1, double[] aa2, double[,] bb1, double[,] bb2,
                            StreamWriter fw6, StreamWriter fw12, StreamWriter fw13)
        {
            double aij;
            int i, j, iapo = 0;
            double[] a = new double[7], d = new double[7], eij = new double[7];

            fw6.WriteLine("  ==============================================================================================================");
            // iop 2 prints the instant state, 3 the end state and 1 the peaks.
            if (iop == 2)
                fw6.WriteLine("         instant dynamic response (except PEAKgamm_max) at time {0:f4} sec", time);
            if (iop == 3)
                fw6.WriteLine("    state at the end of earthquake, except PEAKgamm_max, including static @ time={0:f4} sec", time);
            if (iop == 1)
                fw6.WriteLine("         peak dynamic response between  0.0 to {0:f4} sec", time);
            /* to provide element results at the end of quake */
            if (iop == 3)
            {
                // The end state is printed like an instant table, but iapo 99 also records PSPA
                // values, starting from an empty list.
                iop = 2;
                iapo = 99;
                iPSPA = 0;
            }

            /* prepare two scenario results file; max results and instance results at a specified time ... 0 timer*/
            fw12.WriteLine("{0}, {1}", nnodes, time);
            // The first line of each result file gives the count and the time.
            fw13.WriteLine("{0}, {1}", ne, time);

            fw6.WriteLine("  ==============================================================================================================");
            fw6.WriteLine("  --------------------------------------------------------------------------------------------------------------------------");
            if (iop == 1)
                fw6.WriteLine("node  disp-x  disp-y  acc-x(g) acc-y(g) elem sig-x(mx0) sig-y(ta) tauxy(sh.) gamm_xy%(mj) DynStressRatio  vol(%) ppr(FSliq)");
            if (iop == 2)
                fw6.WriteLine("node  disp-x  disp-y  acc-x(g) acc-y(g) elem sig-x(mx0) sig-y(ta) tauxy(sh.) gamm_xy%(mj) PEAKgamm_max(%) vol(%) ppr(FSliq)");
            fw6.WriteLine("  --------------------------------------------------------------------------------------------------------------------------");

            double ssx = 0.0,
                    pppr = 0.0;

            // One loop covers nodes and elements together; for i up to min(nnodes, ne), both are
            // printed on one line.
            int icon0 = Math.Max(nnodes, ne);

            int pprr = 0;
            for (i = 1; i <= ne; i++)
            {
                // If any element uses a model of 2 or more, non-active elements print 9.9 in the
                // ratio column.
                if (emat[nmtype[i], 9] >= 2.0) pprr = 1;
            }

            for (i = 1; i <= icon0; i++)
            {
                if (i <= nnodes)
                {

                    a[1] = 0.0;
                    a[2] = 0.0;
                    int ndf = nvar[i];
                    // j1 is the x equation and j2 the y equation, DOF 3 for 3-DOF nodes; a 0 means
                    // fixed.
                    int j1 = ix[ndloc[i] + 1];
                    int j2 = ix[ndloc[i] + 2];

                    if (ndf == 3)
                        j2 = ix[ndloc[i] + 3];

                    if (j1 != 0) a[1] = aa1[j1];
                    if (j2 != 0) a[2] = aa1[j2];

                    // A fixed DOF reports the base acceleration in g, or 0 when nbf is below 0.
                    if (j1 == 0) eij[1] = px0 / gacce;
                    if (j2 == 0) eij[2] = py0 / gacce;        //absolut acc of Fixed-Point

                    if (iop != 2)
                    {
                        // Peak arrays are already in g; instant values add the base acceleration
                        // and divide by gacce.
                        if (j1 != 0) eij[1] = aa2[j1];
                        if (j2 != 0) eij[2] = aa2[j2];
                    }
                    else
                    {
                        if (j1 != 0) eij[1] = (aa2[j1] + px0) / gacce;
                        if (j2 != 0) eij[2] = (aa2[j2] + py0) / gacce;
                    }

                    if (nbf < 0 && j1 == 0) eij[1] = 0.0;
                    if (nbf < 0 && j2 == 0) eij[2] = 0.0;

                    /* record for PSPA, it is additional then the normal result file */
                    if (iop == 1 || iapo == 99)
                    {
                        // For peaks and the end state, node codes 1, 3, 4 and 6 are copied into
                        // the PSPA list.
                        for (int kx = 1; kx <= nnpout; kx++)
                        {
                            if (npout[kx, 1] <= i && npout[kx, 1] >= i)
                            {
                                if (npout[kx, 2] > 0)
                                {
                                    iPSPA = iPSPA + 1;
                                    rPSPA[iPSPA, 1] = npout[kx, 1];
                                    if (npout[kx, 2] == 1) { tPSPA[iPSPA] = "DIS-X"; rPSPA[iPSPA, 2] = a[1]; }
                                    if (npout[kx, 2] == 4) { tPSPA[iPSPA] = "DIS-Y"; rPSPA[iPSPA, 2] = a[2]; }
                                    if (npout[kx, 2] == 3) { tPSPA[iPSPA] = "ACC-X"; rPSPA[iPSPA, 2] = eij[1]; }
                                    if (npout[kx, 2] == 6) { tPSPA[iPSPA] = "ACC-Y"; rPSPA[iPSPA, 2] = eij[2]; }
                                }
                            }
                        }
                    }               /* distinguish output if(iop==1) for, PSPA file */

                    // Nodes numbered above ne have no element part.
                    if (i > ne)
                    {
                        fw6.WriteLine("  {0}  {1:f4}  {2:f4}  {3:f4}  {4:f4}",
                        i, a[1], a[2], eij[1], eij[2]);                  /*fw6, all results */
                        fw12.WriteLine("  {0},  {1:f4},  {2:f4},  {3:f4},  {4:f4}",
                        i, a[1], a[2], eij[1], eij[2]);                  /*ns2.v2.02*/
                        continue;
                    }
                }



                imtypg = mgroup[nmtype[i]];                     /* a preparation of ga[] in Peak or LQ soil */
                int ic1 = 5;
                // Peaks come from columns 1 to 3 because the peak arrays have only nj+1 columns;
                // instant values use set 5 except for group 5.
                if (iop == 1 || imtypg == 5)
                    ic1 = 1;
                for (j = 1; j <= 3; j++) d[j] = bb1[i, (ic1 - 1) * 3 + j];

                ssx = 0;
                // Shear strain in percent, not for group 5.
                if (imtypg != 5)
                    ssx = 100 * bb2[i, (ic1 - 1) * 3 + 3];    /* not for 1-D, strain y/(2*PI)/100 percent */
                pppr = ppr[i];

                /* dynamic sig1y/0.8 or ppr in different model: 9 10 18 19 */
                int a_active = 0;

                // For groups 1 and 4 with model 2 or more, the column shows (15/cycl)^(1/alpha)
                // instead of ppr: cycl 7.5 and alpha 1 give 2, while small cycl values hit the 9.9
                // limit.
                if (imtypg == 1 || imtypg == 4)
                {
                    if (emat[nmtype[i], 9] >= 2.0)
                    {
                        a_active = 1;
                        double tmp_1 = Math.Max(0.1, cycl[i]);
                        double tmp_2 = emat[nmtype[i], 17];
                        if (tmp_2 <= 0.0)
                        {
                            fw6.WriteLine("emat(17)<=0 is set to 1.0 for mat {0}", nmtype[i]);
                            tmp_2 = 1.0;
                        }
                        pppr = Math.Pow((15.0) / tmp_1, (1.0 / tmp_2));

                        // A zero or negative emat column 12 prints 9.9.
                        if (emat[nmtype[i], 12] <= 0.0)
                            pppr = 9.9; /*for single model: organic clay*/
                        pppr = Math.Min(9.9, pppr); /* limit for PSPA temporarily*/
                        goto cond1;
                    }
                }

                if (pprr == 1) pppr = 9.9; //[=v2004], do not check emat[nmtype[i]][9]]) == 1, here

            cond1:

                aij = strnmx[i, 0] * 100.0;
                // aij is the peak shear strain in percent for instant tables, and the 1-D peak
                // ratio sigmx[i,0] for the peak table.
                if (iop == 1)
                    aij = sigmx[i, 0];

                if (iop == 1 || iapo == 99)
                {
                    // Element codes -1 to -8 are copied into the PSPA list with their labels,
                    // together with the table time.
                    rPSPA[0, 2] = time;
                    for (int kx = 1; kx <= nnpout; kx++)
                    {
                        if (npout[kx, 1] <= i && npout[kx, 1] >= i)
                        {
                            if (npout[kx, 2] < 0)
                            {
                                iPSPA = iPSPA + 1;
                                rPSPA[iPSPA, 1] = npout[kx, 1];

                                if (npout[kx, 2] == -1)
                                {
                                    tPSPA[iPSPA] = "sig-x(mom.)";
                                    rPSPA[iPSPA, 2] = d[1];
                                }
                                if (npout[kx, 2] == -2)
                                {
                                    tPSPA[iPSPA] = "gamm_xy(Ta)";
                                    rPSPA[iPSPA, 2] = ssx;
                                    if (imtypg == 5) rPSPA[iPSPA, 2] = d[2];
                                }
                                if (npout[kx, 2] == -3)
                                {
                                    tPSPA[iPSPA] = "tau_xy(sh.)";
                                    rPSPA[iPSPA, 2] = d[3];
                                }
                                if (npout[kx, 2] == -4)
                                {
                                    tPSPA[iPSPA] = "ppr(FSliq)";
                                    rPSPA[iPSPA, 2] = pppr;
                                }
                                if (npout[kx, 2] == -5)
                                {
                                    tPSPA[iPSPA] = "Stress_Y";
                                    rPSPA[iPSPA, 2] = d[2];
                                }
                                if (npout[kx, 2] == -6)
                                {
                                    tPSPA[iPSPA] = "PEAKgamm_max[1]&DynStressRatio[2nd-set]";
                                    rPSPA[iPSPA, 2] = aij;
                                }
                                if (npout[kx, 2] == -7)
                                {
                                    tPSPA[iPSPA] = "Strain-Y";
                                    rPSPA[iPSPA, 2] = strnmx[i, 2] * 100.0;
                                }
                                if (npout[kx, 2] == -8)
                                {
                                    tPSPA[iPSPA] = "Strn_vol";
                                    rPSPA[iPSPA, 2] = vol[i];
                                }
                            }
                        }
                    }
                }               /* distinguish output if(iop==1) for, PSPA file */

                // Nodes numbered up to nnodes share a line with element i; the last column label
                // says ppr or FSLiq depending on a_active.
                if (i <= nnodes)
                {
                    if (imtypg == 5)        /* 1D unistrata. */
                    {
                        fw6.WriteLine("  {0}  {1:f4}  {2:f4}  {3:f4}  {4:f4}        {5}  {6:f2}  {7:f2}  {8:f2}",
                        i, a[1], a[2], eij[1], eij[2], i, d[1], d[2], d[3]);

                    }
                    else if (a_active == 0)
                    {
                        fw6.WriteLine("  {0}  {1:f4}  {2:f4}  {3:f4}  {4:f4}        {5}  {6:f2}  {7:f2}  {8:f2}  {9:f3}  {10:f3}  {11:f2}  {12:f2}  ppr",
                        i, a[1], a[2], eij[1], eij[2], i, d[1], d[2], d[3], ssx, aij, vol[i], pppr);
                    }
                    else if (a_active == 1)
                    {
                        fw6.WriteLine("  {0}  {1:f4}  {2:f4}  {3:f4}  {4:f4}        {5}  {6:f2}  {7:f2}  {8:f2}  {9:f3}  {10:f3}  {11:f2}  {12:f2}  FSLiq",
                        i, a[1], a[2], eij[1], eij[2], i, d[1], d[2], d[3], ssx, aij, vol[i], pppr);
                    }
                    // The node file o23 or dis gets node rows only.
                    fw12.WriteLine("  {0},  {1:f4},  {2:f4},  {3:f4},  {4:f4}",
                    i, a[1], a[2], eij[1], eij[2]);                  /*ns2.v2.02*/
                }
                else
                {
                    if (imtypg == 5)        /* 1D unistrata */
                    {
                        fw6.WriteLine("                                   {0}  {1:f2}  {2:f2}  {3:f2}",
                        i, d[1], d[2], d[3]);

                    }
                    else if (a_active == 0)
                    {
                        fw6.WriteLine("                                   {0}  {1:f2}  {2:f2}  {3:f2}  {4:f3}  {5:f3}  {6:f2}  {7:f2}  ppr",
                        i, d[1], d[2], d[3], ssx, aij, vol[i], pppr);
                    }
                    else if (a_active == 1)
                    {
                        fw6.WriteLine("                                   {0}  {1:f2}  {2:f2}  {3:f2}  {4:f3}  {5:f3}  {6:f2}  {7:f2}  FSLiq",
                        i, d[1], d[2], d[3], ssx, aij, vol[i], pppr);
                    }

                }               /* different lines for elem. & node */
                // Each element row also goes to the element file, in the same column order as the
                // report.
                fw13.WriteLine("  {0},  {1:f2},  {2:f2},  {3:f2},  {4:f3},  {5:f3},  {6:f2},  {7:f2}",
                i, d[1], d[2], d[3], ssx, aij, vol[i], pppr);                  /* ns2.v2.02*/
            }           /* loop */
        }
    }

} /* end of namespace */

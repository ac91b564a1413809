/*
 * Runs a staged static two-dimensional finite element analysis, writing a text report to the .out
 * file and results to the .dis, .sig, .pr4 and (for excavation) .msh files. The constructor reads
 * the model through layout and then loops over runs, load increments and equilibrium iterations.
 * For each increment, fixadj or fixexc renumbers the active equations into ix, elements are
 * rebuilt, and bandth sizes the band. Each iteration then assembles ak and the load vector, checks
 * imbalance in djudge, solves with dfband and adds the correction to bb. The shared arrays q, bb,
 * dbb, pload, pmast, pp and sig carry state between these steps, so the call order inside the
 * loops matters.
 */
using System;
using System.IO;

namespace S2d05 {
    /// <summary>
    /// Members such as layout, Get_i_runData, Get_prex, runs and the static model arrays are used
    /// without being declared in this class, so they are inherited from getModelData.
    /// </summary>
    class S2d05 : getModelData {

        /// <summary>
        /// ixmax bounds the global degree-of-freedom arrays (ix, q, bb, dbb, pload, pmast), and
        /// nemax bounds the per-element arrays and elemData.
        /// </summary>
        const int ixmax = 65000; const int nemax = 32000;
        /// <summary>
        /// maxsig bounds the Gauss point stress rows in sig, and maxak bounds the banded stiffness
        /// storage that bandth checks as lband*(nnet-1)+1.
        /// </summary>
        const int maxsig = 128000; const int maxak = 2400000;

        #region Variables
        /// <summary>
        /// Static counter raised once per djudge call, so it counts iterations across every run and
        /// increment and across instances.
        /// </summary>
        public static int n_equations = 0;

        /// <summary>
        /// npre is the element count before the current step, nnet the number of active equations,
        /// nesum the number of active elements, lband the band width, njudge the convergence flag
        /// (0 means converged) and nngaus the running Gauss point row passed by reference to the
        /// element routines.
        /// </summary>
        int npre, nnet, nesum, lband, njudge, nngaus;
        /// <summary>
        /// istop is set nonzero by layout, setExc, pload_pp and bandth; the constructor checks it
        /// after these calls and jumps to endLine.
        /// </summary>
        int istop = 0, nstep, n_run;

        /// <summary>
        /// Static status text set at start, on each measured iteration and on errors, so the latest
        /// message can be read after the constructor returns or throws.
        /// </summary>
        public static String s2dMessage;

        /// <summary>
        /// Element stiffness buffer, indexed from 1 for up to 16 element degrees of freedom;
        /// getElemS fills it and setup adds it into ak for one element at a time.
        /// </summary>
        double[,] s = new double[17, 17];

        /// <summary>
        /// Mean normal stress per element, computed in output from the averaged Gauss stresses.
        /// </summary>
        double[] sigm = new double[nemax + 1];
        /// <summary>
        /// Pore pressure per element for the current increment, derived from pp0 at the end of
        /// pload_pp and passed to eload0.
        /// </summary>
        double[] pp = new double[nemax + 1];
        /// <summary>
        /// Base pore pressure per element; pload_pp rewrites it in place, and setExc writes it to
        /// the .msh file.
        /// </summary>
        double[] pp0 = new double[nemax + 1];
        /// <summary>
        /// Averaged sig-x and sig-y per element, stored in columns 1 and 2 by output; pload_pp
        /// reads column 2 when pp0 holds a negative entry.
        /// </summary>
        double[,] sigav = new double[nemax, 3];


        /// <summary>
        /// Gauss point stresses, one row per Gauss point in the order elements appear in ielexc,
        /// with four stress components in columns 1 to 4.
        /// </summary>
        double[,] sig = new double[maxsig + 1, 5];

        /// <summary>
        /// Maps a global degree-of-freedom index to its active equation number; 0 means the degree
        /// of freedom is not in the current system.
        /// </summary>
        int[] ix = new int[ixmax + 1];
        /// <summary>
        /// Right-hand side for dfband, which leaves the solved correction in it; pload0 rebuilds it
        /// from element contributions.
        /// </summary>
        double[] pmast = new double[ixmax + 1];
        /// <summary>
        /// External nodal loads by equation number, filled by pload_pp.
        /// </summary>
        double[] pload = new double[ixmax + 1];
        /// <summary>
        /// Displacements by equation number, carried over from one numbering to the next through jx
        /// indices before each increment.
        /// </summary>
        double[] q = new double[ixmax + 1];
        /// <summary>
        /// Sum of the iteration corrections within the current increment; output adds it to q or
        /// replaces q with it.
        /// </summary>
        double[] bb = new double[ixmax + 1];
        /// <summary>
        /// Last iteration correction; at the start of an increment it is also reused as scratch
        /// space, indexed by jx, to carry q across the renumbering.
        /// </summary>
        double[] dbb = new double[ixmax + 1];
        /// <summary>
        /// Banded global stiffness matrix, cleared and rebuilt by setup on every iteration.
        /// </summary>
        double[] ak = new double[maxak + 1];

        /// <summary>
        /// Element objects indexed by element number, not by position in ielexc; they are rebuilt
        /// each increment so they pick up the new ix.
        /// </summary>
        getElemData[] elemData = new getElemData[nemax + 1];

        #endregion

        /// <summary>
        /// When authorization is false, only the report header is written and no analysis is run.
        /// </summary>
        public S2d05(String file_s2d, bool authorization) {
            String data_file;
            String fileNamePath = file_s2d;

            // TrimEnd removes every trailing character found in the set s, t, a, S, T, A, so
            // "dam.sta" becomes "dam." and the extensions are then appended directly.
            data_file = fileNamePath.TrimEnd('s', 't', 'a', 'S', 'T', 'A');

            System.IO.FileStream fs6 = null;
            // The input is opened before the try block, so if it is missing the exception is
            // raised before any output file is created.
            System.IO.FileStream fsa = new System.IO.FileStream(data_file + "sta", System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.StreamReader fr4 = new System.IO.StreamReader(fsa);

            try {
                // If the .out file cannot be created, the message is set, the reader is closed and
                // the exception is rethrown to the caller.
                fs6 = new System.IO.FileStream(data_file + "out", System.IO.FileMode.Create, System.IO.FileAccess.Write);
            } catch { s2dMessage = " Can not write on " + data_file + "out"; fr4.Close(); throw; }

            System.IO.StreamWriter fw6 = new System.IO.StreamWriter(fs6);

            fw6.WriteLine("       ******************************************************");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       | versat-s2d:  static  2-dimensional                 |");
            fw6.WriteLine("       |              finite element analysis of continua   |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |              Versions 1998/2001/2005/2008/2009/2011|");
            fw6.WriteLine("       |                2012/2013/v.2022.01.15              |");
            fw6.WriteLine("       |                                                    |");

            fw6.WriteLine("       |              copyright (c) 1998-2022 A. Author     |");
            fw6.WriteLine("       |              copyright (c) 1998-2022 e.e.o.        |");
            fw6.WriteLine("       |                 example engineering organization   |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |      input: *.sta; *.prx(optional)                 |");
            fw6.WriteLine("       |     output: *.out; .pr4; .oug; .dis; .sig          |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       |                                                    |");
            fw6.WriteLine("       ******************************************************");

            fw6.WriteLine("       ");
            // Reports the capacity limits maxak and ixmax in the header.
            fw6.WriteLine("    compiled v.2023.01; 400 MB; max size of [K], variables= {0}   {1}", maxak, ixmax);
            try {

            if (authorization) {

                // Static model data would otherwise keep values from an earlier analysis in the
                // same process, so it is cleared before reading.
                getModelData.zeroStaticModelData();
                s2dMessage = "s2d - start message";

                #region Beginning                

                int i, j, k, m, n, p, t, v, ij, iter, nn, ip;

                #endregion


                #region Reading Data

                /* start data read */

                layout(maxsig, ref npre, ref istop, ref n_run, ref pp0, data_file, fr4, fw6);
                // The goto leaves the try block at endLine, so the finally block still closes both
                // streams.
                if (istop > 0) {
                    fw6.WriteLine("stop={0}", istop);
                    goto endLine;
                }

                /* compute the number of nodes in the mesh */

                nesum = getModelData.ne;

                // Starts with the input equation numbering, so ix and jx agree until the first
                // renumbering.
                for (i = 1; i <= getModelData.nmat; i++) {
                    ix[i] = getModelData.jx[i];
                }

                // Each run may add increments; Get_i_runData updates nesum and nstep for run j
                // before any increment starts.
                for (j = 1; j <= n_run; j++) {
                    // nstep from this call is the number of load increments looped over below and
                    // is also the divisor used by pload_pp and output.
                    Get_i_runData(j, ref nesum, npre, ref nstep, pp0, fw6);
                    // setExc only acts when iexc is 1, and it sets istop unless j is 1.
                    setExc(j, getModelData.ne_exc, data_file, fw6);
                    if (istop > 0)
                        goto endLine;
                    // Loads stresses for run j into sig, sigm and sigav before the first increment
                    // of the run.
                    Get_prex(j, npre, ref sig, ref sigm, ref sigav, data_file, fr4, fw6);

                    /* start of load increment */

                    for (k = 1; k <= nstep; k++) {
                        // loop 13  /* start of load increment */
                        for (m = 0; m < bb.Length; m++) {
                            // bb collects only the corrections of this increment, so it restarts
                            // from zero.
                            bb[m] = 0.0;
                        }
                        for (n = 0; n < dbb.Length; n++) {
                            dbb[n] = 0.0;
                        }

                        // Moves q from the old equation numbers to full jx numbering. For example,
                        // a degree of freedom p with ix[p]=7 and jx[p]=12 stores q[7] in dbb[12];
                        // after renumbering gives ix[p]=5, the loop further down sets
                        // q[5]=dbb[12].
                        for (p = 1; p <= getModelData.nmat; p++) {
                            /* label 305 */
                            if (ix[p] != 0) {
                                dbb[getModelData.jx[p]] = q[ix[p]];
                            }
                        } //goto 305
                        // q is cleared so equations that are no longer active do not keep stale
                        // values after the copy back.
                        for (t = 0; t < q.Length; t++) {
                            q[t] = 0.0;
                        }

                        // fixadj returns at once when iexc is 1, and fixexc returns at once
                        // otherwise, so for any increment only one of the two renumbers the
                        // equations.
                        fixadj(k, ref nnet, ref nesum, fw6);

                        fixexc(k, ref nesum, ref nnet, fw6);

                        for (v = 1; v <= getModelData.nmat; v++) {
                            if (ix[v] != 0) {
                                q[ix[v]] = dbb[getModelData.jx[v]];
                            }
                        }
                        for (ij = 0; ij < dbb.Length; ij++) {
                            dbb[ij] = 0.0;
                        }

                        // ielexc lists active elements in the order used for the Gauss rows in
                        // sig; the first nesum entries are rebuilt with the current ix.
                        for (i = 1; i <= nesum; i++) {
                            ip = getModelData.ielexc[i];
                            elemData[ip] = new getElemData(ip, getModelData.ntn, ix);

                            // With imsh equal to 1, each element's coordinates are updated from
                            // the current displacements q.
                            if (getModelData.imsh == 1) {
                                elemData[ip].eUpmesh(ip, ix, q);
                            }
                        }

                        // bandth only raises lband, so it must start from zero for each new
                        // numbering.
                        lband = 0;
                        bandth(nesum, nnet, ref lband, fw6);
                        if (istop > 0) {
                            goto endLine;
                        }

                        // Iterates at most itermx times; the break on njudge==0 ends the increment
                        // early.
                        for (iter = 1; iter <= getModelData.itermx; iter++) {
                            // loop 11   /* start of iteration iter */

                            nngaus = 0;
                            // Clears the whole band storage, including entries beyond the size
                            // used by the current band.
                            for (i = 0; i <= maxak; i++) {
                                ak[i] = 0.0;
                            }
                            for (ij = 0; ij < pload.Length; ij++) {
                                pload[ij] = 0.0;
                            }
                            for (m = 0; m < pmast.Length; m++) {
                                pmast[m] = 0.0;
                            }

                            // Must run before pload0(1), which adds pload into pmast, and before
                            // eload0 reads pp.
                            pload_pp(nesum, k, j, iter, fw6);
                            if (istop > 0)
                                goto endLine;


                            // nngaus was reset above, so getElemS walks the Gauss rows of sig in
                            // the same element order that output and pload0 use.
                            for (n = 1; n <= nesum; n++) {
                                nn = getModelData.ielexc[n];
                                elemData[nn].getElemS(nn, npre, iter, ref nngaus, sig, s);
                                elemData[nn].setup(lband, s, pload, ak);
                            }
                            /* incorporate possible rigid region constraints and point loadsin pload0 */
                            pload0(1, iter, fw6);

                            /* judget convergence */
                            djudge(getModelData.ichang, ref njudge, j, k, iter, nnet, getModelData.itermx, getModelData.rsload, fw6);

                            /* solve the equations */
                            double cc = 2.0e-07, dd = 0.0;
                            int ind = 0;
                            // After the call, the code below treats pmast as the displacement
                            // correction for the nnet equations.
                            MatrixRoutines.dfband(ak, pmast, nnet, lband, 1, ref cc, dd, ind, 0);

                            // dbb keeps only this correction for eload0, while bb adds it to the
                            // running total for the increment.
                            for (i = 1; i <= nnet; i++) {
                                dbb[i] = pmast[i];
                                bb[i] = pmast[i] + bb[i];
                            }

                            // Rebuilds pmast with option 2 after the solve; because djudge ran
                            // before the solve, the converged iteration's correction is still
                            // added to bb before the break.
                            pload0(2, iter, fw6);
                            if (njudge == 0) {
                                break; //goto 513
                            }

                        } // goto 11   /* end of iteration iter */

                        //513
                        output(k, nesum, nnet, data_file, fw6);

                    } //goto 13  /* end of load increment */

                    // The element count at the end of this run becomes the previous count for the
                    // next run.
                    npre = nesum;

                } // goto 12  /* end of run n_run*/
                #endregion

            } //label 1120

        // Label inside the try, so every jump here still closes the .out writer and the .sta
        // reader.
        endLine: ;
            } finally {
                fw6.Close();
                fr4.Close();
            }
        }

#region functions

#region pload_pp
        /* incorporate point loads and water table input
         */

        protected void pload_pp(int nesum, int ilay, int i_run, int niter, StreamWriter fw6) {
            /* modifies pload */
            double small = 0.0001;
            // Index 1 and 2 hold the ends of a load segment; later the same arrays hold up to
            // eight element node coordinates.
            double[] x1 = new double[9 + 1];
            double[] y1 = new double[9 + 1];
            int[] k1 = new int[2 + 1];
            double tl1;

            // Reservoir level for this increment; it defaults to ywt0 and is replaced by a ramped
            // value in reservoir mode.
            double ywt1 = getModelData.ywt0;
            // Water table for this increment, with columns 1 and 2 holding x and y for points 1 to
            // nwatbl.
            double[,] watbl1 = new double[100 + 1, 2 + 1];
            // Starting water table that the target table is ramped from, either the base line at
            // y_min or the table held in runs[i_run - 1].
            double[,] ywh = new double[101, 4];

            // More than 100 points would overflow watbl1, so the run is stopped with istop 201.
            if (getModelData.nwatbl > 100) {
                s2dMessage = "Error: Water table exceeds 100 points; RUN# " + i_run.ToString();
            }

            if( getModelData.nwatbl > 100) {
                istop = 201;
                return;
            }

            int i, ijk, i1, j;
            for (i = 1; i <= getModelData.nwatbl; i++) {
                watbl1[i, 1] = getModelData.watbl[i, 1];
                watbl1[i, 2] = getModelData.watbl[i, 2];
            }

            // In reservoir mode (ywt0 at least small), each water table point is moved gradually
            // from the starting table toward its input level.
            if (getModelData.ywt0 >= small) {
                // goto 831
                int n_watpt0 = 2; //# of water table points in last run
                double cc, dd;
                ywh[1, 1] = getModelData.x_min;
                ywh[1, 2] = getModelData.y_min;
                ywh[2, 1] = getModelData.x_max;
                ywh[2, 2] = getModelData.y_min;
                try {
                    // If runs has no entry for i_run - 1, the exception is caught and the
                    // two-point base line from x_min to x_max at y_min stays in place.
                    if (runs[i_run - 1].nwatbl > 1) {
                        n_watpt0 = runs[i_run - 1].nwatbl;
                        for (i1 = 1; i1 <= n_watpt0; i1++) {
                            ywh[i1, 1] = runs[i_run - 1].watbl[i1, 1];
                            ywh[i1, 2] = runs[i_run - 1].watbl[i1, 2];
                        }
                    }
                } catch { }

                if (niter == 1) {
                    fw6.WriteLine("   ");
                    fw6.WriteLine(" ***runs[i_run - 1].nwatbl0={0}", n_watpt0);
                    for (i1 = 1; i1 <= n_watpt0; i1++) {
                        fw6.WriteLine("         Water table pt#{0} x= {1:f3} y= {2:f3}", i1, ywh[i1, 1], ywh[i1, 2]);
                    }
                }

                // For each target point, finds the first starting segment whose right end is at or
                // beyond the point's x, and interpolates the starting level there.
                for (i1 = 1; i1 <= getModelData.nwatbl; i1++) {
                    watbl1[i1, 1] = getModelData.watbl[i1, 1];
                    for (j = 1; j <= n_watpt0; j++) {
                        cc = getModelData.watbl[i1, 1] + small;
                        if (cc <= ywh[j, 1]) {
                            dd = (ywh[j, 2] - ywh[j - 1, 2]) / (ywh[j, 1] - ywh[j - 1, 1]);
                            tl1 = ywh[j - 1, 2] + dd * (getModelData.watbl[i1, 1] - ywh[j - 1, 1]);
                            // Blends from the starting level tl1 toward the input y by ilay/nstep;
                            // for example, tl1=10, input y=20, ilay=2 and nstep=4 give 15.
                            watbl1[i1, 2] = (tl1 + (getModelData.watbl[i1, 2] - tl1) * ilay / nstep);
                            break;
                        }
                    }
                }
            }


            // The reservoir level rises linearly over the increments; for example, a start of 0,
            // ywt0=30, ilay=1 and nstep=3 give ywt1=10.
            if (getModelData.ywt0 > small) {
                /* goto 833*/
                double dsub;
                // The ramp starts no lower than y_min.
                dsub = Math.Max(ywh[1, 2], getModelData.y_min);
                ywt1 = dsub + (getModelData.ywt0 - dsub) * ilay / nstep;
                try {
                    // When runs[i_run - 1] holds a reservoir level, the ramp starts from that
                    // level instead, and the new ywt0 must be above it or the analysis stops with
                    // istop 201.
                    if (runs[i_run - 1].ywt0 > small) {
                        if (getModelData.ywt0 <= runs[i_run - 1].ywt0) {
                            fw6.WriteLine("Error: ywt0 lower than the previous Run; ywt0= " + getModelData.ywt0);
                        }
                        if (getModelData.ywt0 <= runs[i_run - 1].ywt0) {
                            istop = 201;
                            return;
                        }
                        ywt1 = runs[i_run - 1].ywt0 + (getModelData.ywt0 - runs[i_run - 1].ywt0) * ilay / (double)nstep;
                    }
                } catch { }
            }


            // Logging happens only on the first iteration, so the report lists the level once per
            // increment.
            if (niter == 1) {
                fw6.WriteLine("   ");
                fw6.WriteLine("    Reservoir level at ywt0= {0:f2} for increment# {1} to {2:f2} ", ywt1, ilay, getModelData.ywt0);
                for (i1 = 1; i1 <= getModelData.nwatbl; i1++) {
                    fw6.WriteLine("    Water table pt#{0} x= {1:f3} y= {2:f3}", i1, watbl1[i1, 1], watbl1[i1, 2]);
                }
            } //goto 834


            int j1, k;
            double factxy, zzx, zzy, pdsub, pxsub;
            // Rebuilds hydrostatic loads along the chain of load nodes in pl, one segment from row
            // k to row k+1 at a time, using deformed coordinates.
            if (getModelData.ywt0 > small) {
                // label 833
                // setting up
                for (i1 = 1; i1 <= nesum; i1++) {
                    // Pore pressures of active elements are cleared here so the loop at the end of
                    // this method recomputes them from the water table.
                    pp0[getModelData.ielexc[i1]] = 0.0;
                }

                for (j1 = 1; j1 <= getModelData.nl; j1++) {
                    getModelData.pl[j1, 2] = 0.0f;
                    getModelData.pl[j1, 3] = 0.0f;
                    getModelData.pl[j1, 4] = 0.0f;
                }

                // Runs to nl-1 because each segment joins row k to row k+1, and each segment adds
                // to both of its end nodes.
                for (k = 1; k < getModelData.nl; k++) {
                    for (j = 1; j <= 2; j++) {
                        k1[j] = (int)getModelData.pl[k + j - 1, 1];
                        x1[j] = getModelData.x[k1[j]];
                        y1[j] = getModelData.y[k1[j]];

                        int kmode = getModelData.nvar[k1[j]];
                        // The first degree of freedom of a node is x; y is the second for
                        // two-variable nodes and the third for three-variable nodes, where the
                        // second is rotation.
                        int ix1 = ix[(getModelData.ndloc[k1[j]] + 1)];
                        int ix2 = ix[(getModelData.ndloc[k1[j]] + 2)];
                        if (kmode == 3) {
                            ix2 = ix[getModelData.ndloc[k1[j]] + 3];
                        }
                        if (ix1 != 0) {
                            x1[j] = getModelData.x[k1[j]] + q[ix1];
                        }
                        if (ix2 != 0) {
                            y1[j] = getModelData.y[k1[j]] + q[ix2];
                        }
                    }
                    // Scale factor applied to each segment's load before it is added to both end
                    // nodes.
                    factxy = 0.5025d;
                    zzx = Math.Max(0.0d, (ywt1 - y1[1])) * getModelData.unitww;
                    zzy = Math.Max(0.0d, (ywt1 - y1[2])) * getModelData.unitww;
                    // Mean pressure over the segment times its height change gives the x load, and
                    // times its width change gives the y load. For example, y from 0 to 2 with
                    // ywt1=10 and unitww=1 gives zzx=10, zzy=8 and pdsub=0.5025*9*2=9.045.
                    pdsub = factxy * (zzx + zzy) / 2.0 * (y1[2] - y1[1]);
                    pxsub = factxy * (zzx + zzy) / 2.0 * (x1[2] - x1[1]);

                    // Column 2 takes the x load and column 4 the y load, negated, matching the x,
                    // rotation, y layout of three-variable nodes.
                    getModelData.pl[k, 2] += (float)pdsub;
                    getModelData.pl[k + 1, 2] += (float)pdsub;
                    getModelData.pl[k, 4] += -(float)pxsub;
                    getModelData.pl[k + 1, 4] += -(float)pxsub;
                }
                int jj;
                // Two-variable nodes have no rotation entry, so their y load is moved from column
                // 4 to column 3, where the pload copy below reads it.
                for (jj = 1; jj <= getModelData.nl; jj++) {
                    if (getModelData.nvar[(int)getModelData.pl[jj, 1]] == 2) {
                        getModelData.pl[jj, 3] = getModelData.pl[jj, 4];
                        getModelData.pl[jj, 4] = 0.0f;
                    }
                }
            }


            // Copies each load node's pl values into pload at its active equations; inactive ones
            // are logged as 0.0.
            if (getModelData.nl > 0) {
                /* label 834 */
                int ii, jnod, ij; string chweit;
                if (niter == 1) {
                    fw6.WriteLine("   ");
                }
                for (ii = 1; ii <= getModelData.nl; ii++) {
                    jnod = (int)getModelData.pl[ii, 1];
                    chweit = " ";
                    for (j = 1; j <= getModelData.nvar[jnod]; j++) {
                        ij = (getModelData.ndloc[jnod] + j);
                        if (ix[ij] == 0) {
                            chweit += "0.0, ";
                            continue;
                        }
                        // Reservoir loads already follow the ramped ywt1, so they are applied in
                        // full.
                        if (getModelData.ywt0 > small) {
                            pload[ix[ij]] = getModelData.pl[ii, j + 1];
                        } else {
                            // Other point loads ramp over lstep increments; for example, lstep=4
                            // and ilay=2 apply half, and ilay of 4 or more applies the full load.
                            pload[ix[ij]] = (double)(getModelData.pl[ii, j + 1] * Math.Min(ilay, getModelData.lstep)) / getModelData.lstep;
                        }
                        chweit = chweit + String.Format("{0:f3}", pload[ix[ij]]) + ",";

                    }
                    chweit = "    *CHECK Node#,fx,fy = " + jnod.ToString() + "  " + chweit;
                    if (niter == 1) {
                        fw6.WriteLine(chweit);
                    }
                }
            } //goto 836
            //label 836

            int ixx, ixdmat;
            // Turns pp0 into an element pore pressure. Positive values are kept, negative values
            // scale the averaged vertical stress, and values near zero are read from the water
            // table.
            for (ixx = 1; ixx <= nesum; ixx++) {
                int ixelem = getModelData.ielexc[ixx];
                // Positive values are taken as given pore pressures and left unchanged.
                if (pp0[ixelem] > small) {
                    continue;
                }
                // A negative entry is used as a ratio of -sigav[,2]; for example, pp0=-0.3 and
                // sigav=-100 give 30, and a result below zero is set to 0.
                if (pp0[ixelem] < -small) {
                    pp0[ixelem] = -pp0[ixelem] * -sigav[ixelem, 2];
                    if (pp0[ixelem] >= 0.0d) {
                        continue;
                    }
                    pp0[ixelem] = 0.0;
                    continue;
                }
                // With fewer than two water table points no level can be interpolated, so the
                // pressure stays 0.
                if (getModelData.nwatbl < 2) {
                    continue;
                }

                // Element centre from the node average for each listed type; any other type leaves
                // the centre at (0,0).
                double spz = 0.0d;
                double spx = 0.0d;
                int ixtype1 = elemData[ixelem].ietype;
                for (ixdmat = 1; ixdmat <= 8; ixdmat++) {
                    x1[ixdmat] = elemData[ixelem].xx[ixdmat];
                    y1[ixdmat] = elemData[ixelem].yy[ixdmat];
                }
                // Material group 5 elements are treated as two-node elements and averaged over
                // nodes 1 and 2.
                if (elemData[ixelem].imtypg == 5) {
                    spz = (y1[2] + y1[1]) / 2.0;
                    spx = (x1[2] + x1[1]) / 2.0;
                } else if (ixtype1 == 5 || ixtype1 == 11) {
                    spz = (y1[2] + y1[1] + y1[3] + y1[4]) / 4.0;
                    spx = (x1[2] + x1[1] + x1[3] + x1[4]) / 4.0;
                } else if (ixtype1 == 0 || ixtype1 == 10) {
                    spz = (y1[2] + y1[1] + y1[3] + y1[4] + y1[5] + y1[6] + y1[7] + y1[8]) / 8.0;
                    spx = (x1[2] + x1[1] + x1[3] + x1[4] + x1[5] + x1[6] + x1[7] + x1[8]) / 8.0;
                } else if (ixtype1 == 4) {
                    spz = (y1[2] + y1[1] + y1[3] + y1[4] + y1[5] + y1[6]) / 6.0;
                    spx = (x1[2] + x1[1] + x1[3] + x1[4] + x1[5] + x1[6]) / 6.0;
                }

                int i2;
                // Uses the first water table segment whose right end is at or beyond the element
                // centre x.
                for (i2 = 1; i2 <= getModelData.nwatbl; i2++) {
                    if (spx <= watbl1[i2, 1]) {
                        if (watbl1[i2, 1] == watbl1[i2 - 1, 1]) {
                            fw6.WriteLine("Data error in water table in Element# {0}", ixelem);
                        }
                        if (watbl1[i2, 1] == watbl1[i2 - 1, 1]) {
                            istop = 201;
                            return;
                        }
                        // Linear interpolation of the water level at spx; the depth below it times
                        // unitww is the pressure, and group 5 elements receive unitww itself when
                        // submerged.
                        double xx0 = (watbl1[i2, 2] - watbl1[i2 - 1, 2]) / (watbl1[i2, 1] - watbl1[i2 - 1, 1]);
                        double sz = watbl1[i2 - 1, 2] + xx0 * (spx - watbl1[i2 - 1, 1]);
                        tl1 = Math.Max(0.0d, (sz - spz));
                        // Elements above the water table keep a zero pressure.
                        if (tl1 > 0.0d) {
                            if (elemData[ixelem].imtypg == 5) {
                                pp0[ixelem] = getModelData.unitww;
                            }
                        }
                        if (tl1 > 0.0d) {
                            if (elemData[ixelem].imtypg != 5) {
                                pp0[ixelem] = tl1 * getModelData.unitww;
                            }
                        }
                        break;
                    }
                }
            }

            //label834
            for (i = 1; i <= nesum; i++) {
                // In reservoir mode pp takes pp0 in full; otherwise it ramps over lwstep
                // increments, so lwstep=5 and ilay=2 give 0.4 of pp0.
                ijk = getModelData.ielexc[i];
                if (getModelData.ywt0 > small) {
                    pp[ijk] = pp0[ijk] * 1.0;
                }
                if (getModelData.ywt0 <= small) {
                    pp[ijk] = pp0[ijk] * Math.Min(ilay, getModelData.lwstep) / getModelData.lwstep;
                }
            }
        } /* end subroutine pload (pp)  */

#endregion

#region bandth
        /* setup the band width.
         */

        /* bandth calculates the total degrees of freedom and bandwidth lband based on the
      maximum difference of nodal numbers including the excavated code. Since equations may be added
      through the addition of elements in-situ (no exxcavation), the maximum automatically changes*/

        protected void bandth(int nesum, int nnet, ref int lband, StreamWriter fw6) {
            // Holds up to 16 equation numbers of one element, indexed from 1.
            int[] lix1 = new int[17 + 1];
            int i, j, i1, max2, min1, maxdif;

            int ie1, aaa;

            // lband ends up one more than the largest spread between the nonzero equation numbers
            // of any single active element.
            for (i = 1; i <= nesum; i++) {
                ie1 = getModelData.ielexc[i];

                for (j = 1; j <= 16; j++) {
                    lix1[j] = elemData[ie1].lix[j];
                }

                max2 = 0;
                // Start value for the minimum search, above any equation number ixmax allows, so
                // the first nonzero entry replaces it.
                min1 = 200000;

                for (i1 = 1; i1 <= 16; i1++) {
                    if (lix1[i1] != 0) {
                        if ((lix1[i1] - max2) > 0) {
                            max2 = lix1[i1];     //maximum node#
                        }
                        if ((lix1[i1] - min1) < 0) {
                            min1 = lix1[i1];     // minimum node#
                        }
                    }
                }
                // Zero entries were skipped, so fixed degrees of freedom do not widen the band.
                // For example, equations 3 to 20 give a spread of 17 and, after the increment
                // below, lband=18.
                maxdif = max2 - min1;
                if (maxdif > lband) {
                    lband = maxdif;
                }
            }
            //label 10
            lband = lband + 1;
            // Storage needed for the band; with lband=18 and nnet=1000 it is 18*999+1=17983, which
            // must stay below maxak or istop is set to 300.
            aaa = lband * (nnet - 1) + 1;
            fw6.WriteLine("     net degrees of freedom= {0} bandwidth={1}", nnet, lband);
            // istop 300 makes the constructor stop before any assembly.
            if (aaa >= maxak) {
                Console.WriteLine("    lband*(nnet-1)+1= {0} exceeds ak dimension {1}", aaa, maxak);
                fw6.WriteLine("    lband*(nnet-1)+1= {0} exceeds ak dimension {1}", aaa, maxak);
                istop = 300;
                return;
            }
            fw6.WriteLine("    lband*(nnet-1)+1= {0}  <  ak dimension {1}", aaa, maxak);
        } /* end subroutine bandth(nesum,nnet,lband)  */

#endregion

#region fixadj
        /* step 1 adjust stiffness matrix for the addition of new elements
         */
        protected void fixadj(int ilay, ref int nnet, ref int nesum, StreamWriter fw6) {
            int i, j, i1, k, m, n;

            // Excavation runs renumber in fixexc instead.
            if (getModelData.iexc == 1) {
                return; //goto 195
            }
            /* step 1 adjust stiffness matrix for the addition of new elements */

            if (getModelData.nlay > 0) {
                // Only the layer case leaves nadd[ilay] as input; in every other branch it is
                // zeroed, so nesum does not change.
                Console.WriteLine("  working on layer ... {0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
                fw6.WriteLine("   results from layer ... {0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
            } else if (getModelData.nl > 0) {
                Console.WriteLine("  working on load increment..  {0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
                fw6.WriteLine("   results after load increment ..{0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
                // Load steps add no elements.
                getModelData.nadd[ilay] = 0;
            } else if (getModelData.nwatbl > 0) {
                Console.WriteLine("  working on pwp application.  {0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
                fw6.WriteLine("   results after pwp application..{0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
                getModelData.nadd[ilay] = 0;
            } else {
                Console.WriteLine("  working on material changes.  {0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
                fw6.WriteLine("   results after material changes..{0}", ilay);
                fw6.WriteLine("  -----------------------------------------------------");
                getModelData.nadd[ilay] = 0;
            }

            // Elements are added by raising nesum, so element numbers 1 to nesum are the active
            // set in this mode.
            npre = nesum;
            nesum = nesum + getModelData.nadd[ilay];

            // Marks start at zero, so only degrees of freedom used by an active element are
            // flagged below.
            for (i = 1; i <= getModelData.nmat; i++) {
                ix[i] = 0;
                bb[i] = 0.0;
                pmast[i] = 0.0;
            }

            // Uses element number j directly, not ielexc, so added elements must follow the
            // existing ones in numbering.
            for (j = 1; j <= nesum; j++) {
                // Node count per element: 4 by default, 2 for material group 5, 7 for types 1 and
                // 2, 8 for types 0 and 10, and 6 for types 3 and 4; a type test overrides the
                // group test.
                i1 = 4;
                int ietypj = getModelData.netype[j];
                int mgroj = getModelData.mgroup[getModelData.nmtype[j]];
                if (mgroj == 5) {
                    i1 = 2;
                }

                if (ietypj == 1 || ietypj == 2) {
                    i1 = 7;
                }
                if (ietypj == 0 || ietypj == 10) {
                    i1 = 8;
                }
                if (ietypj == 3 || ietypj == 4) {
                    i1 = 6;
                }

                // Flags each degree of freedom of the element's nodes that jx marks as free.
                for (k = 1; k <= i1; k++) {
                    for (m = getModelData.ico[j, k], n = 1; n <= (getModelData.nvar[m]); n++) {
                        int a = getModelData.ndloc[m] + n;
                        if (getModelData.jx[a] != 0) {
                            ix[a] = 1;
                        }
                    }
                }
            }

            // Turns the flags into consecutive equation numbers; for example, flags 1,0,1,1 become
            // 1,0,2,3 and nnet=3.
            nnet = 0;

            for (m = 1; m <= getModelData.nmat; m++) {
                nnet = nnet + ix[m];
                if (ix[m] != 0) {
                    ix[m] = nnet;
                }
            }
        }
#endregion

#region fixexc
        /* step 2 adjust stiffness matrix for removal of elements
        */
        protected void fixexc(int ilay, ref int nesum, ref int nnet, StreamWriter fw6) {
            int i, m, n, j, i1, k;

            // Only excavation runs renumber here; fixadj handles every other case.
            if (getModelData.iexc != 1) {
                return;
            }
            Console.WriteLine("  working on excavation layer ... {0}", ilay);
            fw6.WriteLine("  -----------------------------------------------------");
            fw6.WriteLine("   results after excavation layer ... {0}", ilay);
            fw6.WriteLine("  -----------------------------------------------------");

            // setExc placed removed elements at the end of ielexc, so reducing nesum drops the
            // next group from the end.
            nesum = nesum - getModelData.nadd[ilay];

            // Clears the full arrays, unlike fixadj, which clears only the first nmat entries.
            for (i = 0; i < ix.Length; i++) {
                ix[i] = 0;
            }
            for (m = 0; m < bb.Length; m++) {
                bb[m] = 0.0;
            }
            for (n = 0; n < pload.Length; n++) {
                pload[n] = 0.0;
            }
            for (j = 0; j < pmast.Length; j++) {
                pmast[j] = 0.0;
            }

            int nn1;
            // Walks active elements through ielexc, because after excavation their numbers are no
            // longer consecutive.
            for (i1 = 1; i1 <= nesum; i1++) {
                i = getModelData.ielexc[i1];
                k = 4;
                nn1 = getModelData.netype[i];
                int mat1 = getModelData.mgroup[getModelData.nmtype[i]];
                if (mat1 == 5) {
                    k = 2;
                }

                if (nn1 == 1 || nn1 == 2) {
                    k = 7;
                }
                if (nn1 == 0 || nn1 == 10) {
                    k = 8;
                }
                if (nn1 == 3 || nn1 == 4) {
                    k = 6;
                }

                for (m = 1; m <= k; m++) {
                    for (j = getModelData.ico[i, m], n = 1; n <= (getModelData.nvar[j]); n++) {
                        int d = getModelData.ndloc[j] + n;
                        if (getModelData.jx[d] != 0) {
                            ix[d] = 1;
                        }
                    }
                }
            }

            // Same consecutive numbering as in fixadj; for example, flags 0,1,1 give 0,1,2 and
            // nnet=2.
            nnet = 0;

            for (i = 1; i <= getModelData.nmat; i++) {
                nnet = nnet + ix[i];
                if (ix[i] != 0)
                    ix[i] = nnet;
            }
        } //end fixexc
#endregion

#region setExc
        /* regenerate element connectivity matrix if excavation is involved. */
        private void setExc(int i_run, int ne_exc, String filename, StreamWriter fw6) {
            // Only excavation runs reorder elements.
            if (getModelData.iexc != 1) {
                return; //goto 195
            }
            // Excavation must start in run 1; any later run stops with istop 129.
            if (i_run != 1) {
                fw6.WriteLine("  Error:  Excavation must be started in Run 1 with NPRE=NE");
                istop = 129;
                return;
            }
            int i, i2, ij, k, m, n, p;
            int[] m1 = new int[6 + 1];

            // ij is the next position filled in ielexc.
            ij = 0;

            // Elements not listed in ie2 go first, keeping their numbering order.
            for (i = 1; i <= getModelData.ne; i++) {
                for (i2 = 1; i2 <= ne_exc; i2++) {
                    if (i == getModelData.ie2[i2]) {
                        goto cotn;
                    }
                }
                ij++;
                getModelData.ielexc[ij] = (ushort)i;
                cotn:;
            }

            // Removed elements follow in ie2 order, so the tail of ielexc holds the groups that
            // fixexc strips off.
            for (i2 = 1; i2 <= ne_exc; i2++) {
                ij++;
                getModelData.ielexc[ij] = getModelData.ie2[i2];
                if (i2 <= getModelData.nlay) {
                    getModelData.ie2[i2] = getModelData.nadd[i2];
                }
            }
            // Copies the group sizes back in reverse, so with nlay=3 and nadd=[a,b,c] nadd becomes
            // [c,b,a], matching removal from the end.
            for (i = 1; i <= getModelData.nlay; i++) {
                getModelData.nadd[getModelData.nlay - i + 1] = getModelData.ie2[i];
            }

            // Writes a mesh in ielexc order so the element-wise results of excavation runs can be
            // displayed against it.
            System.IO.FileStream fs18 = new System.IO.FileStream(filename + "msh", System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.StreamWriter fw18 = new System.IO.StreamWriter(fs18);
            fw18.WriteLine("{0}, {1}", getModelData.nnodes, getModelData.ne);

            // Each node row holds free flags, 1 for free and 0 where jx is 0; two-variable nodes
            // get a 0 between the x and y flags.
            for (i = 1; i <= getModelData.nnodes; i++) {
                m1[1] = 1; m1[2] = 1; m1[3] = 1;
                n = 0; p = 0;
                if (getModelData.nvar[i] == 3) {
                    n = 4;
                    if (getModelData.jx[getModelData.ndloc[i] + 1] == 0) {
                        m1[1] = 0;
                    }
                    if (getModelData.jx[getModelData.ndloc[i] + 2] == 0) {
                        m1[2] = 0;
                    }
                    if (getModelData.jx[getModelData.ndloc[i] + 3] == 0) {
                        m1[3] = 0;
                    }
                } else {
                    n = 2;
                    if (getModelData.jx[getModelData.ndloc[i] + 1] == 0) {
                        m1[1] = 0;
                    }
                    if (getModelData.jx[getModelData.ndloc[i] + 2] == 0) {
                        m1[2] = 0;
                    }
                }
                // n is always 2 or 4 here, so exactly one row is written per node.
                if (n == 2) {
                    fw18.WriteLine("{0},{1},{2:f2},{3:f2},{4},{5},{6}", i, n, getModelData.x[i], getModelData.y[i], m1[1], p, m1[2]);
                }
                if (n == 4) {
                    fw18.WriteLine("{0},{1},{2:f2},{3:f2},{4},{5},{6}", i, n, getModelData.x[i], getModelData.y[i], m1[1], m1[2], m1[3]);
                }
            }
            // Resets to the full model and input numbering before the first excavation increment.
            nesum = getModelData.ne;

            // ix returns to the input equation numbering.
            for (k = 1; k <= getModelData.nmat; k++) {
                ix[k] = getModelData.jx[k];
            }
            // Rows follow ielexc order, and column 1 is the position, not the element number.
            for (m = 1; m <= getModelData.ne; m++) {
                n = getModelData.ielexc[m];
                // Four or eight connectivity entries are written depending on nnodel.
                if (getModelData.nnodel == 4) {
                    fw18.WriteLine("{0},{1},{2},{3:f2},{4},{5},{6},{7}", m, getModelData.netype[n], getModelData.nmtype[n], pp0[n],
                        getModelData.ico[n, 1], getModelData.ico[n, 2], getModelData.ico[n, 3], getModelData.ico[n, 4]);
                } else {
                    fw18.WriteLine("{0},{1},{2},{3:f2},{4},{5},{6},{7},{8},{9},{10},{11}", m, getModelData.netype[n], getModelData.nmtype[n], pp0[n],
                        getModelData.ico[n, 1], getModelData.ico[n, 2], getModelData.ico[n, 3], getModelData.ico[n, 4],
                        getModelData.ico[n, 5], getModelData.ico[n, 6], getModelData.ico[n, 7], getModelData.ico[n, 8]);
                }
            }

            fw18.Close();


            fw6.WriteLine("  elements not removed ");

            // Number of 15-wide rows for the kept elements; for example, 32 kept elements give
            // 31/15+1=3 rows.
            int i3 = 0, i4 = (getModelData.ne - ne_exc - 1) / 15 + 1, iii;
            int[] m2 = new int[16]; 
            for (iii = 0; iii < i4; iii++) {
                i3 = iii * 15;
                for (i2 = 1; i2 <= 15; i2++) {
                    m2[i2] = getModelData.ielexc[i3 + i2];
                }
                // Zeros fill the last row past the kept count, so removed elements are not shown
                // in it.
                if (i3 + 15 > (getModelData.ne - ne_exc)) {
                    for (n = getModelData.ne - ne_exc - i3 + 1; n <= 15; n++) {
                        m2[n] = 0;
                    }
                }
                fw6.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14}", m2[1], m2[2],
                    m2[3], m2[4], m2[5], m2[6], m2[7], m2[8], m2[9], m2[10],
                    m2[11], m2[12], m2[13], m2[14], m2[15]);
            }

            fw6.WriteLine("  elements to be removed ");

            // Removed elements are listed from position ne-ne_exc+1 onward, 15 per row.
            i4 = (ne_exc - 1) / 15 + 1;
            for (iii = 0; iii < i4; iii++) {
                i3 = getModelData.ne - ne_exc + iii * 15;
                fw6.WriteLine(" {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14}", 
                    getModelData.ielexc[i3 + 1], getModelData.ielexc[i3 + 2], getModelData.ielexc[i3 + 3], 
                    getModelData.ielexc[i3 + 4], getModelData.ielexc[i3 + 5], getModelData.ielexc[i3 + 6], 
                    getModelData.ielexc[i3 + 7], getModelData.ielexc[i3 + 8], getModelData.ielexc[i3 + 9], 
                    getModelData.ielexc[i3 + 10], getModelData.ielexc[i3 + 11], getModelData.ielexc[i3 + 12], 
                    getModelData.ielexc[i3 + 13], getModelData.ielexc[i3 + 14], getModelData.ielexc[i3 + 15]);
            }

            for (p = 1; p <= getModelData.nlay; p++) {
                fw6.WriteLine("  no. of elements to be removed in layer {0} = {1} ", p, getModelData.nadd[p]);
            }
        }
#endregion 

#region pload0
        /// <summary>
        /// pmast is rebuilt from element contributions, so the previous solution in it is
        /// discarded.
        /// </summary>
        private void pload0(int iopt, int niter, StreamWriter fw6) {
            /* if iopt = 1 (after ctoap), incorporate force imbalance, point loads, and water table
             *          2 (after isbval), incorporate displacement constraints.
             */
            for (int k = 0; k<pmast.Length; k++) {
                pmast[k] = 0.0;
            }

            // Restarts the Gauss row count so eload0 reads sig in the same order as getElemS.
            nngaus = 0;
            int i;
            for (i = 1; i <= nesum; i++) {
                int j = getModelData.ielexc[i];
                elemData[j].eload0(iopt, j, niter, ref nngaus, pp, bb, dbb, ref pmast, ref sig, fw6);
            }

            // For option 1 the external loads are added; together with the element terms this
            // gives the imbalance that djudge measures.
            if (iopt == 1) {
                for (i = 1; i <= nnet; i++) {
                    pmast[i] = pload[i] + pmast[i];
                }
            }
        }
#endregion

#region output
        /* print out current results.
         */
        /* the changes with pp and the actual gwt is because of the way i keep trak 
         * of the values of effective stresses and shear for the FOS calculates */
        protected void output(int ilay, int nesum, int nnet, String filename, StreamWriter fw6) {
            // r4 keeps its initial 0.0 and fills the spare columns of the .dis and .sig rows.
            double u1 = 0.0, v1 = 0.0, r3 = 0.0, u2 = 0.0, v2 = 0.0, r4 = 0.0;
            double[] ss = new double[4 + 1];
            int nn_type;
            int j1 = 0;

            int i, l, ii, k2, j, iuv;
            double r2, r5;
            double cs, su;

            //label 2001
            System.IO.FileStream fs17 = null;
            System.IO.FileStream fs19 = null;
            System.IO.FileStream fs20 = null;
            try {
                // The three files are recreated on every increment, so they hold only the latest
                // increment.
                fs17 = new System.IO.FileStream(filename + "dis", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fs20 = new System.IO.FileStream(filename + "sig", System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fs19 = new System.IO.FileStream(filename + "pr4", System.IO.FileMode.Create, System.IO.FileAccess.Write);
            } catch {
                s2dMessage = "Can not write on " + filename + "dis (sig) (pr4)";
                if (fs17 != null) fs17.Close();
                if (fs20 != null) fs20.Close();
                throw;
            }
            System.IO.StreamWriter fw17 = new System.IO.StreamWriter(fs17);
            System.IO.StreamWriter fw19 = new System.IO.StreamWriter(fs19);
            System.IO.StreamWriter fw20 = new System.IO.StreamWriter(fs20);

            fw6.WriteLine("     --------------------------------------------------------------------------------------------------------");
            fw6.WriteLine("     node   disp-x   rot.   disp-y   elem  sig-x(mx0) sig-y(ta)  tau-xy(sh.) gamm_xy%(mi)  pp  su  fos  sig-m");
            fw6.WriteLine("     --------------------------------------------------------------------------------------------------------");

            if (getModelData.iexc == 1) {
                fw6.WriteLine(" !!! stresses are output according to elem. no ielexc");
            }
            if (getModelData.iexc == 1) {
                fw6.WriteLine("     use v-exc.msh as mesh to view stresses ");
            }


            fw17.WriteLine("{0},{1}", getModelData.nnodes, ilay);
            fw20.WriteLine("{0},{1}", nesum, ilay);

            //132
            for (l = 1; l <= nnet; l++) {
                // With imsh equal to 1, q accumulates the increment; otherwise q is replaced by
                // bb.
                q[l] = q[l] + bb[l];
                if (getModelData.imsh != 1) {
                    q[l] = bb[l];
                }
            }

            // iiij follows the Gauss rows of sig in ielexc order, matching the order getElemS
            // used.
            int iiij = 0;
            int igau = 1;
            for (i = 1; i <= nesum; i++) {
                ii = getModelData.ielexc[i];
                int imtyg1 = elemData[ii].imtypg;
                igau = elemData[ii].ngauss;
                for (k2 = 0; k2 < ss.Length; k2++) {
                    ss[k2] = 0.0;
                }
                // ss holds the mean of each stress component over the element's Gauss points.
                for (j = 1; j <= igau; j++) {
                    iiij++;
                    for (iuv = 1; iuv <= 4; iuv++) {
                        ss[iuv] = ss[iuv] + sig[iiij, iuv] / igau;
                    }
                }

                // Half the difference of the normal stresses, used with the shear stress for the
                // circle radius r5.
                r2 = (ss[1] - ss[2]) / 2.0d;
                sigav[ii, 1] = ss[1];
                sigav[ii, 2] = ss[2];
                // Mean of the two in-plane normal stresses and the fourth component.
                sigm[ii] = (ss[1] + ss[2] + ss[4]) / 3.0d;

                double sxx = ss[1];
                double szz = ss[2];
                double sxz = ss[3];


                // Radius of the stress circle, the largest in-plane shear.
                r5 = Math.Sqrt(r2 * r2 + sxz * sxz);

                //goto line 141
                nn_type = (int)getModelData.emat[elemData[ii].imtype, 11];

                // Column 11 of emat chooses the strength rule: type 3 uses the cohesion and
                // friction angle from columns 7 and 8, and other types use taum0.
                if (nn_type == 3) {
                    // Converts the angle from degrees to radians.
                    double phi2 = getModelData.emat[getModelData.nmtype[ii], 8] * 0.017453292;
                    double c2 = getModelData.emat[getModelData.nmtype[ii], 7];

                    su = c2 * Math.Cos(phi2) - (sxx + szz) * 0.5d * Math.Sin(phi2);
                } else {
                    su = elemData[ii].taum0;
                }


                // A zero radius would divide by zero, so a small value based on pa is used
                // instead.
                if (r5 == 0.0d) {  //goto 19
                    r5 = getModelData.pa / 1000.0d;
                }

                // Ratio of strength to shear radius; for example, su=50 and r5=25 give 2.
                cs = su / r5;
                double sm1 = sigm[ii];
                double aaa = pp[ii];

                // label 8

                double[,] v = new double[4,17];
                double sp = 0.0;
                double c = 0.0;
                double[] s_strainxyz = new double[5];
                double[] d1 = new double[17];

                for (int i4 = 1; i4 <= 3; i4++) {
                    s_strainxyz[i4] = 0.0;
                }

                for (int ii1 = 1; ii1 <= 16; ii1++) {
                    d1[ii1] = 0.0;
                }

                // Only type 5 elements compute a strain; for every other type c stays 0.
                if (elemData[ii].ietype == 5) {
                    for (int jj = 1; jj <= 16; jj++) {
                        if (elemData[ii].lix[jj] != 0) {
                            d1[jj] = q[elemData[ii].lix[jj]];
                        }
                    }
                    // Evaluates the strain-displacement matrix at the element centre (0,0) and
                    // multiplies it by the element displacements.
                    FemRoutines.bliso(0.0, 0.0, elemData[ii].xx, elemData[ii].yy, ref sp, ref v);
                    MatrixRoutines.dmulv1(v, d1, s_strainxyz, 3, 16);
                    // Shear strain in percent, matching the gamm_xy% column.
                    c = 100.0d * s_strainxyz[3];
                }

                // Row i combines displacement of node number i with the stress of element position
                // i, so both are written on one line while i is within nnodes.
                if (imtyg1 == 5) {
                    if (i <= getModelData.nnodes) {
                        updisp(i, ref j1, ref u1, ref r3, ref v1, ref u2, ref v2);
                        fw6.WriteLine("     {0}   {1:f4}   {2:f4}   {3:f4}   {4}   {5:f2}   {6:f2}   {7:f2}   {8:f2}", i, u1, r3, v1, i, ss[1], ss[2], ss[3], ss[4]);
                        fw17.WriteLine("{0},{1:f4},{2:f4},{3:f2},{4:f2}", i, u1, v1, r4, r4);
                        fw20.WriteLine("{0},{1:f2},{2:f2},{3:f2},{4:f2},{5:f2},{6:f2},{7:f2}", i, ss[1], ss[2], ss[3], r4, r4, r4, r4);
                    } else {
                        //goto 1114
                        fw6.WriteLine("     {0}   {1:f2}   {2:f2}   {3:f2}   {4:f2}", i, ss[1], ss[2], ss[3], ss[4]);
                        fw20.WriteLine("{0},{1:f2},{2:f2},{3:f2},{4:f2},{5:f2},{6:f2},{7:f2}", i, ss[1], ss[2], ss[3], r4, r4, r4, r4);
                    }
                } else if (i <= getModelData.nnodes) {
                    //goto 215
                    updisp(i, ref j1, ref u1, ref r3, ref v1, ref u2, ref v2);
                    // j1 from updisp picks the layout: 1 has no rotation column, and 2 includes
                    // it.
                    if (j1 == 1) {
                        fw6.WriteLine("     {0}   {1:f4}            {2:f4}   {3}   {4:f2}   {5:f2}   {6:f2}   {7:f3}   {8:f2}   {9:f2}   {10:f2}  {11:f2}", i, u1, v1, i, ss[1], ss[2], ss[3], c, aaa, su, cs, sm1);
                    }
                    if (j1 == 2) {
                        fw6.WriteLine("     {0}   {1:f4}   {2:f4}   {3:f4}   {4}   {5:f2}   {6:f2}   {7:f2}   {8:f3}   {9:f2}   {10:f2}   {11:f2}  {12:f2}", i, u1, r3, v1, i, ss[1], ss[2], ss[3], c, aaa, su, cs, sm1);
                    }

                    fw17.WriteLine("{0},{1:f4},{2:f4},{3:f2},{4:f2}", i, u1, v1, r4, r4);
                    fw20.WriteLine("{0},{1:f2},{2:f2},{3:f2},{4:f3},{5:f2},{6:f2},{7:f2}", i, ss[1], ss[2], ss[3], c, aaa, su, cs);
                } else {  // goto 1114  
                    fw6.WriteLine("                             {0}   {1:f2}   {2:f2}   {3:f2}   {4:f3}   {5:f2}   {6:f2}   {7:f2}  {8:f2}", i, ss[1], ss[2], ss[3], c, aaa, su, cs, sm1);
                    fw20.WriteLine("{0},{1:f2},{2:f2},{3:f2},{4:f3},{5:f2},{6:f2},{7:f2}", i, ss[1], ss[2], ss[3], c, aaa, su, cs);
                }
                //label80

                if (ilay == nstep) {
                    //goto 90

                    int i2 = iiij - igau;
                    // Only on the last increment, the element's Gauss rows are written again,
                    // stepping back igau rows from iiij.
                    for (int j2 = 1; j2 <= igau; j2++) {
                        i2++;
                        fw19.WriteLine("{0},{1:f4},{2:f4},{3:f4},{4:f4},{5:f4}", i, sig[i2, 1], sig[i2, 2], sig[i2, 3], sig[i2, 4], sm1);
                    }
                }
            }
            //label 1000

            if (getModelData.nnodes > nesum){ //goto 1113
                // Nodes numbered beyond nesum had no row in the element loop, so only their
                // displacements are written.
                int k3 = nesum + 1;
                for (int i3 = k3; i3 <= getModelData.nnodes; i3++) {
                    updisp(i3, ref j1, ref u1, ref r3, ref v1, ref u2, ref v2);
                    if (j1 == 1) {
                        fw6.WriteLine("     {0}   {1:f4}            {2:f4}", i3,  u1,  v1);
                    }
                    if (j1 == 2) {
                        fw6.WriteLine("     {0}   {1:f4}   {2:f4}   {3:f4}", i3, u1, r3, v1);
                    }
                    fw17.WriteLine("{0},{1:f4},{2:f4},{3:f2},{4:f2}", i3, u1, v1, r4, r4);
                }
            }
            fw19.Close();
            fw17.Close();
            fw20.Close();
        }   /* end of output loop */
#endregion

#region updisp
        /// <summary>
        /// Reads node kk's displacements through ix; entries for inactive degrees of freedom stay
        /// 0.
        /// </summary>
        protected void updisp(int kk, ref int ivar, ref double dispx, ref double rotxy, 
                            ref double dispy, ref double ddispx, ref double ddispy) {
            /* updates nodal deformations */
            dispx = 0.0; ddispx = 0.0; rotxy = 0.0; dispy = 0.0; ddispy = 0.0;

            // Index of the node's first global degree of freedom.
            int i = getModelData.ndloc[kk] + 1;
            // Two-variable nodes give x and y with ivar 1; three-variable nodes give x, rotation
            // and y with ivar 2.
            if (getModelData.nvar[kk] == 2) {
                ivar = 1;
                int la = i + 1;
                int lxxx = ix[i];
                int lyyy = ix[la];
                if (lxxx != 0 ) {
                    ddispx = bb[lxxx]; }
                if (lxxx != 0) {
                    dispx = q[lxxx]; }
                if (lyyy != 0) {
                    ddispy = bb[lyyy]; }
                if (lyyy != 0) {
                    dispy = q[lyyy]; }
                //goto 150
            } else if (getModelData.nvar[kk] == 3) {
                // The rotation reads only q; its bb change is not returned.
                ivar = 2;
                int lsrot = i + 1;
                int la = i + 2;
                int lxxx = ix[i];
                int lsss = ix[lsrot];
                int lyyy = ix[la];
                if (lxxx != 0) {
                    ddispx = bb[lxxx]; }
                if (lxxx != 0) {
                    dispx = q[lxxx]; }
                if (lsss != 0) {
                    rotxy = q[lsss]; }
                if (lyyy != 0) {
                    ddispy = bb[lyyy]; }
                if (lyyy != 0) {
                    dispy = q[lyyy]; }
                //goto 150
            } else if (getModelData.nvar[kk] > 3) {
                // For more than three variables only a console message is written, and ivar keeps
                // its previous value.
                System.Console.WriteLine(" --- Error encountered in method: updisp");
            }
            //label 150
        } /* end of subroutine upd(kk)  */
#endregion

#region See if convergence has been met
        /* judget if convergence has been met
         */
        public void djudge(int ichang, ref int njudge, int i_run, int ilay, int niter, int nnet, 
            int itermx, double rsload, StreamWriter fw6) {
            /*  njudge <= 0 ...all converged
             *  njudge >  0 ...some not converged
             */
            n_equations++;

            // On the second iteration with ichang of 0 the step is treated as converged without
            // measuring imbalance, so linear steps stop after one correction.
            if (ichang == 0 && niter == 2) {
                njudge = 0;
                return;
                //goto 666
            } else {
                njudge = 1;
            }

            // Sums the absolute imbalance in pmast and the absolute external load over the nnet
            // active equations.
            double unb = 0.0d, pload1 = 0.0d, ratio1;
            int l;
            for (l = 1; l <= nnet; l++) {
                unb = unb + Math.Abs((pmast[l]));
                pload1 = pload1 + Math.Abs(pload[l]);
            }

            // With no external load the ratio cannot be formed, so njudge stays 1 and the
            // iterations continue.
            if (pload1 == 0.0) {
                return;
            }

            // For example, unb=0.5 and pload1=1000 give a ratio of 5e-4.
            ratio1 = unb / pload1;
            s2dMessage = "Run " + i_run + " Work " + ilay + " Iteration " + niter + "    Unbalanced force(UF)=" + String.Format("{0:f1}", unb) + "    UF ratio=" + String.Format("{0:e4}", ratio1);
            

            //update output file.
            fw6.WriteLine("   Iteration {0}  Unbalanced force(UF)= {1:f3},   UF ratio={2:e4}", niter, unb, ratio1);

            // Convergence is tested on the absolute imbalance against rsload, not on the ratio.
            if (unb < rsload ) {
                njudge = 0;
                //goto 666
            }

            // Forces convergence once niter passes itermx.
            if (niter > itermx) {
                njudge = 0;
                //goto 666
            }
        } /* end of subroutine djudge(iter,njudge)  */
#endregion

#endregion
    } //end of data
} //end of namespace

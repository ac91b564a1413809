/*
 * Reads and writes the comma-separated command files of a finite-element model, and loads result
 * files and a background picture, all through file-dialog handlers on the form. Loading and saving
 * share the form's fields: readers fill the node, element, material and load arrays in place, and
 * writers format the same fields back. When dynamic == 1 the single-run dynamic layout is used
 * instead of the multi-run static one. Each line is split with a field limit, so the last field
 * keeps whatever is left of the line. Arrays are used from index 1, and counts read early in a
 * file set the length of the loops that follow.
 */
using System;

using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace processor05
{
    public partial class v_pre05 : Form
	{
        /// <summary>
        /// Handles the open dialog's OK. It either reads a static file into the form fields,
        /// building a setup form and a material form for each run, or passes the open reader to
        /// openFileDyn when dynamic is 1. A parse error throws out of the handler after the finally
        /// closes the reader, and any fields already set keep their new values.
        /// </summary>
        private void openFileCstDyn_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //
            //  Open command *.sta & *.dyn file
            //
            char[] delimiterChars = { ',', ','};
            string text, filename;
            filename = openFileCstDyn.FileName;
            //
            var fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            var fr = new StreamReader(fs);
            try {
            // This branch returns without reaching show_graphics at the end, so openFileDyn calls
            // show_graphics itself.
            if (dynamic == 1)
            {
                //
                // read '*.dyn' file
                //
                openFileDyn(fr);
                return;
            }
            // title not used in program
            title = fr.ReadLine();
            // The second line holds five header fields, in the order saveFileCstDyn_FileOk writes
            // them.
            text = fr.ReadLine();
            string[] words2002 = text.Split(delimiterChars, 5);
            igacc = int.Parse(words2002[0]);
            gacce = Double.Parse(words2002[1]);
            unitww = Double.Parse(words2002[2]);
            pa = Double.Parse(words2002[3]);
            ichang = int.Parse(words2002[4]);
            text = fr.ReadLine();
            string[] words2003 = text.Split(delimiterChars, 4);
            nnodes = int.Parse(words2003[0]);
            ne = int.Parse(words2003[1]);
            nnodel = int.Parse(words2003[2]);
            npre = int.Parse(words2003[3]);
            // The third header line (itermx, rsload, imsh) exists only in the static layout. The
            // dynamic reader goes straight to its nbf line.
            text = fr.ReadLine();
            string[] words2005 = text.Split(delimiterChars, 3);
            itermx = int.Parse(words2005[0]);
            rsload = Double.Parse(words2005[1]);
            imsh = int.Parse(words2005[2]);
            // Keywords are compared exactly and case-sensitively with the text before the first
            // comma. So 'NMAT=,3' matches order[2], but 'nmat=,3' or 'NMAT= ,3' match nothing.
            string[] order = { "END", "SOLVE", "NMAT=", "NLAY=", "NLOD=", "NWAT=", "IEXC=" };
            bool reading_load_run = false;
            // Each pass reads one run. Keyword blocks are read up to a SOLVE line, which stores
            // the run, or an END line, which ends all runs. At most 998 runs are read.
            for (int run = 1; run <= 998; run++)
            {
                // Per-run counts are reset to 0 and steps to 1, so a keyword left out of a run
                // does not inherit the previous run's value. The arrays these counts index (pl,
                // watbl, nadd, ie2, emat) are not cleared here.
                nlay = 0;
                iexc = 0;
                lstep = 1;
                lwstep = 1;
                nmat = 0;
                nl = 0;
                nwatbl = 0;
                iexc = 0;
                // read until 'END' or 'SOLVE'
                for (int k = 1; k <= 98; k++)
                {
                    text = fr.ReadLine();
                    string[] words2004 = text.Split(delimiterChars, 2);
                    string a_verb = words2004[0];
                    // END and SOLVE are tested before the count is parsed, so their second field
                    // can be any text, such as the banner the writer puts after SOLVE.
                    if (a_verb.Equals(order[0]))
                    {
                        reading_load_run = true;
                        break;
                    }
                    else if (a_verb.Equals(order[1]))
                        break;
                    // Every other keyword line must have an integer after the comma. With a split
                    // limit of 2, the whole rest of the line is that one field.
                    int n = int.Parse(words2004[1]);
                    // NMAT= has no continue, so it falls through to the material block below,
                    // which reads nmat materials right after this line. The other known keywords
                    // end with continue. An unknown keyword with an integer also falls through and
                    // reuses whatever nmat this run already has.
                    if (a_verb.Equals(order[2]))
                        nmat = n;
                    else if (a_verb.Equals(order[3]))
                    {
                        nlay = n;
                        //
                        // changed for 10 elements/line
                        //
                        int nch = (nlay - 1) / 10 + 1;
                        for (int kch = 0; kch < nch; kch++)
                        {
                            text = fr.ReadLine();
                            string[] wordsx = text.Split(delimiterChars, 10);
                            for (int lch = 1; lch <= 10; lch++)
                                nadd[kch * 10 + lch] = int.Parse(wordsx[lch - 1]);
                        }
                        continue;
                    }
                    else if (a_verb.Equals(order[4]))
                    {
                        nl = n;
                        text = fr.ReadLine();
                        // After version 2008, this line holds lstep and ywt0, and the third field
                        // the writer adds is split off and ignored. For version 2008 it holds
                        // lstep alone. For earlier versions the line is read but not used, so
                        // lstep stays 1.
                        if (i_version > 2008)
                        {
                            string[] words14 = text.Split(delimiterChars, 3);
                            lstep = int.Parse(words14[0]);
                            ywt0 = Double.Parse(words14[1]);
                        }
                        else if (i_version == 2008)
                            lstep = int.Parse(text);
                        // Each load row fills pl[j,1..4] with four numbers.
                        for (int j = 1; j <= nl; j++)
                        {
                            text = fr.ReadLine();
                            string[] words15 = text.Split(delimiterChars, 4);
                            pl[j, 1] = Double.Parse(words15[0]);
                            pl[j, 2] = Double.Parse(words15[1]);
                            pl[j, 3] = Double.Parse(words15[2]);
                            pl[j, 4] = Double.Parse(words15[3]);
                        }
                        continue;
                    }
                    else if (a_verb.Equals(order[5]))
                    {
                        nwatbl = n;
                        //
                        //   water load
                        //
                        text = fr.ReadLine();
                        // In the static layout, lwstep has its own line between the count and the
                        // rows. Each row's first field (its index) is skipped, and the next two
                        // fields go to watbl.
                        lwstep = int.Parse(text);
                        for (int j = 1; j <= nwatbl; j++)
                        {
                            text = fr.ReadLine();
                            string[] words16 = text.Split(delimiterChars, 3);
                            watbl[j, 1] = Double.Parse(words16[1]);
                            watbl[j, 2] = Double.Parse(words16[2]);
                        }
                        continue;
                    }
                    else if (a_verb.Equals(order[6]))
                    {
                        // IEXC= relies on nlay and nadd from an NLAY= block earlier in the same
                        // run. Because nlay was reset to 0, no lines are read if that block is
                        // missing.
                        iexc = 1;
                        //
                        //  line for each lay added with 10/line
                        //
                        for (int kch = 1; kch <= nlay; kch++)
                        {
                            // Each layer has ten element numbers per line, and the line count
                            // comes from nadd[kch]. nadd = 12 gives 2 lines. nadd = 0 gives
                            // (-1)/10+1 = 1, because integer division truncates toward zero, so an
                            // empty layer still takes one line.
                            int nch = (nadd[kch] - 1) / 10 + 1;
                            for (int lch = 0; lch < nch; lch++)
                            {
                                text = fr.ReadLine();
                                string[] wordse = text.Split(delimiterChars, 10);
                                for (int mch = 1; mch <= 10; mch++)
                                    ie2[kch, lch * 10 + mch] = int.Parse(wordse[mch - 1]);
                            }
                        }
                        continue;
                    }
                    //
                    //   material properties
                    //
                    for (int m = 1; m < mgroup.Length; m++)
                        mgroup[m] = 0;
                    // Each material takes three lines: its number and group, then two lines of six
                    // values for emat columns 1-6 and 7-12. The number nj read from the file picks
                    // the row. mgroup was just cleared from index 1 up, so groups from an earlier
                    // run do not carry over.
                    for (int i = 1; i <= nmat; i++)
                    {
                        text = fr.ReadLine();
                        string[] words2 = text.Split(delimiterChars, 2);
                        int nj = int.Parse(words2[0]);
                        mgroup[nj] = int.Parse(words2[1]);
                        text = fr.ReadLine();
                        string[] words11 = text.Split(delimiterChars, 6);
                        for (int j = 1; j <= 6; j++)
                            emat[nj, j] = Double.Parse(words11[j - 1]);
                        text = fr.ReadLine();
                        string[] words12 = text.Split(delimiterChars, 6);
                        for (int j = 1; j <= 6; j++)
                            emat[nj, j + 6] = Double.Parse(words12[j - 1]);
                    }
                }
                //break if end of run file
                if (reading_load_run)
                    break;
                // Reaching this point means SOLVE, or the 98-line limit, closed the run, so n_run
                // counts the stored runs.
                n_run = run;
                // el_lay[1..500] is zeroed before being passed to the new run's setup form.
                for (int i = 1; i <= 500; i++)
                    el_lay[i] = 0;
                //
                //   setup static run form
                //
                staticRuns[run] = new frmSetupStatic(
                    run, lstep, lwstep, npre, itermx, rsload, nl, pl,
                    ywt0, nwatbl, watbl, nlay, nadd, iexc, ie2, el_lay);
                //
                //   setup input material dialog parameters
                //
                inpMats[run] = new frmInpMat(dyn_AdvOptions, dynamic, run, nmat, mgroup, emat);
                // After each stored run, staticRunNew is cleared and i_run follows that run's
                // number.
                staticRunNew = false;
                i_run = n_run; // set back to read load runs
            }
            // read nodes - Node:1 1.00 0.1000E+08 0.1000E+08           0.00
            for (int i = 1; i <= nnodes; i++)
            {
                // Node lines follow the END line directly. Each has seven fields: id, nvar, x, y,
                // then the ix, ixy and iy flags, with the last field taking any remaining text.
                text = fr.ReadLine();
                string[] words5 = text.Split(delimiterChars, 7);
                nodes[i, 0] = Double.Parse(words5[0]);
                nvar[i] = int.Parse(words5[1]);
                nodes[i, 1] = Double.Parse(words5[2]);
                nodes[i, 2] = Double.Parse(words5[3]);
                ix[i] = int.Parse(words5[4]);
                ixy[i] = int.Parse(words5[5]);
                iy[i] = int.Parse(words5[6]);
            }
            //
            // read elements
            int nwd = 4 + nnodel;
            // Element lines are split into 4 + nnodel fields: sequence (skipped), type, material,
            // pp, then node numbers. Only four node fields are read into ico[i,1..4], so nnodel
            // must be at least 4 for these reads to succeed.
            for (int i = 1; i <= ne; i++)
            {
                text = fr.ReadLine();
                string[] words6 = text.Split(delimiterChars, nwd);
                ietype[i] = int.Parse(words6[1]);
                imat[i] = int.Parse(words6[2]);
                pp[i] = Double.Parse(words6[3]);
                for (int j = 1; j <= 4; j++)
                    ico[i, j] = int.Parse(words6[j + 3]);
                // These slots are not read from the file. ico[i,6] is set to 3, and ico[i,0] is
                // set to 4, or to 2 for element types 9 and 19.
                ico[i, 6] = 3;
                ico[i, 0] = 4;
                if ((ietype[i] == 9) || (ietype[i] == 19))
                    ico[i, 0] = 2;
            }
            } finally { fr.Close(); }
            // Redraws the loaded model. Only the static path reaches this line.
            show_graphics();
        }
        /// <summary>
        /// Reads the single-run dynamic layout, in strict line order, from a reader already opened
        /// by openFileCstDyn_FileOk. The order is: header, dynamic parameters, output pairs,
        /// version-dependent wave or boundary lines, forces, materials, loads, water, nodes,
        /// elements. It builds one material form at index 1 and no static run forms, then closes
        /// the reader and redraws.
        /// </summary>
        private void openFileDyn(StreamReader fr5)
        {
            //
            //   open 'toe_p51c.dyn' file, converted from 'toe_p51.dat'
            //
            char[] delimiterChars = { ',', ','};
            string text;
            string[] words2;
            //
            //   title and two more lines as in 'toe_p51c.dat'
            //
            title = fr5.ReadLine();
            text = fr5.ReadLine();
            string[] wordsz3 = text.Split(delimiterChars, 5);
            igacc = int.Parse(wordsz3[0]);
            gacce = Double.Parse(wordsz3[1]);
            unitww = Double.Parse(wordsz3[2]);
            pa = Double.Parse(wordsz3[3]);
            ichang = int.Parse(wordsz3[4]);
            text = fr5.ReadLine();
            string[] words3 = text.Split(delimiterChars, 4);
            nnodes = int.Parse(words3[0]);
            ne = int.Parse(words3[1]);
            nnodel = int.Parse(words3[2]);
            npre = int.Parse(words3[3]);
            //
            //  similify format if only displacements are obtained
            //
            //   NBF is always = 0
            //
            text = fr5.ReadLine();
            // The fourth line holds nbf, nrvsub and the first entries of dlamdm and dlamdk. nbf
            // decides which optional blocks are read further down.
            string[] words4 = text.Split(delimiterChars, 4);
            nbf = int.Parse(words4[0]);
            nrvsub = int.Parse(words4[1]);
            dlamdm[1] = Double.Parse(words4[2]);
            dlamdk[1] = Double.Parse(words4[3]);
            //
            // parameters, nodal output info
            //
            text = fr5.ReadLine();
            // The fifth line holds time_nc, time_numd, timepp and npost.
            string[] words5 = text.Split(delimiterChars, 4);
            time_nc = Double.Parse(words5[0]);
            time_numd = Double.Parse(words5[1]);
            timepp = Double.Parse(words5[2]);
            npost = int.Parse(words5[3]);
            //
            // node displacement output
            //
            text = fr5.ReadLine();
            string[] words6 = text.Split(delimiterChars, 2);
            nnpout = int.Parse(words6[0]);
            // nnpout is the number of output pairs, and nch is the number of lines that follow,
            // each with five pairs. Line j fills npout rows (j-1)*5+1 to (j-1)*5+5, so j = 2 fills
            // rows 6-10. Every line must carry ten values.
            int nch = int.Parse(words6[1]);
            for (int j = 1; j <= nch; j++)
            {
                int nn = (j - 1) * 5 + 1;
                text = fr5.ReadLine();
                string[] words7 = text.Split(delimiterChars, 10);
                npout[nn, 1] = int.Parse(words7[0]);
                npout[nn, 2] = int.Parse(words7[1]);
                npout[nn + 1, 1] = int.Parse(words7[2]);
                npout[nn + 1, 2] = int.Parse(words7[3]);
                npout[nn + 2, 1] = int.Parse(words7[4]);
                npout[nn + 2, 2] = int.Parse(words7[5]);
                npout[nn + 3, 1] = int.Parse(words7[6]);
                npout[nn + 3, 2] = int.Parse(words7[7]);
                npout[nn + 4, 1] = int.Parse(words7[8]);
                npout[nn + 4, 2] = int.Parse(words7[9]);
            }
            //
            if (i_version > 2009)
            {
                //
                //	NBF=4 (SSR), NBF=-1 (given prescribed force on nodes), NBF=0
                //
                //      skip boundary nodes - NBF>0 - sine wave
                if (nbf == 4)
                {
                    //
                    //      read wave parameters - NBF > 0 - sine wave
                    //         or read G_dyn, Den_dyn_cohesive, Den_dyn_cohesionless
                    //
                    text = fr5.ReadLine();
                    // After version 2009, only nbf == 4 adds a wave line here. rho, vs, xy0 and
                    // v_wave come from the first four of up to six fields.
                    string[] words10i = text.Split(delimiterChars, 6);
                    rho = Double.Parse(words10i[0]);
                    vs = Double.Parse(words10i[1]);
                    xy0 = Double.Parse(words10i[2]);
                    v_wave = Double.Parse(words10i[3]);
                }
            }
            else if (i_version <= 2009)
            {
                //
                //   boundary nodes for direct load input
                //
                text = fr5.ReadLine();
                // Up to version 2009, a boundary list comes here instead. nbndx nodes are listed
                // on nchi lines of ten, filling ibndx from (i-1)*10+1. These nodes are fixed after
                // the node block is read.
                string[] words6i = text.Split(delimiterChars, 2);
                nbndx = int.Parse(words6i[0]);
                int nchi = int.Parse(words6i[1]);
                for (int i = 1; i <= nchi; i++)
                {
                    int nni = (i - 1) * 10 + 1;
                    text = fr5.ReadLine();
                    string[] words7i = text.Split(delimiterChars, 10);
                    ibndx[nni] = int.Parse(words7i[0]);
                    ibndx[nni + 1] = int.Parse(words7i[1]);
                    ibndx[nni + 2] = int.Parse(words7i[2]);
                    ibndx[nni + 3] = int.Parse(words7i[3]);
                    ibndx[nni + 4] = int.Parse(words7i[4]);
                    ibndx[nni + 5] = int.Parse(words7i[5]);
                    ibndx[nni + 6] = int.Parse(words7i[6]);
                    ibndx[nni + 7] = int.Parse(words7i[7]);
                    ibndx[nni + 8] = int.Parse(words7i[8]);
                    ibndx[nni + 9] = int.Parse(words7i[9]);
                }
            }
            //
            //	NBF=-1 (given prescribed force on nodes), NBF=0
            //
            if (nbf < 0)
            {
                //
                //   read type of load applied
                //
                nld = int.Parse(fr5.ReadLine());
                // A negative nbf adds nld prescribed forces, one degree-of-freedom number and one
                // value per line.
                for (int i = 1; i <= nld; i++)
                {
                    text = fr5.ReadLine();
                    string[] wordsp = text.Split(delimiterChars, 2);
                    nldof[i] = int.Parse(wordsp[0]);
                    fdof[i] = Double.Parse(wordsp[1]);
                }
            }
            //
            // material properties
            //
            nmat = int.Parse(fr5.ReadLine());
            // Unlike the static layout, the count is a bare line and mgroup is not cleared first.
            // Each material's first three lines are read the same way as in the static reader.
            for (int i = 1; i <= nmat; i++)
            {
                text = fr5.ReadLine();
                words2 = text.Split(delimiterChars, 2);
                int nj = int.Parse(words2[0]);
                mgroup[nj] = int.Parse(words2[1]);
                text = fr5.ReadLine();
                string[] wordsz11 = text.Split(delimiterChars, 6);
                for (int j = 1; j <= 6; j++)
                    emat[nj, j] = Double.Parse(wordsz11[j - 1]);
                text = fr5.ReadLine();
                string[] wordsz12 = text.Split(delimiterChars, 6);
                for (int j = 1; j <= 6; j++)
                    emat[nj, j + 6] = Double.Parse(wordsz12[j - 1]);
                //
                if ((mgroup[nj] == 1)||(mgroup[nj]==4))
                {
                    // Groups 1 and 4 have one more line. Version 2012 gives twelve values for emat
                    // columns 13-24. Versions up to 2011 give six values for columns 13-18, which
                    // are converted below. Later versions read the line and store nothing from it.
                    text = fr5.ReadLine();
                    if (i_version == 2012) // end of 'c.fg5' from version 2012
                    {
                        string[] wordsz13a = text.Split(delimiterChars, 12);
                        for (int j = 1; j <= 12; j++)
                            emat[nj, j + 12] = Double.Parse(wordsz13a[j - 1]);
                    }
                    else if (i_version <= 2011) // until version 2011
                    {
                        string[] wordsz13 = text.Split(delimiterChars, 6);
                        for (int j = 1; j <= 6; j++)
                            emat[nj, j + 12] = Double.Parse(wordsz13[j - 1]);
                        //
                        //   tensile strength not gone after version 2011
                        //
                        if (emat[nj, 14] < 0.0)
                        {
                            // A negative column 14 is moved into column 15 as its absolute value,
                            // and column 14 is set to 0.
                            emat[nj, 15] = Math.Abs(emat[nj, 14]);
                            emat[nj, 14] = 0.0;
                        }
                        // For group 4, columns 10, 11 and 15 are copied to 19, 20 and 21, then
                        // zeroed. This runs after the column-14 move, so a value just placed in 15
                        // ends up in 21. For example, emat[nj,14] = -50 leaves emat[nj,21] = 50,
                        // with columns 14 and 15 at 0.
                        if (mgroup[nj] == 4)
                        {
                            //
                            // move CBRsin up, no tensile_l
                            //
                            emat[nj, 19] = emat[nj, 10];
                            emat[nj, 20] = emat[nj, 11];
                            emat[nj, 21] = emat[nj, 15];
                            emat[nj, 10] = 0.0;
                            emat[nj, 11] = 0.0;
                            emat[nj, 15] = 0.0;
                        }
                    }
                }
            }
            //
            //   gravity and surface traction loads
            //
            if (i_version > 2008)
            {
                // After version 2008, nl and ywt0 share one line, and version 2008 gives nl alone.
                // For earlier versions no line is read here, and nl keeps its current value.
                text = fr5.ReadLine();
                words2 = text.Split(delimiterChars, 3);
                nl = int.Parse(words2[0]);
                ywt0 = Double.Parse(words2[1]);
            }
            else if (i_version == 2008)
            {
                nl = int.Parse(fr5.ReadLine());
            }
            for (int i = 1; i <= nl; i++)
            {
                text = fr5.ReadLine();
                string[] wordsz16 = text.Split(delimiterChars, 4);
                pl[i, 1] = Double.Parse(wordsz16[0]);
                pl[i, 2] = Double.Parse(wordsz16[1]);
                pl[i, 3] = Double.Parse(wordsz16[2]);
                pl[i, 4] = Double.Parse(wordsz16[3]);
            }
            //
            //   water load
            //
            nwatbl = int.Parse(fr5.ReadLine());
            // The dynamic water block has a bare count and no lwstep line. Each row's leading
            // index is skipped.
            for (int i = 1; i <= nwatbl; i++)
            {
                text = fr5.ReadLine();
                string[] wordsz17 = text.Split(delimiterChars, 3);
                watbl[i, 1] = Double.Parse(wordsz17[1]);
                watbl[i, 2] = Double.Parse(wordsz17[2]);
            }
            //
            // read nodes
            // Node:1 1.00 0.1000E+08 0.1000E+08           0.00
            for (int i = 1; i <= nnodes; i++)
            {
                // Node lines use the same seven-field layout as the static reader.
                text = fr5.ReadLine();
                string[] words8 = text.Split(delimiterChars, 7);
                nodes[i, 0] = Double.Parse(words8[0]);
                nvar[i] = int.Parse(words8[1]);
                nodes[i, 1] = Double.Parse(words8[2]);
                nodes[i, 2] = Double.Parse(words8[3]);
                ix[i] = int.Parse(words8[4]);
                ixy[i] = int.Parse(words8[5]);
                iy[i] = int.Parse(words8[6]);
            }
            //
            //   Fix nodes with ix=-1, iy>=0
            //
            if (i_version <= 2009)
            {
                // Boundary nodes from the earlier list get ix = -1 and iy = 0. This overrides the
                // flags just read, so it must come after the node block.
                for (int i = 1; i <= nbndx; i++)
                {
                    ix[ibndx[i]] = -1;
                    iy[ibndx[i]] = 0;
                }
            }
            //
            // read elements
            //
            int nwd = 4 + nnodel;
            // Element lines use the same layout and fixed ico slots as the static reader.
            for (int i = 1; i <= ne; i++)
            {
                text = fr5.ReadLine();
                string[] words9 = text.Split(delimiterChars, nwd);
                ietype[i] = int.Parse(words9[1]);
                imat[i] = int.Parse(words9[2]);
                pp[i] = Double.Parse(words9[3]);
                for (int j = 1; j <= 4; j++)
                    ico[i, j] = int.Parse(words9[j + 3]);
                ico[i, 6] = 3;
                ico[i, 0] = 4;
                if ((ietype[i] == 9) || (ietype[i] == 19))
                    ico[i, 0] = 2;
            }
            // Dynamic data is a single run: i_run is 1 and only inpMats[1] is built. staticRuns
            // and n_run are left as they were.
            i_run = 1;
            inpMats[i_run] = new frmInpMat(dyn_AdvOptions, dynamic, i_run, nmat, mgroup, emat);
            fr5.Close();
            // Needed here because the caller returns before its own show_graphics.
            show_graphics();
        }
        /// <summary>
        /// Sets the save filter from the mode and shows the dialog. The writing happens in
        /// saveFileCstDyn_FileOk when the user confirms.
        /// </summary>
        private void menuSaveData_Click(object sender, System.EventArgs e)
        {
            if (dynamic == 1)
                saveFileCstDyn.Filter = "*.dyn|*.dyn";
            else
                saveFileCstDyn.Filter = "*.sta|*.sta";
            saveFileCstDyn.ShowDialog();
        }
        /// <summary>
        /// Writes the form's fields in the layout openFileCstDyn_FileOk reads. Dynamic data goes
        /// through saveFileDyn. Static data is written as a header, one keyword block per run
        /// ending in SOLVE, then END, nodes and elements.
        /// </summary>
        private void saveFileCstDyn_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //
            //  save 'stat'ic command '*.sta'
            //
            string filename;
            filename = saveFileCstDyn.FileName;
            FileStream fs7 = null;
            //
            //   catch error for Read Only file
            //
            try
            {
                // FileMode.Create overwrites an existing file. Any failure to open, not only a
                // read-only file, shows the same message and writes nothing.
                fs7 = new FileStream(filename, FileMode.Create, FileAccess.Write);
            }
            catch
            {
                MessageBox.Show("Can not save on file. It is Read Only!");
                return;
            }
            //
            //  save static or dynamic command
            //
            StreamWriter fw = new StreamWriter(fs7);
            // saveFileDyn closes the writer itself, so this branch returns at once.
            if (dynamic == 1)
            {
                //
                // write to '*.dyn' file
                //
                saveFileDyn(fw);
                return;
            }
            //
            //   write static command file - title not used in program
            //
            fw.WriteLine("{0}", title);
            fw.WriteLine("{0},{1},{2},{3},{4}", igacc, gacce, unitww, pa, ichang);
            fw.WriteLine("{0},{1},{2},{3}", nnodes, ne, nnodel, npre);
            // This third static header line has no counterpart in the dynamic layout.
            fw.WriteLine("{0},{1},{2}", itermx, rsload, imsh);
            //
            i_run = 1;
            // Runs are written from 1 to n_run. Each pass calls Get_i_runData for the current
            // i_run before nmat, nlay and the other run fields are read, so the call has to come
            // first.
            while (i_run <= n_run)
            {
                Get_i_runData();
                if (nmat > 0)
                {
                    // Materials are written as 1..nmat, each as number and group followed by two
                    // lines of six values, which is the reader's three-line entry.
                    fw.WriteLine("{0},{1}", "NMAT=", nmat);
                    for (int i = 1; i <= nmat; i++)
                    {
                        fw.WriteLine("{0},{1}", i, mgroup[i]);
                        fw.WriteLine("{0},{1},{2},{3},{4},{5}",
                            emat[i, 1], emat[i, 2], emat[i, 3], emat[i, 4], emat[i, 5], emat[i, 6]);
                        fw.WriteLine("{0},{1},{2},{3},{4},{5}",
                            emat[i, 7], emat[i, 8], emat[i, 9], emat[i, 10], emat[i, 11], emat[i, 12]);
                    }
                }
                if (nlay > 0)
                {
                    fw.WriteLine("{0},{1}", "NLAY=", nlay);
                    // Layer counts are always written in full lines of ten. nlay = 23 writes i =
                    // 0, 10 and 20, three lines with nadd[1..30], which is the three lines the
                    // reader expects.
                    for (int i = 0; i < nlay; i += 10)
                        fw.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                            nadd[i + 1], nadd[i + 2], nadd[i + 3], nadd[i + 4], nadd[i + 5],
                            nadd[i + 6], nadd[i + 7], nadd[i + 8], nadd[i + 9], nadd[i + 10]);
                }
                if (nl > 0)
                {
                    // Node_Loads_Sort(0) runs before the load count and rows are written.
                    Node_Loads_Sort(0);
                    fw.WriteLine("{0},{1}", "NLOD=", nl);
                    // Writes lstep, ywt0 and pl_mult, with the last two at two decimals. The
                    // reader keeps only the first two values.
                    fw.WriteLine("{0},{1:f2},{2:f2}", lstep, ywt0, pl_mult);
                    for (int i = 1; i <= nl; i++)
                    {
                        // The first load value is written with no decimals (f0) and the other
                        // three with four.
                        fw.WriteLine("{0:f0},{1:f4},{2:f4},{3:f4}", pl[i, 1], pl[i, 2], pl[i, 3], pl[i, 4]);
                    }
                }
                if (nwatbl > 0)
                {
                    fw.WriteLine("{0},{1}", "NWAT=", nwatbl);
                    fw.WriteLine("{0}", lwstep);
                    for (int i = 1; i <= nwatbl; i++)
                    {
                        // Each water row starts with its index, which the reader skips.
                        fw.WriteLine("{0},{1},{2}", i, watbl[i, 1], watbl[i, 2]);
                    }
                }
                // IEXC= is written after NLAY= in the same run, as the reader needs nlay and nadd
                // to be set already.
                if (iexc == 1)
                {
                    fw.WriteLine("{0},{1}", "IEXC=", iexc);
                    //
                    //  line for each lay added with 10/line
                    //
                    //  (a layer that adds no element still has one line, as the readers expect)
                    for (int kch = 1; kch <= nlay; kch++)
                        for (int nn = 0; nn < Math.Max(nadd[kch], 1); nn += 10)
                        {
                            // Each line writes ten element numbers. nadd = 12 gives nn = 0 and 10,
                            // so two lines, which matches the reader's (12-1)/10+1 = 2.
                            fw.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                            ie2[kch, nn + 1], ie2[kch, nn + 2], ie2[kch, nn + 3], ie2[kch, nn + 4], ie2[kch, nn + 5],
                            ie2[kch, nn + 6], ie2[kch, nn + 7], ie2[kch, nn + 8], ie2[kch, nn + 9], ie2[kch, nn + 10]);
                        }
                }
                // SOLVE ends the run. The reader only looks at the first field, so the banner
                // after the comma is free text.
                fw.WriteLine("{0},{1}", "SOLVE", "************************* RUN " + i_run.ToString() + " ******************");
                i_run += 1;
            }
            // The loop leaves i_run at n_run + 1, so it is set back to the last run.
            i_run = n_run;
            fw.WriteLine("END,****"); // break
            //
            //  node positions and options
            //
            for (int i = 1; i <= nnodes; i++)
            {
                // Node coordinates are written with two decimals, so any finer value is rounded in
                // the file. The id and flags use default formatting.
                fw.WriteLine("{0},{1},{2:f2},{3:f2},{4},{5},{6}",
                    nodes[i, 0], nvar[i], nodes[i, 1], nodes[i, 2], ix[i], ixy[i], iy[i]);
            }
            //
            //  element sequence, material, load, continuation
            //
            for (int i = 1; i <= ne; i++)
            {
                // The index i fills the sequence field that the reader skips. Only four node
                // numbers are written, whatever nnodel is.
                fw.WriteLine("{0},{1},{2},{3:f2},{4},{5},{6},{7}",
                    i, ietype[i], imat[i], pp[i], ico[i, 1], ico[i, 2], ico[i, 3], ico[i, 4]);
            }
            fw.Close(); //close target file
        }
        /// <summary>
        /// Writes the dynamic layout in the order openFileDyn follows when i_version is 2012. That
        /// means a wave line for nbf == 4, no boundary list, twelve extra material values for
        /// groups 1 and 4, and nl with ywt0 on one line. The caller opens the writer, and this
        /// method closes it.
        /// </summary>
        private void saveFileDyn(StreamWriter fw6)
        {
            //
            //   write dynamic command file 'toe_p51.dyn' - title not used in program
            //
            fw6.WriteLine("{0}", title);
            fw6.WriteLine("{0},{1},{2},{3},{4}", igacc, gacce, unitww, pa, ichang);
            fw6.WriteLine("{0},{1},{2},{3}", nnodes, ne, nnodel, npre);
            fw6.WriteLine("{0},{1},{2},{3}", nbf, nrvsub, dlamdm[1], dlamdk[1]);
            fw6.WriteLine("{0},{1},{2},{3}", time_nc, time_numd, timepp, npost);
            // 
            int nch = (nnpout - 1) / 5 + 1;
            if (nnpout == 0) nch = 0;
            fw6.WriteLine("{0},{1}", nnpout, nch);
            //
            if (nnpout > 0)
                for (int nn = 1; nn <= nnpout; nn += 5)
                {
                    // Each line writes five full pairs, so nnpout = 7 also writes npout rows 8-10.
                    fw6.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                        npout[nn, 1], npout[nn, 2], npout[nn + 1, 1], npout[nn + 1, 2], npout[nn + 2, 1],
                        npout[nn + 2, 2], npout[nn + 3, 1], npout[nn + 3, 2], npout[nn + 4, 1], npout[nn + 4, 2]);
                }
            //
            if (nbf == 4) // sin wave and 'dyn' from 2010) toe_p5.dyn
            {
                // Writes the four wave values, which the reader uses only when i_version is after
                // 2009.
                fw6.WriteLine("{0},{1},{2},{3}",
                    rho, vs, xy0, v_wave);
            }
            if (nbf < 0) //NBF=-1 - force loads on nodes, 'dyn' from 2010
            {
                fw6.WriteLine("{0}", nld);
                for (int i = 1; i <= nld; i++)
                {
                    fw6.WriteLine("{0},{1}", nldof[i], fdof[i]);
                }
            }
            //
            //  Stress strain parameters
            //
            fw6.WriteLine("{0}", nmat);
            if (nmat > 0)
            {
                for (int i = 1; i <= nmat; i++)
                {
                    fw6.WriteLine("{0},{1}", i, mgroup[i]);
                    fw6.WriteLine("{0},{1},{2},{3},{4},{5}",
                        emat[i, 1], emat[i, 2], emat[i, 3], emat[i, 4], emat[i, 5], emat[i, 6]);
                    fw6.WriteLine("{0},{1},{2},{3},{4},{5}",
                        emat[i, 7], emat[i, 8], emat[i, 9], emat[i, 10], emat[i, 11], emat[i, 12]);
                    //                                            tensil  CBR  CBRsin
                    if ((mgroup[i] == 1) || (mgroup[i] == 4))
                    {
                        // Writes columns 13-24 for groups 1 and 4, the twelve-value form the
                        // reader expects for version 2012.
                        fw6.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
                            emat[i, 13], emat[i, 14], emat[i, 15], emat[i, 16], emat[i, 17], emat[i, 18],
                            emat[i, 19], emat[i, 20], emat[i, 21], emat[i, 22], emat[i, 23], emat[i, 24]);
                    }
                }
            }
            //
            fw6.WriteLine("{0}, {1:f2}, {2:f2}", nl, ywt0, pl_mult); //toe_p51.dyn #nodal load
            // The count line above has spaces after its commas. int.Parse and Double.Parse accept
            // leading white space by default, so the reader still parses it.
            if (nl > 0)
            {
                for (int i = 1; i <= nl; i++)
                {
                    fw6.WriteLine("{0:f0},{1:f4},{2:f4},{3:f4}", pl[i, 1], pl[i, 2], pl[i, 3], pl[i, 4]);
                }
            }
            // The trailing space is accepted by int.Parse's default number style.
            fw6.WriteLine("{0} ", nwatbl); //toe_p51.dyn   #water load
            if (nwatbl > 0)
            {
                for (int i = 1; i <= nwatbl; i++)
                {
                    fw6.WriteLine("{0},{1},{2}", i, watbl[i, 1], watbl[i, 2]);
                }
            }
            //
            //    node positions and options
            //
            for (int i = 1; i <= nnodes; i++)
            {
                fw6.WriteLine("{0},{1},{2:f2},{3:f2},{4},{5},{6}",
                    nodes[i, 0], nvar[i], nodes[i, 1], nodes[i, 2], ix[i], ixy[i], iy[i]);
            }
            //
            //   element sequence, material, load, continuation
            //
            for (int i = 1; i <= ne; i++)
            {
                fw6.WriteLine("{0},{1},{2},{3:f2},{4},{5},{6},{7}",
                    i, ietype[i], imat[i], pp[i], ico[i, 1], ico[i, 2], ico[i, 3], ico[i, 4]);
            }
            //
            //   close target file
            //
            fw6.Close();
        }
        /// <summary>
        /// Shows two dialogs in a row, first for displacements, then for stresses. i_output is set
        /// before each ShowDialog, which blocks until the dialog closes, so openFileOutput_FileOk
        /// knows which kind of file it received. Cancelling the first dialog still opens the
        /// second.
        /// </summary>
        private void menuLoadOutput_Click(object sender, System.EventArgs e)
        {
            //
            //   pop-up for opening output file
            //
            openFileOutput.Filter = "*.dis|*.dis";
            i_output = 1;
            openFileOutput.ShowDialog();
            openFileOutput.Filter = "*.sig|*.sig";
            i_output = 2;
            openFileOutput.ShowDialog();
        }
        /// <summary>
        /// Reads a result file chosen in menuLoadOutput_Click into disp when i_output is 1, or into
        /// sig when it is 2.
        /// </summary>
        private void openFileOutput_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //
            //   'output_1-dyn.dis' or 'output_1-sta.dis' load command file
            //
            char[] delimiterChars = { ',', ','};
            string text;
            filename_output = openFileOutput.FileName;
            // The stream is opened outside the try, so a failure to open it is not caught by the
            // handler below.
            FileStream fsd = new FileStream(filename_output, FileMode.OpenOrCreate, FileAccess.Read);
            StreamReader fr = new StreamReader(fsd);
            //
            try
            {
                if (i_output == 1)
                {
                    //
                    //   displacment results
                    //
                    text = fr.ReadLine();
                    string[] wordsd12 = text.Split(delimiterChars, 2);
                    // The first field of the first line is the row count k. Each row's first field
                    // is skipped, and fields 1-4 go to disp[i,1..4].
                    int k = int.Parse(wordsd12[0]);
                    for (int i = 1; i <= k; i++)
                    {
                        text = fr.ReadLine();
                        string[] wordsd13 = text.Split(delimiterChars, 5);
                        for (int j = 1; j <= 4; j++)
                            disp[i, j] = Double.Parse(wordsd13[j]);
                    }
                }
                else if (i_output == 2)
                {
                    //
                    //   stress results
                    //
                    text = fr.ReadLine();
                    string[] wordsd14 = text.Split(delimiterChars, 2);
                    // Each stress row's first field is skipped, and fields 1-7 go to sig[i,1..7].
                    int k = int.Parse(wordsd14[0]);
                    for (int i = 1; i <= k; i++)
                    {
                        text = fr.ReadLine();
                        string[] wordsd15 = text.Split(delimiterChars, 8);
                        for (int j = 1; j <= 7; j++)
                            sig[i, j] = Double.Parse(wordsd15[j]);
                    }
                }
            }
            catch
            {
                // Any parse error stops reading. Rows already read stay in disp or sig, and the
                // reader is still closed below.
                MessageBox.Show("Error in data file");
            }
            fr.Close();
        }
        private void menuLoadDrawing_Click(object sender, System.EventArgs e)
        {
            //
            //   drawing file name
            //
            openFileDraw.Filter = "*.Emf;*.Bmp;*.Gif;*.Icon;*.Jpeg;*.Wmf|*.Emf;*.Bmp;*.Gif;*.Icon;*.Jpeg;*.jpg;*.Wmf";
            // The picture is loaded and drawn in openFileDraw_FileOk.
            openFileDraw.ShowDialog();
        }
        /// <summary>
        /// Replaces img0 with the chosen picture, disposing the previous one first. It draws the
        /// picture once at the form's top-left corner through a temporary Graphics from
        /// CreateGraphics. This method does not draw it again when the form repaints.
        /// </summary>
        private void openFileDraw_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //
            //   show drawing
            //
            if (img0 != null) img0.Dispose();
            img0 = Image.FromFile(openFileDraw.FileName);
            Graphics g1 = this.CreateGraphics();
            g1.DrawImage(img0, 0, 0);
            g1.Dispose();
        }
    }
}

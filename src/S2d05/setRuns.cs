/*
 * Reads the run-control section of an input deck into public fields, one keyword record at a time,
 * and echoes what it reads to the listing writer fw6. Each record is split at its first comma into
 * a key and an integer value, and the key decides how many following data lines are taken, so
 * every data block must follow its key directly. istop reports the END key and any overflow of a
 * capacity limit. SOLVE, or 98 keyword records, ends reading without setting istop. NLAY= must
 * come before IEXC=, because the excavation block is sized from the per-layer counts that NLAY=
 * stores.
 */
using System;
using System.IO;

#region "模块 module"
namespace S2d05 {
/// <summary>
/// 该模块定义公用变量，采用 Class联同对象类
/// </summary>
/// <remarks></remarks>
public class setRuns
{
    /// <summary>
    /// Capacity limits for the arrays below; each array has one extra slot because input rows are
    /// stored from index 1.
    /// </summary>
    const int maxnl = 1000;
    const int maxie2 = 500;
    const int maxwt = 100;
    // nlaymax   = 200
    const int nlaymax = 200;
    // nmmax     = 300
    const int nmmax = 300;
    /// <summary>
    /// Both entries are a comma, so records split only at commas. Spaces are not trimmed, and a key
    /// must match its keyword text exactly, as in NMAT=,3.
    /// </summary>
    static char[] sepa = new char[] { ',', ',' };//to separate the comma
    /// <summary>
    /// Positions are used directly below: 0 stops the program, 1 ends input, and 2 to 6 select the
    /// data blocks.
    /// </summary>
    static string[] keyword = new string[] {"END", "SOLVE", "NMAT=", "NLAY=",
        "NLOD=", "NWAT=", "IEXC="
    };

    /// <summary>
    /// ywt0 and pl_mult come from the line that follows NLOD=, together with lstep.
    /// </summary>
    public float ywt0; //common / xparam / ywt0, pl_mult
    public float pl_mult;
    public ushort nl;
    public ushort nlay;
    public ushort nm;
    public ushort nwatbl;
    public ushort iexc;
    public ushort lstep;
    public ushort lwstep;
    public ushort ne_exc;
    public ushort[] ie2 = new ushort[maxie2 + 1 + 9]; // nine more slots for the echo's last row of ten
    /// <summary>
    /// Element count per layer, indices 1 to nlay, filled by NLAY= and consumed by IEXC=.
    /// </summary>
    public ushort[] nadd = new ushort[nlaymax + 1];
    /// <summary>
    /// Rows 1 to nl: column 1 holds the node number stored as a float, and columns 2 to 4 hold the
    /// three values of that load line.
    /// </summary>
    public float[,] pl = new float[maxnl + 1, 5];
    /// <summary>
    /// Rows 1 to nwatbl, with the two coordinates in columns 1 and 2.
    /// </summary>
    public float[,] watbl = new float[maxwt + 1, 4];
    // emat : materialproperties
    public float[,] emat = new float[nmmax + 1, 16];
    /// <summary>
    /// Group per material number; the echo prints 1 as SAND, 2 as CLAY, 3 as ELAS, 4 as SILT and 5
    /// as BEAM.
    /// </summary>
    public ushort[] mgroup = new ushort[nmmax + 1];


    /// <summary>
    /// istop returns 999 for END and 102, 106, 108, 110 or 125 when a count exceeds its limit.
    /// igacc equal to 1 with layers present only adds a warning to the listing.
    /// </summary>
    public setRuns(ref int istop, int igacc, ushort[] nvar, StreamReader fr5, StreamWriter fw6)
        {
            // Defaults used when the matching keyword never appears: no layers, no excavation, and
            // load and water-table steps of 1.
            nlay = 0;
            iexc = 0;//'1=total excavation
            lstep = 1;
            lwstep = 1;
            // iline counts keyword records only; data lines read inside a branch do not advance
            // it.
            for (int iline = 1; iline < 99; iline++)
            //     'start of user input loop
            {
                string line = fr5.ReadLine();
                // A limit of two parts keeps everything after the first comma in buffer[1]. Every
                // key other than END and SOLVE needs that value part.
                string[] buffer = line.Split(sepa,2);
                string key = buffer[0];
                //   --- stop program
                if (key.Equals(keyword[0]))
                {
                    istop = 999;
                    return;
                }
                if (key.Equals(keyword[1]))
                {
                        return;
                }
                // ushort.Parse accepts surrounding spaces but throws on a negative or non-integer
                // value, which ends the constructor with an exception rather than an istop code.
                ushort ivalue = ushort.Parse(buffer[1]);

                //     NMAT= number of materials
                //     NLAY= number of layers to be added
                //     NLOD= number of load points
                //     NWAT= number of points for watbl


                if (key.Equals(keyword[2]))
                {
                    nm = ivalue;
                }
                else if (key.Equals(keyword[3]))
                {
                    nlay = ivalue;
                    // Ten counts per line, rounded up: nlay 23 gives 22/10+1 = 3 lines, filling
                    // nadd[1..10], [11..20] and [21..23]. With nlay 0, -1/10 truncates to 0, so
                    // one line is still read and its fields are ignored.
                    short nlines = (short)((nlay - 1) / 10 + 1);
                    // The limit is checked before any count line is read, so on overflow those
                    // lines stay unread in fr5.
                    if (nlay > nlaymax)
                    {
                        fw6.WriteLine(" too many layers or nlay");
                        istop = 102;
                        return;
                    }
                    if (nlay != 0 && igacc == 1)
                        fw6.WriteLine("ERROR: gravity should be ON while nlay>0!");

                    fw6.WriteLine("  ");
                    fw6.WriteLine("    nlay={0}", nlay);
                    for (short il = 0; il < nlines; il++)
                    {
                        line = fr5.ReadLine();
                        string[] fields = line.Split(sepa, 10);
                        for (short ic = 1; ic <= 10; ic++)
                        {
                            // Fields past nlay on the last line are skipped, so that line only
                            // needs the remaining counts.
                            if (il * 10 + ic <= nlay)
                                nadd[il * 10 + ic] = ushort.Parse(fields[ic-1]);
                        }
                    }
                    for (short ilay = 1; ilay <= nlay; ilay++)
                    {
                        fw6.WriteLine("    no. of elements to in layer {0}  = {1}", ilay, nadd[ilay]);
                    }
                    // continue skips the material block at the bottom of the loop; NMAT= and any
                    // unmatched key fall through to it instead.
                    continue;
                }
                else if (key.Equals(keyword[4]))
                {
                    //   'c because we need nl here
                    nl = ivalue;
                    // The line after NLOD= holds lstep, ywt0 and pl_mult. It is read before the
                    // capacity check below.
                    line = fr5.ReadLine();
                    string[] fields = line.Split(sepa, 3);
                    lstep = ushort.Parse(fields[0]);
                    ywt0 = float.Parse(fields[1]);
                    pl_mult = float.Parse(fields[2]);
                    fw6.WriteLine("  ");
                    fw6.WriteLine("    nl={0}, lstep={1}; ywt0(>0 to increase RESERVOIR level gradually)={2:f3}",
                                nl, lstep, ywt0);
                    if (nl > 0) {
                        fw6.WriteLine("    node    nodal load: fx,  mxy  fy ");
                    }
                    if (nl > maxnl)
                    {
                        fw6.WriteLine(" too many load points nl");
                    }
                    if (nl > maxnl)
                    {
                        istop = 106;
                        return;
                    }
                    // Each load line gives a node followed by three values; the node is stored
                    // last, in column 1.
                    for (short il = 1; il <= nl; il++)
                    {
                        line = fr5.ReadLine();
                        string[] values = line.Split(sepa, 4);
                        ushort node = ushort.Parse(values[0]);
                        pl[il, 2] = float.Parse(values[1]);
                        pl[il, 3] = float.Parse(values[2]);
                        pl[il, 4] = float.Parse(values[3]);
                        pl[il, 1] = node;
                        fw6.WriteLine("    {0}    {1:f4} {2:f4} {3:f4}", node, pl[il, 2], pl[il, 3], pl[il, 4]);
                    }
                    continue;
                }
                else if (key.Equals(keyword[5]))
                {
                    nwatbl = ivalue;
                    line = fr5.ReadLine();
                    // The line after NWAT= holds only lwstep.
                    lwstep = ushort.Parse(line);
                    fw6.WriteLine("  ");
                    fw6.WriteLine("    nwat={0}, lwstep={1} ", nwatbl, lwstep);
                    if (nwatbl > 0)
                    {
                        fw6.WriteLine("    point   x-coor;  y-coor of water table");
                    }
                    if (nwatbl > maxwt)
                    {
                        fw6.WriteLine("   too many points for watbl");
                    }
                    if (nwatbl > maxwt)
                    {
                        istop = 108; return;
                    }

                    for (short iw = 1; iw <= nwatbl; iw++)
                    {
                        line = fr5.ReadLine();
                        string[] fields = line.Split(sepa, 3);
                        // The point number is echoed but not stored, so points are kept in input
                        // order.
                        ushort ipoint = ushort.Parse(fields[0]);
                        watbl[iw, 1] = float.Parse(fields[1]);
                        watbl[iw, 2] = float.Parse(fields[2]);
                        fw6.WriteLine("    {0}   {1:f2}   {2:f2}", ipoint, watbl[iw , 1], watbl[iw, 2]);
                    }
                    continue;
                }
                else if (key.Equals(keyword[6]))
                {
                    //Parse IEXC=  setrun
                    iexc = 1;
                    // ifirst is the first ie2 slot of the current layer; the elements of all
                    // layers are packed end to end in ie2.
                    int ifirst = 1;
                    int ielem = 0;
                    // Runs over the counts stored by NLAY=; if NLAY= has not been read, nlay is 0
                    // and no element lines are consumed.
                    for (short ilay = 1; ilay <= nlay; ilay++)
                    {
                        // ne_exc is the running last slot. With nadd[1]=12 and nadd[2]=5, layer 1
                        // fills slots 1..12 and layer 2 fills 13..17, and after the loop ne_exc
                        // holds the total, 17.
                        ne_exc = (ushort)(ifirst + nadd[ilay] - 1);
                        if (ne_exc > maxie2)
                        {
                            fw6.WriteLine("  ne_exc={0}  exceed maxie2={1}", ne_exc, maxie2);
                        }
                        if (ne_exc > maxie2)
                        {
                            istop = 110;
                            return;
                        }
                        fw6.WriteLine(" ");
                        fw6.WriteLine(" element in layer={0}", ilay);
                        // Rows of ten, rounded up: 12 elements give 11/10+1 = 2 rows. A layer with
                        // no elements still reads one row.
                        short nrows = (short)((ne_exc - ifirst + 1 - 1) / 10 + 1);
                        for (short ir = 0; ir < nrows; ir++)
                        {
                            line = fr5.ReadLine();
                            string[] fields = line.Split(sepa, 10);
                            for (short ic = 0; ic < 10; ic++)
                            {
                                ielem = ifirst + ir * 10 + ic;
                                // Slots past ne_exc on the last row are not filled from this line.
                                if (ielem <= ne_exc) ie2[ielem] = ushort.Parse(fields[ic]);
                            }
                            // The echo prints all ten slots of a row even past ne_exc, so with 12
                            // elements the second row shows ie2[11..20]. irow0+9 stays at or below
                            // 509 because ne_exc is capped at 500.
                            int irow0 = ifirst + ir * 10;
                            fw6.WriteLine("  {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",
                                      ie2[irow0], ie2[irow0 + 1], ie2[irow0 + 2],
                                         ie2[irow0 + 3], ie2[irow0 + 4], ie2[irow0 + 5],
                                         ie2[irow0 + 6], ie2[irow0 + 7], ie2[irow0 + 8],
                                            ie2[irow0 + 9]);

                        }
                        // The next layer starts right after this one's last slot.
                        ifirst = ne_exc + 1;
                    }
                    fw6.WriteLine("  total number of elements to be excavated = {0}", ne_exc);
                    continue;
                }
                // Reached by NMAT= and by any key not matched above. Such a key reads another nm
                // material blocks using the current nm.
                fw6.WriteLine(" ");
                fw6.WriteLine("    total number of materials {0}", nm);
                if (nm > nmmax)
                {
                        istop = 125;
                        fw6.WriteLine("too many materials");
                        return;
                }
                // Each material takes three lines: its number and group, then six properties for
                // columns 1 to 6, then six for columns 7 to 12. The number from the file is the
                // row index, and the echo below walks rows 1 to nm, so materials are expected to
                // be numbered 1 to nm.
                for (short im = 1; im <= nm; im++)
                {
                    //nm is # of material
                    line = fr5.ReadLine();
                    string[] parts = line.Split(sepa,2);
                    ushort mmat = ushort.Parse(parts[0]);
                    mgroup[mmat] = ushort.Parse(parts[1]);
                    line = fr5.ReadLine();
                    string[] props1 = line.Split(sepa, 6);
                    for (short ip = 1; ip <= 6; ip++)
                    {
                        emat[mmat, ip] = float.Parse(props1[ip-1]);
                    }
                    line = fr5.ReadLine();
                    string[] props2 = line.Split(sepa, 6);
                   for (short ip = 1; ip <= 6; ip++)
                    {
                        emat[mmat, ip + 6] = float.Parse(props2[ip-1]);
                    }
                }
    fw6.WriteLine("    ============================================================================");
            fw6.WriteLine("               ky            area     i    Unit. W   rr               (beam)");
            fw6.WriteLine("               kb            k-sh          Unit. W                    (elas)");
            fw6.WriteLine("    SOIL       kb     n      kg       m    Unit. W   c    phi/-k      Soil Model");
            fw6.WriteLine("    ----------------------------------------------------------------------------");
                for (short imat = 1; imat <= nm; imat++)
                    {
                    ushort igroup = mgroup[imat];
                    string model = "ERROR: Soil Model not assigned";
                    // The cast truncates, so 2.0 and 2.7 both give the clay label; any value other
                    // than 2 or 3 keeps the error text.
                    if ((int)emat[imat,11] == 2) model = "      CLAY Model - Von Mises";
                    if ((int)emat[imat, 11] == 3) model = "      SAND Model - Mohr-Coulomb";
                    // Groups 1, 2 and 4 print columns 1 to 5, 7 and 8; group 3 prints columns 1 to
                    // 3; group 5 prints 1 to 5, with columns 2 and 3 to five decimals.
                    if (igroup == 1)
                    {
                        fw6.WriteLine("    SAND {0} {1:f2} {2:f2}   {3:f2}   {4:f2}   {5:f2}   {6:f2}   {7:f2} {8}",
                                                   imat, emat[imat, 1], emat[imat, 2],
                                          emat[imat, 3], emat[imat, 4], emat[imat, 5],
                                            emat[imat, 7], emat[imat, 8], model);
                    }
                    if (igroup == 2)
                    {
                        fw6.WriteLine("    CLAY {0} {1:f2} {2:f2}   {3:f2}   {4:f2}   {5:f2}   {6:f2}   {7:f2} {8}",
                                                  imat, emat[imat, 1], emat[imat, 2],
                                         emat[imat, 3], emat[imat, 4], emat[imat, 5],
                                          emat[imat, 7], emat[imat, 8], model);
                    }
            if (igroup == 4) {
                  fw6.WriteLine("    SILT {0} {1:f2} {2:f2}   {3:f2}   {4:f2}   {5:f2}   {6:f2}   {7:f2} {8}",
                                               imat, emat[imat, 1], emat[imat, 2],
                                              emat[imat, 3], emat[imat, 4], emat[imat, 5],
                                emat[imat, 7], emat[imat, 8], model);
            }

            if (igroup == 3) {
                 fw6.WriteLine("    ELAS {0} {1:f2}       {2:f2}     {3:f2}",
                                               imat, emat[imat, 1], emat[imat, 2],
                                             emat[imat, 3]);
            }
            if (igroup == 5) {
    fw6.WriteLine("    BEAM {0} {1:f2}     {2:f5}   {3:f5}   {4:f2}   {5:f2}",
                                               imat, emat[imat, 1], emat[imat, 2],
                                             emat[imat, 3],  emat[imat, 4],  emat[imat, 5]);
            }

            if((igroup!=1)  && (igroup !=2) && (igroup !=3) && (igroup !=4) && (igroup !=5)) fw6.WriteLine(" SOIL Type MGROUP not available");
                    }
     fw6.WriteLine("    ============================================================================");

            }//for iline
    
    } //end of constructor 
}
#endregion
}

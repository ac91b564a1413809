/*
 * Reads the model input for a dynamic 2-D finite element analysis into protected static arrays and
 * counters that this class and its subclasses share, and echoes each block to the report writers
 * fw6 and fw3. The caller runs layout, which reads from one open reader in a fixed line order:
 * inpkey reads control data, inpmat reads material groups, Get_acce loads the input motion from a
 * separate file, and layout then reads loads, the water table, nodes with their equation
 * numbering, elements and, when requested, element stresses from a "prx" file. Any failure sets
 * istop to a nonzero code and returns at once, so the caller must test istop after each step.
 * Because the state is static and outlives instances, zeroStaticData is meant to clear it before
 * the next input is read.
 */
using System;
using System.IO ;

namespace VERDSAT_D2D
{
    internal class getdata
    {
        /// <summary>
        /// Capacity of the per-dof arrays ix and jx. The running dof total nmat is checked against
        /// it while nodes are read.
        /// </summary>
        private const int ixmax = 65000; // dimension of degree of freedom
        /// <summary>
        /// Capacity of the per-element arrays. ne is ushort and can parse up to 65535, so layout
        /// compares it with this limit before reading elements.
        /// </summary>
        private const int nemax = 32000;  // dimension of number of elements
        /// <summary>
        /// Capacity of the per-node arrays x, y, nvar, ndloc and ixx. Node numbers named in the
        /// history-output list are also checked against it.
        /// </summary>
        private const int ndmax = 32500;  // dimension of number of nodes

        /// <summary>
        /// Capacity of the material arrays emat and mgroup. inpmat stops with istop 125 when nm
        /// exceeds it.
        /// </summary>
        private const int nmmax = 300; //dimension of number of matl. groups
        /// <summary>
        /// Capacity in rows of npout and thee. inpkey fills npout five rows per input line.
        /// </summary>
        private const int maxhis = 303; // dimension of maximum time history output
        /// <summary>
        /// Capacity of ntnode, which lists the nodes read with code 4.
        /// </summary>
        private const int ntnmax = 1000;// dimension of number of different sub meshes
        /// <summary>
        /// Capacity of the load table pl. layout stops with istop 106 when nl exceeds it.
        /// </summary>
        private const int maxnl = 1000;// dimension of number of load points

        /// <summary>
        /// Limits the number of motion-record points. pacc1 and pacc2 hold time zero in slot 1 and
        /// point m in slot m + 1, up to slot nmaxeq + 1, and leave slot 0 unused.
        /// </summary>
        private const int nmaxeq = 100000;
        /// <summary>
        /// Capacity of the water-table point array watbl. A larger count stops layout with istop
        /// 108.
        /// </summary>
        private const int maxwt = 100;
        /// <summary>
        /// Capacity of ibndx and ibnde. It is public, so code outside the class can size arrays to
        /// match.
        /// </summary>
        public const int ibnmax = 500;
        /// <summary>
        /// Capacity of the dynamic load arrays nldof and fdof. When nbf is negative, nld must lie
        /// from 1 to this value.
        /// </summary>
        private const int maxnld = 250;
        public const int vbnmax = 1000;

        /// <summary>
        /// Number of motion-record points, set by Get_acce. It is an int because it may reach
        /// nmaxeq, which is beyond ushort range.
        /// </summary>
        protected static int npoint;

        /// <summary>
        /// Counters and option codes parsed from the input. They are ushort, so a negative or
        /// too-large value makes ushort.Parse throw instead of wrapping around.
        /// </summary>
        protected static ushort nm = 0, nl, nwatbl, npre,
            ne, nnodes, ichang, igacc, ntn, nnet;

        /// <summary>
        /// nnpout is the number of history outputs listed in inpkey. nrvsub is the sub-step count
        /// from the motion-file header and is 0 when that header has only three fields.
        /// </summary>
        protected static ushort nc, nnpout, nrvsub, isymm, imodul, 
            npost, numd;

        /// <summary>
        /// imsh is reset to 1 each time inpkey runs. nld is the dynamic load point count, read only
        /// when nbf is negative.
        /// </summary>
        protected static ushort imsh, nbndx, nld;
        /// <summary>
        /// gacce may be read as negative to select a harmonic motion, and Get_acce then makes it
        /// positive. emuk, gkmin and theta are not read from the file; inpkey sets them to fixed
        /// values. pmax1 and pmax2 hold the peak horizontal and vertical values of the scaled
        /// record.
        /// </summary>
        protected static float gacce,unitww,pa,gkmin, emuk, theta,
           timepp, pmax1,pmax2,time_nc, time_numd;

 /// <summary>
 /// ywt0 and pl_mult come from the node-load header line. xy0 and v_wave are read only for the
 /// outcropping velocity option (nbf 4).
 /// </summary>
 protected static float ywt0,pl_mult,xy0,v_wave;
 /// <summary>
 /// Base density and shear wave speed, read by inpkey only when nbf is 4.
 /// </summary>
 protected static float rho,vs;
        protected static float vp;
        
        /// <summary>
        /// One row per load point. Column 1 holds the node number as a float, and columns 2 to 4
        /// hold fx, mxy and fy. Row 0 and column 0 are not filled.
        /// </summary>
        protected static float[,] pl = new float[maxnl + 1, 5];
        /// <summary>
        /// Columns 1 and 2 hold the x and y of each water-table point, from row 1 to nwatbl.
        /// </summary>
        protected static float[,] watbl = new float[maxwt + 1, 4];
        /// <summary>
        /// Rows are indexed by the material group number given in the file. Columns 1 to 6 and 7 to
        /// 12 come from two six-value lines. Columns 13 to 24 come from a twelve-value line that is
        /// read only for group types 1 and 4.
        /// </summary>
        protected static float[,] emat = new float[nmmax + 1, 25];
        /// <summary>
        /// Coordinates are stored by the order in which node lines are read, while nvar, ndloc and
        /// ix are indexed by the node number on the line. The two only match when nodes are listed
        /// in order.
        /// </summary>
        protected static float[] x = new float[ndmax + 1];
        protected static float[] y = new float[ndmax + 1];
        /// <summary>
        /// Node numbers of the nodes read with code 4, in slots 1 to ntn.
        /// </summary>
        protected static ushort[] ntnode = new ushort[ntnmax + 1];
        /// <summary>
        /// Number of dof slots each node owns, indexed by node number: 2, or 3 for codes 3 and 4.
        /// </summary>
        protected static ushort[] nvar = new ushort[ndmax + 1];
        /// <summary>
        /// ndloc[n] + 1 is the first slot in ix that belongs to node n, so the slots of node n run
        /// to ndloc[n] + nvar[n].
        /// </summary>
        protected static ushort[] ndloc = new ushort[ndmax + 1];
        /// <summary>
        /// For each dof slot, its equation number, or 0 when the slot's input flag was 0.
        /// </summary>
        protected static ushort[] ix = new ushort[ixmax + 1];
        protected static ushort[] jx = new ushort[ixmax + 1];
        /// <summary>
        /// Raw fifth field of each node line. Any nonzero value makes the node's first dof active.
        /// </summary>
        protected static int[] ixx = new int[ndmax + 1];
        /// <summary>
        /// Element arrays are indexed by the element number from the file. ico keeps up to eight
        /// node numbers in columns 1 to 8.
        /// </summary>
        protected static ushort[] nmtype = new ushort[nemax + 1];
        protected static ushort[] netype = new ushort[nemax + 10];
        protected static ushort[] nsubm = new ushort[nemax + 10];
        protected static ushort[,] ico = new ushort[nemax + 1, 9];
        protected static ushort[] mgroup = new ushort[nmmax + 1];
        /// <summary>
        /// History output entries in rows 1 and up. Column 1 is a number, and the sign of column 2
        /// tells inpkey to check it as a node (positive) or an element (negative).
        /// </summary>
        protected static short[,] npout = new short[maxhis + 1, 3];
        protected static ushort[] ibndx = new ushort[ibnmax + 1];
        protected static ushort[] nldof = new ushort[maxnld + 1];
        protected static float[] fdof = new float[maxnld + 1];
        /// <summary>
        /// Only slot 1 of dlamdm and dlamdk is filled: the mass and stiffness viscous damping
        /// values.
        /// </summary>
        protected static float[] dlamdm = new float[3];
        protected static float[] dlamdk = new float[3];
        protected static float[] pacc1 = new float[nmaxeq + 2];
        protected static float[] pacc2 = new float[nmaxeq + 2];
        /// <summary>
        /// Gets the record values when nbf is 4, and Get_acce then zeroes those slots of pacc1.
        /// </summary>
        protected static float[] velox0 = new float[nmaxeq + 2];
        protected static int[] ibnde = new int[ibnmax + 1];
        protected static double dtime;
        protected static float pmax;
        /// <summary>
        /// Motion option code: -1 selects a force file (*.FXY), 3 adds a vertical record (*.ACY), 4
        /// selects an outcropping velocity file (*.VEX), and other values read *.ACX. Unlike most
        /// of the state here, it is an instance field.
        /// </summary>
        protected short nbf;

        protected static double[,] thee = new double[maxhis + 1, 5];

        /// <summary>
        /// Nodes per element, read by inpkey. It sets how many fields each element line is split
        /// into.
        /// </summary>
        private int nnodel;
        /// <summary>
        /// nmat is the running dof-slot total used while numbering nodes. nvarm is set to 3
        /// whenever a code-4 node is read.
        /// </summary>
        private ushort nmat, nvarm, nngaus;
        public getdata()
        {
        }

        /// <summary>
        /// Resets the static counters and most shared arrays so that one process can read another
        /// input. Get_acce searches for peaks starting from the current pmax1 and pmax2, so values
        /// left from an earlier run would raise the reported peaks if they were not cleared here.
        /// </summary>
        public void zeroStaticData()
        {
            nl = 0; nwatbl = 0; npre = 0; nm = 0;
            ne = 0; nnodes = 0;
            ichang = 0; igacc = 0; ntn = 0; nnet = 0;
            imsh = 0; npoint = 0; time_nc = 0; 
            nnpout = 0; nrvsub = 0; isymm = 0; imodul = 0;
            npost = 0; time_numd = 0; nbndx = 0; nld = 0;
            gacce = 0; unitww = 0; pa = 0; gkmin = 0;
            emuk = 0; theta = 0; timepp = 0; pmax = 0; pmax1 = 0;
            pmax2 = 0;
            // nbf and nmat are instance fields, so only the values held by this object are reset.
            // nmat and nnet are also reset at the start of node reading in layout.
            nbf = 0; dtime = 0;

            for (int i = 0; i <= maxnl; i++)
            {
                pl[i, 0] = 0;
                pl[i, 1] = 0; pl[i, 2] = 0; pl[i, 3] = 0; pl[i, 4] = 0;
            }
            for (int i = 0; i <= maxwt; i++)
            {
                watbl[i, 0] = 0; watbl[i, 1] = 0; watbl[i, 2] = 0; watbl[i, 3] = 0;
            }
            for (int i = 0; i <= nmmax; i++)
            {
                for (int j = 0; j < 19; j++)
                {
                    emat[i, j] = 0; 
                }
            }
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = 0;
            }
            for (int i = 0; i < y.Length; i++)
            {
                y[i] = 0; 
            }
            for (int i = 0; i < ntnode.Length; i++)
            {
                ntnode[i] = 0; 
            }
            for (int i = 0; i < nvar.Length; i++)
            {
                nvar[i] = 0;
            }
            for (int i = 0; i < ndloc.Length; i++)
            {
                ndloc[i] = 0;
            }
            for (int i = 0; i < ix.Length; i++)
            {
                ix[i] = 0; 
            }
            for (int i = 0; i < nmtype.Length; i++)
            {
                nmtype[i] = 0; 
            }
            for (int i = 0; i < netype.Length; i++)
            {
                netype[i] = 0;
            }
            for (int i = 0; i < nsubm.Length; i++)
            {
                nsubm[i] = 0;
            }
            for (int i = 0; i <= nemax; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    ico[i, j] = 0;
                }
            }
            for (int i = 0; i < mgroup.Length; i++)
            {
                mgroup[i] = 0;
            }
            for (int i = 0; i <= maxhis; i++)
            {
                npout[i, 0] = 0;
                npout[i, 1] = 0;
                npout[i, 2] = 0;
            }
            for (int i = 0; i < ibndx.Length; i++)
            {
                ibndx[i] = 0;
            }
            for (int i = 0; i < nldof.Length; i++)
            {
                nldof[i] = 0;
            }
            for (int i = 0; i < fdof.Length; i++)
            {
                fdof[i] = 0;
            }
            for (int i = 0; i < dlamdm.Length; i++)
            {
                dlamdm[i] = 0;
            }
            for (int i = 0; i < dlamdk.Length; i++)
            {
                dlamdk[i] = 0;
            }
            for (int i = 0; i < pacc1.Length; i++)
            {
                pacc1[i] = 0; 
            }
            for (int i = 0; i < pacc2.Length; i++)
            {
                pacc2[i] = 0; 
            }
            for (int i = 0; i < ibnde.Length; i++)
            {
                ibnde[i] = 0; 
            }
            for (int i = 0; i <= maxhis; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    thee[i, j] = 0;
                }
            }
        }

        /// <summary>
        /// Reads the whole main input in order and fills the shared state. The control data and
        /// material blocks come first, then the option check and the motion record, then from fr5
        /// the load, water-table, node and element blocks. Element stresses are read from
        /// file_d2d_in + "prx" only when npre &gt; 0. pp0 receives the fourth field of each element
        /// line. sig1, sigav and sigm receive the stresses, indexed by the element number found in
        /// the prx lines. fw3 gets the node and element tables and fw6 gets the report.
        /// </summary>
        protected void layout(ref int istop,
            ref double[] pp0, ref double[,] sig1, ref double[,] sigav,
            ref double[] sigm, string filename, string file_d2d_in, 
                string file_d2d_EQ, float[] sf_EQ,
            int n_sv, float[] id_svi,double[] sv_sample,
            bool dyn_AdvOptions,
            StreamWriter fw3, StreamReader fr5, StreamWriter fw6)
        {
            // read control data from filename.inp#1 amd write to filename.out
            // NOTE:
            // 1. nvarm is the number of variables (dof) at a node
            //    equals to 2 (ux & uy)  if no pwp
            //    equals to 3 (ux,uy,pwp) if pwp;  used for defining ndloc ---

            ushort[] w = new ushort[6];          
            // Split with a count puts all remaining text into the last part. A line with extra
            // fields therefore leaves commas in that last part, and its Parse throws.
            string str; char[] delimiterChars = { ',', ',' }; short b; string[] words;  
            ushort i, j,ii;
            ushort k;
            ushort j0;
            ushort  i0;
            ushort n0;
            ushort isp;
            int l, m;
            int ncol;

            // inpkey consumes the title and control lines and must run first, because nnodes, ne,
            // nnodel, npre and nbf come from it.
            inpkey(ref istop, fr5, fw6);
            if (istop != 0) { return; }
            
            // inpmat continues from the line after the control block and fills mgroup, which the
            // check below needs.
            inpmat(ref istop, n_sv, id_svi, sv_sample,fr5, fw6);
            if (istop != 0) { return; }

            // When dyn_AdvOptions is false, any group of type 4 or the option nbf 4 stops the run
            // with istop 999 after fw6 is closed.
            if (!dyn_AdvOptions)
            {
                for (b = 1; b <= nm; b++)
                {
                    if (mgroup[b] == 4)
                    {
                        fw6.WriteLine( "ERROR: Authorization for using SILT model is not granted ");
                        fw6.Close();
                        istop = 999;
                        return;
                    }
                }

                if (nbf == 4)
                {
                    fw6.WriteLine( "ERROR: Authorization for using Outcropping Velocity Option is not granted ");
                    fw6.Close();
                    istop = 999;
                    return;
                }
            }


            // The motion comes from its own file, so fr5 is still positioned at the node-load
            // header when this returns.
            Get_acce(ref istop, file_d2d_EQ, sf_EQ, fw6);
            if (istop != 0) { return; }
           
            // read node loads-------------------------
            str = fr5.ReadLine(); words = str.Split(delimiterChars, 3);
            // The header holds three fields: the number of loaded nodes, ywt0 and pl_mult.
            nl = ushort.Parse(words[0]);
            ywt0 = float.Parse(words[1]);
            pl_mult = float.Parse(words[2]);

            fw6.WriteLine("  ");
            fw6.WriteLine("    number of nodes having loads (nl)={0} & ywt0(>0 to update water loads)={1}", nl, ywt0);

            if (nl > 0) fw6.WriteLine("    node    nodal load: fx,  mxy  fy ");
            if (nl > maxnl) fw6.WriteLine( " too many load points nl");
            if (nl > maxnl) { istop = 106; return; }
            // Each load line holds a node number, fx, mxy and fy. The node number is stored in
            // column 1 so the loop after node reading can find that node's dof count.
            for (i = 1; i <= nl; i++)
            {
                str = fr5.ReadLine(); words = str.Split(delimiterChars, 4);
                n0 = ushort.Parse(words[0]);
                pl[i, 2] = float.Parse(words[1]); // fx
                pl[i, 3] = float.Parse(words[2]); // mxy
                pl[i, 4] = float.Parse(words[3]); // fy
                pl[i, 1] = n0;
                fw6.WriteLine("    {0}    {1:f4} {2:f4} {3:f4}",
                    n0, pl[i, 2], pl[i, 3], pl[i, 4]);
            }
            // read water table ------------------------
            str = fr5.ReadLine(); nwatbl = ushort.Parse(str);

            fw6.WriteLine( "  ");
            // The water-table block is a count line followed by one "point, x, y" line per point.
            // The point number is only echoed; points go to rows 1 to nwatbl in reading order.
            fw6.WriteLine("    number of points defining a water table (nwat)= {0} ", nwatbl); 
            if (nwatbl > 0) fw6.WriteLine( "    point   x-coor;  y-coor of water table"); 
            if (nwatbl > maxwt) fw6.WriteLine( "   too many points for watbl"); 
            if (nwatbl > maxwt) { istop = 108; return; }
            for (i = 1; i <= nwatbl; i++)
            {
                str = fr5.ReadLine(); words = str.Split(delimiterChars, 3);
                n0 = ushort.Parse(words[0]);
                watbl[i, 1] = float.Parse(words[1]);
                watbl[i, 2] = float.Parse(words[2]);
                fw6.WriteLine( "    {0}   {1:f2}   {2:f2}",
                    n0, watbl[i, 1], watbl[i, 2]);
            }

            // read elem data----------------------
            if (ne > nemax) { istop = 111; fw6.WriteLine("too many element"); return; }
            // These limits are checked before any node or element line is read into the fixed-size
            // arrays.
            if (nnodes > ndmax) { istop = 113; fw6.WriteLine("too many nodes"); return; }

            // nnet counts the equation numbers handed out, nmat counts the dof slots used, and ntn
            // counts the code-4 nodes. All three start over for each input.
            nnet = 0;
            nmat = 0; ntn = 0;

            fw3.WriteLine();
            fw3.WriteLine("    node        x-cord      ycord         variables");

            // A node line holds: node number, code, x, y, ixx, and two flags. The code is 2 for
            // two slots, 3 for three, and 4 for three slots plus an entry in ntnode.
            for (j = 1; j <= nnodes; j++)
            {
                str = fr5.ReadLine();
                words = str.Split(delimiterChars, 7);
                i = ushort.Parse(words[0]);

                j0 = ushort.Parse(words[1]);
            
                       x[j] = float.Parse(words[2]);
                       y[j] = float.Parse(words[3]);
                       ixx[j] = int.Parse(words[4]);
                       w[2] = ushort.Parse(words[5]);
                       w[3] = ushort.Parse(words[6]);
                
               
                // The first dof is active only when ixx is nonzero, whatever its sign.
                w[1] = 0;
                if (ixx[j] != 0) w[1] = 1;
                // For a two-slot node the seventh field becomes the second flag, and the sixth is
                // dropped. Example: "7,2,0,1,0,1,1" gives flags 0 and 1, so only the second slot
                // gets an equation number.
                if (j0 == 2) w[2] = w[3];
            
                if (j0 == 2) w[3] = 0;
                // Code 4 is turned into 3 for the dof count, after the node number is recorded in
                // ntnode.
                if (j0 == 4)
                {
                    nvarm = 3;
                    j0 = nvarm; ntn++;
                    if (ntn > ntnmax) { istop = 115; fw6.WriteLine("too many element"); return; }
                    ntnode[ntn] = i;
                }
                nvar[i] = j0;
                // Slots are allocated in reading order. Example: a two-slot node first gives nmat
                // 2 and ndloc 0, and a three-slot node next gives nmat 5 and ndloc 2, which owns
                // slots 3 to 5.
                nmat = (ushort)(nmat + j0);
                if (nmat > ixmax) { istop = 117; fw6.WriteLine("too many dof"); return; }
                ndloc[i] = (ushort)(nmat - nvar[i]);

                // Each slot receives its flag. A positive flag is replaced by the next equation
                // number, and a zero flag leaves the slot at 0. Example: flags 1, 0, 1 with nnet
                // at 10 give 11, 0, 12.
                for (k = 1; k <= j0; k++)
                {
                    ii = (ushort)(ndloc[i] + k);
                    ix[ii] = w[k];
                    if (ix[ii] < 0)
                        ix[ii] = (ushort)(nnet + ix[k] + 1);
                    if (ix[ii] == 0) ix[ii] = 0;
                    if (ix[ii] > 0) { nnet++; ix[ii] = nnet; }
                }
                // m is zero so that two-slot nodes print the same number of columns as three-slot
                // nodes, with 0 in the middle one.
                m = 0;
                l = ndloc[i];

                //NODE COORDINATES
                if (j0 == 2)
                {
                    fw3.WriteLine("   {0}  {1:f4}  {2:f4}  {3}  {4}  {5}",
                   i, x[j], y[j], ix[l + 1], m, ix[l + 2]);
                }
                if (j0 == 3)
                {
                    fw3.WriteLine("   {0}  {1:f4}  {2:f4}  {3}  {4}  {5}",
                   i, x[j], y[j], ix[l + 1], ix[l + 2], ix[l + 3]);
                }
            }

            // For a two-slot node, fy is moved into column 3 and column 4 is cleared, so the loads
            // follow the node's two slots rather than the three-slot layout fx, mxy, fy.
            for (i = 1; i <= nl; i++)
            {
                if (nvar[(int)pl[i, 1]] == 2)
                {
                    pl[i, 3] = pl[i, 4];
                    pl[i, 4] = 0;
                }
            }

            nngaus = 0;

            // An element line has four leading fields (number, type, material, pp0) followed by
            // nnodel node numbers.
            ncol = 4 + nnodel;

            for (i = 1; i <= ne; i++)
            {
                str = fr5.ReadLine();
                words = str.Split(delimiterChars, ncol);

                i0 = ushort.Parse(words[0]);

                // The element number on the line, not the loop count, chooses the row, so elements
                // may be listed in any order.
                netype[i0] = ushort.Parse(words[1]);
                nmtype[i0] = ushort.Parse(words[2]);
                pp0[i0] = double.Parse(words[3]);

                for (j0 = 1; j0 <= nnodel; j0++)
                {
                    ico[i0, j0] = ushort.Parse(words[j0 + 3]);
                }

                // A type below 5 is only reported here; reading goes on.
                if (netype[i0] < 5) fw6.WriteLine( "  error: wrong element type in element={0}", i);
            
                // A type-9 element needs its first two nodes to have three slots (code 4 on their
                // node lines). Otherwise istop is set to 121.
                if (netype[i0] == 9)// SDSD Infinite element
                {
                    if (nvar[ico[i0, 1]] != 3 || nvar[ico[i0, 2]] != 3)
                        fw6.WriteLine( "  input error; set nvari=4 for the nodes in elem={0}", i);
                    if (nvar[ico[i0, 1]] != 3 || nvar[ico[i0, 2]] != 3)
						{ istop = 121; return; }
                }
            }

            // The table always prints ico columns 1 to 8. Columns past nnodel show whatever they
            // held before.
            fw3.WriteLine("     element  elem type   material  pwp           node numbers ");
            for  (i0=1;i0<=ne;i0++)
            {
                fw3.WriteLine("  {0}  {1}  {2} {3:f2}  {4} {5} {6} {7} {8} {9} {10} {11}",i0 ,netype[i0], nmtype[i0],pp0[i0], 
                    ico[i0,1],ico[i0,2],ico[i0,3],ico[i0,4],ico[i0,5],ico[i0,6],ico[i0,7],ico[i0,8]);
            }

        // Without element stresses the method ends here with istop still 0, and the prx file is
        // not opened.
        if (npre > 0)
            { fw3.WriteLine("  ");
              fw3.WriteLine("  ELEM  AVERAGED STRESSES (SIG X  SIG-Y  TAU-XY  SIG-M)  ");
              fw3.WriteLine("  "); }
        else { return; }

       
      //  read stresses prx after static          

            FileStream F_str = null;
            // Failing to open the stress file sets istop 108 and closes fw6.
            try{
F_str = new FileStream(file_d2d_in+ "prx", FileMode.Open, FileAccess.Read);
            }
            catch (Exception e_str) 
               {
                istop = 108;
                fw6.WriteLine( "******* ERROR in Opening File *.PRX, ErrorCode= {0}",istop);
                 fw6.Close();return;                  
                } 

            StreamReader str_rd = new StreamReader( F_str );
            int pre_n = 0;
         
            try {
            // The element type is read as netype[i] by loop count, while the stress lines name
            // their own element number j0, where sigav and sigm are stored.
            for (i = 1; i <= npre; i++)
            {
                pre_n = 1;
                j0 = 0;
                // Types 5 and 11 have four stress lines, and every other type has one.
                if(netype[i] == 5 || netype[i] == 11) pre_n = 4;// SOLID OR BRICK ELEMENTS

                double ssx = 0, ssy = 0, ssxy = 0;
                for (j = 1; j <= pre_n; j++)
                {
                int jj = (j - 1) * 3; 
                str = str_rd.ReadLine();
                words = str.Split(delimiterChars, 6);

                j0 = ushort.Parse(words[0]);
                for (k = 1; k <= 3; k++)
                {
                    sig1[j0, jj + k] = float.Parse(words[k + 0]);  //j,3*(j-1)+1...3*(j-1)+3
                }
                // The fifth field is parsed and then discarded, so a field that is not a number
                // still ends the read with istop 108.
                float.Parse(words[4]); // PWP
                // sigm is overwritten on each line, so a four-line element keeps the last line's
                // value.
                sigm[j0] = float.Parse(words[5]);

                ssx = ssx + sig1[j0, jj + 1];
                ssy = ssy + sig1[j0, jj + 2];
                ssxy = ssxy + sig1[j0, jj + 3];
                }
        
                // The averages use the j0 of the last line read, so all lines of one element must
                // carry the same number.
                sigav[j0, 1] = ssx / pre_n;
                sigav[j0, 2] = ssy / pre_n;
                sigav[j0, 3] = ssxy / pre_n;

                   // A one-line element copies columns 1 to 6 into 7 to 12.
                   if (pre_n == 1)
                   {
                       for (j = 1; j <= 6; j++)
                       {
                           sig1[j0, 6 + j] = sig1[j0, j];
                       }
                   }

                    // A four-line element stores its averages after its own twelve columns, in
                    // columns 13 to 15.
                    if (pre_n != 1)
                    {
                        sig1[j0, pre_n * 3 + 1] = sigav[j0, 1];
                        sig1[j0, pre_n * 3 + 2] = sigav[j0, 2];
                        sig1[j0, pre_n * 3 + 3] = sigav[j0, 3];
                    }

                    // When igacc is 1, the stresses read here, with a single-point element's
                    // copies, are zeroed. The averages in sigav and sigm are kept.
                    if (igacc == 1)// stress wrongly computed thus needs reset to zero
                    {
                        // The range runs to 12 columns for a one-line element and to 15 for a
                        // four-line element, so every column written above is cleared.
                        for (j = 1; j <= (pre_n == 1 ? 12 : pre_n * 3 + 3); j++)
                        {
                            sig1[j0, j] = 0;
                        }
                    }
                }

                    }
                    catch {
                        // A parse failure or a missing line in the prx file sets istop 108 and
                        // closes both fw6 and the stress reader.
                        istop = 108;
                        fw6.WriteLine("******* ERROR in Reading File *.PRX, ErrorCode= {0}", istop);
                        fw6.Close(); str_rd.Close(); return;
                    }

            // print average for SD elements  -------------------            
            str_rd.Close();

            // Prints one average row per element with stresses. The limit checks run once per row
            // and each overwrites istop, so when several limits fail the last one decides the
            // code, for example 6 for too many history points.
            for (isp=1;isp<=npre;isp++)
            {
              fw3.WriteLine(" {0} {1:e4}  {2:e4} {3:e4} {4:e4}",
                isp, sigav[isp, 1],sigav[isp, 2],sigav[isp,3],sigm[isp]);            

                if(ntn>ntnmax)fw6.WriteLine("     Error: total number of ntn exceeds limit={0}",ntnmax);
                if (ntn > ntnmax) istop = 1;
                if(ne>nemax)fw6.WriteLine("     Error: total number of elements exceeds limit={0}",nemax);
                if (ne > nemax) istop = 2;
                if(nm>nmmax)fw6.WriteLine("     Error: total number of mat. group exceeds limit={0}",nmmax);
                if (nm > nmmax) istop = 3;
                if(nnodes>ndmax)fw6.WriteLine( "     Error: total number of nodes exceeds limit={0}",ndmax);
                if (nnodes > ndmax) istop = 4;
                if(nmat>ixmax)fw6.WriteLine("     Error: total number of variables exceeds limit={0}",ixmax);
                if (nmat > ixmax) istop = 5;
                if(nnpout>maxhis)fw6.WriteLine("     Error: total number of history points exceeds limit={0}",maxhis);
                if (nnpout > maxhis) istop = 6;
            }
        }




        /// <summary>
        /// Loads the input motion into pacc1 (and pacc2 for a vertical record), scales it, and
        /// finds its peaks. The file is filename plus a suffix chosen by the option code. A
        /// negative gacce overrides the suffix with "SIN" and generates a sine wave from two
        /// parameters instead of reading points. Slot 1 of each record stays at time zero, and
        /// point m goes to slot m + 1. Open failures set istop 110 or 112, read failures set 116 or
        /// 118, and too many points set 1.
        /// </summary>
        protected void Get_acce(ref int istop,string filename, float[] sf_EQ, StreamWriter fw6)
        {
            string str, str2;
            char[] delimiterChars = { ',', ',' }; 
            float afact,g;
            string kk; 
            FileStream filenew; StreamReader f_new;
            string[] words, words1, words2;
            int m, i, n;
            string[] words3;
            float asc,dtime2;
            int idm,ikr;
            string[] words4;
            int npoint1,npoint2;
            string[] words5,words6,words7;
            string[] words8;
            int m1, m2, i1;
            string[] words9, words10;

            // Slot 1 is time zero. The loaded points start at slot 2, and the scaling loop below
            // includes slot 1.
            pacc1[1] = 0;
            fw6.WriteLine(" ");
            // afact and g are the horizontal and vertical scale factors. They stay 1 on the sine
            // path, where the amplitudes are already scaled.
            afact = 1; g = 1;
            kk = filename + "ACX";
            if (nbf == -1) kk = filename + "FXY";
            if (nbf == 4) kk = filename + "VEX";
            // This test comes last, so a negative gacce selects the sine input whatever nbf is.
            if (gacce < 0) kk = filename + "SIN";
            filenew = null;
            try
            {
                // An open failure only reports istop 110 and returns.
                filenew = new FileStream(kk, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                istop = 110;
                if (gacce < 0) fw6.WriteLine( "*** ERROR Opening Input File *.SIN, ErrorCode= {0}", istop);
                else if (nbf == -1) fw6.WriteLine( "*** ERROR Opening Input File *.FXY, ErrorCode= {0}", istop);
				else if (nbf == 4) fw6.WriteLine( "*** ERROR Opening Input File *.VEX, ErrorCode= {0}", istop);
                else fw6.WriteLine( "*** ERROR Opening Input File *.ACX, ErrorCode= {0}", istop);
                return;
            }
            f_new = new StreamReader(filenew);
            if (gacce < 0.0)
            {
                // From here on gacce is the positive gravity value, used below to express peaks in
                // g.
                gacce = Math.Abs(gacce);
                str2 = f_new.ReadLine();
                str = f_new.ReadLine();
                words = str.Split(delimiterChars, 4);
                npoint = int.Parse(words[0]);
                dtime = double.Parse(words[1]);
                // The sine header holds npoint, dtime, amplitude and frequency in Hz. The
                // amplitude is scaled by sf_EQ[1].
                asc = float.Parse(words[2])* sf_EQ[1];
                dtime2 = float.Parse(words[3]);
                if (npoint <= nmaxeq)
                {
                    for (m = 1; m <= npoint; m++)
                    {
                        // The sine is evaluated at time m·dtime. Example: 1 Hz with dtime 0.25
                        // gives sin(1.5708) ≈ 1 at m = 1, so slot 2 holds the full amplitude.
                        pacc1[m + 1] = (float)(asc * Math.Sin(6.28318 * dtime2 * m * dtime));
                    }

                    fw6.WriteLine("     {0}", str2);
                    fw6.WriteLine("     number of time increments of input motion={0}", npoint);
                    fw6.WriteLine("     maximum allowed time increment (nmaxeq)  ={0}", nmaxeq);
                    fw6.WriteLine("     time increment (sec)                     ={0}", dtime);
                    fw6.WriteLine("     harmonic motion ampl. and freq(hz), sf_EQ={0}  {1} {2}", asc, dtime2, sf_EQ[1]);
                    // With a vertical record, one more line gives the vertical amplitude, scaled
                    // by sf_EQ[2], and its frequency.
                    if (nbf == 3)
                    {
                        str = f_new.ReadLine(); words1 = str.Split(delimiterChars, 2);
                        asc = float.Parse(words1[0]) * sf_EQ[2];
                        dtime2 = float.Parse(words1[1]);
                        for (i = 1; i <= npoint; i++)
                        {
                            pacc2[i + 1] = (float)(asc * Math.Sin(6.28318 * dtime2 * i * dtime));
                        }
                        fw6.WriteLine("     harmonic vert. ampl. and freq(hz), sf_EQ2={0}  {1} {2}", asc, dtime2, sf_EQ[2]);
                    }
                }
                // When npoint exceeds nmaxeq nothing was generated, and the limit check after this
                // branch stops with istop 1.
                f_new.Close();
            }
            else
            {
                try
                {
                    // The file's first line is a title that is only echoed to the report.
                    kk = f_new.ReadLine();
                    str = f_new.ReadLine();
                    // The header is "npoint, dtime, factor, nrvsub". A three-field header throws
                    // when the fourth field is indexed, and is then parsed again with nrvsub set
                    // to 0.
                    try
                    {
                        words2 = str.Split(delimiterChars, 4);
                        npoint = int.Parse(words2[0]);
                        dtime = double.Parse(words2[1]);
                        afact = float.Parse(words2[2]);
                        nrvsub = ushort.Parse(words2[3]);
                    }
                    catch
                    {
                        words3 = str.Split(delimiterChars, 3);
                        npoint = int.Parse(words3[0]);
                        dtime = double.Parse(words3[1]);
                        afact = float.Parse(words3[2]);
                        nrvsub = 0;
                    }
                    // The file's own factor is multiplied by sf_EQ[1]. Every slot is then
                    // multiplied by the result after reading.
                    afact = afact * sf_EQ[1];
                    fw6.WriteLine("     {0}", kk);
                    fw6.WriteLine("     number of time increments used in analysis={0}", npoint);
                    fw6.WriteLine("     maximum allowed time increment (nmaxeq)   ={0}", nmaxeq);
                    fw6.WriteLine("     time increment (sec)                      ={0}", dtime);
                    fw6.WriteLine("     number of sub time step(0,1,2,3,4) nrvsub ={0}", nrvsub);
                    fw6.WriteLine("     input data are multiplied;   & sf_EQ      ={0} {1}", afact, sf_EQ[1]);
                    // This line gives the number of data lines (idm) and the values per line
                    // (ikr). An ikr of 0 makes the division below throw, which is caught as istop
                    // 116.
                    str = f_new.ReadLine(); words4 = str.Split(delimiterChars, 2);
                    idm = int.Parse(words4[0]);
                    ikr = int.Parse(words4[1]);
                    if (nbf == -1) fw6.WriteLine("     number of lines in the input data(*.FXY)  ={0}", idm);
                    else if (nbf == 4) fw6.WriteLine("     number of lines in the input data(*.VEX)  ={0}", idm);
                    else fw6.WriteLine("     number of lines in the input data(*.ACX)  ={0}", idm);
                    fw6.WriteLine("     numbers per line                          ={0}", ikr);
                    if (npoint <= nmaxeq)
                    {
                        // The number of lines is capped so the last index m1 + ikr stays within
                        // nmaxeq + 1. For example, with ikr 8, at most 12500 lines are read and the
                        // last slot is 100001.
                        idm = Math.Min(idm, nmaxeq / ikr);

                        for (n = 1; n <= idm; n++)
                        {
                            m1 = (n - 1) * ikr + 1;
                            str = f_new.ReadLine();
                            try
                            {
                                words5 = str.Split(delimiterChars, ikr + 1);//no more comma at end
                                for (m2 = 1; m2 <= ikr; m2++)
                                {
                                    // Values are read for every line allowed by idm, even past
                                    // npoint. Later peaks and velocities use only slots up to
                                    // npoint.
                                    pacc1[m1 + m2] = float.Parse(words5[m2 - 1]);
                                }
                            }
                            catch
                            {
                                words6 = str.Split(delimiterChars, ikr);//no comma at end
                                for (m2 = 1; m2 <= ikr; m2++)
                                {
                                    pacc1[m1 + m2] = float.Parse(words6[m2 - 1]);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any read or parse failure in the horizontal file sets istop 116 and closes
                    // both the report and the record file.
                    istop = 116;
                    fw6.WriteLine("*** ERROR in reading input data file, ErrorCode= {0}", istop);
                    fw6.Close();
                    f_new.Close();
                    return;
                }
                f_new.Close();
                // A vertical record is read only for option 3 and only when the point count fits.
                if (nbf == 3 && npoint <= nmaxeq)
                {
                    FileStream filenew2 = null;
                    try
                    {
                        filenew2 = new FileStream(filename + "ACY", FileMode.Open, FileAccess.Read);
                    }
                    catch (Exception e)
                    {
                        istop = 112;
                        fw6.WriteLine("*** ERROR Opening Input File *.ACY, ErrorCode= {0}", istop);
                        fw6.Close();
                        return;
                    }
                    StreamReader f_new2 = new StreamReader(filenew2);
                    try
                    {
                        // The vertical file has the same layout as the horizontal one, but only
                        // its scale field is used. Its count and time step are parsed and
                        // discarded, so the horizontal dtime governs both records.
                        str2 = f_new2.ReadLine();
                        str = f_new2.ReadLine();
                        try
                        {
                            words7 = str.Split(delimiterChars, 4);
                        }
                        catch
                        {
                            words7 = str.Split(delimiterChars, 3);
                        }
                        int.Parse(words7[0]);
                        float.Parse(words7[1]);
                        // The vertical scale is the file factor times sf_EQ[2], and it is applied
                        // to pacc2 below.
                        g = float.Parse(words7[2]) * sf_EQ[2];
                        fw6.WriteLine(" ");
                        fw6.WriteLine("     {0}", str2);
                        fw6.WriteLine("     input data for vertical scaled by & sf_EQ ={0}  {1}", g, sf_EQ[2]);
                        fw6.WriteLine("     note: time increment of vert. motion is treated as the same as for hori. motion");
                        // This line gives the number of vertical data lines and the values per
                        // line. It is capped in the same way as the horizontal record.
                        str = f_new2.ReadLine();
                        words8=str.Split(delimiterChars, 2);
                        npoint1= int.Parse(words8[0]);
                        npoint2 = int.Parse(words8[1]);
                        fw6.WriteLine("     number of lines in the input data (vert.) ={0}", npoint1);
                        fw6.WriteLine("     numbers per line                          ={0}", npoint2);
                        npoint1 = Math.Min(npoint1, nmaxeq / npoint2);
                        for (m = 1; m <= npoint1; m++)
                        {
                            // ikr is reused here as the slot offset of line m, so the vertical
                            // line m fills slots (m-1)·npoint2 + 2 onward.
                            ikr = (m - 1) * npoint2 + 1;
                            str = f_new2.ReadLine();
                            try
                            {
                                words9 = str.Split(delimiterChars, npoint2 + 1);//no more comma at end
                                for (m2 = 1; m2 <= npoint2; m2++)
                                {
                                    pacc2[ikr + m2] = float.Parse(words9[m2 - 1]);
                                }
                            }
                            catch
                            {
                                words10 = str.Split(delimiterChars, npoint2);//no comma at end
                                for (m2 = 1; m2 <= npoint2; m2++)
                                {
                                    pacc2[ikr + m2] = float.Parse(words10[m2 - 1]);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        istop = 118;
                        fw6.WriteLine("*** ERROR in reading input data file, ErrorCode= {0}", istop);
                        fw6.Close();
                        f_new2.Close();
                        return;
                    }
                    f_new2.Close();
                }
            }
            // On the sine path this is the first point where an oversized npoint is rejected,
            // because nothing was generated for it.
            if (npoint > nmaxeq) fw6.WriteLine("*** Error: number of input history data exceeds limit={0}",nmaxeq);
            if (npoint > nmaxeq) { istop = 1; return; }
            // Scaling covers every slot up to nmaxeq + 1, including empty ones. For a run without
            // a vertical record, g is 1 and pacc2 is unchanged.
            for (i1 = 1; i1 <= nmaxeq + 1; i1++)
            {
                pacc1[i1] = pacc1[i1] * afact;
                pacc2[i1] = pacc2[i1] * g;
                // The peak search starts from the current pmax1 and pmax2, so it relies on them
                // being zero on entry.
                if (Math.Abs(pmax1) < Math.Abs(pacc1[i1])) pmax1 = Math.Abs(pacc1[i1]);
                if (Math.Abs(pmax2) < Math.Abs(pacc2[i1])) pmax2 = Math.Abs(pacc2[i1]);
            }
            if (nbf == 3) fw6.WriteLine("     peak scaled acceleration in record (hori. & vert.) ={0:f3}  {1:f3}", pmax1 , pmax2);
            else fw6.WriteLine("     peak scaled input data in record                   ={0:f3}  {1:f3}", pmax1, pmax2);
            // pmax keeps the larger peak over the whole scaled arrays before the peaks are
            // recomputed over the used points.
            pmax = Math.Max(pmax1, pmax2);
            pmax1 = 0; pmax2 = 0;
            // The peaks are recomputed over slots 1 to npoint only. For option 4 those slots move
            // into velox0, and pacc1 is left zero there.
            for (i1 = 1; i1 <= npoint; i1++)
            {
                if (Math.Abs(pmax1) < Math.Abs(pacc1[i1])) pmax1 = Math.Abs(pacc1[i1]);
                if (Math.Abs(pmax2) < Math.Abs(pacc2[i1])) pmax2 = Math.Abs(pacc2[i1]);
                if (nbf == 4) { velox0[i1] = pacc1[i1]; pacc1[i1] = 0; }// velox0[] for 1-D wave equation
            }
            // The last report line divides by gacce to give peaks in g. A gacce of zero gives
            // infinite or NaN values here rather than an exception.
            if (nbf == -1) fw6.WriteLine("     peak forces used at d.o.f. with unity Force Factor ={0:f3}         ",pmax1);
           else if (nbf == 4) fw6.WriteLine("     peak velocity at base used in analysis (hori.)     = {0:f3}        ",pmax1);
            else fw6.WriteLine("     peak accelerations used in analysis (hori.&vert.)  = {0:f3}g {1:f3}g", pmax1 / gacce, pmax2 / gacce);
            fw6.WriteLine(" ");
        }

        /// <summary>
        /// Reads the title and control block from fr5 in a fixed order: the gravity and analysis
        /// line, the mesh sizes, the motion option and damping, the time settings, and the
        /// history-output list. For nbf 4 it then reads the base properties, and for a negative nbf
        /// the dynamic load points. emuk, gkmin, isymm, imodul, imsh and theta are given fixed
        /// values on every call, not read from the file.
        /// </summary>
        private void inpkey(ref int istop, StreamReader fr5, StreamWriter fw6)
        {
            string title, str;
            char[] delimiterChars = { ',', ',' };
            string[] words, words1, words4, words9;
            int i, j, i1, jsp;

            emuk = 0.498f;
            gkmin = 1.0f;
            isymm = 1;
            imodul = 0; imsh = 1; theta = 1.42f;
            // The title line is kept only for the report.
            title = fr5.ReadLine();//title
            str = fr5.ReadLine(); words = str.Split(delimiterChars, 5);
            // Fields: igacc, gacce, unitww, pa and ichang. A negative gacce later selects the sine
            // motion in Get_acce.
            igacc = ushort.Parse(words[0]);
            gacce = float.Parse(words[1]); // gravitional acceleration if igacc=0
            unitww = float.Parse(words[2]);
            pa = float.Parse(words[3]);
            ichang = ushort.Parse(words[4]);

            // Fields: nnodes, ne, nnodel and npre, the number of elements whose stresses layout
            // reads from the prx file.
            str = fr5.ReadLine(); words = str.Split(delimiterChars, 4);
            nnodes = ushort.Parse(words[0]); ne = ushort.Parse(words[1]); 
 nnodel = ushort.Parse(words[2]); npre = ushort.Parse(words[3]); 
            str = fr5.ReadLine(); words = str.Split(delimiterChars, 4);

            // The second field of this line is skipped. dlamdm[1] and dlamdk[1] take the third and
            // fourth fields.
            nbf = short.Parse(words[0]); dlamdm[1] = float.Parse(words[2]);
            dlamdk[1] = float.Parse(words[3]);

            str = fr5.ReadLine(); words = str.Split(delimiterChars, 4);
            time_nc = float.Parse(words[0]); time_numd = float.Parse(words[1]);
            timepp = float.Parse(words[2]);
             npost = ushort.Parse(words[3]);
             // Intervals of 0.05 s or less, including zero or negative, are replaced by 100.
             if(time_nc<=0.05)time_nc=100;
		    if(time_numd<=0.05)time_numd=100;

            fw6.WriteLine("  ");
            fw6.WriteLine("      {0}", title);
            fw6.WriteLine("  ");
            fw6.WriteLine("    *********************************************************");
            fw6.WriteLine("     gravity is on (0=yes; 1=no)         {0:f0}", igacc);
            fw6.WriteLine("     gravity acceleration=               {0:f2}", gacce);
            fw6.WriteLine("     unit weight of water=               {0:f2}", unitww);
            fw6.WriteLine("     atmospheric pressure=               {0:f2}", pa);
            if (ichang == 0) fw6.WriteLine("     ichang=0:  elastic  linear analysis");
            if (ichang == 1) fw6.WriteLine("     ichang=1:  elastic  non-linear analysis");
            if (ichang == 2) fw6.WriteLine("     ichang=2:  effective stress  non-linear analysis");
            fw6.WriteLine("  ");
            fw6.WriteLine("     number of nodes                      {0}", nnodes);
            fw6.WriteLine("     number of elements                   {0}", ne);
            fw6.WriteLine("     number of nodes in an element(nnodel){0}", nnodel);
            fw6.WriteLine("     number of elements having stresses   {0}", npre);
            fw6.WriteLine("  ");
            if (nbf == 2 || nbf == 3) fw6.WriteLine("     INPUT BASE ACCELERATIONS(2=hori;3=hori&vert)={0}", nbf);
            fw6.WriteLine("     viscous damping (%) mass & stiffnes         ={0}  {1}", dlamdm[1], dlamdk[1]);
            fw6.WriteLine("  ");
            fw6.WriteLine("     time interval(s) for node/element response   ={0}", time_nc);
            fw6.WriteLine("     time interval(s) for updating viscous damping={0}", time_numd);
            fw6.WriteLine("     PWP not generated afte this time (sec)       ={0}", timepp);
            fw6.WriteLine("     static iterations at end of dynamic loads    ={0}", npost);
            // This line gives the number of outputs used (nnpout) and the number of lines that
            // follow, each holding five number pairs.
            str = fr5.ReadLine(); words = str.Split(delimiterChars, 2);
            nnpout = ushort.Parse(words[0]);
            int count = int.Parse(words[1]);
            for (i = 1; i <= count; i++)
            {
                // Line i fills rows 5(i-1)+1 to 5i. Example: two lines fill rows 1 to 10, and
                // nnpout may be 8, which leaves the last two unused.
                j = (i - 1) * 5 + 1;
                str = fr5.ReadLine();
                words1 = str.Split(delimiterChars, 10);
                npout[j, 1] = short.Parse(words1[0]);
                npout[j, 2] = short.Parse(words1[1]);
                npout[j + 1, 1] = short.Parse(words1[2]);
                npout[j + 1, 2] = short.Parse(words1[3]);
                npout[j + 2, 1] = short.Parse(words1[4]);
                npout[j + 2, 2] = short.Parse(words1[5]);
                npout[j + 3, 1] = short.Parse(words1[6]);
                npout[j + 3, 2] = short.Parse(words1[7]);
                npout[j + 4, 1] = short.Parse(words1[8]);
                npout[j + 4, 2] = short.Parse(words1[9]);
            }

            fw6.WriteLine(" ");
            fw6.WriteLine("     total no. of time history output     {0}", nnpout);
            fw6.WriteLine("     List of node & element number for time history output");
            for (i1 = 1; i1 <= nnpout; i1++)
            {
                fw6.WriteLine( "     {0}     {1}", npout[i1, 1], npout[i1, 2]);
                // A positive second value marks a node number, which must not exceed ndmax. A
                // negative one marks an element number, which must not exceed nemax. Failing
                // either closes fw6 and sets istop 999.
                if ((npout[i1, 2] > 0 && npout[i1, 1] > ndmax)
                    || (npout[i1, 2] < 0 && npout[i1, 1] > nemax))
                { istop = 999; fw6.WriteLine("  Node or Elem number for TH too large ERROR: {0}", istop); fw6.Close(); return; } 
            }
            // The line is split into six parts, but only the first four are used: rho, vs, x0 and
            // wave speed.
            if (nbf == 4)
            {
                str = fr5.ReadLine(); words4 = str.Split(delimiterChars, 6);
                rho = float.Parse(words4[0]);
                vs = float.Parse(words4[1]);
                xy0 = float.Parse(words4[2]);
                v_wave = float.Parse(words4[3]);
                fw6.WriteLine("  ");
                fw6.WriteLine("     INPUT MOTION OPTION: OUTCROPPING X-VELOCITY ");
                fw6.WriteLine("     viscous/elastic base properties(rho, vs)  ={0} {1}", rho, vs);
                fw6.WriteLine("     wave travelling starts from x0            ={0}", xy0);
                fw6.WriteLine("     wave travelling speed from x0 in two dir. ={0}", v_wave);
            }

            // Negative options read a count line and then one "dof, factor" line per dynamic load
            // point.
            if (nbf < 0)
            {
                fw6.WriteLine(" ");
                str = fr5.ReadLine(); nld = ushort.Parse(str);
                // A count of zero or above maxnld stops with istop 999. Unlike the other stops,
                // fw6 is left open.
                if (nld > maxnld || nld <= 0)
                {
                    fw6.WriteLine( "no. of dynamic load points exceeds limits={0}", maxnld);
                    istop = 999; return;
                }
                for (jsp = 1; jsp <= nld; jsp++)
                {
                    str = fr5.ReadLine(); words9 = str.Split(delimiterChars, 2);
                    nldof[jsp] = ushort.Parse(words9[0]);
                    fdof[jsp] = float.Parse(words9[1]);
                    fw6.WriteLine("     Force factor {0} at d.o.f. {1}= {2:f2}", jsp, nldof[jsp], fdof[jsp]);
                }
            }
        }

        /// <summary>
        /// Reads nm material groups from fr5, applies stochastic overrides to emat, and prints the
        /// soil and pore-pressure tables. Each group is a header line with the group number and
        /// type, then two lines of six values. Types 1 and 4 add one line of twelve pore-pressure
        /// values. The override pass runs after all groups are read and before printing, so the
        /// report shows the replaced values. Groups are stored by the number given in the file,
        /// while the print loops run from 1 to nm.
        /// </summary>
        private void inpmat(ref int istop, int n_sv, float[] id_svi, double[] sv_sample, StreamReader fr5, StreamWriter fw6)
        {
            char[] delimiterChars = { ',', ',' }; char[] delim = { '.', '.' };
            string str;
            int row = 0;
            short a;
            string[] words;
            ushort i0;
            string[] words2;
            short i2;
            string[] words3;
            short i3;
            short ip0;
            string[] words5;
            short i4;
            ushort im, im1;

            var strr = "";
            // The first line is the number of material groups.
            str = fr5.ReadLine();
            nm = ushort.Parse(str);
            fw6.WriteLine(" ");
            fw6.WriteLine("    total number of materials {0}", nm);
            // The count is checked before any row is written, so emat and mgroup are not overrun.
            if (nm > nmmax) { istop = 125; fw6.WriteLine("too many materials"); return; }
            for (a = 1; a <= nm; a++)
            {
                str = fr5.ReadLine(); words = str.Split(delimiterChars, 2);//num of elements
                // The group number i0 picks the emat row, and the second field is the model type:
                // 1 sand, 2 clay, 3 elastic, 4 silt, 5 beam.
                i0 = ushort.Parse(words[0]);
                mgroup[i0] = ushort.Parse(words[1]);
                str = fr5.ReadLine(); words2 = str.Split(delimiterChars, 6);//succ. lines due to new mgroup style
                for (i2 = 1; i2 <= 6; i2++)
                {
                    emat[i0, i2] = float.Parse(words2[i2 - 1]);
                }
                str = fr5.ReadLine(); words3 = str.Split(delimiterChars, 6);
                for (i3 = 1; i3 <= 6; i3++)
                {
                    emat[i0, i3 + 6] = float.Parse(words3[i3 - 1]);
                }
                // row records that at least one group has pore-pressure data, which turns on the
                // second table below.
                if (mgroup[i0] == 1 || mgroup[i0] == 4)// pwp parameter for SAND or SILT
                {
                    row = 1;
                    str = fr5.ReadLine(); words5 = str.Split(delimiterChars, 12);
                    for (i4 = 1; i4 <= 12; i4++)
                    {
                        emat[i0, i4 + 12] = float.Parse(words5[i4 - 1]);
                    }
                }
            }


            if (n_sv > 0)
            {
                for (int i = 1; i <= n_sv; i++)
                {
                    // Each identifier's decimal text is split at the point into a group number and
                    // a column. Example: 3.12 gives "3" and "12", so emat[3, 12] is replaced by
                    // sv_sample[i].
                    string[] str1 = id_svi[i].ToString().Split(delim, 2);

                    im = ushort.Parse(str1[0]); // variant
                    im1 = ushort.Parse(str1[1]); // position in the row

                    fw6.WriteLine( "  Stochastic variables (sv): i_mat={0} & i_No.={1}   {2} ", im.ToString(), im1.ToString(), sv_sample[i]);

                    // Slots 1 to n_sv of id_svi and sv_sample are used. Slot 0 is never read.
                    emat[im, im1] = (float)sv_sample[i];
                }
            }
            //        print soi properties ---------------------------------------------
            fw6.WriteLine("    ============================================================================");
            fw6.WriteLine("               ky            area     i     unit. w     rr   [C]_a    [C]_b  (beam)");
            fw6.WriteLine("               kb            k-sh           unit. w          [C]_a    [C]_b  (elas)");
            fw6.WriteLine("    SOIL       kb     n      kg       m     unit. w     c    phi/-k    Rf    Soil Shear Strength (ss): Mohr-Coulomb");
            fw6.WriteLine("    ---------------------------------------------------------------------------------------------------------------");
            // Prints one row per group from 1 to nm, with the columns chosen by the group's type.
            for (a = 1; a <= nm; a++)
            {
                ip0 = (short)mgroup[a];
                strr = "      SAND Model: ss=f(current stresses, c, phi)";
                // Groups of type 2, and silt groups with emat column 8 at or below zero, get the
                // clay strength label. The other sand and silt rows get the sand label.
                if (ip0 == 2 || (ip0 == 4 && emat[a, 8] <= 0)) strr = "      CLAY Model: ss=f(pre-existing stresses, c, phi/k)  ";
                if (ip0 == 1) fw6.WriteLine("    SAND {0} {1:f2} {2:f2}   {3:f2}   {4:f2}    {5:f2}     {6:f2}   {7:f2}   {8:f2} {9}",
                    a, emat[a, 1], emat[a, 2], emat[a, 3], emat[a, 4], emat[a, 5], emat[a, 7], emat[a, 8], emat[a, 6], strr);
                if (ip0 == 2) fw6.WriteLine("    CLAY {0} {1:f2} {2:f2}   {3:f2}   {4:f2}    {5:f2}     {6:f2}   {7:f2}   {8:f2} {9}",
                     a, emat[a, 1], emat[a, 2], emat[a, 3], emat[a, 4], emat[a, 5], emat[a, 7], emat[a, 8], emat[a, 6], strr);
                // Elastic and beam rows print their extra columns only when column 7 exceeds 0.01.
                // A value of exactly 0.01 passes neither test, and no row is printed.
                if (ip0 == 3 && emat[a, 7] > 0.01) fw6.WriteLine("    ELAS {0} {1:f2}          {2:f2}          {3:f2}         {4:f3}     {5:f6}",
                       a, emat[a, 1], emat[a, 2], emat[a, 3], emat[a, 8], emat[a, 9]);
                if (ip0 == 3 && emat[a, 7] < 0.01) fw6.WriteLine("    ELAS {0} {1:f2}          {2:f2}          {3:f2}",
                                a, emat[a, 1], emat[a, 2], emat[a, 3]);
                if (ip0 == 4) fw6.WriteLine("    SILT {0} {1:f2} {2:f2}   {3:f2}   {4:f2}    {5:f2}     {6:f2}   {7:f2}   {8:f2} {9}",
                        a, emat[a, 1], emat[a, 2], emat[a, 3], emat[a, 4], emat[a, 5], emat[a, 7], emat[a, 8], emat[a, 6], strr);
                if (ip0 == 5 && emat[a, 7] > 0.01) fw6.WriteLine("    BEAM {0} {1:f2}          {2:f5}   {3:f5}  {4:f2}  {5:f2}   {6:f3}     {7:f6}",
                        a, emat[a, 1], emat[a, 2], emat[a, 3], emat[a, 4], emat[a, 5], emat[a, 8], emat[a, 9]);
                if (ip0 == 5 && emat[a, 7] < 0.01) fw6.WriteLine("    BEAM {0} {1:f2}          {2:f5}   {3:f5}  {4:f2}  {5:f2}",
                                    a, emat[a, 1], emat[a, 2], emat[a, 3], emat[a, 4], emat[a, 5]);
                if (ip0 != 1 && ip0 != 2 && ip0 != 3 && ip0 != 4 && ip0 != 5) fw6.WriteLine(" Material Type MGROUP not available");
            }
            // Pore-pressure parameters are printed only when a sand or silt group was read.
            if (row == 1)
            {
                fw6.WriteLine("    ");
                fw6.WriteLine("    ");
                fw6.WriteLine("    ****************** PWP parameters ********************");
                for (i4 = 1; i4 <= nm; i4++)
                {
                    if (mgroup[i4] == 1 || mgroup[i4] == 4)
                    {
                        if (mgroup[i4] == 1) fw6.WriteLine("   (SAND) No.  ,        {0}     ", i4);
                        if (mgroup[i4] == 4) fw6.WriteLine("   (SILT) No.  ,        {0}     ", i4);

                        // Column 9, truncated to an integer, selects the pore-pressure model: 0
                        // Wu, 1 Finn, 2 Seed, 3 Seed at 1 tsf. Column 12 holds that model's
                        // parameter.
                        if ((int)emat[i4, 9] == 0) fw6.WriteLine("   PWP Model Type:  Wu model   ,M={0}", emat[i4, 12]);
                        if ((int)emat[i4, 9] == 1) fw6.WriteLine("   PWP Model Type:  Finn model ,K2={0}", emat[i4, 12]);
                        if ((int)emat[i4, 9] == 2) fw6.WriteLine("   PWP Model Type:  Seed model ,N1_60={0}", emat[i4, 12]);
                        if ((int)emat[i4, 9] == 3) fw6.WriteLine("   Seed's PWP Model:  At 1 tsf ,CRR15={0}", emat[i4, 12]);

                        // A column 12 of zero marks dry soil. The liquefaction constants in
                        // columns 13 to 15 are then not printed.
                        if (emat[i4, 12] == 0) fw6.WriteLine("   No PWP:  Soil Dry, 0 ");

                        fw6.WriteLine("   Vol. strn constant C1 =,    {0}", emat[i4, 10]);
                        fw6.WriteLine("   Vol. strn constant C2 =,    {0}", emat[i4, 11]);
                        if (emat[i4, 12] != 0)
                        {
                            fw6.WriteLine("   Liq. modulus constant Kg_liq =,  {0}", emat[i4, 13]);
                            fw6.WriteLine("   Liq. strength c_liq          =,  {0} ", emat[i4, 14]);
                            fw6.WriteLine("   k_liq                        =,  {0} ", emat[i4, 15]);
                            if ((int)emat[i4, 9] >= 2)
                            {
                                fw6.WriteLine("   Beta for K_sigma Corr.   =, {0}", emat[i4, 16]);
                                fw6.WriteLine("   Alpha for K_M  Corr.     =, {0}", emat[i4, 17]);
                                fw6.WriteLine("   Theta for r_u vs. N_cyc  =, {0}", emat[i4, 18]);
                            }
                            if (mgroup[i4] == 4)
                            {
                                fw6.WriteLine("   R_u0= r_u @ transition    =,{0}", emat[i4, 19]);
                                fw6.WriteLine("   gamm_H0%)@init softening  =,{0}", emat[i4, 20]);
                                fw6.WriteLine("   gamm_H %)@ residual S_ur  =,{0}", emat[i4, 21]);
                                // This line changes the data as well as the report: a silt fit
                                // factor below 0.001 is stored as 1 before it is printed and used.
                                if (emat[i4, 22] < 0.001) emat[i4, 22] = 1;
                                fw6.WriteLine("   S_ur fit factor  emat[22] =,{0}", emat[i4, 22]);
                            }
                            fw6.WriteLine("    ");
                        }
                        else fw6.WriteLine("    ");
                    }
                }
            }
            fw6.WriteLine("    ******************************************************");
            fw6.WriteLine(" ");
        }
    }
}

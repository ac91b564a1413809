/*
 * Drives the main window v_pre05 without showing it by calling its private handlers through
 * Reflect. Window resets a static count and runs the Load handler. FileOk sets a dialog's file
 * name and calls that dialog's FileOk handler, as picking a file would, so Window must come first.
 * The tests open static and dynamic models and check the fields that were read. They save those
 * models and run the engines on the saved files, and draw a mesh with simulated clicks. They also
 * load engine output, and call the mesh routines load, lineint and pwp and the sort routines
 * directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using processor05;

namespace Tests
{
    public class MainWindowTests
    {
        static object Get(v_pre05 w, string field) => Reflect.Get(w, field);
        static void Set(v_pre05 w, string field, object value) => Reflect.Set(w, field, value);
        static void Call(v_pre05 w, string method, params object[] args) => Reflect.Call(w, method, args);

        // A main window after its Load handler, as the program has it once the first window
        // (which closes itself to start a new model) is gone.
        static v_pre05 Window()
        {
            // n_ReferenceCount is static, so it is set again for each window instead of relying on
            // whatever an earlier test left in it.
            Reflect.Set<v_pre05>(null, "n_ReferenceCount", 1);
            var w = new v_pre05();
            Call(w, "v_pre05_Load", w, System.EventArgs.Empty);
            return w;
        }

        static void FileOk(v_pre05 w, string dialog, string file)
        {
            ((FileDialog)Get(w, dialog)).FileName = file;
            // A new CancelEventArgs is not cancelled, so the handler goes ahead as if the user had
            // pressed OK.
            Call(w, dialog + "_FileOk", w, new CancelEventArgs());
        }

        // A main window with a static command file opened, as File > Open does it.
        static v_pre05 Opened(string dir, string sta)
        {
            File.WriteAllText(Path.Combine(dir, "column.sta"), sta);
            var w = Window();
            FileOk(w, "openFileCstDyn", Path.Combine(dir, "column.sta"));
            return w;
        }

        [Fact]
        public void StaticModelLoadsSavesAndRuns()
        {
            string dir = TestFiles.NewFolder();
            var w = Opened(dir, StaticEngineTests.Column);

            Assert.Equal(6, (int)Get(w, "nnodes"));
            Assert.Equal(2, (int)Get(w, "ne"));
            Assert.Equal(1, (int)Get(w, "n_run"));
            // Arrays are indexed by number from 1, with y in column 2. Node 5 is written at (0.00,
            // 2.00), which gives 2.0.
            Assert.Equal(2.0, ((double[,])Get(w, "nodes"))[5, 2]);
            // Element 2 is written with nodes 3,4,6,5, so its third node, ico[2,3], is 6.
            Assert.Equal(6, ((int[,])Get(w, "ico"))[2, 3]);

            string saved = Path.Combine(dir, "saved.sta");
            FileOk(w, "saveFileCstDyn", saved);
            new S2d05.S2d05(saved, true);

            double[] s = TestFiles.Row(Path.Combine(dir, "saved.sig"), 2);
            Assert.Equal(-100.0, s[2], 1);
            // The top node settles -2*100*3/7000 = -0.0857, the value the static engine test also
            // checks.
            Assert.Equal(-0.0857, TestFiles.Row(Path.Combine(dir, "saved.dis"), 6)[2], 4);
        }

        [Fact]
        public void DynamicModelLoadsSavesAndRuns()
        {
            string dir = TestFiles.NewFolder();
            File.WriteAllText(Path.Combine(dir, "column.dyn"), DynamicEngineTests.Column);
            var w = Window();
            // dynamic is set before the file is opened, so the same open dialog loads the .dyn
            // text. The nbf, nnpout and mgroup fields below are only checked on that path.
            Set(w, "dynamic", 1);
            FileOk(w, "openFileCstDyn", Path.Combine(dir, "column.dyn"));

            Assert.Equal(6, (int)Get(w, "nnodes"));
            Assert.Equal(2, (int)Get(w, "nbf"));
            Assert.Equal(2, (int)Get(w, "nnpout"));
            // Material 1 is written as "1,3", so its group is 3.
            Assert.Equal(3, ((int[])Get(w, "mgroup"))[1]);

            string radix = Path.Combine(dir, "saved.");
            FileOk(w, "saveFileCstDyn", radix + "dyn");
            File.WriteAllText(radix + "ACX", DynamicEngineTests.Motion(0.1));
            // This uses the same engine call as DynamicEngineTests.Run, with scale factor 1,
            // applied to the file the window just saved.
            new VERDSAT_D2D.v_d2d05(radix, radix, radix, new float[] { 0, 1, 1 }, 0,
                new float[1], new double[1], true, false);

            double[][] h = DynamicEngineTests.History(radix);
            Assert.Equal(8, h.Length);
            Assert.True(System.Math.Abs(h[7][1]) > 5e-5);
        }

        // Four clicks anticlockwise with the grid tool draw 2 x 1 elements of material 3; at
        // gets the model coordinates of the corners clicked.
        static v_pre05 DrawnGrid(double[,] at)
        {
            var w = Window();
            Set(w, "drawop1", 4);
            Set(w, "elem_1", 2);
            Set(w, "elem_2", 1);
            Set(w, "mat_no", 3);
            var corners = new[] { new[] { 0.0, 0.0 }, new[] { 100.0, 0.0 }, new[] { 100.0, 50.0 }, new[] { 0.0, 50.0 } };
            for (int k = 0; k < 4; k++)
            {
                var p = new Point();
                // Each corner is turned into a pixel and then back into model coordinates. Pixel
                // rounding can move a corner, so the coordinates that come back are stored in at
                // and used for the checks.
                v_pre05.SetPoint(ref p, corners[k][0], corners[k][1]);
                double x = 0, y = 0;
                v_pre05.GetXY(p, ref x, ref y);
                at[k + 1, 0] = x; at[k + 1, 1] = y;
                Call(w, "v_pre05_MouseDown", w, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
            return w;
        }

        [Fact]
        public void FourClicksAnticlockwiseDrawAGridOfElements()
        {
            var at = new double[5, 2];
            var w = DrawnGrid(at);

            // A grid of 2 by 1 elements has 3 by 2 nodes, which makes 6.
            Assert.Equal(6, (int)Get(w, "nnodes"));
            Assert.Equal(2, (int)Get(w, "ne"));
            var nodes = (double[,])Get(w, "nodes");
            // genmsh numbers the nodes column by column from corner 1: 1 is corner 1, 2 corner 4,
            // 5 corner 2 and 6 corner 3; 3 and 4 halve the long sides
            Assert.Equal(at[1, 0], nodes[1, 1], 6);
            Assert.Equal(at[4, 1], nodes[2, 2], 6);
            Assert.Equal((at[1, 0] + at[2, 0]) / 2, nodes[3, 1], 6);
            Assert.Equal(at[3, 0], nodes[6, 1], 6);
            Assert.Equal(at[3, 1], nodes[6, 2], 6);
            var ico = (int[,])Get(w, "ico");
            // ico[e,0] holds the node count, 4. Element 1 runs anticlockwise through corner 1
            // (node 1), the bottom midpoint (3), the top midpoint (4) and corner 4 (2).
            Assert.Equal(new[] { 4, 1, 3, 4, 2 }, new[] { ico[1, 0], ico[1, 1], ico[1, 2], ico[1, 3], ico[1, 4] });
            Assert.Equal(new[] { 3, 5, 6, 4 }, new[] { ico[2, 1], ico[2, 2], ico[2, 3], ico[2, 4] });
            Assert.Equal(3, ((int[])Get(w, "imat"))[2]);
            // Drawing the grid sets the tool back to 0.
            Assert.Equal(0, (int)Get(w, "drawop1"));
        }

        [Fact]
        public void OutputOfTheStaticEngineLoadsIntoDispAndSig()
        {
            string dir = TestFiles.NewFolder();
            string sta = Path.Combine(dir, "column.sta");
            File.WriteAllText(sta, StaticEngineTests.Column);
            new S2d05.S2d05(sta, true);
            var w = Window();

            // i_output is static and selects which array the output dialog fills: 1 for .dis into
            // disp, 2 for .sig into sig.
            Reflect.Set<v_pre05>(null, "i_output", 1);
            FileOk(w, "openFileOutput", Path.Combine(dir, "column.dis"));
            Reflect.Set<v_pre05>(null, "i_output", 2);
            FileOk(w, "openFileOutput", Path.Combine(dir, "column.sig"));
            // the files are let go once read
            using (new FileStream(Path.Combine(dir, "column.dis"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }

            var disp = (double[,])Get(w, "disp");
            var sig = (double[,])Get(w, "sig");
            Assert.Equal(-0.0857, disp[6, 2], 4);
            // Node 3 is at mid-height, so it settles half of the top's -0.0857.
            Assert.Equal(-0.0429, disp[3, 2], 4);
            Assert.Equal(-100.0, sig[2, 2], 2);
            // sig-x is -100/7, about -14.29, as in the static engine test.
            Assert.Equal(-14.29, sig[1, 1], 2);
        }
    
        [Fact]
        public void PressureOnASecondLineLoadsOnlyItsOwnNodesAndSortingKeepsEveryLoad()
        {
            var w = Opened(TestFiles.NewFolder(), StaticEngineTests.Column);
            var nodes = (double[,])Get(w, "nodes");
            var ico = (int[,])Get(w, "ico");
            var pl = new double[1001, 5];
            int nl = 0;
            // 10 on the top, from (0,2) to (1,2), then 10 on the right side, from (1,0) to (1,2)
            MeshRoutines.load(6, 10, 10, 0, new double[] { 0, 0, 1, 0, 0 }, new double[] { 0, 2, 2, 0, 0 }, 2, ico, nodes, ref nl, ref pl);
            MeshRoutines.load(6, 10, 10, 0, new double[] { 0, 1, 1, 0, 0 }, new double[] { 0, 0, 2, 0, 0 }, 2, ico, nodes, ref nl, ref pl);

            var load = new System.Collections.Generic.Dictionary<int, double[]>();
            // The dictionary keeps the last entry for each node. Node 6's expected {5, -5}
            // therefore means its last entry carries both the top and the side load.
            for (int i = 1; i <= nl; i++) load[(int)pl[i, 1]] = new[] { pl[i, 2], pl[i, 4] };
            Assert.Equal(new[] { 0.0, -5.0 }, load[5]);
            Assert.Equal(new[] { 5.0, -5.0 }, load[6]);
            Assert.Equal(new[] { 10.0, 0.0 }, load[4]);
            Assert.Equal(new[] { 5.0, 0.0 }, load[2]);

            // two entries on one node both stay when loads are sorted by node
            pl = (double[,])Get(w, "pl");
            // Three entries on nodes 6, 5 and 6, with y loads -1, -2 and -3.
            pl[1, 1] = 6; pl[1, 4] = -1; pl[2, 1] = 5; pl[2, 4] = -2; pl[3, 1] = 6; pl[3, 4] = -3;
            Set(w, "nl", 3);
            Call(w, "Node_Loads_Sort", 0);
            // After sorting, node 5 comes first. Both node-6 entries stay, in their first order
            // (-1 then -3).
            Assert.Equal(new[] { 5.0, 6.0, 6.0, -2.0, -1.0, -3.0 }, new[] { pl[1, 1], pl[2, 1], pl[3, 1], pl[1, 4], pl[2, 4], pl[3, 4] });
        }

        [Fact]
        public void SortingNodesKeepsSupportsAndLoadsOnTheirNodes()
        {
            // drawn model, no runs: the support of the node at (0, 50) follows it
            var w = DrawnGrid(new double[5, 2]);
            var nodes = (double[,])Get(w, "nodes");
            var ix = (int[])Get(w, "ix");
            for (int i = 1; i <= 6; i++) ix[i] = 1;
            // Every node is supported except node 2, the corner at (0, 50).
            ix[2] = 0;
            double x2 = nodes[2, 1], y2 = nodes[2, 2];
            // The coordinates of node 2 are noted before the sort. Afterwards, only the node at
            // those coordinates may be unsupported, whatever its new number.
            Call(w, "NodeSort", 2);
            for (int i = 1; i <= 6; i++)
                Assert.Equal(nodes[i, 1] == x2 && nodes[i, 2] == y2 ? 0 : 1, ix[i]);

            // a saved run's load on a node that stands where another node stands moves to that node
            w = Opened(TestFiles.NewFolder(), StaticEngineTests.Column
                .Replace("6,2,4,0", "7,2,4,0").Replace("\n5,0.0000", "\n7,0.0000")
                .Replace("1,5,1,0.00,1,2,4,3", "7,2,0.00,2.00,0,0,1\n1,5,1,0.00,1,2,4,3"));
            // The changed model adds node 7 at (0, 2), where node 5 stands, and puts node 5's load
            // on node 7. After the sort, each load must still name a node (n > 0) lying at y = 2.
            Call(w, "NodeSort", 1);
            var pl = (double[,])Get(w, "pl");
            nodes = (double[,])Get(w, "nodes");
            for (int i = 1; i <= 2; i++)
            {
                int n = (int)pl[i, 1];
                Assert.True(n > 0, "load node " + n);
                Assert.Equal(2.0, nodes[n, 2]);
            }
        }
    
        [Fact]
        public void CrossingsAndWaterPressureFollowTheGeometry()
        {
            // a vertical line, x = 1, crosses a line of slope 1 at (1, 1)
            int index = 0;
            MeshRoutines.lineint(ref index, out double x0, out double y0, new double[] { 0, 1, 1, 0, 3 }, new double[] { 0, 0, 4, 0, 3 });
            Assert.NotEqual(1, index);
            Assert.Equal(1.0, x0, 9);
            Assert.Equal(1.0, y0, 9);

            // the segment that holds an element's centre sets its pressure, not a later one
            var w = Opened(TestFiles.NewFolder(), StaticEngineTests.Column);
            var pp = new double[3];
            var watbl = new double[101, 3];
            // Water level table: 3 from x = -1 to x = 1, then falling to 0 at x = 2.
            watbl[0, 1] = -1; watbl[0, 2] = 3; watbl[1, 1] = 1; watbl[1, 2] = 3; watbl[2, 1] = 2; watbl[2, 2] = 0;
            MeshRoutines.pwp(2, 2, 10, watbl, ref pp, (int[,])Get(w, "ico"), (double[,])Get(w, "nodes"));
            // Both element centres lie at x = 0.5, in the first segment, where the level is 3.
            // That gives pp = 10*(3-0.5) = 25 and 10*(3-1.5) = 15. Extending the second segment
            // back to x = 0.5 would give a level of 4.5 instead.
            Assert.Equal(25.0, pp[1], 9);
            Assert.Equal(15.0, pp[2], 9);
        }
    }
}

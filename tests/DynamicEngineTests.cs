/*
 * Runs the dynamic engine v_d2d05 on files and compares the time histories it writes. Run writes a
 * model (.dyn), a motion record (.ACX) and, if given, initial stresses (.prx) under a new folder's
 * radix, then runs the engine with the motion scale factor. History reads the .csv rows that
 * follow its "1,2,3" header line. Most tests run two models that differ in one input, such as
 * scale factor, truss type or bar stress, and compare their histories. The last test calls the
 * power-iteration eigen solver directly with a scratch file.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class DynamicEngineTests
    {
        // The elastic column of the static test, shaken at its base (nbf 2).
        internal const string Column =
            "column\n1,9.81,10,100,0\n6,2,4,0\n2,0,5,0\n0.5,0.5,100,0\n2,1\n" +
            "6,1,5,1,0,0,0,0,0,0\n" +
            "1\n1,3\n10,10,20,0,0,0\n0,0,0,0,0,0\n0, 0.00, 0.00\n0 \n" +
            "1,2,0.00,0.00,0,0,0\n2,2,1.00,0.00,0,0,0\n3,2,0.00,1.00,1,0,1\n" +
            "4,2,1.00,1.00,1,0,1\n5,2,0.00,2.00,1,0,1\n6,2,1.00,2.00,1,0,1\n" +
            "1,5,1,0.00,1,2,4,3\n2,5,1,0.00,3,4,6,5\n";

        /// <summary>
        /// The header's first number is the point count: setting it to 0 makes the engine report
        /// npoint=0. "2,4" matches the two rows of four values that follow, and the second record's
        /// header grows to 25000 when 24998 rows are added.
        /// </summary>
        internal static string Motion(double a) =>
            "pulse\n8,0.01,1\n2,4\n0," + a + "," + a + ",0\n0,0,0,0\n";

        /// <summary>
        /// The scale factor goes into the second element of the float array. The radix ends in "."
        /// so output files are found as radix plus extension.
        /// </summary>
        internal static string Run(string acx, float sf, string dyn = Column, string prx = null)
        {
            string dir = TestFiles.NewFolder();
            string radix = Path.Combine(dir, "column.");
            File.WriteAllText(radix + "dyn", dyn);
            File.WriteAllText(radix + "ACX", acx);
            if (prx != null) File.WriteAllText(radix + "prx", prx);
            new VERDSAT_D2D.v_d2d05(radix, radix, radix, new float[] { 0, sf, 1 }, 0,
                new float[1], new double[1], true, false);
            return radix;
        }

        internal static double[][] History(string radix)
        {
            // If the "1,2,3" line is missing, FindIndex gives -1 and first becomes 0, so every
            // line of the file is read as a row.
            string[] lines = File.ReadAllLines(radix + "csv");
            int first = System.Array.FindIndex(lines, l => l.Trim() == "1,2,3") + 1;
            var rows = new double[lines.Length - first][];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = TestFiles.Row(radix + "csv", first + i);
            return rows;
        }

        [Fact]
        public void ElasticResponseScalesWithTheMotionFactor()
        {
            string one = Run(Motion(0.1), 1);
            string two = Run(Motion(0.1), 2);
            // Checks only that each output file exists, not its content.
            foreach (string ext in new[] { "oud", "csv", "dis", "sig", "oug", "o21", "o23" })
                Assert.True(File.Exists(one + ext), ext);

            double[][] h1 = History(one), h2 = History(two);
            // the second record fills the motion arrays to their limit with trailing zeros
            string full = Motion(0.1).Replace("\n2,4\n", "\n25000,4\n");
            h2 = History(Run(full + new System.Text.StringBuilder().Insert(0, "0,0,0,0\n", 24998), 2));
            Assert.Equal(8, h1.Length);
            Assert.Equal(h1.Length, h2.Length);
            double peak = 0;
            for (int i = 0; i < h1.Length; i++)
                for (int j = 1; j < h1[i].Length; j++)
                {
                    // The response is elastic, so doubling the scale factor must double each value
                    // to 7 decimals. Column 0 is skipped in every comparison.
                    Assert.Equal(2 * h1[i][j], h2[i][j], 7);
                    peak = System.Math.Max(peak, System.Math.Abs(h1[i][j]));
                }
            // the top of the column lags behind its shaken base
            Assert.True(peak > 5e-5, "peak " + peak);
        }
    
        // the column with a diagonal bar of a second material from node 3 to node 6
        static readonly string Braced = Column.Replace("6,2,4,0", "6,3,4,0")
            .Replace("\n1\n1,3\n10,10,20,0,0,0\n0,0,0,0,0,0\n", "\n2\n1,3\n10,10,20,0,0,0\n0,0,0,0,0,0\n2,5\n100,1,0,0,0,0\n0,0,0,0,0,0\n")
            + "3,19,2,0.00,3,6,0,0\n";

        [Fact]
        public void TrussTypes19And20BraceTheColumnAlike()
        {
            string braced = Braced;
            // The two models differ only in the third element's type, 19 against 20. The
            // comparison with the unbraced column shows the bar has an effect.
            double[][] h19 = History(Run(Motion(0.1), 1, braced)), h20 = History(Run(Motion(0.1), 1, braced.Replace("3,19,2", "3,20,2")));
            double[][] plain = History(Run(Motion(0.1), 1));
            Assert.Equal(h19.Length, h20.Length);
            for (int i = 0; i < h19.Length; i++)
                for (int j = 1; j < h19[i].Length; j++) Assert.Equal(h19[i][j], h20[i][j], 9);
            Assert.NotEqual(plain[7][1], h19[7][1], 9);
        }

        [Fact]
        public void WithGravityOffInitialStressesAreResetForTheBarToo()
        {
            // gravity off (igacc 1): the stresses read for all three elements start at zero
            var prx = new System.Text.StringBuilder();
            // Insert at the end with a count of 4 appends each line four times, once for element 1
            // and once for element 2, giving 8 lines before the bar's line. Changing the last
            // field to 3 follows the static test, where a non-zero value there makes the run need
            // a .prx file.
            for (int e = 1; e <= 2; e++) prx.Insert(prx.Length, e + ",-5,-10,1,0,-8\n", 4);
            string dyn = Braced.Replace("6,3,4,0", "6,3,4,3");
            var h = new[] { History(Run(Motion(0.1), 1, dyn, prx + "3,0,0,0,0,0\n")), History(Run(Motion(0.1), 1, dyn, prx + "3,0,50,0,0,0\n")) };
            // The two runs differ only in the bar's initial stress, 0 against 50. Equal histories
            // show that this stress was zeroed.
            for (int i = 0; i < h[0].Length; i++) Assert.Equal(h[0][i], h[1][i]);
        }

        [Fact]
        public void ACheckRunWithoutMotionPointsStopsWithItsFilesWritten()
        {
            // A point count of 0 ends the run as a check. The .oud and .o21 files must still hold
            // their messages.
            string radix = Run(Motion(0.1).Replace("8,0.01,1", "0,0.01,1"), 1);
            Assert.Contains("program stops for checking npoint=0", File.ReadAllText(radix + "oud"));
            Assert.Contains("omeg 1st", File.ReadAllText(radix + "o21"));
        }

        [Fact]
        public void PowerIterationGivesEveryEigenvectorItFinds()
        {
            // K = diag(1, 4, 9, 16), M = I: eigenvalues 1 and 4 with unit vectors e1 and e2
            const int n = 4, m = 2;
            // Every array is 1-based, and index 0 is unused. The same stream backs both the reader
            // and the writer, so the routine can write the scratch file and read it back.
            double[] k = { 0, 1, 4, 9, 16 }, mass = { 0, 1, 1, 1, 1 }, evalu = new double[m + 2];
            var v = new double[n + 1, m + 1];
            int ierror = 0;
            string dir = TestFiles.NewFolder();
            using (var f4 = new FileStream(Path.Combine(dir, "scratch.004"), FileMode.Create, FileAccess.ReadWrite))
                VERDSAT_D2D.d2d_static.dvpowr(ref ierror, k, mass, n, 1, 1, v, n, ref evalu, m, 1e-12, 1e-10, 600,
                    new double[n + 1, m + 4], null, new BinaryReader(f4), new BinaryWriter(f4), f4);

            Assert.Equal(0, ierror);
            for (int mode = 1; mode <= m; mode++)
            {
                // The eigenvalues come out as mode squared: 1 and 4. Only the absolute value of
                // the vector entries is checked, because an eigenvector's sign is free.
                Assert.Equal(mode * mode, evalu[mode], 6);
                for (int i = 1; i <= n; i++) Assert.Equal(i == mode ? 1.0 : 0.0, System.Math.Abs(v[i, mode]), 6);
            }
        }
    }
}

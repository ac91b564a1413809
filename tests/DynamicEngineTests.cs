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

        internal static string Motion(double a) =>
            "pulse\n8,0.01,1\n2,4\n0," + a + "," + a + ",0\n0,0,0,0\n";

        internal static string Run(string acx, float sf)
        {
            string dir = TestFiles.NewFolder();
            string radix = Path.Combine(dir, "column.");
            File.WriteAllText(radix + "dyn", Column);
            File.WriteAllText(radix + "ACX", acx);
            new VERDSAT_D2D.v_d2d05(radix, radix, radix, new float[] { 0, sf, 1 }, 0,
                new float[1], new double[1], true, false);
            return radix;
        }

        internal static double[][] History(string radix)
        {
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
            foreach (string ext in new[] { "oud", "csv", "dis", "sig", "oug", "o21", "o23" })
                Assert.True(File.Exists(one + ext), ext);

            double[][] h1 = History(one), h2 = History(two);
            Assert.Equal(8, h1.Length);
            Assert.Equal(h1.Length, h2.Length);
            double peak = 0;
            for (int i = 0; i < h1.Length; i++)
                for (int j = 1; j < h1[i].Length; j++)
                {
                    Assert.Equal(2 * h1[i][j], h2[i][j], 7);
                    peak = System.Math.Max(peak, System.Math.Abs(h1[i][j]));
                }
            // the top of the column lags behind its shaken base
            Assert.True(peak > 5e-5, "peak " + peak);
        }
    }
}

using System.IO;
using Xunit;

namespace Tests
{
    public class StaticEngineTests
    {
        // Two 1 x 1 elastic elements stacked in a column, base fixed, sides on rollers,
        // 100 per unit width pressed down on top (50 on each top node). K = G = 10 pa.
        internal const string Column =
            "column\n1,9.81,10,100,0\n6,2,4,0\n10,0.01,0\n" +
            "NMAT=,1\n1,3\n10,10,20,0,0,0\n0,0,0,0,0,0\n" +
            "NLOD=,2\n1,0.00,0.00\n5,0.0000,0.0000,-50.0000\n6,0.0000,0.0000,-50.0000\n" +
            "SOLVE,*** RUN 1\nEND,****\n" +
            "1,2,0.00,0.00,0,0,0\n2,2,1.00,0.00,0,0,0\n3,2,0.00,1.00,0,0,1\n" +
            "4,2,1.00,1.00,0,0,1\n5,2,0.00,2.00,0,0,1\n6,2,1.00,2.00,0,0,1\n" +
            "1,5,1,0.00,1,2,4,3\n2,5,1,0.00,3,4,6,5\n";

        [Fact]
        public void ColumnUnderTopLoadCarriesItInEveryElement()
        {
            string dir = TestFiles.NewFolder();
            string sta = Path.Combine(dir, "column.sta");
            File.WriteAllText(sta, Column);

            new S2d05.S2d05(sta, true);

            string radix = Path.Combine(dir, "column.");
            foreach (string ext in new[] { "out", "dis", "sig", "oug", "pr4" })
                Assert.True(File.Exists(radix + ext), ext);
            // Equilibrium: sig-y = -100 in both elements; with rollers on the sides
            // sig-x = sig-y (3K - 2G) / (3K + 4G) = -100 / 7.
            for (int e = 1; e <= 2; e++)
            {
                double[] s = TestFiles.Row(radix + "sig", e);
                Assert.Equal(-100.0, s[2], 1);
                Assert.Equal(-100.0 / 7.0, s[1], 1);
            }
            // Top settlement: two layers of strain 100 / M, M = (3K + 4G) / 3 = 7000 / 3.
            double[] top = TestFiles.Row(radix + "dis", 6);
            Assert.Equal(-2 * 100.0 * 3.0 / 7000.0, top[2], 3);
            Assert.Equal(0.0, top[1], 4);
        }

        [Fact]
        public void OwnWeightIsCarriedDownTheColumn()
        {
            string dir = TestFiles.NewFolder();
            string sta = Path.Combine(dir, "weight.sta");
            // gravity on (igacc 0) and no nodal loads: unit weight 20, two layers 1 high
            File.WriteAllText(sta, Column.Replace("1,9.81,10,100,0", "0,9.81,10,100,0")
                .Replace("NLOD=,2\n1,0.00,0.00\n5,0.0000,0.0000,-50.0000\n6,0.0000,0.0000,-50.0000\n", ""));

            // a model read before it in the same program raised the reservoir level
            string first = Path.Combine(dir, "reservoir.sta");
            File.WriteAllText(first, Column.Replace("NLOD=,2\n1,0.00,0.00", "NLOD=,2\n1,1.50,0.00"));
            new S2d05.S2d05(first, true);
            new S2d05.S2d05(sta, true);

            // each element's mean vertical stress is the weight above its mid-height
            Assert.Equal(-30.0, TestFiles.Row(Path.Combine(dir, "weight.sig"), 1)[2], 1);
            Assert.Equal(-10.0, TestFiles.Row(Path.Combine(dir, "weight.sig"), 2)[2], 1);
            Assert.Contains("ywt0, lwstep, lstep used for the RUN = 0.000", File.ReadAllText(Path.Combine(dir, "weight.out")));
        }

        [Fact]
        public void FilesThatCannotBeOpenedEndTheRunWithTheirOwnFailure()
        {
            // a folder in the way of one output file, or a missing initial-stress file
            foreach (string blocked in new[] { "out", "oug", "dis", "prx" })
            {
                string dir = TestFiles.NewFolder();
                string radix = Path.Combine(dir, "column.");
                File.WriteAllText(radix + "sta", blocked == "prx" ? Column.Replace("6,2,4,0", "6,2,4,2") : Column);
                if (blocked != "prx") Directory.CreateDirectory(radix + blocked);

                var e = Record.Exception(() => new S2d05.S2d05(radix + "sta", true));

                Assert.NotNull(e);
                Assert.IsNotType<System.ArgumentNullException>(e);
                if (blocked == "dis") Assert.Contains("Iteration", File.ReadAllText(radix + "out"));
            }
        }

        [Fact]
        public void ExcavationListNearItsLimitIsEchoed()
        {
            string dir = TestFiles.NewFolder();
            string sta = Path.Combine(dir, "dig.sta");
            // 5 then 495 elements: 500 in all, the last row of ten ends past the limit
            var dig = new System.Text.StringBuilder("NLAY=,2\n5,495\nIEXC=,1\n1,2,1,2,1\n");
            for (int r = 0; r < 50; r++) dig.Append("1,2,1,2,1,2,1,2,1,2\n");
            File.WriteAllText(sta, Column.Replace("SOLVE,", dig + "SOLVE,"));

            Record.Exception(() => new S2d05.S2d05(sta, true));

            Assert.Contains("total number of elements to be excavated = 500", File.ReadAllText(Path.Combine(dir, "dig.out")));
        }

        [Fact]
        public void TooManyWaterTablePointsStopTheRunWithItsMessage()
        {
            string dir = TestFiles.NewFolder();
            string sta = Path.Combine(dir, "water.sta");
            var water = new System.Text.StringBuilder("NWAT=,101\n0\n");
            for (int i = 1; i <= 101; i++) water.Append(i + "," + i + ",1.5\n");
            File.WriteAllText(sta, Column.Replace("SOLVE,", water + "SOLVE,"));

            new S2d05.S2d05(sta, true);

            Assert.Contains("too many points for watbl", File.ReadAllText(Path.Combine(dir, "water.out")));
        }

        [Fact]
        public void TrescaFlowVectorIsTheGradientOfItsYieldFunction()
        {
            double[] sig = { 0, 100, 20, 10, 50 }, flow = new double[5], none = new double[5];
            double f = 0, fh = 0;
            S2d05.FemRoutines.flvect(2, 1, sig, 0, ref flow, ref f);
            for (int i = 1; i <= 4; i++)
            {
                var s = (double[])sig.Clone();
                s[i] += 1e-6;
                S2d05.FemRoutines.flvect(1, 1, s, 0, ref none, ref fh);
                Assert.Equal((fh - f) / 1e-6, flow[i], 3);
            }
        }
    }
}

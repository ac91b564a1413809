/*
 * Calls the run window's worker d2dThreadFunc1 directly on the test thread. Authorized grants the
 * private authorization flag and zeroes the static run count first. One test runs a single model.
 * The other loads a multi-run CSV of hazard levels and records through its dialog handler, then
 * checks each run's history and the summary file.
 */
using System.IO;
using Xunit;
using processor05;

namespace Tests
{
    public class RunWindowTests
    {
        static void Set(frmRun_d2d o, string field, object value) => Reflect.Set(o, field, value);

        static object Get(frmRun_d2d o, string field) => Reflect.Get(o, field);

        static void Call(frmRun_d2d o, string method, params object[] args) => Reflect.Call(o, method, args);

        // Runs behind the licence check: the test grants the authorization itself.
        static frmRun_d2d Authorized()
        {
            var f = new frmRun_d2d();
            Set(f, "authorization", true);
            // n_runs is static, so it is set on no instance and reset for each window.
            Set(null, "n_runs", 0);
            return f;
        }

        [Fact]
        public void SingleRunWritesItsOutputsUnderTheInputRadix()
        {
            string dir = TestFiles.NewFolder();
            string radix = Path.Combine(dir, "column.");
            File.WriteAllText(radix + "dyn", DynamicEngineTests.Column);
            File.WriteAllText(radix + "ACX", DynamicEngineTests.Motion(0.1));
            var f = Authorized();
            // The input radix ends in "." as in DynamicEngineTests.Run.
            Set(f, "file_d2d_in", radix);

            Call(f, "d2dThreadFunc1");

            foreach (string ext in new[] { "oud", "csv", "dis", "sig" })
                Assert.True(File.Exists(radix + ext), ext);
            Assert.Equal(8, DynamicEngineTests.History(radix).Length);
            // isBusy must be false again once the worker returns.
            Assert.False((bool)Get(f, "isBusy"));
        }

        [Fact]
        public void MultiRunScalesEachLevelAndWritesANamedSummaryRowPerRun()
        {
            string dir = TestFiles.NewFolder();
            string radix = Path.Combine(dir, "column.");
            File.WriteAllText(radix + "dyn", DynamicEngineTests.Column);
            File.WriteAllText(Path.Combine(dir, "rec1.ACX"), DynamicEngineTests.Motion(0.1));
            string csv = Path.Combine(dir, "runs.csv");
            // The CSV lists 2 hazard levels with their x and y scale factors, 1 record (rec1,
            // whose .ACX file is in dir) and 0 stochastic variables. That makes 2 runs.
            File.WriteAllText(csv, "2,hazard levels\nID,sf_x,sf_y\n10%in50,1,1\n2%in50,2,1\n" +
                "1,records\nrec1,pulse\n0,no stochastic variables\n");
            var f = Authorized();
            var open = (System.Windows.Forms.OpenFileDialog)Get(f, "openFile_multiRuns");
            open.FileName = csv;
            Call(f, "openFile_multiRuns_FileOk", open, new System.ComponentModel.CancelEventArgs());
            Set(f, "file_d2d_in", radix);
            Set(f, "folderPath", dir + Path.DirectorySeparatorChar);

            Call(f, "d2dThreadFunc1");

            // Each run's output uses the input radix plus "-" and the run number.
            double[][] h1 = DynamicEngineTests.History(Path.Combine(dir, "column-1."));
            double[][] h2 = DynamicEngineTests.History(Path.Combine(dir, "column-2."));
            Assert.Equal(8, h1.Length);
            for (int i = 0; i < h1.Length; i++)
                for (int j = 1; j < h1[i].Length; j++)
                    Assert.Equal(2 * h1[i][j], h2[i][j], 7);
            Assert.True(System.Math.Abs(h1[7][1]) > 5e-5);

            string[] rows = File.ReadAllLines(Path.Combine(dir, "runs.PSPA.csv"));
            Assert.Equal(3, rows.Length);
            // Five fixed columns come first, then DIS-X for nodes 5 and 6 twice, which makes 9
            // columns.
            Assert.Equal("run,probability,sf_x,sf_y,record,DIS-X_5,DIS-X_6,DIS-X_5,DIS-X_6", rows[0]);
            Assert.StartsWith("1,10%in50,1,1,rec1,", rows[1]);
            Assert.StartsWith("2,2%in50,2,1,rec1,", rows[2]);
            Assert.Equal(9, rows[2].Split(',').Length);
        }
    }
}

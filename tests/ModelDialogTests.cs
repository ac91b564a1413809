/*
 * Builds each model dialog directly from arrays without showing it. The test edits the dialog's
 * private controls through reflection, presses Apply through its Click handler, and checks
 * DialogResult and the public fields the dialog hands back. The dialogs covered are static setup,
 * materials, dynamic setup and general parameters. One test checks that two dialogs built from the
 * same arrays keep separate data.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using processor05;

namespace Tests
{
    public class ModelDialogTests
    {
        /// <summary>
        /// NonPublic is included because the controls are private fields of each form.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static T Control<T>(object form, string name) =>
            (T)form.GetType().GetField(name, Any).GetValue(form);

        // Presses a button as a user would: its Click handler, through reflection.
        internal static void Press(Form form, string handler) =>
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { null, System.EventArgs.Empty });

        /// <summary>
        /// Only the load, water table, nadd and layer arrays change between calls. The other
        /// constructor arguments stay fixed.
        /// </summary>
        static frmSetupStatic Static(double[,] pl, double[,] watbl, int[] nadd, double[] el_lay) =>
            new frmSetupStatic(2, 1, 1, 0, 10, 0.01, 1, pl, 0.0, 1, watbl, 1, nadd, 0, new int[6, 101], el_lay);

        [Fact]
        public void SetupStaticShowsTheRunAndGivesBackWhatTheUserChanged()
        {
            var pl = new double[1001, 5];
            pl[1, 1] = 5; pl[1, 2] = 1.5; pl[1, 4] = -50;
            var watbl = new double[501, 3];
            watbl[1, 1] = 0; watbl[1, 2] = 3;
            var nadd = new int[501]; nadd[1] = 4;
            var el_lay = new double[501]; el_lay[1] = 2.5;
            var f = Static(pl, watbl, nadd, el_lay);

            Control<TextBox>(f, "textItermx").Text = "25";
            // Grid row 0 shows load 1, and cell 4 maps back to pl[1,4].
            Control<DataGridView>(f, "dataGrid_load").Rows[0].Cells[4].Value = "-80";
            Press(f, "buttonApply_Click");

            Assert.Equal(DialogResult.OK, f.DialogResult);
            Assert.Equal(25, f.itermx);
            Assert.Equal(1, f.nl);
            Assert.Equal(5.0, f.pl[1, 1]);
            Assert.Equal(1.5, f.pl[1, 2]);
            Assert.Equal(-80.0, f.pl[1, 4]);
            Assert.Equal(1, f.nlay);
            Assert.Equal(2.5, f.el_lay[1]);
            Assert.Equal(4, f.nadd[1]);
            Assert.Equal(1, f.nwatbl);
            Assert.Equal(3.0, f.watbl[1, 2]);
        }

        [Fact]
        public void TwoStaticRunsMadeFromTheSameArraysKeepTheirOwnData()
        {
            var pl = new double[1001, 5];
            pl[1, 1] = 5; pl[1, 4] = -50;
            var watbl = new double[501, 3];
            var nadd = new int[501]; nadd[1] = 4;
            var el_lay = new double[501]; el_lay[1] = 2.5;
            var run1 = Static(pl, watbl, nadd, el_lay);
            // These changes come after run1 is built, and the later ones after run2. Each dialog
            // must keep the values it was given at construction.
            pl[1, 4] = -70; nadd[1] = 9; el_lay[1] = 7;
            var run2 = Static(pl, watbl, nadd, el_lay);
            pl[1, 4] = 0; nadd[1] = 0; el_lay[1] = 0;

            Assert.Equal(-50.0, run1.pl[1, 4]);
            Assert.Equal(4, run1.nadd[1]);
            Assert.Equal(2.5, run1.el_lay[1]);
            Assert.Equal(-70.0, run2.pl[1, 4]);
            Assert.Equal(9, run2.nadd[1]);
            Assert.Equal(7.0, run2.el_lay[1]);
        }

        [Fact]
        public void MaterialsAreChangedAddedAndRemovedOnOk()
        {
            var mgroup = new int[501]; mgroup[1] = 3; mgroup[2] = 1;
            var emat = new double[501, 25];
            emat[1, 1] = 10; emat[1, 3] = 20; emat[2, 1] = 30; emat[2, 13] = 0.5;
            // Built with two materials, groups 3 and 1.
            var f = new frmInpMat(false, 1, 1, 2, mgroup, emat);
            var grid = Control<DataGridView>(f, "dataGrid_mat");

            grid.Rows.RemoveAt(0);                      // material 1 goes, material 2 becomes 1
            grid.Rows[0].Cells[2 + 1].Value = "12";     // its property 2
            // In each row, cell 1 is the group and cell k+1 is property k. This row becomes
            // material 2 with group 5, property 1 = 200 and property 2 = 0.1.
            grid.Rows.Add(new object[] { "", "5", "200", "0.1" });
            Press(f, "buttonApply_Click");

            Assert.Equal(DialogResult.OK, f.DialogResult);
            Assert.Equal(2, f.nmat);
            Assert.Equal(1, f.mgroup[1]);
            Assert.Equal(30.0, f.emat[1, 1]);
            Assert.Equal(12.0, f.emat[1, 2]);
            // Property 13 is kept for the moved material even though it is not edited through the
            // grid.
            Assert.Equal(0.5, f.emat[1, 13]);
            Assert.Equal(5, f.mgroup[2]);
            Assert.Equal(200.0, f.emat[2, 1]);
            Assert.Equal(0.1, f.emat[2, 2]);
            Assert.Equal(3, mgroup[1]);                 // the caller's arrays are untouched
            Assert.Equal(10.0, emat[1, 1]);
        }

        [Fact]
        public void SetupDynGivesBackSettingsAndTheLoadsOfItsGrid()
        {
            var pl = new double[1001, 5];
            pl[1, 1] = 6; pl[1, 2] = 1; pl[1, 4] = -20;
            var npout = new int[501, 3];
            npout[1, 1] = 6; npout[1, 2] = 1;
            // The load grid starts with one row built from pl, for node 6.
            var f = new frmSetupDyn(false, 0, 2, 0, 0.5, 0.5, 0, 5, 5, 100, 1, npout, 0, new int[501], new double[501], 1, pl, 0, 0, new double[501, 3], 0, 0, 0, 0);
            Control<TextBox>(f, "textTime_nc").Text = "0.25";
            Control<ComboBox>(f, "comboNbf").SelectedIndex = 2;     // horizontal and vertical
            Control<DataGridView>(f, "dataGrid_load").Rows.Add("7", "0", "0", "-10");   // a load typed in
            Press(f, "buttonApply_Click");

            Assert.Equal(DialogResult.OK, f.DialogResult);
            Assert.Equal(0.25, f.time_nc);
            Assert.Equal(3, f.nbf);
            Assert.Equal(5.0, f.dlamdm);
            Assert.Equal(1, f.nnpout);
            Assert.Equal(6, f.npout[1, 1]);
            // table1 holds every grid row: the row from pl and the typed row.
            Assert.Equal(2, f.table1.Rows.Count);
            Assert.Equal(6, (int)f.table1.Rows[0][0]);
            Assert.Equal(-20.0, (double)f.table1.Rows[0][3]);
            Assert.Equal(7, (int)f.table1.Rows[1][0]);
            Assert.Equal(-10.0, (double)f.table1.Rows[1][3]);
        }

        [Fact]
        public void GeneralParametersGiveBackWhatTheUserSet()
        {
            var f = new frmGeneralpara(false, "old", 1, 0, 0, 0, 9.81, 10, 100);
            Control<TextBox>(f, "textTitle").Text = "dam";
            // Checking gravity gives igacc 0, the value the static engine tests use for gravity
            // on.
            Control<CheckBox>(f, "checkGravity").Checked = true;
            Control<TextBox>(f, "textPa").Text = "101.3";
            Control<ComboBox>(f, "comboIchang").SelectedIndex = 1;
            Press(f, "buttonApply_Click");

            Assert.Equal(DialogResult.OK, f.DialogResult);
            Assert.Equal("dam", f.title);
            Assert.Equal(0, f.igacc);
            Assert.Equal(101.3, f.pa);
            Assert.Equal(1, f.ichang);
            // gacce is not edited, so the constructor's 9.81 passes through.
            Assert.Equal(9.81, f.gacce);
        }
    }
}

/*
 * Builds water-table loads from ywt0, keeps and restores a single snapshot of the model, handles
 * the view menus and paints the form. menu_ywt0_Click rewrites the load table pl and rebuilds the
 * static-run setup from it. model_Save and model_Undo share model_var and the counts model_nodes,
 * model_ne, model_nl and model_max, so a model_Save pass must come before menuUndo_Click can
 * restore anything. The view handlers only set display flags; show_graphics then reloads run data
 * and calls Refresh, which raises the Paint handler that calls draw_graphics.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace processor05
{
    public partial class v_pre05 : System.Windows.Forms.Form
    {
        private void menu_ywt0_Click(object sender, System.EventArgs e)
        {
            // Threshold for treating ywt0 as positive: at or below 0.0001 the loads are left alone
            // and only the static-run setup is rebuilt.
            double small = 0.0001;

            DialogResult = MessageBox.Show("Warning (v2016.6.18): The use of ywt0>0 will result in " +
                "(1). All nodal loads and static PWP be set to zero " +
            "(2). New water loads on submerged surface nodes be computed using ywt0 ONLY. " +
            "(3) In analysis, static PWP in elements will be re-calculated  using the assigned water table and the deformed mesh. " +
            "Note:  Nodes in the Nodal Forces/Loads windowbe used in this calculation (These nodes must be from left to right on one surface in the model)." +
            "   Continue?", "VERSAT-2D Options", MessageBoxButtons.YesNo);
            if (DialogResult == DialogResult.No)
            {
                return;
            }
            DialogResult = MessageBox.Show("Replace loads with water loads calculated using ywt0?",
                                       "VERSAT-2D Options", MessageBoxButtons.YesNo);
            if (DialogResult == DialogResult.Yes)
            {
                // Sized 3 so that indices 1 and 2 hold the two end nodes of a segment; index 0 is
                // never used.
                int[] n = new int[3];
                double[] px = new double[3];
                double[] py = new double[3];
                
                if (ywt0 > small)
                {
                    for (int i = 1; i <= ne; i++)
                    {
                        pp[i] = 0.0;
                    }

                    // Clears columns 2 to 4 of every load row and keeps column 1, which holds the
                    // node number read below.
                    for (int i = 1; i <= nl; i++)
                    {
                        pl[i, 2] = 0.0;
                        pl[i, 3] = 0.0;
                        pl[i, 4] = 0.0;
                    }
                    // Each pair of neighbouring rows i and i+1 forms one surface segment, so nl
                    // rows give nl-1 segments and fewer than two rows give no water load. Each
                    // segment's share is added to both of its rows, so an interior node sums the
                    // shares of its two segments.
                    for (int i = 1; i < nl; i++)
                    {
                        for (int j = 1; j <= 2; j++)
                        {

                            n[j] = (int)pl[i + j - 1, 1];
                            px[j] = nodes[n[j], 1];
                            py[j] = nodes[n[j], 2];
                        }
    
                        // Water head times unitww, clipped to zero for a node above ywt0; e.g.
                        // ywt0=10, py=2, unitww=10 gives h1=80.
                        double h1 = Math.Max(0.0, ywt0 - py[1]) * unitww;
                        double h2 = Math.Max(0.0, ywt0 - py[2]) * unitww;
                        // Segment average head times its vertical extent, scaled by 0.5025; with
                        // h1=80, h2=60 and py[2]-py[1]=2 this gives 0.5025*70*2=70.35. Its sign
                        // depends on the row order, which is why the rows must run left to right.
                        double plx2 = 0.5025 * ((h1 + h2) / 2.0) * (py[2] - py[1]);
                        // Uses the horizontal extent and is stored negated in column 4; column 3
                        // stays zero.
                        double plx3 = 0.5025 * ((h1 + h2) / 2.0) * (px[2] - px[1]);
                        pl[i, 2] = pl[i, 2] + plx2;
                        pl[i + 1, 2] = pl[i + 1, 2] + plx2;
                        pl[i, 4] = pl[i, 4] + (-plx3);
                        pl[i + 1, 4] = pl[i + 1, 4] + (-plx3);

                    }

                }

                // Rebuilds the setup of the current run from the new pl so the run uses the new
                // loads; with i_run 0 nothing is rebuilt.
                if (i_run != 0)
                {
                    staticRuns[i_run] = new frmSetupStatic(i_run, lstep, lwstep, npre, itermx,
                    rsload, nl, pl, ywt0, nwatbl, watbl, nlay, nadd, iexc, ie2, el_lay);
                }
            }
        }
        private void menuUndo_Click(object sender, System.EventArgs e)
        {
            DialogResult = MessageBox.Show("Undo the model? Note: Must review run-dependent data (loads etc)!",
                                         "VERSAT-2D Options", MessageBoxButtons.YesNo);
            if (DialogResult == DialogResult.Yes)
            {
                // A count below 1 means no snapshot was saved, so the handler stops before
                // changing anything.
                if (model_nodes < 1 || model_ne < 1 || model_max < 1)
                {
                    return;
                }

                // Clears using the current counts before they are replaced, so entries past the
                // restored counts are left at zero.
                for (int i = 1; i <= nnodes; i++)
                {
                    nodes[i, 0] = 0.0;
                }

                for (int i = 1; i <= ne; i++)
                {
                    ico[i, 6] = 0;
                }
                nnodes = model_nodes;
                ne = model_ne;
                nl = model_nl;
                // Same formula that model_Save uses, so model_Undo sees the same slot layout as
                // when the data was saved.
                model_max = model_nodes + model_ne + model_nl;

                // Walks every slot up to ixmax; model_Undo ignores slots past model_max.
                for (int i = 1; i <= ixmax; i++)
                {
                    model_Undo(i, model_nodes, model_ne, model_max);
                }

                // Unlike menu_ywt0_Click, this rebuild does not check i_run first.
                staticRuns[i_run] = new frmSetupStatic(i_run, lstep, lwstep, npre, itermx,
                rsload, nl, pl, ywt0, nwatbl, watbl, nlay, nadd, iexc, ie2, el_lay);


                show_graphics();
            }


        }
        /// <summary>
        /// Copies one model_var slot back into the model: slots 1..model_nodes are nodes, the next
        /// model_ne slots are elements and the next slots up to model_max are load rows. With 100
        /// nodes and 80 elements, slot 150 restores element 50 and slot 190 restores load row 10; a
        /// slot past model_max changes nothing.
        /// </summary>
        public void model_Undo(int ivar, int model_nodes, int model_ne, int model_max)
        {
            if (ivar  <= model_nodes) // Undo previous nod
            {
                nodes[ivar, 0] = model_var[ivar, 1];
                nvar[ivar] = (int)model_var[ivar, 2];
                nodes[ivar, 1] = model_var[ivar, 3];
                nodes[ivar, 2] = model_var[ivar, 4];
                ix[ivar] = (int)model_var[ivar, 5];
                ixy[ivar] = (int)model_var[ivar, 6];
                iy[ivar] = (int)model_var[ivar, 7];
            }
            else if (ivar <= model_nodes + model_ne) // Undo previous elements
            {
                ietype[ivar - model_nodes] = (int)model_var[ivar, 1];
                imat[ivar - model_nodes] = (int)model_var[ivar, 2];
                ico[ivar - model_nodes, 1] = (int)model_var[ivar, 3];
                ico[ivar - model_nodes, 2] = (int)model_var[ivar, 4];
                ico[ivar - model_nodes, 3] = (int)model_var[ivar, 5];
                ico[ivar - model_nodes, 4] = (int)model_var[ivar, 6];
                ico[ivar - model_nodes, 6] = (int)model_var[ivar, 7];
            }
            else if (ivar <= model_max)
            {
                pl[ivar - model_nodes - model_ne, 1] = model_var[ivar, 1];
                pl[ivar - model_nodes - model_ne, 2] = model_var[ivar, 2];
                pl[ivar - model_nodes - model_ne, 3] = model_var[ivar, 3];
                pl[ivar - model_nodes - model_ne, 4] = model_var[ivar, 4];
            }

        }
        public void model_Save(int ivar)
        {

            // Takes the counts again on every call, so one pass over all slots must run without
            // nnodes, ne or nl changing, or the slot layout shifts partway.
            model_nodes = nnodes;
            model_ne = ne;
            model_nl = nl;
            model_max = nnodes + ne + nl;

            if (ivar <= model_nodes) // Save previous nod
            {

                model_var[ivar, 1] = nodes[ivar, 0];
                model_var[ivar, 2] = nvar[ivar];
                model_var[ivar, 3] = nodes[ivar, 1];
                model_var[ivar, 4] = nodes[ivar, 2];
                model_var[ivar, 5] = ix[ivar];
                model_var[ivar, 6] = ixy[ivar];
                model_var[ivar, 7] = iy[ivar];
            }
            else if (ivar <= model_nodes + model_ne) // Save previous elements
            {
                // Element slots store ico columns 1 to 4 and 6; column 5 is not kept.
                model_var[ivar, 1] = ietype[ivar - model_nodes];
                model_var[ivar, 2] = imat[ivar - model_nodes];
                model_var[ivar, 3] = ico[ivar - model_nodes, 1];
                model_var[ivar, 4] = ico[ivar - model_nodes, 2];
                model_var[ivar, 5] = ico[ivar - model_nodes, 3];
                model_var[ivar, 6] = ico[ivar - model_nodes, 4];
                model_var[ivar, 7] = ico[ivar - model_nodes, 6];
            }
            else if (ivar <= model_max) // Save previous loads
            {
                model_var[ivar, 1] = pl[ivar - model_nodes - model_ne, 1];
                model_var[ivar, 2] = pl[ivar - model_nodes - model_ne, 2];
                model_var[ivar, 3] = pl[ivar - model_nodes - model_ne, 3];
                model_var[ivar, 4] = pl[ivar - model_nodes - model_ne, 4];
                // Load rows use only four columns; the rest are zeroed so an old value is not left
                // in the slot.
                model_var[ivar, 5] = 0.0;
                model_var[ivar, 6] = 0.0;
                model_var[ivar, 7] = 0.0;
            }
            else
            {
                // Slots past model_max are cleared entirely.
                for (int i = 1; i <= 7; i++)
                {
                    model_var[ivar, i] = 0.0;
                }
            }
        }
        private void menuSetNewWin_Click(object sender, System.EventArgs e)
        {
            drawop1 = 12;
        }
        private void menuViewElem_Click(object sender, System.EventArgs e)
        {
            // Any exception thrown while the element list dialog runs is reported with a message
            // box instead of being passed up.
            frmElementsList frmeleml = new frmElementsList(ne, ietype, imat, pp, ico);
            try
            {
                frmeleml.ShowDialog(this);
                frmeleml.Dispose();
            }
            catch
            {
                MessageBox.Show("Function not supported");
            }

        }

        private void menuViewOptions_Click(object sender, System.EventArgs e)
        {
            frmViewOptions frmviewopt = new frmViewOptions(pltnode, pltelem,
                pltaxis, pltmat, pltdef, pltvar, pltvar2, pltbound, pltwat, pltload,
                radioButtonNode, radioButtonElem, pltlayer, pltlegend, pltmatNo, fmtvar, pltvar3);
            frmviewopt.OtherForm = this;
            // Settings are copied back only on OK, but the form is redrawn either way.
            if (frmviewopt.ShowDialog(this) == DialogResult.OK)
            {
                pltnode = frmviewopt.pltarray[1];
                pltelem = frmviewopt.pltarray[2];
                pltaxis = frmviewopt.pltarray[3];
                pltmat = frmviewopt.pltarray[4];
                pltdef = frmviewopt.pltarray[5];
                pltvar = frmviewopt.pltarray[6];
                pltvar2 = frmviewopt.pltarray[7];
                pltbound = frmviewopt.pltarray[8];
                pltwat = frmviewopt.pltarray[9];
                pltload = frmviewopt.pltarray[10];
                pltlayer = frmviewopt.pltarray[11];
                pltlegend = frmviewopt.pltarray[12];
                pltmatNo = frmviewopt.pltarray[13];
                // Keeps the two node flags and the stored radio-button state equal to the dialog's
                // choice; the element flags below do the same.
                pltnd = pltnd2 = radioButtonNode = frmviewopt.radioButtonNode;
                pltel = pltel2 = radioButtonElem = frmviewopt.radioButtonElem;
                fmtvar = frmviewopt.fmtvar;
                // Copies entries 0 to 10 of pltvar3, 11 values in all.
                for (int i = 0; i <= 10; i++)
                {
                    pltvar3[i] = frmviewopt.pltvar3[i];
                }

            }


            show_graphics();
        }
        private void menuView_Click(object sender, System.EventArgs e)
        {
            show_graphics();
        }

        private void menuMaker_Number_Click(object sender, System.EventArgs e)
        {
            // marker_number is 2 for menuMaker_Number, 1 for menuNumber_only and 0 for
            // menuMarker_only.
            marker_number = 2;
        }

        private void menuNumber_only_Click(object sender, System.EventArgs e)
        {
            marker_number = 1;
        }

        private void menuMarker_only_Click(object sender, System.EventArgs e)
        {
            marker_number = 0;
        }

        private void menuPWP_all_Click(object sender, System.EventArgs e)
        {
            // pwp_show is 0 for menuPWP_all, 2 for menuPWP_dyn and 1 for menuPWP_sta.
            pwp_show = 0;
        }

        private void menuPWP_dyn_Click(object sender, System.EventArgs e)
        {
            pwp_show = 2;
        }

        private void menuPWP_sta_Click(object sender, System.EventArgs e)
        {
            pwp_show = 1;
        }

        private void menuPrint_LegendName_Click(object sender, System.EventArgs e)
        {
            print_legend = 1;
        }

        private void menuView_Img_Click(object sender, System.EventArgs e)
        {
            view_image = 1;
        }

        private void menuView_Dwg_Click(object sender, System.EventArgs e)
        {
            view_image = 0;
        }

        private void show_graphics()
        {
            // Reloads the current run's data before drawing only when a run is selected and
            // dynamic is 0.
            if (i_run > 0 && @dynamic == 0)
            {
                Get_i_runData();
            }
            this.Refresh();
        }
        private void v_pre05_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Checks the window state by its enum name.
            if (WindowState.ToString() == "Minimized")
            {
                return;

            }
            // Drawing happens only when the window is maximized; in the normal state this handler
            // draws nothing.
            if (WindowState.ToString() == "Maximized")
            {
                winwidth = this.Width;
                winheight = this.Height;
                // The point size follows the window width, e.g. 1200 pixels gives 4.
                point_size = (int)(winwidth / 300.0);
                if (i_colorb == 0)
                {

                    colorb = Color.White;
                    colorf = Color.Black;
                    colortxt = Color.Black;
                }
                else
                {

                    colorb = Color.Black;
                    colorf = Color.White;
                    colortxt = Color.Red;
                }
                this.BackColor = colorb;
                this.ForeColor = colorf;

                Graphics gnew = this.CreateGraphics();

                // Off-screen bitmap the size of the window; draw_graphics renders into it every
                // time, and it is shown only when view_image is 1.
                Image image1 = new Bitmap((int)winwidth, (int)winheight,
                                                 System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                Graphics g = Graphics.FromImage(image1);
                draw_graphics(g);
                g.Dispose();

                if (view_image == 1)
                {
                    gnew.DrawImage(image1, 0, 0);
                    image1.Dispose(); gnew.Dispose();
                    return;
                }
                else
                {
                    // When view_image is not 1, the bitmap is thrown away and the scene is drawn
                    // again straight onto the window.
                    draw_graphics(gnew);
                }
                image1.Dispose(); gnew.Dispose();
            }
        }
    }
}

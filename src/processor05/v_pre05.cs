/*
 * Runs the mouse-driven editor for a two-dimensional finite-element model: it sets default model
 * and display settings on load, converts between form pixels and model coordinates, and turns
 * clicks into mesh, material, boundary, load and annotation edits. A mode number in drawop1 picks
 * the current tool. Each click is snapped to a nearby node or element centre and stored in
 * xblk/yblk at index points. When the tool has enough points (one, two or four), the model is
 * saved through model_Save and a MeshRoutines call makes the edit. The tool then resets points and
 * drawop1 to 0. MouseMove and MouseUp read the same fields to show status text and a preview
 * rectangle for the zoom tool.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace processor05
{
    public partial class v_pre05 : Form
    {
        /// <summary>
        /// Fills in defaults before the form is first shown: a model window 500 wide and 400 high
        /// centred on the origin, analysis parameters, per-element arrays and a colour for each
        /// material number. Arrays are filled from index 1, so index 0 keeps its default value.
        /// </summary>
        private void v_pre05_Load(object sender, System.EventArgs e)
        {
            winwidth = this.Width;
            winheight = this.Height;
            win_xmin = -250.0;
            win_ymin = -200.0;
            win_xmax = 250.0;
            win_ymax = 200.0;
            axis[1] = -200;
            axis[2] = +50;
            axis[3] = 8;
            axis[4] = -150;
            axis[5] = 50;
            axis[6] = 6;
            // Snap tolerances scale with the visible window; with the default 500 by 400 extent
            // they are 2.5 in x and 4.0 in y, so a click snaps to items up to about half a percent
            // of the width and one percent of the height away.
            snap_x_limit = Math.Abs(win_xmax - win_xmin) / 200.0;
            snap_y_limit = Math.Abs(win_ymax - win_ymin) / 100.0;
            title = "Problem Title";
            font_type = "Arial";
            gacce = 9.81;
            unitww = 9.81;
            pa = 101.3;
            ichang = 1;
            lstep = 1;
            lwstep = 1;
            rsload = 0.5;
            itermx = 10;
            nrvsub = 1;
            dlamdm[1] = 0.5;
            dlamdk[1] = 2.0;
            nc = 500;
            numd = 50;
            npost = 1;
            timepp = 999.0;
            ywt0 = 0.0;
            pl_mult = 0.0;
            time_nc = 999.0;
            time_numd = 1.5;
            nnpout = 0;
            nbf = 1;
            marker_number = 2;
            pwp_show = 2;
            print_legend = 0;
            nnodel = 4;
            i_version = 2012;
            // Each element slot from 1 up to the array's length starts with type 5, and the same
            // pattern gives 2 in nvar, 1 in ix and iy, and 0 in ixy.
            for (int k = 1; k < ietype.Length; k++)
            {
                ietype[k] = 5;
            }
            for (int k = 1; k < nvar.Length; k++)
            {
                nvar[k] = 2;
            }
            for (int k = 1; k < ix.Length; k++)
            {
                ix[k] = 1;
            }
            for (int k = 1; k < ixy.Length; k++)
            {
                ixy[k] = 0;
            }
            for (int k = 1; k < iy.Length; k++)
            {
                iy[k] = 1;
            }
            colorb = Color.White;
            colorf = Color.Black;
            colortxt = Color.Black;
            color_mat[1] = Color.Yellow;
            color_mat[2] = Color.Red;
            color_mat[3] = Color.Blue;
            color_mat[4] = Color.Green;
            color_mat[5] = Color.Orange;
            color_mat[6] = Color.DarkBlue;
            color_mat[7] = Color.Brown;
            color_mat[8] = Color.LightBlue;
            color_mat[9] = Color.Purple;
            color_mat[10] = Color.GreenYellow;
            color_mat[11] = Color.Gold;
            color_mat[12] = Color.Orchid;
            color_mat[13] = Color.Pink;
            color_mat[14] = Color.Cyan;
            color_mat[15] = Color.Chocolate;
            color_mat[16] = Color.DarkSlateGray;
            color_mat[17] = Color.BlanchedAlmond;
            color_mat[18] = Color.Silver;
            // Material numbers 19 to 500 share one grey, so color_mat must have at least 501
            // entries or this loop throws.
            for (int k = 19; k <= 500; k++)
            {
                color_mat[k] = Color.DimGray;
            }
            menuInputMat.Enabled = true;
            menuSetupStatic.Enabled = true;
            menuSetupDyn.Enabled = false;
            // Marker size in pixels is the form width divided by 300 and truncated; a 900-pixel
            // form gives 3, and a form narrower than 300 pixels gives 0.
            point_size = (int)(winwidth / 300);
            pltnode = 1;
            pltaxis = 1;
            view_image = 1;
            fontsize_txt = 12;
            fontsize_number = 9;
            pltvar3[0] = 0.0;
            pltvar3[1] = 1.0;
            pltvar3[2] = 0.5;
            pltvar3[3] = 0.0;
            pltvar3[4] = -0.5;
            pltvar3[5] = -1.0;
            pltvar3[6] = -1.0;
            pltvar3[7] = 0.0;
            pltvar3[8] = 0.0;
            pltvar3[9] = 1.0;
            fmtvar = "0.0";
            rho = 2.0;
            vs = 2500.0;
            v_wave = 300000000.0;
            // A frmRun_d2d is built here only so that dyn_advoption can fill its advanced dynamic
            // options, which are then copied into this form.
            frmRun_d2d dlg = new frmRun_d2d();
            dlg.dyn_advoption();
            dyn_AdvOptions = dlg.dyn_AdvOptions;

            // With a reference count of one, the form is closed as soon as loading ends and
            // flagged as a new model, which goes through the Closing confirmation.
            if (n_ReferenceCount == 1)
            {
                i_new = true;
                // BeginInvoke queues Close on the message loop, so the close runs after this Load
                // handler has returned rather than inside it.
                this.BeginInvoke(new MethodInvoker(this.Close));
            }
        }

        // evaluate the x, y  coordinates based on point's x, y coordinates
        public static void GetXY(Point p, ref double x, ref double y)
        {
            // Maps linearly from pixels to model units, with y flipped because pixel rows grow
            // downward. With a 500-pixel width over -250..250, dx is 1, so pixel X 0 gives x =
            // -250. With a 400-pixel height over -200..200, pixel Y 0 gives y = 200 at the top.
            double dx, dy;
            dx = (win_xmax - win_xmin) / winwidth;
            dy = (win_ymax - win_ymin) / winheight;
            x = win_xmin + dx * p.X;
            y = win_ymax - dy * p.Y;
        }
        // evaluate the point's x, y  coordinates based upon the x, y coordinates

        public static void SetPoint(ref Point p, double x, double y)
        {
            // Inverse of GetXY, with the result truncated toward zero by the int cast. With the
            // default window on a 500 by 400 form, model point (0,0) maps to pixel (250,200). Both
            // methods are static, so they read the shared window bounds and form size.
            double dx, dy;
            dx = (win_xmax - win_xmin) / winwidth;
            dy = (win_ymax - win_ymin) / winheight;
            p.X = (int)((x - win_xmin) / dx);
            p.Y = (int)((win_ymax - y) / dy);
        }
        // Returns node number if node exists at (x,y) within snap_x_limit and snap_y_limit
        //   otherwise returns zero
        private int exist_node(double x, double y)
        {
            // Scans nodes 1..nnodes in order and returns the first one whose x and y both lie
            // strictly inside the snap tolerances. The test uses a rectangle, not a circle around
            // the click.
            int i;
            if (nnodes == 0) return 0;
            for (i = 1; i <= nnodes; i++)
            {
                // Columns 1 and 2 of nodes hold x and y.
                if ((Math.Abs(nodes[i, 1] - x) < snap_x_limit) && (Math.Abs(nodes[i, 2] - y) < snap_y_limit)) return i;
            }
            return 0;
        }
        // Returns element number if element centre exists at (x,y) within snap_x_limit and snap_y_limit
        //   otherwise returns zero
        private int exist_elem(double x, double y)
        {
             double xcent, ycent;
            // Works like exist_node but compares against each element's centroid, so every call
            // recomputes all centroids; element 1 is checked first and wins ties.
            if (ne == 0) return 0;
            for (int k = 1; k <= ne; k++)
            {
                    xcent = element_centre(k, 1);
                    ycent = element_centre(k, 2);
                    if ((Math.Abs(xcent - x) < snap_x_limit) && (Math.Abs(ycent - y) < snap_y_limit)) return k;
            }
            return 0;
        }
        // total order relation: return 0 if equal; -1 if a1<a2;  1 if a1>a2
        public int rel(double a1, double a2)
        {
            // Values within sort_limit of each other count as equal; with a sort_limit of 0.01,
            // rel(1.0, 1.005) gives 0 while rel(1.0, 1.02) gives -1.
            if (Math.Abs(a1 - a2) <= sort_limit) return 0;
            if (a1 < a2) return -1;
            return 1;
        }
        // evaluate element's centroidal coordinate by the jth coordinate
        private double element_centre(int iel, int j)
        {
            // ico[iel, 0] holds the element's node count and ico[iel, 1..count] hold its node
            // numbers. Column j of nodes is averaged over them, so a square with corner x values
            // 0, 2, 2, 0 gives 1. The seven-slot buffer allows up to six nodes per element.
            double centre = 0;
            double[] ax = new double[7];
            for (int k = 1; k <= ico[iel, 0]; k++)
            {
                ax[k] = nodes[ico[iel, k], j];
                centre = centre + ax[k];
            }
            centre = centre / ico[iel, 0];
            return centre;
        }

        /// <summary>
        /// Handles every click, whatever the tool. The graphics surface, brush, font and pens made
        /// here are released in the finally block, so each early return below still disposes them.
        /// </summary>
        private void v_pre05_MouseDown(object sender, MouseEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            SolidBrush brush = new SolidBrush(colortxt);
            Font drawFont = new Font(font_type, fontsize_txt);
            Pen pen_black = new Pen(colortxt, 1.0f);
            Pen pen_col = new Pen(Color.Blue, 2.0f);
            Pen pen_red = new Pen(Color.Red, 4.0f);
            try {
            int ik, jk, m;
            double a, c;
            double b = 0.0;
            // The tolerances are recomputed on each click because the zoom tool (mode 12) can
            // change the window bounds after loading.
            snap_x_limit = Math.Abs(win_xmax - win_xmin) / 200.0;
            snap_y_limit = Math.Abs(win_ymax - win_ymin) / 100.0;
            p1.X = e.X;
            p1.Y = e.Y;
            // x0 and y0 are shared fields; MouseMove also overwrites them, so they are set again
            // here from this click.
            GetXY(p1, ref x0, ref y0);
            string string1 = " ";
            // Point is a value type, so this label box is anchored at the raw click pixel even
            // after p1 is later moved to the snapped position.
            Rectangle layoutRectangle = new Rectangle(p1, new Size((int)winwidth, (int)winheight));
            // A node takes precedence over an element for the snapped position: x0 and y0 move to
            // the node when one is found and to the element centre only otherwise.
            ik = exist_node(x0, y0);
            m = exist_elem(x0, y0);
            if ((ik != 0) || (m != 0))
            {
                try
                {
                    if (ik != 0)
                    {
                        x0 = nodes[ik, 1];
                        y0 = nodes[ik, 2];
                    }
                    else if(m!=0)
                    {
                        x0 = element_centre(m, 1);
                        y0 = element_centre(m, 2);
                    }
                    SetPoint(ref p1, x0, y0);
                    Rectangle rect0 = new Rectangle(p1, new Size(point_size, point_size));
                    g.DrawArc(pen_red, rect0, 0, 360.0f);
                    if (ik != 0)
                    {
                        string1 = "Node." + ik.ToString();
                    }
                    if (m != 0)
                    {
                        // When both a node and an element are near the click, the element label
                        // replaces the node label, even though the position was snapped to the
                        // node.
                        string1 = "Elem." + m.ToString();
                    }
                    g.DrawString(string1, drawFont, brush, layoutRectangle);
                    // In text mode, a click on a node or element stores that item's label as an
                    // annotation at the snapped point and ends the tool without opening the text
                    // dialog.
                    if (drawop1 == 1)
                    {
                        txtno = txtno + 1;
                        txt[txtno] = string1; txtxy[txtno, 3] = fontsize_txt; txtxy[txtno, 1] = x0; txtxy[txtno, 2] = y0;
                        points = 0; drawop1 = 0;
                        return;
                    }
                }
                catch
                {
                    string1 = " Error: Click ";
                    MessageBox.Show(string1, "Message in MouseDown");
                }
            }
            else
            {
                Rectangle rect0 = new Rectangle(p1, new Size(point_size, point_size));
                g.DrawArc(pen_red, rect0, 0, 360.0f);
            }
            // Mesh tool: four clicks give the corner points. On the fourth click the model is
            // saved and genmsh builds the grid from the corners, using elem_1, elem_2 and the
            // current mat_no. The yes flag comes back set when the corners were not entered
            // anticlockwise.
            if (drawop1 == 4)
            {  // Draw Mesh
                try
                {
                    points = points + 1;
                    xblk[points] = x0;
                    yblk[points] = y0;
                    if (points == 4)
                    {
                        for (int k = 1; k <= ixmax; k++)
                        {
                            model_Save(k);
                        }
                        bool yes = false;
                        MeshRoutines.genmsh(elem_1, elem_2, ref ne, ref nnodes, mat_no, xblk, yblk,  ref ico, ref imat, ref nodes, ref yes);
                        if(yes) MessageBox.Show("Nodes are not entered anti-clockwise. Try again!");
                        points = 0; drawop1 = 0;
                        show_graphics();
                    }
                    else if (points > 1)
                    {
                        // Between clicks, a segment is drawn from the previous corner to the
                        // snapped current one so the user can see the outline forming.
                        SetPoint(ref p0[1], xblk[points - 1], yblk[points - 1]);
                        g.DrawLine(pen_black, p1, p0[1]);
                    }
                    // Each click is labelled with its running index, from 1 to 4.
                    g.DrawString(points.ToString(), drawFont, brush, layoutRectangle);
                }
                catch { string1 = " Error: Create mesh within 4 points "; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                // The return skips the shared reset at the end, so points and drawop1 change only
                // when the tool completes or fails.
                return;
            }
            if (drawop1 == 12)
            {   // Draw Window
                try
                {
                    // isDrawing tells MouseMove and MouseUp that a rubber-band preview is in
                    // progress.
                    if (e.Button == MouseButtons.Left) isDrawing = true;
                    points = points + 1;
                    xblk[points] = x0;
                    yblk[points] = y0;
                    if (points > 1)
                    {
                        // The two clicks are turned into min/max bounds, so they may be any two
                        // opposite corners. Clicks at (10, 50) and (-20, 5) give x from -20 to 10
                        // and y from 5 to 50. show_graphics then redraws at the new scale.
                        win_xmin = xblk[1];
                        if (xblk[2] < xblk[1]) win_xmin = xblk[2];
                        win_xmax = xblk[1];
                        if (xblk[2] > xblk[1]) win_xmax = xblk[2];
                        win_ymin = yblk[1];
                        if (yblk[2] < yblk[1]) win_ymin = yblk[2];
                        win_ymax = yblk[1];
                        if (yblk[2] > yblk[1]) win_ymax = yblk[2];
                        points = 0; drawop1 = 0;
                        show_graphics();
                    }
                }
                catch { string1 = " Error: Define New Window "; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                return;
            }
            // Text tool: the slot number advances before the dialog opens. Whatever that slot then
            // holds is drawn and placed at the click with the current text size. No return
            // follows, so the shared reset at the end ends the tool after one click.
            if (drawop1 == 1)
            {  // Draw text
                try
                {
                    txtno = txtno + 1;
                    string1 = "TYPE TEXT HERE";
                    frmTextInp frmTextInp = new frmTextInp(string1);
                    if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                    {
                        txt[txtno] = frmTextInp.txtin;
                    }
                    g.DrawString(txt[txtno], drawFont, brush, layoutRectangle);
                    txtxy[txtno, 1] = x0;
                    txtxy[txtno, 2] = y0;
                    txtxy[txtno, 3] = fontsize_txt;
                }
                catch { string1 = " Error: Draw texts "; MessageBox.Show(string1, "Message in MouseDown"); }
            }
            else
                if (drawop1 == 2)
                {  // Draw cicle
                    try
                    {
                        string1 = "INPUT CIRCLE DIAMETER HERE";
                        frmTextInp frmTextInp = new frmTextInp(string1);
                        if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                        {
                            try
                            {
                                // b is half the diameter given, taken on each side; an input of 10
                                // at (0,0) draws a box from (-5,5) to (5,-5).
                                b = double.Parse(frmTextInp.txtin) / 2.0;
                                // Both corners go through SetPoint, so the box width and height
                                // are pixel differences, and a circle in model units shows as an
                                // ellipse when the x and y scales differ.
                                SetPoint(ref p1, x0 - b, y0 + b);
                                SetPoint(ref p0[0], x0 + b, y0 - b);
                                Rectangle rect0 = new Rectangle(p1.X, p1.Y, p0[0].X - p1.X, p0[0].Y - p1.Y);
                                g.DrawEllipse(pen_red, rect0);
                                // Returning here skips the reset at the end, so drawop1 stays 2
                                // and each further click asks for another circle. A cancelled
                                // dialog or a bad number falls through to the reset instead.
                                return;
                            }
                            catch { MessageBox.Show("Input Number Error!"); }
                        }
                    }
                    catch { string1 = " Error: Draw Circle "; MessageBox.Show(string1, "Message in MouseDown"); }
                }
                else if (drawop1 == 3)
                {  // Draw lines
                    // Line tool: two clicks give a segment. The model is saved and the segment
                    // drawn, then nodeadj adjusts nodes and elements against it, changing ne,
                    // nnodes, ico and nodes.
                    try
                    {
                        points = points + 1;
                        xblk[points] = x0;
                        yblk[points] = y0;
                        if (points == 2)
                        {
                            for (int k = 1; k <= ixmax; k++)
                            {
                                model_Save(k);
                            }
                            SetPoint(ref p0[1], xblk[1], yblk[1]);
                            SetPoint(ref p0[2], xblk[2], yblk[2]);
                            g.DrawLine(pen_black, p0[1], p0[2]);
                            try
                            {
                                // When the visible height is under 50 units, all node coordinates
                                // and both end points are multiplied by 10 for the nodeadj call
                                // and multiplied by 0.1 afterward. A window from -10 to 10 (height
                                // 20) takes node (1.5, 2) to (15, 20) during the call.
                                if ((win_ymax - win_ymin) < 50)
                                {
                                    for (int k = 1; k <= nnodes; k++)
                                    {
                                        nodes[k, 1] = 10 * nodes[k, 1]; nodes[k, 2] = 10 * nodes[k, 2];
                                    }
                                    xblk[1] = 10 * xblk[1]; yblk[1] = 10 * yblk[1]; xblk[2] = 10 * xblk[2]; yblk[2] = 10 * yblk[2];
                                    MeshRoutines.nodeadj(ref ne, ref nnodes, ref ico, ref nodes, xblk, yblk);
                                    for (int k = 1; k <= nnodes; k++)
                                    {
                                        nodes[k, 1] = 0.1 * nodes[k, 1]; nodes[k, 2] = 0.1 * nodes[k, 2];
                                    }
                                }
                                else
                                {
                                    MeshRoutines.nodeadj(ref ne, ref nnodes, ref ico, ref nodes, xblk, yblk);
                                }
                            }
                            catch { MessageBox.Show("Too many nodes or elements created, action aborted! Undo to restore the model!"); nnodes = 0; ne = 0; }
                            points = 0; drawop1 = 0;
                        }
                    }
                    catch { string1 = " Error: Draw Line "; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                    return;
                }
                else if ((drawop1 == 6) || (drawop1 == 7) || (drawop1 == 9))
                {  // cut elements, input or remove or  assign material No or pwp
                    // Modes 6, 7 and 9 all take four clicks that form a quadrilateral. Once all
                    // four are in, the model is saved and the outline drawn; then mode 6 cuts
                    // elements, mode 7 sets a material number and mode 9 sets pore pressure inside
                    // it.
                    try
                    {
                        points = points + 1;
                        xblk[points] = x0;
                        yblk[points] = y0;
                        if (points == 4)
                        {
                            for (int k = 1; k <= ixmax; k++)
                            {
                                model_Save(k);
                            }
                            for (int k = 1; k <= 4; k++)
                            {
                                SetPoint(ref p0[k], xblk[k], yblk[k]);
                            }
                            g.DrawLine(pen_black, p0[1], p0[2]);
                            g.DrawLine(pen_black, p0[2], p0[3]);
                            g.DrawLine(pen_black, p0[3], p0[4]);
                            g.DrawLine(pen_black, p0[4], p0[1]);
                            if (drawop1 == 6)
                            {
                                MeshRoutines.cutelem(nnodes, ref nodes, xblk, yblk);
                            }
                            else
                                if (drawop1 == 7)
                                {
                                    string1 = "INPUT MATERIAL NUMBER (UP TO NMAX)=?";
                                    frmTextInp frmTextInp = new frmTextInp(string1);
                                    if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                                    {
                                        string1 = frmTextInp.txtin;
                                    }
                                    // Every character must be numeric. A cancelled dialog leaves
                                    // the prompt text in string1, so it fails here. The return
                                    // resets points but keeps drawop1 at 7, so the user can click
                                    // four new corners. An empty entry passes this loop, makes
                                    // int.Parse throw and reaches the outer catch.
                                    for (int k = 0; k < string1.Length; k++)
                                    {
                                        if (!Char.IsNumber(string1, k))
                                        {
                                            MessageBox.Show("Number input required", "VERSAT-2D WARNING", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                            points = 0; return;
                                        }
                                    }
                                    mat_no = int.Parse(string1);
                                    // assignmat is given both mat_no and pwp0, and drawop1 tells
                                    // it which of the two to apply.
                                    MeshRoutines.assignmat(drawop1, ne, mat_no, ico, pwp0, xblk, yblk, nodes,ref imat, ref pp);
                                    //Ou: imat
                                }
                                else
                                    if (drawop1 == 9)
                                    {
                                        string1 = "Pore Water Pressure Value= ?; Note: If a Value <0.0, Pore Pressure Ratio=Abs(Value)";
                                        frmTextInp frmTextInp = new frmTextInp(string1);
                                        if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                                        {
                                            string1 = frmTextInp.txtin;
                                        }
                                        try
                                        {
                                            // The value stays in the pwp0 field. A bad number
                                            // returns with drawop1 still 9, so the tool stays
                                            // active.
                                            pwp0 = double.Parse(string1);
                                            MeshRoutines.assignmat(drawop1, ne, mat_no, ico, pwp0, xblk, yblk, nodes, ref imat, ref pp);
                                        }
                                        catch { MessageBox.Show("Input number error!"); points = 0; return; }
                                    }
                            points = 0; drawop1 = 0;
                        }
                    }
                    catch { string1 = " Error: Remove/Cut or Define Element material number or pwp,  "; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                    return;
                }
                else if (drawop1 == 8)
                {  // boundary conditions
                    try
                    {
                        // Boundary tool: two clicks give a segment, and the entered code is passed
                        // to bound, which writes the fixity arrays ix, iy and ixy. The code goes
                        // through the mat_no field, so later tools that read mat_no see this
                        // value.
                        points = points + 1;
                        xblk[points] = x0;
                        yblk[points] = y0;
                        if (points == 2)
                        {
                            for (int k = 1; k <= ixmax; k++)
                            {
                                model_Save(k);
                            }
                            SetPoint(ref p0[1], xblk[1], yblk[1]);
                            SetPoint(ref p0[2], xblk[2], yblk[2]);
                            g.DrawLine(pen_black, p0[1], p0[2]);
                            string1 = " boundary code=(0: x,y free; 1: y free; 2: x free; 3: x,y fixed; -1: ff; -2: x viscous" ;
                            frmTextInp frmTextInp = new frmTextInp(string1);
                            if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                            {
                                string1 = frmTextInp.txtin;
                            }
                            try
                            {
                                mat_no = int.Parse(string1);
                                MeshRoutines.bound(nnodes, mat_no, nodes, xblk, yblk, ne, ico, ref ix, ref iy,ref ixy);
                            }
                            catch { MessageBox.Show("Input number error!"); }
                            points = 0; drawop1 = 0;
                        }
                    }
                    catch { string1 = " Error: Define Boundaries"; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                    return;
                }
                else if (drawop1 == 10)
                {  // lines moving for the mesh
                    // Line-move tool: after two clicks the first answer picks the axis (1 for x, 2
                    // for y) and the second gives the new coordinate. linemove then changes node
                    // coordinates. The axis choice is also kept in mat_no.
                    try
                    {
                        points = points + 1;
                        xblk[points] = x0;
                        yblk[points] = y0;
                        if (points == 2)
                        {
                            for (int k = 1; k <= ixmax; k++)
                            {
                                model_Save(k);
                            }
                            SetPoint(ref p0[1], xblk[1], yblk[1]);
                            SetPoint(ref p0[2], xblk[2], yblk[2]);
                            g.DrawLine(pen_black, p0[1], p0[2]);
                            string1 = " new x or y (1 for x; 2 for y )  ";
                            frmTextInp frmTextInp = new frmTextInp(string1);
                            if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                            {
                                string1 = frmTextInp.txtin;
                            }
                            try
                            {
                                mat_no = int.Parse(string1);
                                if (mat_no == 1) string1 = "new x coord.= ";
                                if (mat_no == 2) string1 = "new y coord.= ";
                                frmTextInp = new frmTextInp(string1);
                                if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                                {
                                    string1 = frmTextInp.txtin;
                                }
                                a = double.Parse(string1);
                                MeshRoutines.linemove(nnodes, mat_no, a, xblk, yblk, ref nodes);
                            }
                            catch { MessageBox.Show("Input number error!"); }
                            points = 0; drawop1 = 0;
                        }
                    }
                    catch { string1 = " Error: Move Line "; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                    return;
                }
                else if (drawop1 == 11)
                {  // beam elements
                    try
                    {
                        points = points + 1;
                        xblk[points] = x0;
                        yblk[points] = y0;
                        if (points == 2)
                        {
                            for (int k = 1; k <= ixmax; k++)
                            {
                                model_Save(k);
                            }
                            SetPoint(ref p0[1], xblk[1], yblk[1]);
                            SetPoint(ref p0[2], xblk[2], yblk[2]);
                            g.DrawLine(pen_black, p0[1], p0[2]);
                            // jk keeps the mat_no from before this prompt, so beamelem receives
                            // both the earlier value and the newly entered one.
                            jk = mat_no;
                            string1 = " material number = " ;
                            frmTextInp frmTextInp = new frmTextInp(string1);
                            if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                            {
                                string1 = frmTextInp.txtin;
                            }
                            try
                            {
                                mat_no = int.Parse(string1);
                                MeshRoutines.beamelem(mat_no, ref ne, nnodes, jk, xblk, yblk, nodes,ref ico, ref imat, ref ietype,ref ixy,ref nvar);
                            }
                            catch { MessageBox.Show("Input number error!"); }
                            points = 0; drawop1 = 0;
                        }
                    }
                    catch { string1 = " Error: Create Beam/Bar "; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                    return;
                }
                else if (drawop1 == 5)
                {  // nodal loads
                    // Load tool: two clicks give a segment. Three prompts ask for the intensity at
                    // each end and an inclination angle. load then adds the result to the nodal
                    // load count nl and the load table pl.
                    try
                    {
                        points = points + 1;
                        xblk[points] = x0;
                        yblk[points] = y0;
                        if (points == 2)
                        {
                            for (int k = 1; k <= ixmax; k++)
                            {
                                model_Save(k);
                            }
                            SetPoint(ref p0[1], xblk[1], yblk[1]);
                            SetPoint(ref p0[2], xblk[2], yblk[2]);
                            g.DrawLine(pen_black, p0[1], p0[2]);
                            string1 = "pressure/shear intensity at first point";
                            frmTextInp frmTextInp = new frmTextInp(string1);
                            if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                            {
                                string1 = frmTextInp.txtin;
                            }
                            try
                            {
                                a = double.Parse(string1);
                                string1 = "pressure/shear intensity at second point";
                                frmTextInp = new frmTextInp(string1);
                                if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                                {
                                    string1 = frmTextInp.txtin;
                                }
                                c = double.Parse(string1);
                                string1 = "inclination angle(0 for normal;90 for shear from 1st to 2nd )";
                                frmTextInp = new frmTextInp(string1);
                                if (frmTextInp.ShowDialog(this) == DialogResult.OK)
                                {
                                    string1 = frmTextInp.txtin;
                                }
                                b = double.Parse(string1);
                                if (dynamic != 1)
                                {
                                    // For a static model with a run selected, that run's data is
                                    // fetched before the new loads are added.
                                    if (i_run != 0) Get_i_runData();
                                }

                                MeshRoutines.load(nnodes, a, c, b, xblk, yblk, ne, ico, nodes, ref nl, ref pl);
                                //nl and pl are updated

                                // Sort the nodal loads according to different analysis step IStep.
                                // Nodal loads with the same IStep are clumped together.
                                Node_Loads_Sort(0);

                                // The answer goes into the form's DialogResult property. When
                                // i_run is 0 no question is asked, and the test below reads
                                // whatever DialogResult already holds.
                                if (i_run != 0) DialogResult = MessageBox.Show("Update loads?", "VERSAT-2D Options", MessageBoxButtons.YesNo);

                                if (DialogResult == DialogResult.Yes)
                                {
                                    // On Yes, the selected run's setup form is rebuilt from the
                                    // current load, water table and layer data.
                                    staticRuns[i_run] = new frmSetupStatic(i_run, lstep, lwstep, npre, itermx, rsload, nl, pl, ywt0, nwatbl, watbl, nlay, nadd, iexc, ie2, el_lay);
                                }
                            }
                            catch { MessageBox.Show("Input number error!"); }
                            points = 0; drawop1 = 0;
                        }
                    }
                    catch { string1 = " Error: Define Nodal Loads "; MessageBox.Show(string1, "Message in MouseDown"); points = 0; drawop1 = 0; }
                    return;
                }
            // Shared reset for tools that do not return earlier: the text tool, a circle that was
            // cancelled, and any unknown mode.
            points = 0; drawop1 = 0;
            } finally { g.Dispose(); brush.Dispose(); drawFont.Dispose(); pen_black.Dispose(); pen_col.Dispose(); pen_red.Dispose(); }
        }

        /// <summary>
        /// Tracks the pointer to show the model counts, the current coordinates to three decimals,
        /// the analysis mode and the title. It overwrites the shared p1, x0 and y0 on every move.
        /// </summary>
        private void v_pre05_MouseMove(object sender, MouseEventArgs e)
        {
            p1.X = e.X;
            p1.Y = e.Y;
            GetXY(p1, ref x0, ref y0);
            if (dynamic == 1)
            {
                lblxy.Text = nnodes.ToString() + "  nodes    " + ne.ToString() + "  element(s)  position  x=" + string.Format("{0:f3}", x0) +
                              "  y=" + string.Format("{0:f3}", y0) + "    DYNAMIC ON     " + title;
            }
            else
            {
                lblxy.Text = nnodes.ToString() + "  nodes    " + ne.ToString() + "  element(s)  position  x=" + string.Format("{0:f3}", x0) +
                              "  y=" + string.Format("{0:f3}", y0) + "    STATIC ON     " + title;
            }
            // With no tool active, any leftover click count and drag flag are cleared so the next
            // tool starts fresh.
            if (drawop1 == 0)
            {
                points = 0;
                isDrawing = false;
                lb_tool.Text = "";
            }
            else if (drawop1 > 0)
            {
                if (drawop1 == 1) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 1 Point to Print Texts on Model";
                if (drawop1 == 2) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 1 Point to Draw Circle";
                if (drawop1 == 3) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 2 Points to Create a line boundary in model";
                if (drawop1 == 4) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 4 Points to Draw Grid Within";
                if (drawop1 == 5) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click on 2 Nodes to Define Loads by Pressure Within";
                if (drawop1 == 6) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 4 Points to Cut Grid Within";
                if (drawop1 == 7) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 4 Points to Assign Material # Within";
                if (drawop1 == 8) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click on 2 Nodes to Assign Boundary Condition Within";
                if (drawop1 == 9) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 4 Points to Assign PWP Within";
                if (drawop1 == 10) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 2 Nodes to Move a Grid Line";
                if (drawop1 == 11) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click 2 Nodes to Assign Beam/Bar Within";
                if (drawop1 == 12)
                {
                    Pen pen_col = new Pen(Color.Yellow, 1.0f);
                    // The drag hint shows before the first zoom click and while the button is held
                    // after it.
                    if (points == 0 || isDrawing) lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + "  Click/Hold and Drag to 2nd Point to Preview Window";
                    pen_col.Dispose();
                }
            }
        }
        /// <summary>
        /// Only the zoom tool reacts to a release, and only after a left-button press set
        /// isDrawing. The red preview spans from the first corner to the release point; the window
        /// is set only by the second click in MouseDown.
        /// </summary>
        private void v_pre05_MouseUp(object sender, MouseEventArgs e)
        {
            if (isDrawing && drawop1 == 12)
            {
                Pen pen_col = new Pen(Color.Red, 2.0f);
                draw_Rect(pen_col,e);
                pen_col.Dispose();
                isDrawing = false;
                lb_tool.Text = string.Format("{0:f3}", x0) + ";" + string.Format("{0:f3}", y0) + " Click the 2nd Point to Resize the View Window";
            }
            
        }
        /// <summary>
        /// Draws an axis-aligned rectangle with one corner at the first stored click and the
        /// opposite corner at the pointer. It paints straight onto the form and stores nothing in
        /// the model, but it does overwrite p1, x0, y0 and p0[1..4].
        /// </summary>
        private void draw_Rect(Pen pen_col, MouseEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            p1.X = e.X;
            p1.Y = e.Y;
            GetXY(p1, ref x0, ref y0);
            SetPoint(ref p0[1], xblk[1], yblk[1]);
            SetPoint(ref p0[2], x0, yblk[1]);
            SetPoint(ref p0[3], x0, y0);
            SetPoint(ref p0[4], xblk[1], y0);
            g.DrawLine(pen_col, p0[1], p0[2]);
            g.DrawLine(pen_col, p0[2], p0[3]);
            g.DrawLine(pen_col, p0[3], p0[4]);
            g.DrawLine(pen_col, p0[4], p0[1]);
            g.Dispose();
        }
        /// <summary>
        /// winwidth and winheight feed every pixel-to-model conversion, so they follow the form
        /// size. Skipping the minimized state stops the tiny minimized size from being used.
        /// </summary>
        private void v_pre05_Resize(object sender, EventArgs e)
        {
            // Keep the last window size while the form is minimized
            if (WindowState.ToString() != "Minimized")
            {
                winwidth = this.Width;
                winheight = this.Height;
            }
            lblxy.Width = (int)winwidth;
            // The status strip is one fortieth of the form height, so an 800-pixel form gives 20
            // pixels.
            lblxy.Height = (int)winheight / 40;
        }
        /// <summary>
        /// Runs for every close, including a user close, menuNew and the deferred close from Load.
        /// Answering No cancels it; i_new only changes the question text.
        /// </summary>
        private void v_pre05_Closing(object sender, CancelEventArgs e)
        {
            string msg = "CLOSING VERSAT-2D PROCESSOR?";
            if (i_new) msg = "Start New VERSAT-2D Model?";
            DialogResult = MessageBox.Show(msg, "SAVE FILES BEFORE THIS ACTION! ", MessageBoxButtons.YesNo);
            if (DialogResult.Equals(DialogResult.No)) e.Cancel = true;
        }
        private void menuNew_Click(object sender, EventArgs e)
        {
            // Setting i_new first makes the Closing prompt ask about starting a new model instead
            // of quitting.
            i_new = true; this.Close();
        }
        private void menuLoadData_Click(object sender, EventArgs e)
        {
            // The file filter follows the analysis mode: .dyn files for dynamic, .sta otherwise.
            // The dialog's return value is not read in this handler.
            if (dynamic == 1) 
            { openFileCstDyn.Filter = "*.dyn|*.dyn"; }
            else
            { openFileCstDyn.Filter = "*.sta|*.sta"; }

            openFileCstDyn.ShowDialog();
        }
    }
}

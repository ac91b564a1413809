/*
 * Draws a two-dimensional finite element model onto a Graphics surface and provides menu handlers
 * that edit node and element data. The drawing runs in fixed passes: material or layer fills,
 * result colour bands, legends, mesh outlines, stored text, node, element and material numbers,
 * axes, deformed outline, value labels, loads, water table and boundary markers. Later passes
 * paint over earlier ones. All passes read shared form fields (nodes, ico, disp, sig, imat,
 * txt/txtxy and the plt* flags), and SetPoint turns model coordinates into drawing points.
 * draw_graphics also changes some of these fields (pltnd/pltel, print_legend, pwp_show, txtno),
 * and those changes carry over to the next redraw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace processor05
{
    /// <summary>
    /// Summary description for v_pre05.
    /// </summary>
    public partial class v_pre05 : System.Windows.Forms.Form
    {
        // Draw Graphic
        private void draw_graphics(Graphics gw1)
        {
            int i, ic, ix1=0, numpoints=0;
            string str;
            double ox, oy, d, xp, yp, pr;
            double[] xl=new double[8];
            double[] yl=new double[8];
            Point p4=new Point(0, 0);
            // Polygon vertices go in p[1..16], and xl/yl hold element node coordinates in slots
            // 1..7. Slot 0 and any unused slots are later set to the first vertex, so the fixed
            // 17-point array still traces the element's outline.
            Point[] p=new Point[17];
            Pen pen1 = new Pen(colorf, 1.0f);
            Pen pen2 = new Pen(colorf, 2.0f);
            Pen pen5 = new Pen(colorf, 5.0f);
            Pen pen6 = new Pen(Color.Blue, 2.0f);
            Pen pen7 = new Pen(Color.Red, 2.0f);
            SolidBrush txtbrush1 = new SolidBrush(colortxt);
            SolidBrush txtbrush2 = new SolidBrush(Color.Red);
            Font prtfont_node=new Font(font_type, fontsize_number);
            Font prtfont=new Font(font_type,fontsize_txt);
            Rectangle srect = new Rectangle(0,0,(int)winwidth, (int)winheight);
            // The finally block disposes the pens, brushes and fonts on every exit, including the
            // early return in the layer pass.
            try {
            //*************************************************
			// Show Materials
			//*************************************************
			if(pltmat==1 || pltdef==2){
			// With pltdef==2, the material fill uses displaced coordinates (node plus disp), so
			// the fill follows the deformed mesh. ico[ic,0] is the vertex count, and ico[ic,1..n]
			// are node numbers.
			for(ic=1; ic<=ne; ic++) 
			{ 
				try
				{
				SolidBrush b1 = new SolidBrush(color_mat[imat[ic]]);
				numpoints=ico[ic, 0];  
				for(i=1; i<=numpoints; i++) 
				{ 
					xl[i]=nodes[ico[ic, i],1];
					yl[i]=nodes[ico[ic, i],2]; 
					if(pltdef==2) { 
					xl[i]=nodes[ico[ic, i],1]+disp[ico[ic, i],1];
					yl[i]=nodes[ico[ic, i],2]+disp[ico[ic, i],2]; 
					}
					SetPoint(ref p[i],xl[i], yl[i]);
				}
				// For a 4-node element, p[5..16] and p[0] all become p[1], so the extra points
				// collapse onto the first vertex and the filled shape is the quadrilateral.
				for(i=numpoints+1; i<p.Length; i++) { p[i]=p[1]; }
				p[0]=p[1];
				gw1.FillPolygon(b1,p, System.Drawing.Drawing2D.FillMode.Alternate); // Alternate
				b1.Dispose();
				}
				catch
				{
					// Each element has its own catch, so one bad element shows a message and the
					// loop moves on to the next.
					str=" Error: Material Color in Elem  " + ic.ToString();
					MessageBox.Show(str,"Message in Model Show");
				}
			} 
			}
			//*************************************************
			// Show Materials Legend
			//*************************************************
			if(pltlegend==1 && pltmat==1) { 
				// The legend anchor pltvar3[7], pltvar3[8] is in model coordinates, and the output
				// legend below uses the same spot.
				SetPoint(ref p4, pltvar3[7], pltvar3[8]);
				srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
				gw1.DrawString("Material Color Legend", prtfont, txtbrush1, srect);
				ix1=nmat; 
				// After the first run, the entry count comes from inpMats[1].nmat instead of nmat.
				if(i_run>1) { ix1=inpMats[1].nmat; }
				for(i=1; i<=ix1; i++) 
				{ 
					try
					{
					// Each swatch sits 4*fontsize_txt below the previous one and is 3*fontsize_txt
					// square. With fontsize_txt=10, swatches start 40, 80 and 120 pixels down and
					// are 30 pixels wide.
					p4.Y=p4.Y + 4*fontsize_txt;
					SolidBrush b1 = new SolidBrush(color_mat[i]);
				   	gw1.FillRectangle(b1, p4.X, p4.Y, 3*fontsize_txt, 3*fontsize_txt );
					b1.Dispose();
					if(print_legend==1) { 
						p4.X=p4.X + 3*fontsize_txt; 
						p4.Y=p4.Y + fontsize_txt; 
						srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
						gw1.DrawString("Mat  "+i.ToString(), prtfont, txtbrush1, srect);
						ox=0.0; oy=0.0; 
						// GetXY turns the label's drawing point back into model coordinates and
						// stores it with the font size in txtxy, so the text pass can draw the
						// label again on each redraw.
						GetXY(p4, ref ox, ref oy); 
						txtno++;
						txt[txtno] = "Mat  "+i.ToString();
						txtxy[txtno,3]=fontsize_txt;
						txtxy[txtno,1]=ox;
						txtxy[txtno,2]=oy;
						// The offsets are undone so the next swatch is placed from the column
						// start.
						p4.X=p4.X - 3*fontsize_txt; 
						p4.Y=p4.Y - fontsize_txt; 
						}
					}
					catch
					{
					str=" Error: Material Color Legend  " + i.ToString();
					MessageBox.Show(str,"Message in Model Show");
					}
				} 
				// Cleared so the material labels are added to txt only once; later redraws repaint
				// them from the text list. An output legend drawn below clears it itself.
				if(!(pltlegend==1 && (pltel2>0 || pltnd2>0))) print_legend=0;
			} 
			//*************************************************
			// Show Layer by Color
			//*************************************************
			if(pltlayer==1) 
			{ 
				// Layers take consecutive element numbers after the i_npre[i_run] elements that
				// already exist. With i_npre=100, nadd[1]=20 and nadd[2]=30, layer 1 fills
				// elements 101..120 and layer 2 fills 121..150. With iexc==1, each layer instead
				// starts at 1 and reads its element numbers from ie2[ic,1..nadd[ic]].
				ix1=i_npre[i_run]+1; 
				if(iexc==1) { ix1=1; } 
				int nbb=0;
				int iel=0;
				int ib;
				for(ic=1; ic<=nlay; ic++) 
				{ 
				try{
				SolidBrush b1 = new SolidBrush(color_mat[ic]);
				nbb=ix1 + nadd[ic];
				// If a layer would run past the last element, its count is zeroed and the whole
				// draw stops here. The finally block still releases the drawing resources.
				if(nbb > ne+1) { 
					nadd[ic]=0; 
					MessageBox.Show("Error: too many elements in Layers");
					return; 
					}
				for(ib=ix1; ib<nbb; ib++) { 
					if(iexc!=1) { 
						iel=ib;
					} else {
						iel=ie2[ic, ib];
					}  
					numpoints=ico[iel, 0];  
					for(i=1; i<=numpoints; i++) 
					{ 
					xl[i]=nodes[ico[iel, i],1];
					yl[i]=nodes[ico[iel, i],2]; 
					SetPoint(ref p[i],xl[i], yl[i]);
					}
					for(i=numpoints+1; i<p.Length; i++) 
					   { p[i]=p[1]; }
					p[0]=p[1];
					gw1.FillPolygon(b1,p, System.Drawing.Drawing2D.FillMode.Alternate); // Alternate
					} 
				b1.Dispose();
				ix1=nbb; 
				if(iexc==1) { ix1=1; } 
				}
				catch
				{
					str=" Error: Layer by Color  " + ic.ToString();
					MessageBox.Show(str,"Message in Model Show");
				}
			} 
			} 
			//*************************************************
			// set node and mesh variables = 0
			//*************************************************
             if (pltvar == 0) { //*** no node variable to be printed ***
                 // pltvar controls value labels and pltvar2 controls colour fills. Zeroing these
                 // fields turns the matching passes off for this draw and for later draws.
                 pltnd = 0;
             }
             if (pltvar == 0) { //*** no element variable to be printed ***
                 pltel = 0;
             }
             if (pltvar2 == 0) { //*** no node variable to be printed ***
                 pltnd2 = 0;
             }
             if (pltvar2 == 0) { //*** no element variable to be printed ***
                 pltel2 = 0;
             }
			//*************************************************
			// Color for Output
			//*************************************************
			SolidBrush[] colorb = new SolidBrush[8];
			// The result palette uses slots 1..7 taken from fixed material colour entries, so
			// color_mat needs at least 16 entries. Slot 0 is unused.
			colorb[1] = new SolidBrush(color_mat[4]);
			colorb[2] = new SolidBrush(color_mat[10]);
			colorb[3] = new SolidBrush(color_mat[3]);
			colorb[4] = new SolidBrush(color_mat[1]);
			colorb[5] = new SolidBrush(color_mat[15]);
			colorb[6] = new SolidBrush(color_mat[5]);
			colorb[7] = new SolidBrush(color_mat[2]);
			//*************************************************
			// Elem Result Color
			//*************************************************
			if(pltel2>0) { 
				for(ic=1; ic<=ne; ic++) 
				{ 
					try
					{
					// Picks the element value. Component 5 is taken as an absolute value scaled by
					// pltvar3[9], and component 4 as an absolute value. Codes above 7 read sig
					// three columns lower, so pltel2=9 reads sig[ic,6].
					if(pltel2==5) {
					pr=pltvar3[9]*Math.Abs(sig[ic,pltel2]);
					} else if(pltel2==4) {
					pr=Math.Abs(sig[ic,pltel2]);
					} else if(pltel2>7) {
					pr=sig[ic,pltel2-3];
					} else {
					pr=sig[ic,pltel2];
					}
					ix1=1; // ix1 is the color; 1 is the standard color for pr
					// The band is one more than the last threshold i for which pr is below
					// pltvar3[i]. With thresholds 50,40,30,20,10,0 and pr=25, the last match is
					// i=3, giving colour 4. A value at or above every threshold keeps colour 1.
					for(i=1; i<=6; i++) 
						{
						if(pr < pltvar3[i]) {ix1=i+1;}
						}
					SolidBrush b2=colorb[ix1];
					// When pltvar3[0] is above 0.01, the palette is reversed: band 1 uses colour
					// 7, band 4 stays 4, and band 7 uses colour 1.
					if(pltvar3[0]>0.01) {b2=colorb[8-ix1];}
					numpoints=ico[ic, 0]; // Number of Nodes per Elem 
					for(i=1; i<=numpoints; i++) 
					{ 
					xl[i]=nodes[ico[ic, i],1];
					yl[i]=nodes[ico[ic, i],2]; 
					SetPoint(ref p[i],xl[i], yl[i]);
					}
					for(i=numpoints+1; i<p.Length; i++) { p[i]=p[1]; }
					p[0]=p[1];
					// In the first pore-pressure mode, elements showing code 8 with pr at or below
					// zero are filled grey. In the second mode, elements showing code 7 are filled
					// grey when their material's column 12 is not positive.
					if(pwp_show==1 && pltel2==8) 
						{ 
						if(pr>0.0) { 
						    gw1.FillPolygon(b2,p, System.Drawing.Drawing2D.FillMode.Alternate); 
						} else {
						    gw1.FillPolygon(Brushes.LightGray,p, System.Drawing.Drawing2D.FillMode.Alternate);
						    }
						} else if(pwp_show==2 && pltel2==7) {
						    if(emat[imat[ic],12]>0.0) { 
							gw1.FillPolygon(b2,p, System.Drawing.Drawing2D.FillMode.Alternate); 
						    } else {
							gw1.FillPolygon(Brushes.LightGray,p, System.Drawing.Drawing2D.FillMode.Alternate); 
						    }
						} else {
		gw1.FillPolygon(b2,p, System.Drawing.Drawing2D.FillMode.Alternate); // Alternate
					}
					} 
					catch
					{
					str=" Error: Show Elem Output in Color for Elem:  " + ic.ToString();
					MessageBox.Show(str,"Message in Model Show");
					}
				}
				// The mode is left at 2 after this pass, so later redraws use the material-based
				// masking.
				pwp_show=2;
			}
			//*************************************************
			// node color
			//*************************************************
			if(pltnd2>0) { 
				for(ic=1; ic<=nnodes; ic++) 
				{
				try
				{
					// Only nodes with a positive flag in column 0 are coloured. Nodes marked
					// negative as duplicates are skipped.
					if(nodes[ic,0]>0.0)
					    { 
						pr=disp[ic,pltnd2];
						ix1=1;
						for(i=1; i<=6; i++)
						    {
						    if(pr < pltvar3[i]) {ix1=i+1;}
						    }
						SolidBrush b2 = colorb[ix1];
						if(pltvar3[0]>0.01) {b2=colorb[8-ix1];}
						SetPoint(ref p4, nodes[ic, 1], nodes[ic, 2]);
						// The disc is 3*point_size across, and its top-left corner (not its
						// centre) sits at the node point.
						gw1.FillPie(b2, (float)p4.X, (float)p4.Y, 
							   3*(float)(point_size), 3*(float)(point_size), 0.0f, 360.0f);
					    }
				} 
				catch
				{
				str=" Error: Show Node Output in Color for Node:  " + ic.ToString();
				MessageBox.Show(str,"Message in Model Show");
				}
				}
			}
			//*************************************************
			// Show Output Color Legend
			//*************************************************
			if(pltlegend==1) { 
				// Draws seven swatches. Each of the first six gets a threshold label shifted down
				// 3*fontsize_txt, so the label lands at the edge where the next band begins.
				if(pltel2>0  || pltnd2>0) { 
					SetPoint(ref p4, pltvar3[7], pltvar3[8]);
					srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
					gw1.DrawString("Output Color Legend", prtfont, txtbrush1, srect);
					for(i=1; i<=7; i++) 
						{ 
						p4.Y=p4.Y + 4*fontsize_txt;
						gw1.FillRectangle(colorb[i], p4.X, p4.Y, 3*fontsize_txt, 3*fontsize_txt );
						if(print_legend==1 && i < 7) { 
							p4.X=p4.X + 3*fontsize_txt; 
							p4.Y=p4.Y + 3*fontsize_txt;
							srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
							// When the palette is reversed, labels are read from the other end so
							// they match the colours. For example, i=1 shows pltvar3[6].
							pr=pltvar3[i]; if(pltvar3[0]>0.01) {pr=pltvar3[7-i];}
							gw1.DrawString(pr.ToString(), prtfont, txtbrush1, srect);
							ox=0.0; oy=0.0; 
							GetXY(p4, ref ox, ref oy); 
							txtno++;
							txt[txtno] = pr.ToString();
							txtxy[txtno,3]=fontsize_txt;
							txtxy[txtno,1]=ox;
							txtxy[txtno,2]=oy;
							p4.X=p4.X - 3*fontsize_txt; 
							p4.Y=p4.Y - 3*fontsize_txt; 
							}
						} 
					    // Cleared so the threshold labels are added to the text list only once.
					    print_legend=0;
					}
			    }
			//*************************************************
			// print out finite element mesh
			//*************************************************
			for(ic=1; ic<=ne; ic++) 
			{ 
				try
				{
				numpoints=ico[ic, 0];  
				for(i=1; i<=numpoints; i++) 
				{ 
					xl[i]=nodes[ico[ic, i],1];
					yl[i]=nodes[ico[ic, i],2]; 
					if(pltdef==2) { 
					xl[i]=nodes[ico[ic, i],1]+disp[ico[ic, i],1];
					yl[i]=nodes[ico[ic, i],2]+disp[ico[ic, i],2]; 
					}
					SetPoint(ref p[i],xl[i], yl[i]);
				}
				for(i=numpoints+1; i<p.Length; i++) { p[i]=p[1]; }
				p[0]=p[1];
				gw1.DrawPolygon(pen1,p);
				// For element type 9, the first edge is drawn again with the 5-pixel pen.
				if(ietype[ic]==9) { gw1.DrawLine(pen5,p[1], p[2]); }
				}
				catch
				{
					str=" Error: Draw mesh for Elem.  " + ic.ToString();
					MessageBox.Show(str,"Message in Model Show");
				}
			} 
			// print out txt
			for(ic=1; ic<=txtno; ic++) 
			{ 
				try
				{
				SetPoint(ref p4, txtxy[ic,1], txtxy[ic,2]);
				// Splits each entry at '.' into at most two parts. An entry such as "Node.12" has
				// first part "Node" and gets a red dot at its position.
				char[] slash = {'.','.'}; string[] subpath;
				try
				{ subpath=txt[ic].Split(slash,2); }
				catch
				{ subpath=txt[ic].Split(slash,1); }
				if(subpath[0].Equals("Node") || subpath[0].Equals("Elem") ) {
				gw1.FillPie(txtbrush2, (float)p4.X, (float)p4.Y, 
							   (float)(point_size), (float)(point_size), 0.0f, 360.0f); }
				// Each entry uses the font size saved with it in txtxy[ic,3], cast to int.
				Font txtfont=new Font(font_type, (int)txtxy[ic, 3]);
				srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
				gw1.DrawString(txt[ic], txtfont, txtbrush1, srect); 
				txtfont.Dispose();
				}
				catch
				{
					str=" Error: Draw Text  " + ic.ToString();
					MessageBox.Show(str,"Message in Model Show");
				}
			} 
			// ix1 and numpoints are reset here and reused below to count the nodes and elements
			// that fall inside the window.
			ix1=0; 
			numpoints=0;
			//*************************************************
			// number nodes
			//*************************************************
			if(pltnode==1){
			lb_tool.Text="Print node numbers up to: " + (n_print_max).ToString();
			for(ic=1; ic<=nnodes; ic++)
			{
				try
				{
				xp=nodes[ic,1];
				yp=nodes[ic,2];
				// Nodes outside the window bounds are skipped and not counted.
				if(xp<win_xmin || xp>win_xmax || yp<win_ymin || yp>win_ymax) { continue; }
                numpoints++;
				SetPoint(ref p4, xp, yp);
				// marker_number 1 shows numbers without dots, 0 shows dots without numbers, and
				// any other value shows both.
				if(marker_number!=1) { 
				gw1.FillPie(txtbrush1, (float)p4.X, (float)p4.Y, 
							   (float)(point_size), (float)(point_size), 0.0f, 360.0f); }
				// Dots are drawn for every visible node, but numbers only for the first
				// n_print_max of them. Only nodes with a positive flag are numbered.
				if(numpoints > n_print_max) { continue; }
				srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
				if(nodes[ic,0]>0.0 && marker_number!=0) { gw1.DrawString(ic.ToString(), prtfont_node, 
							   txtbrush1, srect);  }
				}
				catch
				{
					str=" Error: Print Node No  " + ic.ToString();
					MessageBox.Show(str,"Message in Model Show");
					// A failure stops the rest of this pass instead of repeating the message for
					// every node.
					break;
				}
			}
			}

			//*************************************************
			// number elems
			//*************************************************
			if(pltelem==1){
			lb_tool.Text="Print element numbers up to: " + (n_print_max).ToString();
			for(ic=1; ic<=ne; ic++)
			{
			try
			{
				// Element numbers are placed at the point returned by element_centre, and the same
				// window and n_print_max limits apply as for nodes.
				ox=element_centre(ic,1); oy=element_centre(ic,2);
				if(ox<win_xmin || ox>win_xmax || oy<win_ymin || oy>win_ymax) { continue; }
                ix1++;
				SetPoint(ref p4, ox, oy);
				if(marker_number!=1) { 
				gw1.FillPie(txtbrush2, (float)p4.X, (float)p4.Y, 
							   (float)(point_size), (float)(point_size), 0.0f, 360.0f); }
				if(ix1 > n_print_max) { continue; }
				srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
				if(marker_number!=0) {
				gw1.DrawString(ic.ToString(), prtfont_node, txtbrush1, srect);
				}
			}
			catch
			{
				str=" Error: Print Elem No  " + ic.ToString();
				MessageBox.Show(str,"Message in Model Show");
				break;
			}
			}
			}
			//*************************************************
			// Print material no
			//*************************************************
			if(pltmatNo==1) {
			// Prints the material number of every element whose centre lies inside the window,
			// with no count limit.
			for(ic=1; ic<=ne; ic++)
			{
			try
			{
				ox=element_centre(ic,1); 
				oy=element_centre(ic,2);
				if(ox<win_xmin || ox>win_xmax || oy<win_ymin || oy>win_ymax) { continue; }
                ix1++;
				SetPoint(ref p4, ox, oy);
				srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
				gw1.DrawString(imat[ic].ToString(), prtfont_node, txtbrush1, srect);
			}
			catch
			{
				str=" Error: Print Mat No. in Elem: " + ic.ToString();
				MessageBox.Show(str,"Message in Model Show");
				break;
			}
			}
			}
			//*************************************************
			// axis
			//*************************************************
			if(pltaxis==1){ 
			try
			{
			// axis[1] and axis[4] are the origin, axis[2] and axis[5] the tick spacing, and
			// axis[3] and axis[6] the tick counts. With axis[1]=0, axis[2]=5 and axis[3]=4, the x
			// axis runs from 0 to 20 with ticks labelled 5.0, 10.0, 15.0 and 20.0.
			i=(int)axis[3];
			d=axis[1]+i*axis[2];
			SetPoint(ref p4,axis[1], axis[4]);
			SetPoint(ref p[1],d,axis[4]);
			gw1.DrawLine(pen2, p4, p[1]);
			for(ic=1; ic<=i; ic++) { 
				d=axis[1]+ic*axis[2];
				SetPoint(ref p[1],d, axis[4]);
				// Tick length is point_size in model units, pointing up for the x axis and right
				// for the y axis.
				SetPoint(ref p[2],d, axis[4]+point_size);
				gw1.DrawLine(pen1, p[1], p[2]);
				srect = new Rectangle(p[1], new Size((int)winwidth, (int)winheight));
				gw1.DrawString(string.Format("{0:0.0}",d), prtfont_node, txtbrush1, srect); 
			}
			ix1=(int)axis[6];
			yp=axis[4]+ix1*axis[5];
			SetPoint(ref p[1],axis[1], yp);
			// The y axis starts from the same origin point p4 as the x axis.
			gw1.DrawLine(pen2, p4, p[1]);
			for(ic=1; ic<=ix1; ic++) { 
				yp=axis[4]+ic*axis[5];
				SetPoint(ref p[1],axis[1], yp);
				SetPoint(ref p[2],axis[1]+point_size, yp);
				gw1.DrawLine(pen1, p[1], p[2]);
				srect = new Rectangle(p[1], new Size((int)winwidth, (int)winheight));
				gw1.DrawString(string.Format("{0:0.0}",yp), prtfont_node, txtbrush1, srect); 
				}
			}
			catch
			{
			str=" Error: Draw Axis  ";
			MessageBox.Show(str,"Message in Model Show");
			}
			}
			// Mode 1 overlays a red outline of the displaced mesh on the undeformed mesh. Mode 2
			// moved the fills and mesh themselves.
			if(pltdef==1) { 
			for(ic=1; ic<=ne; ic++) 
			{ 
				try
				{
				numpoints=ico[ic, 0];  
				for(i=1; i<=numpoints; i++) 
				{ 
				xl[i]=nodes[ico[ic, i],1]+disp[ico[ic, i],1]; // displacement  
				yl[i]=nodes[ico[ic, i],2]+disp[ico[ic, i],2]; // displacement
				SetPoint(ref p[i],xl[i], yl[i]);
				}
				for(i=numpoints+1; i<p.Length; i++) { p[i]=p[1]; }
				p[0]=p[1];
				Pen pen8 = new Pen(Color.Red, 1.0f);
				gw1.DrawPolygon(pen8,p);
				pen8.Dispose();
				}
				catch
				{
					str=" Error: Draw Deformed Mesh  " + ic.ToString();
					MessageBox.Show(str,"Message in Model Show");
				}
			} 
		} // end of deformed mesh
			// print out Elem values
			string fmt="{0:"+fmtvar+"}";
			if(pltel>0) { 
				for(ic=1; ic<=ne; ic++) 
				{ 
					try
					{
					// Uses the same value rules as the colour pass, so the labels match the bands.
					if(pltel==5) {
					pr=pltvar3[9]*Math.Abs(sig[ic,pltel]);
					} else if(pltel==4) {
					pr=Math.Abs(sig[ic,pltel]);
					} else if(pltel>7) {
					pr=sig[ic,pltel-3];
					} else {
					pr=sig[ic,pltel];
					}
					ox=element_centre(ic,1);
					oy=element_centre(ic,2); 
					if(ox<win_xmin || ox>win_xmax || oy<win_ymin || oy>win_ymax) { continue; }
                    ix1++;
					SetPoint(ref p4, ox, oy);
					srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
					// Uses the same pore-pressure masking as the colour pass, except that masked
					// elements get no label instead of a grey fill.
					if(pwp_show==1 && pltel==8) 
						{ 
						if(pr>0.0) { gw1.DrawString(string.Format(fmt,pr), prtfont_node, txtbrush1, 
							   srect); }
						} else if(pwp_show==2 && pltel==7) {
						    if(emat[imat[ic],12]>0.0) { 
							gw1.DrawString(string.Format(fmt,pr), prtfont_node, txtbrush1, srect); 
						    }
						} else {
						gw1.DrawString(string.Format(fmt,pr), prtfont_node, txtbrush1, srect);
						}
					} 
					catch
					{
						str=" Error: Print Elem Values  " + ic.ToString();
						MessageBox.Show(str,"Message in Model Show");
						break;
					}
				}
			}
			// print out node values
			if(pltnd>0) { 
				for(ic=1; ic<=nnodes; ic++) 
				{ 
					try
					{
					xp=nodes[ic,1];
					yp=nodes[ic,2];
					// Node values come from disp column pltnd and are limited only by the window
					// bounds.
					if(xp<win_xmin || xp>win_xmax || yp<win_ymin || yp>win_ymax) { continue; }
                    numpoints++;
					SetPoint(ref p[1], xp, yp); 
					srect = new Rectangle(p[1], new Size((int)winwidth, (int)winheight));
					gw1.DrawString(string.Format(fmt,disp[ic,pltnd]), prtfont_node, txtbrush1, srect);
					} 
					catch
					{
						str=" Error: Print Node Values  " + ic.ToString();
						MessageBox.Show(str,"Message in Model Show");
						break;
					}
				}
			}
			// load direction pltload
			if(pltload==1) { 
				// d is the largest load magnitude from columns 2 and 4 of pl, with a floor of 0.01
				// so the division below stays finite.
				d=0.01;
				for(ic=1; ic<=nl; ic++) { 
				pr=Math.Sqrt(pl[ic,2]*pl[ic,2]+pl[ic,4]*pl[ic,4]); 
				if(pr>d){ d=pr; } 
				}
				// Scales arrows so the largest load spans a tenth of the window height. With a
				// window height of 50 and a largest load of 25, pr=0.2, so a load of 25 draws 5
				// units long.
				pr=(win_ymax-win_ymin)/10.0/d;
				for(ic=1; ic<=nl; ic++) { 
					try
					{
					// Column 1 of pl holds the loaded node number.
					i=(int)pl[ic,1]; 
					SetPoint(ref p[1], nodes[i, 1], nodes[i, 2]); 
					SetPoint(ref p[2], nodes[i, 1] + pr*pl[ic,2], 
						nodes[i, 2]+pr*pl[ic,4]); 
					gw1.DrawLine(pen7, p[1], p[2]); 
					} 
				catch
					{
						str=" Error: Draw Node Load  " + ic.ToString();
						MessageBox.Show(str,"Message in Model Show");
					}
				} 
			}
			// watbl -------------------------------------- water table
			if(pltwat==1) { 
				try
				{
				// The water table is drawn as a polyline through its nwatbl points in order. The
				// title sits one twentieth of the window height in from the top-left corner.
				for(ic=1; ic<=nwatbl-1; ic++) { 
					SetPoint(ref p[1], watbl[ic,1], watbl[ic, 2]);  
					SetPoint(ref p[2], watbl[ic+1,1], watbl[ic+1, 2]);  
					gw1.DrawLine(pen6, p[1], p[2]); }
				pr=(win_ymax-win_ymin)/20.0;
				SetPoint(ref p[1], win_xmin+pr, win_ymax-pr);
				srect = new Rectangle(p[1], new Size((int)winwidth, (int)winheight));
				gw1.DrawString(" STATIC WATER TABLE or Pore Water Pressures ", prtfont, txtbrush1, srect);
				for(ic=1; ic<=ne; ic++) { 
					ox=this.element_centre(ic,1);
					oy=this.element_centre(ic,2);
					SetPoint(ref p[1], ox, oy);
					srect = new Rectangle(p[1], new Size((int)winwidth, (int)winheight));
					// Pore-pressure values are printed at element centres only when they are
					// non-zero.
					if(pp[ic]>0.0) { gw1.DrawString(pp[ic].ToString(), prtfont_node, txtbrush1, srect); }
					if(pp[ic]<0.0) { gw1.DrawString(pp[ic].ToString(), prtfont_node, txtbrush1, srect); } 
		        	}
				}
				catch {
				str=" Error: Draw water table or Print PWP values ";
				MessageBox.Show(str,"Message in Model Show");
				}
			} 
			// node boundary conditions
			if(pltbound==1) { 
				for(ic=1; ic<=nnodes; ic++) { 
					try
					{
					SetPoint(ref p4, nodes[ic, 1], nodes[ic, 2]); 
					// When both codes are 1, nothing is drawn. When both are 0, a disc centred on
					// the node is drawn. When only ix or only iy is 1, a dot and a short red line
					// along that axis are drawn. An ix of -1 or -2 is labelled F or V. The order
					// of the checks matters, because ix==1 is tested before iy==1.
					if(ix[ic]==1 && iy[ic]==1) 
					    { 
						ix[ic]=1;
					    } else if(ix[ic]==0 && iy[ic]==0) {
						gw1.FillPie(txtbrush2, p4.X-point_size, p4.Y-point_size, 2*point_size, 
							2*point_size, 0, 360);
					    } else if(ix[ic]==1) {
						gw1.FillPie(txtbrush2, p4.X, p4.Y, point_size, 
							point_size, 0, 360);
						SetPoint(ref p[1], nodes[ic, 1] + point_size, nodes[ic, 2]); 
						gw1.DrawLine(pen7, p4, p[1]); 
					    } else if(iy[ic]==1) {
						gw1.FillPie(txtbrush2, p4.X, p4.Y, point_size, 
							point_size, 0, 360);
						SetPoint(ref p[1], nodes[ic, 1], nodes[ic, 2] + point_size); 
						gw1.DrawLine(pen7, p4, p[1]); 
					    } else if(ix[ic]==-1) {
						gw1.FillPie(txtbrush2, p4.X, p4.Y, point_size, 
							point_size, 0, 360);
						srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
						gw1.DrawString("F", prtfont_node, txtbrush2, srect);
					    } else if(ix[ic]==-2) {
						gw1.FillPie(txtbrush2, p4.X, p4.Y, point_size, 
							point_size, 0, 360);
						srect = new Rectangle(p4, new Size((int)winwidth, (int)winheight));
						gw1.DrawString("V", prtfont_node, txtbrush2, srect);
					    }
					// Nodes with nvar 4 get an extra ring, blue when ixy is 1 and red when ixy is
					// 0.
					if(nvar[ic]==4) { 
						if(ixy[ic]==1) { gw1.DrawPie(pen6, p4.X-point_size, p4.Y-point_size, 
							3*point_size, 3*point_size, 0, 360); }
						if(ixy[ic]==0) { gw1.DrawPie(pen7, p4.X-point_size, p4.Y-point_size, 
							3*point_size, 3*point_size, 0, 360); }
						}
					} 
				catch
					{
						str=" Error: Draw Node Boundary Condition  " + ic.ToString();
						MessageBox.Show(str,"Message in Model Show");
					}
				} 
			}
            } finally {
                pen1.Dispose(); pen2.Dispose(); pen5.Dispose(); pen6.Dispose(); pen7.Dispose();
                txtbrush1.Dispose(); txtbrush2.Dispose(); prtfont_node.Dispose(); prtfont.Dispose();
            }
		}
		/// <summary>
		/// Sets node slots 1 through 30200 to ix=1, iy=1 and ixy=0, which the boundary pass draws
		/// as no marker. The arrays must hold at least 30201 entries, and no redraw is triggered
		/// here.
		/// </summary>
		private void menuFree_boundary_Click (object sender, System.EventArgs e)
		{
		Graphics gw1=this.CreateGraphics();
		Pen pen3 = new Pen(Color.Black, 1.0f);
		Font drawFont = new Font(font_type, 16, System.Drawing.FontStyle.Bold
				| System.Drawing.FontStyle.Italic);
		SolidBrush drawBrush = new SolidBrush(color_mat[2]);
		Rectangle srect = new Rectangle(0,0,(int)winwidth, (int)winheight);
		for(int i=1; i<=30200; i++) 
		{
		ix[i]=1;
		iy[i]=1;
		ixy[i]=0;
		}
		gw1.Dispose(); pen3.Dispose(); drawFont.Dispose(); drawBrush.Dispose();
		}

		private void menuClearNodeElem_Click(object sender, System.EventArgs e)
		{
			// delete duplicated nodes in each elem 
			double order1, order2, order11, order22;
			int i2, i3;
			int i, j;
			// Among active elements (ico[..,6] > 0), any two whose centres compare as 0 under rel
			// in both x and y are treated as duplicates. The lower-numbered one is deactivated, so
			// the highest-numbered element of a coincident group stays.
			for(i2=1; i2<=ne; i2++) 
			{
			if(ico[i2,6]>0)
			{
			order1=this.element_centre(i2,1);
			order11=this.element_centre(i2,2);
			for(i3=1; i3<=ne; i3++) 
				{
				if(ico[i3,6]>0)
				{
				order2=this.element_centre(i3,1);
				order22=this.element_centre(i3,2);
				i=this.rel(order1,order2);
				j=this.rel(order11,order22);
				if(i==0 && j==0 && i2<i3) { ico[i2,6]=0; }
				}
				}
			}
			}
			// delete elements with only two different nodes
			for(i2=1; i2<=ne; i2++) 
			{
			// For element types other than 9 and 19, an element is deactivated if its second node
			// is 0 or any of its first three node numbers repeat. For example, nodes 5,5,8
			// deactivate it.
			if(ietype[i2]!=9 && ietype[i2]!=19) { 
			if(ico[i2,2]==0) { ico[i2,6]=0; }
			if(ico[i2,2]==ico[i2,1]) { ico[i2,6]=0; }
			if(ico[i2,3]==ico[i2,1]) { ico[i2,6]=0; }
			if(ico[i2,3]==ico[i2,2]) { ico[i2,6]=0; }
			}
			}
			// delete duplicated nodes in terms of spatial coordinates
			double dp=0.015;
			// Each node within 0.015 of an active node in both x and y is flagged with minus that
			// node's number. If nodes 3 and 7 coincide, node 7 becomes -3 and is then skipped as
			// i2, so node 3 survives.
			for(i2=1; i2<=nnodes; i2++) 
			{
			if(nodes[i2,0]>0.0) { 
			for(i3=1; i3<=nnodes; i3++) 
				{
				if(i2!=i3) 
					{
					order1=Math.Abs(nodes[i3,1]-nodes[i2,1]);
					order11=Math.Abs(nodes[i3,2]-nodes[i2,2]);
					if(order1<dp) 
						{
						if(order11<dp) 
							{
							nodes[i3,0]=-i2;
							}
						}
					}
				}
			}
			}
			MessageBox.Show(" Clear duplicate nodes/elements - Done!");
		} // Clear duplicate nodes/elements
		/// <summary>
		/// Nodes are sorted before elements, and the model is redrawn afterwards.
		/// </summary>
		private void menuNodeSort_vh_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(" 'clear duplicate nodes/elements' is usually needed before sorting!");
			NodeSort(1);
			ElemSort(1);
			show_graphics();
		}
		/// <summary>
		/// Same as the previous handler but passes 2 to ElemSort and shows no reminder.
		/// </summary>
		private void menuNodeSort_vv_Click(object sender, System.EventArgs e)
		{
			NodeSort(1);
			ElemSort(2);
			show_graphics();
		}
	}
}

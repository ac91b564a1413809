/*
 * Handles the form's menus and toolbar for a finite-element preprocessor: exporting and printing
 * the drawing, switching between dynamic and static mode, editing scale, text and node data,
 * saving and loading plot settings, and managing staged static runs and their material forms. Most
 * handlers open a dialog form that is seeded with the current form-level fields, copy the edited
 * values back only on OK, and then call show_graphics to redraw. Static runs live in staticRuns
 * and inpMats, indexed by i_run from 1 to n_run, and Get_i_runData copies the selected run into
 * the shared fields. File dialogs only collect a name; the reading and writing happen in their
 * FileOk handlers, which run before ShowDialog returns. Several handlers store a message box
 * answer in the form's own DialogResult property and then test it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Collections.Generic; // used to describe list;
using System.Drawing.Imaging; // allows save images;

namespace processor05
{
	public partial class v_pre05 : System.Windows.Forms.Form
	{
		#region // selected file name output

		/// <summary>
		/// Only prepares and shows the dialog; the image is written in saveFileDraw_FileOk when the
		/// user confirms a name.
		/// </summary>
		private void menuSaveDrawing_Click(object sender, System.EventArgs e)
		{
			// Six description/pattern pairs; the text after the dot is what saveFileDraw_FileOk
			// matches to choose an encoder.
			saveFileDraw.Filter = "*.Emf|*.Emf|*.Bmp|*.Bmp|*.Gif|*.Gif|*.Icon|*.Icon|*.Jpeg|*.Jpeg|*.Wmf|*.Wmf";
			saveFileDraw.ShowDialog();
		}

		private void saveFileDraw_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Renders with the same draw_graphics routine used for printing, at the current
			// winwidth by winheight, which a print run may have changed to the page margin size.
			Image img1 = new Bitmap((int)winwidth, (int)winheight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(img1);

			draw_graphics(g);
			g.Dispose();

			Image img2 = img1;
			// Answering No exports img0, the imported image, instead of the freshly rendered
			// drawing.
			DialogResult = MessageBox.Show("Save drawing as an image?", "VERSAT-2D Options", MessageBoxButtons.YesNo);
			if (DialogResult == DialogResult.No)
			{
				MessageBox.Show("Save the imported image!");
				img2 = img0;
			}

			// The format is picked by a case-sensitive suffix test, so "plot.Bmp" is saved as BMP,
			// while "plot.bmp" matches no branch and nothing is written.
			if (saveFileDraw.FileName.EndsWith("Emf"))
			{
				img2.Save(saveFileDraw.FileName, System.Drawing.Imaging.ImageFormat.Emf);
			}
			if (saveFileDraw.FileName.EndsWith("Wmf"))
			{
				img2.Save(saveFileDraw.FileName, System.Drawing.Imaging.ImageFormat.Wmf);
			}
			if (saveFileDraw.FileName.EndsWith("Bmp"))
			{
				img2.Save(saveFileDraw.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			if (saveFileDraw.FileName.EndsWith("Gif"))
			{
				img2.Save(saveFileDraw.FileName, System.Drawing.Imaging.ImageFormat.Gif);
			}
			if (saveFileDraw.FileName.EndsWith("Icon"))
			{
				img2.Save(saveFileDraw.FileName, System.Drawing.Imaging.ImageFormat.Icon);
			}
			if (saveFileDraw.FileName.EndsWith("Jpeg"))
			{
				img2.Save(saveFileDraw.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
			}
			img1.Dispose();
		}
		#endregion
		#region printing of drawings // printGraph_PrintPage and supportive codes

		private void menuPrintDrawing_Click(object sender, System.EventArgs e)
		{
			// Printing goes ahead only when the printer dialog returns OK; each page is rendered
			// by printGraph_PrintPage.
			if (printerGraph.ShowDialog() != DialogResult.OK) return;

			printGraph.PrintPage += new PrintPageEventHandler(printGraph_PrintPage);
			printGraph.Print();
		}

		private void printGraph_PrintPage(object sender, PrintPageEventArgs ev)
		{
			Graphics g;
			Rectangle primaryMonitorSize = ev.MarginBounds;
			// The margin size overwrites the window size fields, so later bitmap exports use the
			// page size until something else resets them.
			winwidth = primaryMonitorSize.Width;
			winheight = ev.MarginBounds.Height;
			// Point size scales with page width, e.g. a 650-unit margin width gives
			// (int)(650/300.0) = 2.
			point_size = (int)(winwidth / 300.0);

			ev.PageSettings.Color = true; // default print as color setting;
			g = ev.Graphics;

			draw_graphics(g);
		}
		#endregion

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuDyn_Click(object sender, System.EventArgs e)
		{
			// Any value other than 1 counts as dynamic off, so the first question offers to turn
			// it on.
			if (dynamic != 1)
			{
				string message = "SET DYNAMIC ON FOR VERSAT-2D?";
				DialogResult dialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dialogResult.Equals(DialogResult.Yes))
				{
					// Turning dynamic on sets nbf to -1 and resets i_run to 0, so the run
					// selection has to be set up again.
					dynamic = 1;
					nbf = -1;
					// After staged static runs, if no global material is loaded, run 1's material
					// form is copied into the global arrays that the dynamic setup uses.
					if (i_run > 1 && nmat == 0)
					{
						nmat = inpMats[1].nmat;
						for (int i = 1; i <= nmat; i++)
						{
							mgroup[i] = inpMats[1].mgroup[i];
							// Each material has 25 parameters, columns 0 to 24, the same range
							// copied in menuInputMat_Click and Get_i_runData.
							for (int j = 0; j <= 24; j++)
							{
								emat[i, j] = inpMats[1].emat[i, j];
							}
						}
					}
					i_run = 0;
				}
			}
			else
			{
				string message = "SET DYNAMIC OFF FOR VERSAT-2D?";
				DialogResult dialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dialogResult == DialogResult.Yes)
				{
					dynamic = 0;
					nbf = 1;
					i_run = 0;
				}
			}

			// Both setup menus are enabled first; dynamic 1 then disables static setup and dynamic
			// 0 disables dynamic setup, while any other value leaves both enabled.
			menuSetupDyn.Enabled = true;
			menuInputMat.Enabled = true;
			menuSetupStatic.Enabled = true;
			if (dynamic == 1)
			{
				menuSetupStatic.Enabled = false;
			}
			if (dynamic == 0)
			{
				menuSetupDyn.Enabled = false;
			}
		}

		private void menuBackgroundColor_Click(object sender, System.EventArgs e)
		{
			//background color
			if (i_colorb != 0)
			{
				// i_colorb acts as a two-state flag: any nonzero value is treated as black and is
				// offered white (0); white is offered black (1).
				string message = "CHANGE BACKGROUND COLOR TO WHITE?";
				this.DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (this.DialogResult.Equals(DialogResult.Yes))
				{
					i_colorb = 0;
				}
			}
			else
			{
				string message = "CHANGE BACKGROUND COLOR TO BLACK?";
				this.DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (DialogResult == DialogResult.Yes)
				{
					i_colorb = 1;
				}
			}

			// redraw figure
			show_graphics();
		}

		private void menuArial_Click(object sender, System.EventArgs e)
		{
			// Only stores the font name; no redraw is triggered, so it shows on the next call to
			// show_graphics.
			font_type = "Arial";
		}

		private void menuCalibri_Click(object sender, System.EventArgs e)
		{
			font_type = "Calibri";
		}

		private void menuTimesR_Click(object sender, System.EventArgs e)
		{
			font_type = "Times New Roman";
		}

		private void menuSetScale_Click(object sender, System.EventArgs e)
		{
			// The dialog receives the current window, axis, font and text label data; nothing
			// changes unless it returns OK.
			frmScale frmScale1 = new frmScale(win_xmin, win_xmax, win_ymin, win_ymax, axis, fontsize_txt,
				fontsize_number, txtno, txtxy, txt);
			if (frmScale1.ShowDialog(this) == DialogResult.OK)
			{
				win_xmin = frmScale1.win_xmin;
				win_xmax = frmScale1.win_xmax;
				win_ymin = frmScale1.win_ymin;
				win_ymax = frmScale1.win_ymax;
				fontsize_txt = frmScale1.fontsize_txt;
				fontsize_number = frmScale1.fontsize_number;
				txtno = frmScale1.txtno;
				// Text labels are 1-based, each with three values in txtxy columns 1 to 3.
				for (int i = 1; i <= txtno; i++)
				{
					txt[i] = frmScale1.txt[i];
					for (int j = 1; j <= 3; j++)
					{
						txtxy[i, j] = frmScale1.txtxy[i, j];
					}
				}
				for (int i = 1; i <= 6; i++)
				{
					axis[i] = frmScale1.axis[i];
				}
				// Node coordinates are multiplied in place, e.g. xscale 2 moves a node from x = 3
				// to x = 6; each further OK scales the already scaled values again.
				for (int i = 1; i <= nnodes; i++)
				{
					nodes[i, 1] = nodes[i, 1] * frmScale1.xscale;
					nodes[i, 2] = nodes[i, 2] * frmScale1.yscale;
				}
			}

			frmScale1.Dispose();
			// Redraws whether or not the dialog was accepted.
			show_graphics();
		}

		private void menuSaveSetting_Click(object sender, System.EventArgs e)
		{
			saveFileSetting.ShowDialog();
		}

		private void menuVersion_Click(object sender, System.EventArgs e)
		{
			// Defaults to 2012 and asks from newest to oldest; the first Yes sets the version, and
			// three No answers leave 2012. openFileSetting_FileOk uses this value to choose the
			// line layout.
			i_version = 2012;
			string message = "Read input data prepared for version 2011?";
			this.DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (this.DialogResult.Equals(DialogResult.Yes))
			{
				i_version = 2011;
			}
			else
			{
				message = "Read input data prepared for versions 2009-2010?";
				this.DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (this.DialogResult.Equals(DialogResult.Yes))
				{
					i_version = 2009;
				}
				else
				{
					message = "Read input data prepared for version 2008?";
					this.DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);

					if (this.DialogResult.Equals(DialogResult.Yes))
					{
						i_version = 2008;
					}
				}
			}
		}

		private void saveFileSetting_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Writes comma-separated lines, each starting with a label, in the order that
			// openFileSetting_FileOk reads for version 2011 and later.
			string fn = this.saveFileSetting.FileName;
			FileStream fs = new FileStream(fn, FileMode.Create, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs);

			sw.WriteLine("{0},{1},{2},{3},{4}", "scale of the model", win_xmin, win_xmax, win_ymin, win_ymax);
			sw.WriteLine("{0},{1},{2}", "size of text/legend;number", fontsize_txt, fontsize_number);
			sw.WriteLine("{0},{1},{2},{3},{4},{5},{6}", "axis data", axis[1], axis[2], axis[3], axis[4], axis[5], axis[6]);
			// Ten pltvar3 values followed by the node and element selections, twelve values after
			// the label.
			sw.WriteLine("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}", "color range/legend_XY/CSR_factor/ouput",
				pltvar3[0], pltvar3[1], pltvar3[2], pltvar3[3], pltvar3[4], pltvar3[5], pltvar3[6], pltvar3[7], pltvar3[8],
				pltvar3[9], radioButtonNode, radioButtonElem);
			sw.WriteLine("{0}", txtno);
			for (int i = 1; i <= txtno; i++)
			{
				// Label text goes last so that commas inside it survive, because the reader splits
				// these lines into at most four parts.
				sw.WriteLine("{0:f3},{1:f3},{2},{3}", txtxy[i, 1], txtxy[i, 2], txtxy[i, 3], txt[i]);
			}

			sw.Close();
		}

		private void menuLoadSetting_Click(object sender, System.EventArgs e)
		{
			// Loading happens in openFileSetting_FileOk during this call; the redraw runs even if
			// the dialog was cancelled.
			openFileSetting.ShowDialog();
			show_graphics();
		}

		private void openFileSetting_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			char[] delimStr = { ',', ',' };

			filename_setting = openFileSetting.FileName;
			FileStream fs = new FileStream(filename_setting, FileMode.OpenOrCreate, FileAccess.Read);
			StreamReader sr = new StreamReader(fs);
			String line;
			String[] pstr;
			try
			{
				{
					line = sr.ReadLine();
					// The split limit keeps the label in pstr[0], and the values start at index 1.
					pstr = line.Split(delimStr, 5);
					win_xmin = Double.Parse(pstr[1]);
					win_xmax = Double.Parse(pstr[2]);
					win_ymin = Double.Parse(pstr[3]);
					win_ymax = Double.Parse(pstr[4]);

					line = sr.ReadLine();
					pstr = line.Split(delimStr, 3);
					fontsize_txt = Int32.Parse(pstr[1]);
					fontsize_number = Int32.Parse(pstr[2]);

					line = sr.ReadLine();
					pstr = line.Split(delimStr, 7);
					for (int i = 1; i <= 6; i++)
					{
						axis[i] = Double.Parse(pstr[i]);
					}

					// From version 2011 the colour-range line comes before the text labels and
					// holds ten values plus two selections; older files put a seven-value line
					// after the labels.
					if (i_version >= 2011)
					{
						line = sr.ReadLine();
						// If the line has only the ten values, reading index 11 throws and the
						// fallback reads the ten values alone, leaving the node and element
						// selections unchanged.
						try
						{
							pstr = line.Split(delimStr, 13);
							for (int i = 0; i <= 9; i++)
							{
								pltvar3[i] = Double.Parse(pstr[i + 1]);
							}
							// The same parsed number sets the current, secondary and radio-button
							// selection fields at once.
							pltnd = pltnd2 = radioButtonNode = Int32.Parse(pstr[11]);
							pltel = pltel2 = radioButtonElem = Int32.Parse(pstr[12]);
						}
						catch
						{
							pstr = line.Split(delimStr, 11);
							for (int i = 0; i <= 9; i++)
							{
								pltvar3[i] = Double.Parse(pstr[i + 1]);
							}
						}
					}

					line = sr.ReadLine();
					txtno = Int32.Parse(line);
					for (int i = 1; i <= txtno; i++)
					{
						line = sr.ReadLine();
						pstr = line.Split(delimStr, 4);
						txtxy[i, 1] = Double.Parse(pstr[0]);
						txtxy[i, 2] = Double.Parse(pstr[1]);
						txtxy[i, 3] = Double.Parse(pstr[2]);
						// The fourth part keeps every remaining comma of the label text.
						txt[i] = pstr[3];
					}

					if (i_version < 2011)
					{
						line = sr.ReadLine();
						pstr = line.Split(delimStr, 8);
						for (int i = 0; i <= 6; i++)
						{
							pltvar3[i] = Double.Parse(pstr[i + 1]);
						}
					}
					sr.Close();
				}
			}
			catch
			{
				sr.Close();
				MessageBox.Show("Input number error!");
				return;
			}
		}

		private void menuSettingForEMF_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Loads a settings file through openFileSetting_FileOk, then renders with those
				// settings and saves an EMF without asking for a name.
				openFileSetting.ShowDialog();
				Image img1 = new Bitmap((int)winwidth, (int)winheight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				Graphics g = Graphics.FromImage(img1);
				draw_graphics(g);
				g.Dispose();

				Image img2 = img1;

				// file names
				String f_set, f_emf;

				f_set = Path.GetFileName(filename_setting);
				// TrimEnd removes any trailing run of the listed letters, not a fixed suffix:
				// "run1.sig" and "a.log" become "run1." and "a.", giving "run1.a.EMF".
				f_emf = (filename_output.TrimEnd(new char[] { 's', 'i', 'g', 'S', 'I', 'G' }) +
					f_set.TrimEnd(new char[] { 'l', 'o', 'g', 'L', 'O', 'G' }) + "EMF");
				img2.Save(f_emf, System.Drawing.Imaging.ImageFormat.Emf);
				img1.Dispose();
			}
			catch
			{
				// Any failure, such as no output file loaded yet, is reported with this message
				// and nothing further is saved.
				MessageBox.Show("Must load model and output data ahead of using this option.  Try again! ");
				return;
			}
		}

		private void menuGeneral_para_Click(object sender, System.EventArgs e)
		{
			frmGeneralpara frmGeneralpara1 = new frmGeneralpara(dyn_AdvOptions, title, igacc, ichang, dynamic, imsh, gacce, unitww, pa);
			if (frmGeneralpara1.ShowDialog(this) == DialogResult.OK)
			{
				title = frmGeneralpara1.title;
				igacc = frmGeneralpara1.igacc;
				gacce = frmGeneralpara1.gacce;
				unitww = frmGeneralpara1.unitww;
				pa = frmGeneralpara1.pa;
				imsh = frmGeneralpara1.imsh;
				ichang = frmGeneralpara1.ichang;
				// Outside dynamic mode ichang is capped at 1, e.g. 3 becomes 1 while 0 stays 0.
				if (dynamic == 0)
				{
					ichang = System.Math.Min(1, ichang);
				}
			}
			frmGeneralpara1.Dispose();
		}

		private void menuFEgrid_Click(object sender, System.EventArgs e)
		{
			// Rows are expected in ascending node number order, with column 0 as the number and
			// columns 2 and 3 as x and y.
			frmNodesList frmNodes1 = new frmNodesList(nnodes, ix, iy, ixy, nvar, nodes);

			try
			{
				if (frmNodes1.ShowDialog(this) == DialogResult.OK)
				{
					int nnt = frmNodes1.table1.Rows.Count;
					int k = 0;

					int nnodes0 = nnodes;
					// A last node number above the row count means gaps: rows numbered 1, 2 and 4
					// give nnt = 3 and nnodes = 4, which triggers the warning.
					nnodes = Math.Max(nnt, (int)frmNodes1.table1.Rows[nnt - 1][0]);
					if (nnodes > nnt)
					{
						DialogResult = MessageBox.Show(
							"Some of the nodes have been deleted. Confirm changes (YES) or Cancel (No)",
							"VERSAT-2D MESSAGE", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						// Declining restores the old count and leaves the node array untouched;
						// the finally block still disposes the form.
						if (DialogResult == DialogResult.No) { nnodes = nnodes0; return; }
						MessageBox.Show("Before further action, perform 1)Sort Nodes; 2)Sort Elements after node deletion!");
					}

					for (int i = 1; i <= nnt; i++)
					{
						int ic = (int)frmNodes1.table1.Rows[i - 1][0];
						// k counts the gap slots found so far; in the 1, 2, 4 example, at i = 3
						// with ic = 4, slot 3 gets number 0 to mark it as deleted and k becomes 1.
						if (ic > i + k)
						{
							for (int j = i + k; j < ic; j++)
							{
								k++;
								nodes[j, 0] = 0;
							}
						}

						nodes[ic, 0] = ic;
						nodes[ic, 1] = (double)frmNodes1.table1.Rows[i - 1][2];
						nodes[ic, 2] = (double)frmNodes1.table1.Rows[i - 1][3];
					}
				}
			}
			catch
			{
				MessageBox.Show("Function not supported");
				return;
			}
			finally { frmNodes1.Dispose(); }
		}

		private void menuSetupStatic_Click(object sender, EventArgs e)
		{
			// The loop shows the run dialog again after each action, so the user can move between
			// runs, add runs or delete them without reopening the menu.
			for (int j = 1; j < 999; j++)
			{
				if (staticRunNew) // i.e., staticRunNew = true
				{
					// A new run is appended after the last one, and the dialog is seeded with the
					// current shared loading, water table and layer data.
					i_run = n_run + 1;

					n_run = i_run;
					nlay = 0;
					// initiate a new run; the pre-modified data will be available on the
					// next RUN; # and new data will be input and modified
					// nodal and bottom water are all shared;
					staticRuns[i_run] = new frmSetupStatic(i_run, lstep, lwstep, npre, itermx,
							  rsload, nl, pl, ywt0, nwatbl, watbl, nlay,
							  nadd, iexc, ie2, el_lay);

					// Run 1 takes the global material set; later runs either copy run 1's
					// materials or start with zero materials on run 1's arrays.
					if (i_run == 1)
					{
						inpMats[i_run] = new frmInpMat(dyn_AdvOptions, dynamic, i_run, nmat, mgroup, emat);
					}
					else
					{
						DialogResult = MessageBox.Show("Copy soil parameters from RUN1 to current - (YES) or Cancel (No)",
							"VERSAT-2D MESSAGE", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						if (DialogResult == DialogResult.Yes)
						{
							inpMats[i_run] = new frmInpMat(dyn_AdvOptions, dynamic, i_run, inpMats[1].nmat, inpMats[1].mgroup, inpMats[1].emat);
						}
						else
						{
							inpMats[i_run] = new frmInpMat(dyn_AdvOptions, dynamic, i_run, 0, inpMats[1].mgroup, inpMats[1].emat);
						}


					}

					staticRunNew = false;
				}
				//
				// otherwise, view the existing data;
				//
				show_graphics();
				// A result other than OK changes nothing, and the dialog is shown again on the
				// next pass.
				if (staticRuns[i_run].ShowDialog(this) == DialogResult.OK)
				{
					// calculate layers;
					nlay = staticRuns[i_run].nlay;
					// nadd[m] counts the elements added by layer m: with i_npre 100, a layer-1
					// level enclosing 130 elements gives 30, and a layer-2 level enclosing 150
					// gives 150 - 100 - 30 = 20, so levels must rise for the counts to stay
					// non-negative.
					int n_ne = 0;
					for (int m = 1; m <= nlay; m++)
					{
						if (staticRuns[i_run].i_calc != 0)
						{
							int n = 0;
							el_lay[m] = staticRuns[i_run].el_lay[m];
							for (int i = 1; i <= ne; i++)
							{
								// Counts elements whose second centre coordinate from
								// element_centre lies below the layer level.
								if (element_centre(i, 2) < el_lay[m]) n++;
							}
							staticRuns[i_run].nadd[m] = n - i_npre[i_run] - n_ne;
							n_ne = n - i_npre[i_run];
						}
					}

					// The Previous and Next flags move i_run, clamped to the range 1 to n_run; the
					// exit and delete flags are then read from the run selected after that move.
					staticRunNew = staticRuns[i_run].staticRunNew;
					if (staticRuns[i_run].staticRunPre)
					{
						i_run = System.Math.Max(i_run - 1, 1);
					}
					else if (staticRuns[i_run].staticRunNext)
					{
						i_run = System.Math.Min(i_run + 1, n_run);
					}
					if (staticRuns[i_run].frmexit)
					{
						return;
					}
					if (staticRuns[i_run].staticRunDel)
					{
						// Delete always removes the last run, n_run, and steps i_run back if it
						// pointed there; with no runs left, the next use starts a new run.
						staticRuns[n_run].Dispose();
						inpMats[n_run].Dispose();
						if (i_run == n_run) i_run -= 1;
						n_run -= 1;
						if (n_run == 0)
						{
							staticRunNew = true;
							return;
						}
						break;
					}
				}
			}
		}

		private void menuPreRun_Click(object sender, System.EventArgs e)
		{
			i_run = System.Math.Max(i_run - 1, 1);
			show_graphics();
		}

		private void menuNextRun_Click(object sender, System.EventArgs e)
		{
			i_run = System.Math.Min(i_run + 1, n_run);
			// The label changes only when the last run is reached.
			if (i_run == n_run)
			{
				lb_tool.Text = "Static RUN " + i_run;
			}
			show_graphics();
		}

		private void menuRun1_Click(object sender, System.EventArgs e)
		{
			i_run = 1;
			lb_tool.Text = "Static RUN "+i_run;
			show_graphics();
		}

		private void menuSetupDyn_Click(object sender, System.EventArgs e)
		{
			i_run = 1;
			// Always selects run 1 and rebuilds its material form from the global material arrays,
			// replacing any earlier run-1 form.
			inpMats[i_run] = new frmInpMat(dyn_AdvOptions, dynamic, i_run, nmat, mgroup, emat);

			frmSetupDyn frmSetupDyn1 = new frmSetupDyn(dyn_AdvOptions, npre, nbf, nrvsub, time_nc, time_numd, npost,
				dlamdm[1], dlamdk[1], timepp, nnpout, npout, nld, nldof, fdof, nl, pl, ywt0, nwatbl, watbl,
				rho, vs, xy0, v_wave);
			if (frmSetupDyn1.ShowDialog(this) == DialogResult.OK)
			{
				// consistency between static and dynamic should be kept;
				npre = frmSetupDyn1.npre;
				nbf = frmSetupDyn1.nbf;

				nrvsub = frmSetupDyn1.nrvsub;
				time_nc = frmSetupDyn1.time_nc;
				time_numd = frmSetupDyn1.time_numd;
				ywt0 = frmSetupDyn1.ywt0;
				npost = frmSetupDyn1.npost;
				dlamdm[1] = frmSetupDyn1.dlamdm;
				dlamdk[1] = frmSetupDyn1.dlamdk;
				timepp = frmSetupDyn1.timepp;

				nnpout = frmSetupDyn1.nnpout;
				nld = frmSetupDyn1.nld;

				// water change global variables
				nwatbl = frmSetupDyn1.nwatbl;
				rho = frmSetupDyn1.rho;
				vs = frmSetupDyn1.vs;
				xy0 = frmSetupDyn1.xy0;
				v_wave = frmSetupDyn1.v_wave;

				for (int i = 1; i <= nnpout; i++)
				{
					npout[i, 1] = frmSetupDyn1.npout[i, 1];
					npout[i, 2] = frmSetupDyn1.npout[i, 2];
				}
				for (int i = 1; i <= nld; i++)
				{
					nldof[i] = frmSetupDyn1.nldof[i];
					fdof[i] = frmSetupDyn1.fdof[i];
				}

				for (int i = 1; i <= nwatbl; i++)
				{
					watbl[i, 1] = frmSetupDyn1.watbl[i, 1];
					watbl[i, 2] = frmSetupDyn1.watbl[i, 2];
				}


				// Load rows beyond the table's row count, up to maxnl, are zeroed so that a
				// shorter table leaves no stale loads behind.
				nl = frmSetupDyn1.table1.Rows.Count;
				for (int i = nl + 1; i <= maxnl; i++)
				{
					for (int j = 1; j <= 4; j++)
					{
						pl[i, j] = 0.0;
					}
				}
				for (int i = 1; i <= nl; i++)
				{
					// Column 0 is read as an int and stored in the double array pl with the three
					// double columns.
					pl[i, 1] = (int)frmSetupDyn1.table1.Rows[i - 1][0];
					pl[i, 2] = (double)frmSetupDyn1.table1.Rows[i - 1][1];
					pl[i, 3] = (double)frmSetupDyn1.table1.Rows[i - 1][2];
					pl[i, 4] = (double)frmSetupDyn1.table1.Rows[i - 1][3];
				}
			}
			frmSetupDyn1.Dispose();
		}

		private void menuInputMat_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (inpMats[i_run].ShowDialog(this) == DialogResult.OK)
				{
					// In static mode the edits stay inside the run's form and reach the global
					// arrays through Get_i_runData; only dynamic mode copies them now.
					if (dynamic == 0) return;
					//for dynamic analysis only
					nmat = inpMats[i_run].nmat;
					for (int i = 1; i <= nmat; i++)
					{
						mgroup[i] = inpMats[i_run].mgroup[i];
						for (int j = 0; j <= 24; j++)
						{
							emat[i, j] = inpMats[i_run].emat[i, j];
						}
					}
				}
			}
			catch
			{
				MessageBox.Show("Setup static/dynamic analysis first, then material parameters!");
				return;
			}
		}
		private void Get_i_runData()
		{
			try
			{
				// npre, itermx and rsload always come from run 1; the stage data below comes from
				// the selected run.
				npre = staticRuns[1].npre;
				itermx = staticRuns[1].itermx;
				rsload = staticRuns[1].rsload;

				lstep = staticRuns[i_run].lstep;
				nwatbl = staticRuns[i_run].nwatbl;
				lwstep = staticRuns[i_run].lwstep;
				for (int i = 1; i <= nwatbl; i++)
				{
					watbl[i, 1] = staticRuns[i_run].watbl[i, 1];
					watbl[i, 2] = staticRuns[i_run].watbl[i, 2];
				}
				int n_ne = 0;
				// i_npre becomes the number of elements present before this run: npre plus every
				// earlier run's layer additions, e.g. 100 + (30 + 20) + 10 = 160 for run 3.
				// menuSetupStatic_Click relies on it.
				i_npre[i_run] = npre;
				for (int j = 1; j < i_run; j++)
				{
					n_ne = staticRuns[j].nlay;
					for (int i = 1; i <= n_ne; i++)
					{
						i_npre[i_run] += staticRuns[j].nadd[i];
					}
				}

				nlay = staticRuns[i_run].nlay;
				// The whole nadd array is cleared first so that a run with fewer layers does not
				// inherit counts from a run that had more.
				for (int j = 1; j < nadd.Length; j++) nadd[j] = 0;
				for (int j = 1; j <= nlay; j++)
				{
					nadd[j] = staticRuns[i_run].nadd[j];
					el_lay[j] = staticRuns[i_run].el_lay[j];
				}
				iexc = staticRuns[i_run].iexc;
				// Excavated element lists are copied only when iexc is 1, per layer up to nadd[i]
				// entries.
				if (iexc == 1)
				{
					for (int i = 1; i <= nlay; i++)
					{
						for (int j = 1; j <= nadd[i]; j++)
						{
							ie2[i, j] = staticRuns[i_run].ie2[i, j];
						}
					}
				}

				ywt0 = staticRuns[i_run].ywt0;
				nl = staticRuns[i_run].nl;
				for (int i = nl + 1; i <= maxnl; i++)
				{
					for (int j = 1; j <= 4; j++)
					{
						pl[i, j] = 0.0;
					}
				}
				for (int i = 1; i <= nl; i++)
				{
					for (int j = 1; j <= 4; j++)
					{
						pl[i, j] = staticRuns[i_run].pl[i, j];
					}
				}

				// get Material after new run
				nmat = inpMats[i_run].nmat;
				for (int i = 1; i <= nmat; i++)
				{
					mgroup[i] = inpMats[i_run].mgroup[i];
					for (int j = 0; j <= 24; j++)
					{
						emat[i, j] = inpMats[i_run].emat[i, j];
					}
				}
			}
			catch
			{
				MessageBox.Show("Function not supported");
				return;
			}
		}

		#region // tools bar
		private void toolBar1_ButtonClick(object sender,
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int i = toolBar1.Buttons.IndexOf(e.Button);
			// Resetting points discards any partly picked points before each toolbar action.
			points = 0; // i.e., restart

			// Case numbers are toolbar button positions, so reordering the buttons changes which
			// handler runs; position 4 only clears the drawing mode, and unknown positions do
			// nothing.
			switch (i)
			{
				case 0:
					this.menuNew_Click(this, e);
					break;
				case 1:
					this.menuLoadData_Click(this, e);
					break;
				case 2:
					this.menuSaveData_Click(this, e);
					break;
				case 3:
					this.menuView_Click(this, e);
					break;
				case 4:
					drawop1 = 0;
					break;
				case 5:
					this.menuDrawtxt_Click(this, e);
					break;
				case 6:
					this.menuDrawline_Click(this, e);
					break;
				case 7:
					this.menuCut_Click(this, e);
					break;
				case 8:
					this.menuDrawgrid_Click(this, e);
					break;
				case 9:
					this.menuDrawmat_Click(this, e);
					break;
				case 10:
					this.menuDrawbound_Click(this, e);
					break;
				case 11:
					this.menuDrawwater_Click(this, e);
					break;
				case 12:
					this.menuMovegrid_Click(this, e);
					break;
				case 13:
					this.menuApplyload_Click(this, e);
					break;
				case 14:
					this.menuAssignbeam_Click(this, e);
					break;
				case 15:
					this.menu_ywt0_Click(this, e);
					break;
				case 16:
					this.menuUndo_Click(this, e);
					break;
				case 17:
					this.menuSetNewWin_Click(this, e);
					break;

				default: break;
			}
		}

		#endregion

		private void menuDrawtxt_Click(object sender, System.EventArgs e)
		{
			drawop1 = 1;
		}

		private void menuDrawcircle_Click(object sender, System.EventArgs e)
		{
			drawop1 = 2;
		}

		private void menuDrawline_Click(object sender, System.EventArgs e)
		{
			drawop1 = 3;
		}

		private void menuDrawgrid_Click(object sender, System.EventArgs e)
		{
			drawop1 = 4;

			// to save space in global variables, introduce a sub-win
			frmDrawElm frmDrawElem1 = new frmDrawElm();
			// Cancelling keeps the previous element range and material, but grid mode 4 stays
			// selected.
			if (frmDrawElem1.ShowDialog(this) == DialogResult.OK)
			{
				elem_1 = frmDrawElem1.elem_1;
				elem_2 = frmDrawElem1.elem_2;
				mat_no = frmDrawElem1.mat_no;
			}
		}

		private void menuCut_Click(object sender, System.EventArgs e)
		{
			drawop1 = 6;
		}

		private void menuDrawmat_Click(object sender, System.EventArgs e)
		{
			drawop1 = 7;
		}

		private void menuDrawbound_Click(object sender, System.EventArgs e)
		{
			drawop1 = 8;
		}

		private void menuDrawwater_Click(object sender, System.EventArgs e)
		{
			// Starts with no mode so that answering No to both questions leaves nothing selected.
			drawop1 = 0;
			try
			{
				string message = "IS THIS TO COMPUTE PORE WATER PRESSURES FROM A DEFINED WATER TABLE?";
				DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (DialogResult == DialogResult.Yes)
				{
					// At least two water table points are required before pore pressures can be
					// computed.
					if (nwatbl < 2)
					{
						MessageBox.Show(" A water table must be defined prior to the use of this option",
							"VERSAT-2D Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					// pp is passed by reference, so pwp can replace the pressure array itself.
					MeshRoutines.pwp(ne, nwatbl, unitww, watbl, ref pp, ico, nodes);
				}
				else
				{
					message = "IS THIS TO ASSIGN PORE WATER PPRESSURES WITHIN A ZONE?";
					DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
						MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (DialogResult == DialogResult.Yes)
					{
						// Zone mode lets later mouse picks assign pore pressures within a zone.
						drawop1 = 9;
					}
				}
			}
			catch
			{
				MessageBox.Show("Input Error", "VERSAT-2D Warning");
				return;
			}
		}

		private void menuMovegrid_Click(object sender, System.EventArgs e)
		{
			drawop1 = 10;
		}

		private void menuApplyload_Click(object sender, System.EventArgs e)
		{
			drawop1 = 5;
		}

		private void menuAssignbeam_Click(object sender, System.EventArgs e)
		{
			drawop1 = 11;
			string message = "IS THIS FOR BEAM/BENDING ELEMENTS?";
			DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (DialogResult == DialogResult.Yes)
			{
				// Beam elements use material number 9 and bar elements 19; answering No to both
				// cancels the mode and leaves mat_no unchanged.
				mat_no = 9;
			}
			else
			{
				message = "IS THIS FOR BAR/AXIAL ELEMENTS?";
				DialogResult = MessageBox.Show(message, "VERSAT-2D OPTION",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (DialogResult == DialogResult.Yes)
				{
					mat_no = 19;
				}
				else
				{
					drawop1 = 0;
				}
			}
		}

	}

}

using System;
using System.Windows.Forms;

namespace processor05
{
	public partial class v_pre05 : System.Windows.Forms.Form
	{
		private static int n_ReferenceCount = 0;
		private static double win_ymax = 0;
		private static bool i_new = false;
		private static int i_output = 0;

		private void menuElemSort_hv_Click(object sender, System.EventArgs e) {
			NodeSort(2);
			ElemSort(2);
			show_graphics();
		}
		private void menuElemSort_hh_Click(object sender, System.EventArgs e) {
			NodeSort(2);
			ElemSort(1);
			show_graphics();
		}
		private void Node_Loads_Sort(int index)
		{
			int z;
			double[,] pln;
			pln = new double[maxnl+1,5];

			//  set up dummy array pln
			for (int i = 1; i <= nl; i++) {
				z = 1;
				for (int j = 1; j <= nl; j++) {
					// loads on the same node keep their order
					if ((int)pl[j,1] < (int)pl[i,1] || ((int)pl[j,1] == (int)pl[i,1] && j < i)) {
						z++;
					}
				}
				for (int j2 = 1; j2 <= 4; j2++) {
					pln[z,j2] = pl[i,j2];
				}
			}

			// pln array into pl
			for (int i = 1; i <= nl; i++) {
				for (int j = 1; j <= 4; j++) {
					pl[i,j] = pln[i,j];
				}
			}
		}

		private void NodeSort(int index)
		{
			//  index = 1 horizontal   index = 2  vertical
			double[] xxx, yyy;
			xxx = new double[30200+1];
			yyy = new double[30200+1];
			int[] nix, nixy, niy, niii;
			nix = new int[maxnl+1];
			nixy = new int[maxnl+1];
			niy = new int[maxnl+1];
			niii = new int[maxnl+1];
			int ncut = 0;
			int[] n4next = new int[maxnl+1];

			int ni = 1;
			int jn = 0;
			// Rank each live node by counting live nodes ordered before it; rank 1 goes to the
			// node with none before it. Nodes at the same position get the same rank, so numbers
			// can repeat.
			for (int i = 1; i <= nnodes; i++) {
				if (nodes[i,0] <= 0) {
					continue;
				}
				jn = 1;
				for (int j = 1; j <= nnodes; j++) {
					if (nodes[j,1] == nodes[i,1] && nodes[j,2] == nodes[i,2]) {
						// Every node sharing this position, including node i itself, is tagged
						// with -i. Later elements that point at a duplicate can then follow the
						// tag back to node i's new number.
						nodes[j,0] = -i;
						//  account for centre nodes on other elements
					}
					double xel = nodes[i,1];
					double xe2 = nodes[j,1];
					double yel = nodes[i,2];
					double ye2 = nodes[j,2];
					if (nodes[j,0] > 0) {
						int ixr = rel(xel, xe2);
						int itr = rel(yel, ye2);
						if (index == 1) {
							if ((ixr == 0 && itr == 1) || ixr == 1) {
								jn++;
							}
						}
						else if (index == 2) {
							if ((itr == 0 && ixr == 1) || itr == 1) {
								jn++;
							}
						}
					}
				}
				// This overwrites the -i tag set just above, so nodes[i,0] ends up holding the new
				// number for node i.
				nodes[i,0] = jn;
				xxx[jn] = nodes[i,1];
				yyy[jn] = nodes[i,2];
				// Only restrained nodes (ix or iy equal to 0) are kept, together with their new
				// number, so their fixity can be put back after the renumbering. At most maxnl
				// entries are stored.
				if (ix[i] == 0 || iy[i] == 0) {
					if (ncut < maxnl) {
						ncut++;
						n4next[ncut] = jn;
						nix[ncut] = ix[i];
						nixy[ncut] = ixy[i];
						niy[ncut] = iy[i];
					}
				}

				//  find maximum node number "ni".
				if (ni < jn) {
					ni = jn;
				}
			}

			//  assign new node numbers (in nodes) to all elements (in ico)
			for (int jj = 1; jj <= ne; jj++) {
				for (int k = 1; k <= ico[jj,0]; k++) {
					int ixr = ico[jj,k];
					if (nodes[ixr,0] > 0) {
						ico[jj,k] = (int)nodes[ixr,0];
					}
					else if (nodes[ixr,0] == 0) {
						// node duplication
						ico[jj,6] = 0;
					}
					else {
						// A negative entry -i points to the surviving node i, whose nodes[i,0]
						// already holds the new number.
						ico[jj,k] =(int) nodes[(int)-nodes[ixr,0],0];
					}
				}
			}

			//  transfer array data
			nnodes = ni;

			//  check whether saved runs or not
			//  if not don't do nadd, ie2 and cost calcs

			if (i_run >= 1) {

				// move these parameters for the saved runs
				//   nl, pl[:,1], nadd, el_lay, el_lay2, ie2

				int i_run0 = i_run;

				// sort all saved runs
				i_run = 1;
				// Each saved run is loaded in turn, its load node numbers are remapped through
				// nodes[old,0], and the run is saved again. This has to happen before nodes[i,0]
				// is reset to i below, or the mapping is lost.
				while (i_run <= n_run) {
					Get_i_runData();
					// fix loads
					for (int j = 1; j <= nl; j++) {
						niii[j] = (int)pl[j,1];
					}
					for (int j = 1; j <= nl; j++) {
						// a duplicate node holds -i, i being the node that takes its place
						pl[j,1] = nodes[niii[j],0] > 0 ? nodes[niii[j],0] : nodes[(int)-nodes[niii[j],0],0];
					}

					staticRuns[i_run] = new frmSetupStatic(i_run, lstep, lwstep, npre, itermx, rsload,
													nl,  pl, ywt0, nwatbl,  watbl,
												   nlay,    nadd, iexc, ie2, el_lay);
					i_run++;
				}

				// now return i_run to original value
				i_run = i_run0;
				// Reload the run that was current before the loop so the live arrays match the
				// chosen run again.
				Get_i_runData();
			}


			// All nodes become free (ix = iy = 1) except those recorded as restrained, now
			// under their new numbers.
			for (int i = 1; i <= nnodes; i++) {
				ix[i] = 1;
				iy[i] = 1;
				//  1.54-create arrays u and fl or only "free" nodes (ix,iy = 1)
				for (int j = 1; j <= ncut; j++) {
					if (i == n4next[j]) {
						ix[i] = nix[j];
						ixy[i] = nixy[j];
						iy[i] = niy[j];
					}
				}
			}


			// Rank j takes the coordinates of the last node assigned rank j. After this loop the
			// old-to-new map in nodes[,0] is gone.
			for (int i = 1; i <= nnodes; i++) {
				nodes[i,1] = xxx[i];
				nodes[i,2] = yyy[i];
				nodes[i,0] = i;
			}
		}
		private void ElemSort(int index)
		{
			double xel1, yel1, varx, vary;
			int[] inexx = new int[30200+1];
			int ek = 1;
			int jel = 0;
			int[,] icosort = new int[30200+1,7];
			int n1, j3, kt, ic, jc;
			// Elements are ranked by comparing their centres in the same way as nodes. Elements
			// with ico[,6] <= 0, which includes those flagged as duplicates, are left out, and ne
			// shrinks to the highest rank.
			for (n1 = 1; n1 <= ne; n1++) {
				if (ico[n1,6] > 0) {
					varx = element_centre(n1, 1);//  centre of ie= n1
					vary = element_centre(n1, 2);
					jel = 1;
					for (kt = 1; kt <= ne; kt++) {
						if (ico[kt,6] > 0) {
							xel1 = element_centre(kt, 1);
							yel1 = element_centre(kt, 2);
							int ixz1 = rel(varx, xel1);
							int itz1 = rel(vary, yel1);
							// add to sorting count
							if (index == 1) {
								if ((itz1 == 0 && ixz1 == 1) || itz1 == 1) {
									jel++;
								}
							}
							else if (index == 2) {
								if ((ixz1 == 0 && itz1 == -1) || ixz1 == 1) {
									jel++;
								}
							}
						}
					}
					ico[n1,6] = jel;
					for (j3 = 0; j3 <= 6; j3++) {
						icosort[jel,j3] = ico[n1,j3];
					}
					// Column 5 is overwritten with the material number, so imat travels with the
					// element when it is re-ranked.
					icosort[jel,5] = imat[n1];
					if (ek < jel) {
						ek = jel;
					}
				}
			}
			ne = ek;
			for (ic = 1; ic <= ne; ic++) {
				for (jc = 0; jc <= 6; jc++) {
					int isort = icosort[ic,jc];
					ico[ic,jc] = isort;
				}
				imat[ic] = icosort[ic,5];
			}

			// calculate max node difference.....using max of node1 node2 node3 diff - min of those
			int max_diff0 = 0;
			int nel_at_max0 = 0;
			for (int i = 1; i <= ne; i++) {
				// Mark every node used by an element. Any node left unmarked has no element
				// attached.
				inexx[ico[i,1]] = 1;
				inexx[ico[i,2]] = 1;
				inexx[ico[i,3]] = 1;
				inexx[ico[i,4]] = 1;
				int n1max = 0;
				int n4min = 0;
				n1max = Math.Max(ico[i,1],ico[i,2]);
				n1max = Math.Max(n1max,   ico[i,3]);
				n1max = Math.Max(n1max,   ico[i,4]);
				n4min = Math.Min(ico[i,1],ico[i,2]);
				n4min = Math.Min(n4min,   ico[i,3]);
				n4min = Math.Min(n4min,   ico[i,4]);
				// Using >= means that on a tie the last element checked is the one reported. For
				// example, nodes 3, 7, 4, 9 give a spread of 9 - 3 = 6.
				if (n1max - n4min >= max_diff0) {
					max_diff0 = n1max - n4min;
					nel_at_max0 = i;
				}
			}

			string sss = ("SORTING DONE!   Max node difference  " + max_diff0.ToString() + "  found in element " + nel_at_max0.ToString());
			MessageBox.Show(sss);

			// check for unused nodes?
			int i_notused = 0;
			int i_count = 0;
			for (int i = 1; i <= nnodes; i++) {
				if (inexx[i] == 0) {
					i_notused = i;
					if (i_notused > 0) {
						DialogResult = MessageBox.Show("Remove this node?" + i_notused.ToString(),
							"Nodes not attached to an element found!",
							MessageBoxButtons.YesNo);
						i_count++;
					}
					// Answering Yes flags the node with -1. The node is only flagged here and is
					// not deleted.
					if (DialogResult == DialogResult.Yes) {
						nodes[i,0] = -1;
					}
					// Only the first six unattached nodes are offered for removal.
					if (i_count > 5) {
						break;
					}
				}
			}
		}


		//  Application Interface items

		private void menuRun_s2d_Click(object sender, System.EventArgs e)
		{
			if (frm_runS2d == null) {
				frm_runS2d = new frmRun_s2d();
			}
			try {
				frm_runS2d.Show();
				frm_runS2d.WindowState = System.Windows.Forms.FormWindowState.Normal;
				frm_runS2d.Activate();
			}
			catch {
				frm_runS2d = new frmRun_s2d();
				frm_runS2d.Show();
			}
		}
		private void menuRun_d2d_Click(object sender, System.EventArgs e)
		{
			if (frm_runD2d == null) {
				frm_runD2d = new frmRun_d2d();
			}
			try {
				frm_runD2d.Show();
				frm_runD2d.WindowState = System.Windows.Forms.FormWindowState.Normal;
				frm_runD2d.Activate();
			}
			catch {
				frm_runD2d = new frmRun_d2d();
				frm_runD2d.Show();
			}
		}
		private void menuHelp_web_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.fem-vendor.example");
		}
		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout na = new frmAbout(dyn_AdvOptions);
			na.ShowDialog(this);
		}
	}
}

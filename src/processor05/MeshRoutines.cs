using System;

namespace processor05
{
	/// <summary>
	/// Holds only static routines; the constructor does nothing, so no instance state lives between
	/// calls.
	/// </summary>
	public class MeshRoutines
	{
		public MeshRoutines()
		{
		}

		/// <summary>
		/// Average of coordinate j (1 for x, 2 for y, as genmsh lays out nodes) over the element's
		/// listed nodes after adding disp, i.e. the displaced element's centre; the work array fits
		/// at most six nodes.
		/// </summary>
		public static double element_cent2(int iel, int j, int[,] ico, double[,] nodes, double[,] disp)
		{
			double element_cent2 = 0.0;
			double[] xx;
			int i;
			int ncode;

			xx = new double[7];
			element_cent2 = 0.0;
			for (i = 1; i <= ico[iel, 0]; i++)
			{
				ncode = ico[iel, i];
				xx[i] = nodes[ncode, j] + disp[ncode, j];
				element_cent2 += xx[i];
			}
			element_cent2 = element_cent2 / ico[iel, 0];

			return element_cent2;
		}

		/// <summary>
		/// Meshes the block with corners 1–4 into nx0 columns of elements along edges 1→2 and 4→3
		/// and ny0 rows across them, appending nodes after the current nnodes and elements after
		/// the current ne; ico, imat and nodes must already be large enough.
		/// </summary>
		public static void genmsh(int nx0, int ny0, ref int ne, ref int nnodes, int mat_no, double[] xblk, double[] yblk, ref int[,] ico, ref int[] imat, ref double[,] nodes, ref bool error)
		{
			double dx12, dy12, dx43, dy43, x34, y34, y12, x12;
			int ie, ien, i, j;
			int numadd;

			if (xblk[2] == xblk[1])
			{
				if (yblk[2] > yblk[1] && xblk[3] > xblk[1])
				{
					error = true;
					return;
				}

				if (yblk[2] < yblk[1] && xblk[3] < xblk[1])
				{
					error = true;
					return;
				}
			}
			else
			{
				double b = (yblk[2] - yblk[1]) / (xblk[2] - xblk[1]);
				double c = b * (xblk[3] - xblk[1]) + yblk[1];

				if (xblk[2] > xblk[1] && yblk[3] < c)
				{
					error = true;
					return;
				}

				if (xblk[2] < xblk[1] && yblk[3] > c)
				{
					error = true;
					return;
				}
			}

			error = false;

			// Step sizes along edges 1→2 and 4→3; each column ie of nodes runs between matching
			// points on these two edges.
			dx12 = (xblk[2] - xblk[1]) / nx0;
			dy12 = (yblk[2] - yblk[1]) / nx0;

			dx43 = (xblk[3] - xblk[4]) / nx0;
			dy43 = (yblk[3] - yblk[4]) / nx0;

			numadd = nnodes;
			for (ie = 1; ie <= nx0 + 1; ie++)
			{
				for (ien = 1; ien <= ny0 + 1; ien++)
				{
					// Nodes are numbered down each column first: with nx0=2, ny0=1 and numadd=0,
					// nodes 1 and 2 are corners 1 and 4, nodes 5 and 6 are corners 2 and 3, and
					// nnodes ends at numadd+(nx0+1)(ny0+1)=6.
					nnodes = (ie - 1) * (ny0 + 1) + ien + numadd;

					x12 = xblk[1] + dx12 * (ie - 1);
					y12 = yblk[1] + dy12 * (ie - 1);
					x34 = xblk[4] + dx43 * (ie - 1);
					y34 = yblk[4] + dy43 * (ie - 1);

					nodes[nnodes, 0] = nnodes;
					// Linear interpolation between the two edge points: ien=1 lies on edge 1→2 and
					// ien=ny0+1 on edge 4→3.
					nodes[nnodes, 1] = (x34 - x12) * (ien - 1) / ny0 + x12;
					nodes[nnodes, 2] = (y34 - y12) * (ien - 1) / ny0 + y12;
				}
			}

			for (i = 1; i <= ny0; i++)
			{
				for (j = 1; j <= nx0; j++)
				{
					ne = ne + 1;
					// Corners are listed in the block's turning sense; in the example above the
					// first element is 1,3,4,2. Column 6 gets 3, which assignmat tests as positive
					// before computing a centre.
					ico[ne, 0] = 4;
					ico[ne, 1] = (j - 1) * (ny0 + 1) + i + numadd;
					ico[ne, 2] = j * (ny0 + 1) + i + numadd;
					ico[ne, 3] = ico[ne, 2] + 1;
					ico[ne, 4] = ico[ne, 1] + 1;
					ico[ne, 6] = 3;
					imat[ne] = mat_no;
				}
			}
		}

		public static void lineint(ref int index, out double x0, out double y0, double[] xblk, double[] yblk)
		{
			double a12, b12, c12, a34, b34, c34;
			double d13, d14, d34;
			double tol = 0.0;

			// This function determines whether two straight lines
			// (defined by block corner coordinates) intersect or not.
			// if they do, index is not 1 and x0, y0 hold the coordinates
			// of the intersection.

			tol = 0.01;
			// Return codes: 0 means the crossing lies on both segments away from points 3 and 4;
			// -1 or -2 means it is within tol of point 3 or 4; 1 means parallel or off either
			// segment.
			x0 = 0.0;
			y0 = 0.0;
			index = 0;

			// determine line coordinates

			if (xblk[1] == xblk[2])
			{
				// Each line is kept as a·x + b·y + c = 0: a vertical line as x − x1 = 0, any other
				// as slope·x − y + intercept = 0.
				a12 = 1.0;
				b12 = 0.0;
				c12 = -xblk[1];
			}
			else
			{
				a12 = (yblk[2] - yblk[1]) / (xblk[2] - xblk[1]);
				b12 = -1.0;
				c12 = yblk[1] - a12 * xblk[1];
			}

			if (xblk[3] == xblk[4])
			{
				a34 = 1.0;
				b34 = 0.0;
				c34 = -xblk[3];
			}
			else
			{
				a34 = (yblk[4] - yblk[3]) / (xblk[4] - xblk[3]);
				b34 = -1.0;
				c34 = yblk[3] - a34 * xblk[3];
			}

			// first determine if the lines are parallel

			if (a12 * b34 - a34 * b12 == 0) index = 1;

			if (index != 1)
			{
				// Intersection by Cramer's rule on a·x + b·y + c = 0. Parallel lines were flagged
				// above, so the divisor is non-zero here.
				x0 = (b12 * c34 - b34 * c12) / (a12 * b34 - a34 * b12);
				y0 = (c12 * a34 - c34 * a12) / (a12 * b34 - a34 * b12);

				d13 = MeshRoutines.d(x0, y0, xblk[3], yblk[3]);
				d14 = MeshRoutines.d(x0, y0, xblk[4], yblk[4]);
				d34 = MeshRoutines.d(xblk[4], yblk[4], xblk[3], yblk[3]);

				// A crossing off the segment makes its distances to both ends exceed the segment
				// length; e.g. ends (0,0),(4,0) and crossing (5,0) give 5+1−4=2 > tol.
				if (d13 + d14 - d34 > tol)
				{
					index = 1;
				}

				if (d13 < tol)
				{
					index = -1;
				}

				if (d14 < tol)
				{
					index = -2;
				}

				// The check against segment 1–2 runs last, so a crossing off that segment ends as
				// 1 even if it was near point 3 or 4.
				d13 = MeshRoutines.d(x0, y0, xblk[1], yblk[1]);
				d14 = MeshRoutines.d(x0, y0, xblk[2], yblk[2]);
				d34 = MeshRoutines.d(xblk[2], yblk[2], xblk[1], yblk[1]);

				if (d13 + d14 - d34 > tol)
				{
					index = 1;
				}
			}
		}

		public static void nodeadj(ref int ne, ref int nnodes, ref int[,] ico, ref double[,] nodes, double[] xblk, double[] yblk)
		{
			int ie, n, node, node1, node2, nn2, nn3, index;
			int[] n1a = new int[5];
			double[] xn1b = new double[5];
			double[] yn1b = new double[5];
			double d10, d11, d20, d21, d10b, d11b;
			double x0, y0;
			double tol;

			// tol is one sixth; the tests below compare it with fractions of edge lengths.
			tol = 0.16666666666666666;
			index = 0;
			node1 = 0;
			node2 = 0;
			nn2 = 0;
			nn3 = 0;

			for (ie = 1; ie <= ne; ie++)
			{
				node = 0;
				for (n = 1; n <= ico[ie, 0]; n++)
				{
					// The edge from corner n to the next corner, wrapping from the last back to
					// corner 1, becomes points 3 and 4 of the lineint test.
					xblk[3] = nodes[ico[ie, n], 1];
					yblk[3] = nodes[ico[ie, n], 2];

					if (n == ico[ie, 0])
					{
						xblk[4] = nodes[ico[ie, 1], 1];
						yblk[4] = nodes[ico[ie, 1], 2];
					}

					if (n != ico[ie, 0])
					{
						xblk[4] = nodes[ico[ie, n + 1], 1];
						yblk[4] = nodes[ico[ie, n + 1], 2];
					}

					lineint(ref index, out x0, out y0, xblk, yblk);
					// Any code other than 1 records the edge number and its crossing, including
					// crossings near an edge end.
					if (index != 1)
					{
						node++;
						n1a[node] = n;
						xn1b[node] = x0;
						yn1b[node] = y0;
					}
				}

				// determine neighbouring nodes (along boundary); a cut that crosses only one side
				// moves no corner

				if (node > 1)
				{
					// Only the first two recorded edges are used. Adjacent edges mean the line
					// cuts off corner node1, the end of the first edge and start of the second;
					// node2 and nn2 are the far ends of those edges.
					if (n1a[2] - n1a[1] == 1)
					{
						index = 0;
						node1 = ico[ie, n1a[2]];
						node2 = ico[ie, n1a[1]];

						if (n1a[2] == ico[ie, 0]) nn2 = ico[ie, 1];

						if (n1a[2] != ico[ie, 0])
						{
							nn2 = ico[ie, n1a[2] + 1];
						}
					}
					else if (n1a[2] - n1a[1] == ico[ie, 0] - 1)
					{
						// The first and last edges meet at corner 1, so that corner is node1 and
						// its neighbours ico[ie,2] and the last corner are the far ends.
						index = 0;
						node1 = ico[ie, 1];
						node2 = ico[ie, 2];
						nn2 = ico[ie, ico[ie, 0]];
					}
					else
					{
						// Non-adjacent edges: the line crosses the element; node1–nn2 is the first
						// crossed edge and node2–nn3 the second.
						index = 2;
						node1 = ico[ie, n1a[1]];
						nn2 = ico[ie, n1a[1] + 1];
						node2 = ico[ie, n1a[2]];

						if (n1a[2] == ico[ie, 0]) nn3 = ico[ie, 1];

						if (n1a[2] != ico[ie, 0]) nn3 = ico[ie, n1a[2] + 1];
					}

					if (index == 2)
					{
						d10 = d(xn1b[1], yn1b[1], nodes[node1, 1], nodes[node1, 2]);
						d11 = d(xn1b[1], yn1b[1], nodes[nn2, 1], nodes[nn2, 2]);

						// A crossing within the nearest sixth of its edge moves that edge end onto
						// it; e.g. edge length 6 with the crossing 0.5 from node1 gives 0.5 < 1,
						// so node1 moves. Otherwise the other end is tried.
						if (d10 < (d10 + d11) * tol)
						{
							nodes[node1, 1] = xn1b[1];
							nodes[node1, 2] = yn1b[1];
						}
						else
						{
							if (d11 < (d10 + d11) * tol)
							{
								nodes[nn2, 1] = xn1b[1];
								nodes[nn2, 2] = yn1b[1];
							}
						}

						d20 = d(xn1b[2], yn1b[2], nodes[node2, 1], nodes[node2, 2]);
						d21 = d(xn1b[2], yn1b[2], nodes[nn3, 1], nodes[nn3, 2]);

						if (d20 < (d20 + d21) * tol)
						{
							nodes[node2, 1] = xn1b[2];
							nodes[node2, 2] = yn1b[2];
						}
						else
						{
							if (d21 < (d20 + d21) * tol)
							{
								nodes[nn3, 1] = xn1b[2];
								nodes[nn3, 2] = yn1b[2];
							}
						}
					}
					else
					{
						if (index != 2)
						{
							// Corner cut: d10 and d11 are the crossings' distances from the shared
							// corner, d10b and d11b the lengths of the two cut edges.
							x0 = nodes[node1, 1];
							y0 = nodes[node1, 2];
							xn1b[3] = nodes[node2, 1];
							yn1b[3] = nodes[node2, 2];
							xn1b[4] = nodes[nn2, 1];
							yn1b[4] = nodes[nn2, 2];

							d10 = d(xn1b[1], yn1b[1], x0, y0);
							d11 = d(xn1b[2], yn1b[2], x0, y0);

							d10b = d(xn1b[3], yn1b[3], x0, y0);
							d11b = d(xn1b[4], yn1b[4], x0, y0);

							// If a crossing lies within a third of its edge from the corner, the
							// corner itself moves onto it; failing both, a crossing beyond five
							// sixths of its edge moves that edge's far end, and both far ends may
							// move.
							if (d10 < d10b * 2.0 * tol)
							{
								nodes[node1, 1] = xn1b[1];
								nodes[node1, 2] = yn1b[1];
							}
							else
							{
								if (d11 < d11b * 2 * tol)
								{
									nodes[node1, 1] = xn1b[2];
									nodes[node1, 2] = yn1b[2];
								}
								else
								{
									if (d10 > d10b * (1 - tol))
									{
										if (node > 0)
										{
											nodes[node2, 1] = xn1b[1];
											nodes[node2, 2] = yn1b[1];
										}
									}

									if (d11 > d11b * (1 - tol))
									{
										if (node > 1)
										{
											nodes[nn2, 1] = xn1b[2];
											nodes[nn2, 2] = yn1b[2];
										}
									}
								}
							}
						}
					}
				}
			}

			// Splitting must come after the node moves, since elemadd classifies crossings against
			// the updated corner positions.
			elemadd(ref ne, ref nnodes, ref ico, ref nodes, xblk, yblk);
		}

		public static void elemadd(ref int ne, ref int nnodes, ref int[,] ico, ref double[,] nodes, double[] xblk, double[] yblk)
		{
			int[] node = new int[5];
			int ie, in1, in2, j, n, nnd, ip1;
			double[] xb = new double[5];
			double[] yb = new double[5];
			double x0, y0;

			for (ie = 1; ie <= ne; ie++)
			{
				in1 = 0;
				in2 = 0;

				for (j = 1; j <= 4; j++)
				{
					node[j] = 0;
					xb[j] = 0;
					yb[j] = 0;
				}

				for (n = 1; n <= ico[ie, 0]; n++)
				{
					xblk[3] = nodes[ico[ie, n], 1];
					yblk[3] = nodes[ico[ie, n], 2];
					if (n == ico[ie, 0])
					{
						xblk[4] = nodes[ico[ie, 1], 1];
						yblk[4] = nodes[ico[ie, 1], 2];
					}
					else
					{
						xblk[4] = nodes[ico[ie, n + 1], 1];
						yblk[4] = nodes[ico[ie, n + 1], 2];
					}

					nnd = 0;
					lineint(ref nnd, out x0, out y0, xblk, yblk);
					// Code 0 is a crossing inside an edge: in1 counts them, with their edge
					// numbers in node[1..2].
					if (nnd == 0)
					{
						in1++;
						node[in1] = n;
						xb[in1] = x0;
						yb[in1] = y0;
					}
					else
					{
						if (nnd < 0)
						{
							// A crossing at an edge end names a corner: code −1 gives corner n, −2
							// gives n+1, wrapped to 1 past the last. Each corner is reached from
							// two edges, so one equal to node[3] is not counted again; up to two
							// corners go into node[3..4].
							ip1 = (n - 1) - nnd;
							if (ip1 == ico[ie, 0] + 1)
							{
								ip1 = 1;
							}

							if (ip1 != node[3] && in2 < 2)
							{
								in2 = in2 + 1;
								node[2 + in2] = (n - 1) - nnd;
								xb[2 + in2] = x0;
								yb[2 + in2] = y0;
							}
						}
					}
				}

				// divide element into two parts
				if (in2 == 2 && node[4] - node[3] == 2)
				{
					// The line runs through opposite corners: corners 1 and 3 split the quad into
					// triangles 1,2,3 (kept) and 1,3,4 (new); corners 2 and 4 give 1,2,4 and
					// 2,3,4.
					if (node[3] == 1)
					{
						ne = ne + 1;
						ico[ne, 1] = ico[ie, 1];
						ico[ne, 2] = ico[ie, 3];
						ico[ne, 3] = ico[ie, 4];
						ico[ne, 4] = ico[ne, 3];
						ico[ie, 4] = ico[ie, 3];
					}
					else
					{
						if (node[3] == 2)
						{
							ne = ne + 1;
							ico[ne, 1] = ico[ie, 2];
							ico[ne, 2] = ico[ie, 3];
							ico[ne, 3] = ico[ie, 4];
							ico[ne, 4] = ico[ne, 3];
							ico[ie, 3] = ico[ie, 4];
						}
					}

					ico[ne, 0] = 4;
					ico[ne, 6] = 3;
				}
				else
				{
					// One corner on the line and one edge crossed inside it: a node is added at
					// the crossing and a triangle holding that corner is cut off.
					if (in2 == 1 && in1 == 1)
					{
						nnodes = nnodes + 1;
						nodes[nnodes, 1] = xb[1];
						nodes[nnodes, 2] = yb[1];
						nodes[nnodes, 0] = nnodes;

						ne = ne + 1;
						ico[ne, 0] = 4;
						ico[ne, 6] = 3;

						// The crossed edge starts right after the corner (with wrap): corner 1 and
						// edge 2 crossed at P give new triangle 1,2,P and kept element 1,P,3,4.
						if (node[1] - node[3] == 1 || node[1] + ico[ie, 0] - node[3] == 1)
						{
							ico[ne, 1] = ico[ie, node[3]];
							if (node[3] + 1 <= ico[ie, 0])
							{
								ico[ne, 2] = ico[ie, node[3] + 1];
							}

							if (node[3] + 1 > ico[ie, 0])
							{
								ico[ne, 2] = ico[ie, 1];
							}

							ico[ne, 3] = nnodes;
							ico[ne, 4] = ico[ne, 3];
							ico[ie, node[1]] = nnodes;
						}
						else
						{
							// Otherwise the crossed edge ends at the corner before it: corner 1
							// and edge 3 crossed at P give new triangle 1,P,4 and kept element
							// 1,2,3,P.
							ico[ne, 1] = ico[ie, node[3]];
							ico[ne, 2] = nnodes;
							if (node[3] - 1 > 0)
							{
								ico[ne, 3] = ico[ie, node[3] - 1];
							}

							if (node[3] - 1 <= 0)
							{
								ico[ne, 3] = ico[ie, 4];
							}

							ico[ne, 4] = ico[ne, 3];

							if (node[1] == 4) ico[ie, 1] = nnodes;

							if (node[1] < 4)
							{
								ico[ie, node[1] + 1] = nnodes;
							}
						}
					}
					else
					{
						// A line touching only one corner, or crossing only one edge, leaves the
						// element unchanged.
						if (in2 == 1)
						{
							in2 = 1;
						}
						else
						{
							if (in1 == 1)
							{
								in1 = 1;
							}
							else
							{
								// Two interior crossings: node nnodes−1 is placed on edge node[1]
								// and node nnodes on edge node[2].
								if (in1 == 2)
								{
									for (j = 1; j <= 2; j++)
									{
										nnodes = nnodes + 1;

										nodes[nnodes, 1] = xb[j];
										nodes[nnodes, 2] = yb[j];
										nodes[nnodes, 0] = nnodes;
									}

									// Opposite edges give two quads: edges 1 and 3 crossed at P1,
									// P2 make P1,2,3,P2 (new) and 1,P1,P2,4 (kept).
									if (node[2] - node[1] == 2)
									{
										ne = ne + 1;
										if (node[1] == 1)
										{
											ico[ne, 1] = nnodes - 1;
											ico[ne, 2] = ico[ie, 2];
											ico[ne, 3] = ico[ie, 3];
											ico[ne, 4] = nnodes;
											ico[ie, 2] = nnodes - 1;
											ico[ie, 3] = nnodes;
										}
										else
										{
											if (node[1] == 2)
											{
												ico[ne, 1] = nnodes - 1;
												ico[ne, 2] = ico[ie, 3];
												ico[ne, 3] = ico[ie, 4];
												ico[ne, 4] = nnodes;
												ico[ie, 3] = nnodes - 1;
												ico[ie, 4] = nnodes;
											}
										}

										ico[ne, 0] = 4;
										ico[ne, 6] = 3;
									}
									else
									{
										if (node[2] - node[1] == 1)
										{
											// Neighbouring edges cut off their shared corner
											// node[1]+1 as triangle corner,P2,P1; the remaining
											// pentagon becomes triangle
											// node[1],node[2]+1,node[1]−1 and the kept quad.
											// Example: edges 1 and 2 give 2,P2,P1; 1,3,4; and
											// 1,P1,P2,3.
											ne = ne + 1;
											ico[ne, 1] = ico[ie, node[1]];

											if (node[2] + 1 > 4) ico[ne, 2] = ico[ie, 1];

											if (node[2] + 1 <= 4)
											{
												ico[ne, 2] = ico[ie, node[2] + 1];
											}

											if (node[1] != 1)
											{
												ico[ne, 3] = ico[ie, node[1] - 1];
											}

											if (node[1] == 1)
											{
												ico[ne, 3] = ico[ie, 4];
											}

											ico[ne, 4] = ico[ne, 3];

											ne = ne + 1;
											ico[ne, 1] = ico[ie, node[1] + 1];
											ico[ne, 2] = nnodes;
											ico[ne, 3] = nnodes - 1;
											ico[ne, 4] = ico[ne, 3];

											// Slot 4 is written before slots 1–3 are overwritten,
											// since it may copy slot 1, and ico[ie,node[1]] is
											// read before slots 2 and 3 change.
											if (node[2] + 1 > 4)
											{
												ico[ie, 4] = ico[ie, 1];
											}

											if (node[2] + 1 <= 4)
											{
												ico[ie, 4] = ico[ie, node[2] + 1];
											}

											ico[ie, 1] = ico[ie, node[1]];
											ico[ie, 2] = nnodes - 1;
											ico[ie, 3] = nnodes;
										}
										else
										{
											// Edges 1 and last meet at corner 1: triangle 2,3,4
											// and corner triangle 1,P1,P2 are added, and the kept
											// quad becomes P1,2,4,P2.
											if (node[2] - node[1] == ico[ie, 0] - 1)
											{
												ne = ne + 1;
												ico[ne, 1] = ico[ie, 2];
												ico[ne, 2] = ico[ie, 3];
												ico[ne, 3] = ico[ie, 4];
												ico[ne, 4] = ico[ne, 3];

												ne = ne + 1;
												ico[ne, 1] = ico[ie, 1];
												ico[ne, 2] = nnodes - 1;
												ico[ne, 3] = nnodes;
												ico[ne, 4] = ico[ne, 3];

												ico[ie, 1] = nnodes - 1;
												ico[ie, 3] = ico[ie, 4];
												ico[ie, 4] = nnodes;
											}
										}

										// These branches add two elements, so the last two rows
										// both get the count and the column-6 marker.
										ico[ne - 1, 0] = 4;
										ico[ne - 1, 6] = 3;
										ico[ne, 0] = 4;
										ico[ne, 6] = 3;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets nodes[node,0] to 0 for nodes inside the block: a vertical line through the node
		/// meets the non-vertical block edges, the first two crossings on their edges bound the
		/// block at that x, and a node between them, over 0.01 from both, is flagged. Example: unit
		/// square and node (0.5,0.5) give crossings (0.5,0) and (0.5,1), and 0.5+0.5−1=0 flags it.
		/// </summary>
		public static void cutelem(int nnodes, ref double[,] nodes, double[] xblk, double[] yblk)
		{
			int node, np, n, m;
			int ndx = 0;
			double x12, y12, e12, x34, y34, d34, x0, y0;
			double smallarea = 0.0;
			double[] xwk = new double[5];
			double[] ywk = new double[5];
			double dax, daw, dh;

			smallarea = 0.01;

			for (node = 1; node <= nnodes; node++)
			{
				// The vertical line x = xnode in a·x + b·y + c form; with it Cramer's rule reduces
				// to x0 = xnode and y0 = the edge's height at that x.
				x34 = 1.0;
				y34 = 0.0;
				d34 = -nodes[node, 1];

				ndx = 0;
				for (np = 1; np <= 4; np++)
				{
					m = np;
					n = np + 1;
					if (np == 4) n = 1;

					// Vertical edges are parallel to the probe line and are skipped; their end
					// corners are still reached through the neighbouring edges.
					if (xblk[m] != xblk[n])
					{
						y12 = (yblk[n] - yblk[m]) / (xblk[n] - xblk[m]);
						x12 = -1.0;
						e12 = yblk[m] - y12 * xblk[m];

						x0 = (y34 * e12 - x12 * d34) / (x34 * x12 - y12 * y34);
						y0 = (d34 * y12 - e12 * x34) / (x34 * x12 - y12 * y34);

						dax = MeshRoutines.d(x0, y0, xblk[m], yblk[m]);
						daw = MeshRoutines.d(x0, y0, xblk[n], yblk[n]);
						dh = MeshRoutines.d(xblk[n], yblk[n], xblk[m], yblk[m]);

						if (dax + daw - dh < smallarea)
						{
							xwk[ndx + 1] = x0;
							ywk[ndx + 1] = y0;
							ndx = ndx + 1;
						}
					}
				}

				dax = MeshRoutines.d(xwk[1], ywk[1], nodes[node, 1], nodes[node, 2]);
				daw = MeshRoutines.d(xwk[2], ywk[2], nodes[node, 1], nodes[node, 2]);
				dh = MeshRoutines.d(xwk[2], ywk[2], xwk[1], ywk[1]);

				if (dax < smallarea || daw < smallarea) ndx = -1;

				if (dax + daw - dh < smallarea && ndx != -1)
				{
					nodes[node, 0] = 0.0;
				}
			}
		}

		/// <summary>
		/// Average of coordinate j over the ico[iel,0] listed nodes; for a triangle stored as four
		/// nodes the repeated node counts twice.
		/// </summary>
		static double element_centre(int iel, int j, int[,] ico, double[,] nodes)
		{
			double element_centre = 0.0;
			double[] xx;
			int i;

			xx = new double[7];
			element_centre = 0.0;
			for (i = 1; i <= ico[iel, 0]; i++)
			{
				xx[i] = nodes[ico[iel, i], j];
				element_centre += xx[i];
			}
			element_centre = element_centre / ico[iel, 0];

			return element_centre;
		}

		/// <summary>
		/// Marks elements whose centre lies inside the block by cutelem's vertical-line test: iop 7
		/// sets their material to mat_no, iop 9 sets pp to pwp0, and other iop values change
		/// nothing.
		/// </summary>
		public static void assignmat(int iop, int ne, int mat_no, int[,] ico, double pwp0, double[] xblk, double[] yblk, double[,] nodes, ref int[] imat, ref double[] pp)
		{
			int ie, np, n, m, ndx;
			double x12, y12, e12, x34, y34, d34, x0, y0;
			double smallarea = 0.0;
			double xc, yc, dha, dhw, dh;
			double[] xwk = new double[5];
			double[] ywk = new double[5];

			smallarea = 0.01;
			xc = 0.0;
			yc = 0.0;

			for (ie = 1; ie <= ne; ie++)
			{
				// Centres are recomputed only for elements with positive column 6 (genmsh and
				// elemadd write 3); others reuse the previous xc, yc.
				if (ico[ie, 6] > 0)
				{
					xc = element_centre(ie, 1, ico, nodes);
					yc = element_centre(ie, 2, ico, nodes);
				}

				x34 = 1.0;
				y34 = 0.0;
				d34 = -xc;

				ndx = 0;
				for (np = 1; np <= 4; np++)
				{
					m = np;
					n = np + 1;
					if (np == 4) n = 1;

					if (xblk[m] != xblk[n])
					{
						y12 = (yblk[n] - yblk[m]) / (xblk[n] - xblk[m]);
						x12 = -1.0;
						e12 = yblk[m] - y12 * xblk[m];

						x0 = (y34 * e12 - x12 * d34) / (x34 * x12 - y12 * y34);
						y0 = (d34 * y12 - e12 * x34) / (x34 * x12 - y12 * y34);

						dha = MeshRoutines.d(x0, y0, xblk[m], yblk[m]);
						dhw = MeshRoutines.d(x0, y0, xblk[n], yblk[n]);
						dh = MeshRoutines.d(xblk[n], yblk[n], xblk[m], yblk[m]);

						if (dha + dhw - dh < smallarea)
						{
							xwk[ndx + 1] = x0;
							ywk[ndx + 1] = y0;
							ndx = ndx + 1;
						}
					}
				}

				dha = MeshRoutines.d(xwk[1], ywk[1], xc, yc);
				dhw = MeshRoutines.d(xwk[2], ywk[2], xc, yc);
				dh = MeshRoutines.d(xwk[2], ywk[2], xwk[1], ywk[1]);

				if (dha < smallarea || dhw < smallarea) ndx = -1;

				if (dha + dhw - dh < smallarea && ndx != -1)
				{
					if (iop == 7) imat[ie] = mat_no;

					if (iop == 9) pp[ie] = pwp0;
				}
			}
		}

		/// <summary>
		/// Gives boundary codes to nodes on segment 1–2: they are collected (up to 500), pruned by
		/// clean_node, then ix, iy and ixy are set by mat_no; values other than 3, 2, 1, 0, −1, −2
		/// change nothing, and ixy is written only for 3 and 0.
		/// </summary>
		public static void bound(int nnodes, int mat_no, double[,] nodes, double[] xblk, double[] yblk, int ne, int[,] ico, ref int[] ix, ref int[] iy, ref int[] ixy)
		{
			int node, i, n, m;
			int nb = 0;
			double dax, daw, dh, xa, ya;

			nb = 0;
			int[] nbarr = new int[500 + 1];
			double smallarea = 0.0;
			smallarea = 0.01;

			for (node = 1; node <= nnodes; node++)
			{
				xa = nodes[node, 1];
				ya = nodes[node, 2];

				m = 1;
				n = 2;
				dax = d(xa, ya, xblk[m], yblk[m]);
				daw = d(xa, ya, xblk[n], yblk[n]);
				dh = d(xblk[n], yblk[n], xblk[m], yblk[m]);

				// On-segment test: distances to both ends add up to the segment length within
				// 0.01.
				if (dax + daw - dh < smallarea)
				{
					nb++;
					nbarr[nb] = node;
				}
			}

			clean_node(nnodes, ne, xblk, yblk, ico, nodes, ref nb, ref nbarr);

			for (i = 1; i <= nb; i++)
			{
				if (mat_no == 3)
				{
					ix[nbarr[i]] = 0;
					iy[nbarr[i]] = 0;
					ixy[nbarr[i]] = 0;
				}
				else if (mat_no == 2)
				{
					ix[nbarr[i]] = 1;
					iy[nbarr[i]] = 0;
				}
				else if (mat_no == 1)
				{
					ix[nbarr[i]] = 0;
					iy[nbarr[i]] = 1;
				}
				else if (mat_no == 0)
				{
					ix[nbarr[i]] = 1;
					iy[nbarr[i]] = 1;
					ixy[nbarr[i]] = 1;
				}
				else if (mat_no == -1)
				{
					ix[nbarr[i]] = -1;
					iy[nbarr[i]] = 0;
				}
				else if (mat_no == -2)
				{
					ix[nbarr[i]] = -2;
					iy[nbarr[i]] = 0;
				}
			}
		}

		public static void clean_node(int nnodes,
									int ne,
									double[] xblk,
									double[] yblk,
									int[,] ico,
									double[,] nodes,
									ref int nnd,
									ref int[] inode)
		{
			double xc, yc, minx, maxx, miny, maxy, dds;
			int node, n, m, n1, n2, n3, n4;
			int ni = 0;
			int[] irow = new int[5];
			int[] neall = new int[5001];
			double[] x = new double[5];
			double[] y = new double[5];
			double[] dsum = new double[5];
			int idx2, idx3;
			int idx4, idx5;

			idx2 = 0;
			idx3 = 0;
			idx4 = 0;
			idx5 = 0;

			// dds, the distances from element 1's centre to its nodes 1 and 3, sets the size used
			// to widen a thin search box.
			xc = element_centre(1, 1, ico, nodes);
			yc = element_centre(1, 2, ico, nodes);
			dds = d(xc, yc, nodes[ico[1, 1], 1], nodes[ico[1, 1], 2]) + d(xc, yc, nodes[ico[1, 3], 1], nodes[ico[1, 3], 2]);

			// When the line spans less than dds in x (or y), the box runs from its smaller end to
			// that end plus 2·dds, so a vertical or horizontal line still gets a box with width;
			// otherwise it is the line's extent.
			if (Math.Abs(xblk[1] - xblk[2]) < dds)
			{
				minx = Math.Min(xblk[1], xblk[2]);
				maxx = minx + 2.0 * dds;
			}
			else
			{
				minx = Math.Min(xblk[1], xblk[2]);
				maxx = Math.Max(xblk[1], xblk[2]);
			}

			if (Math.Abs(yblk[1] - yblk[2]) < dds)
			{
				miny = Math.Min(yblk[1], yblk[2]);
				maxy = miny + 2.0 * dds;
			}
			else
			{
				miny = Math.Min(yblk[1], yblk[2]);
				maxy = Math.Max(yblk[1], yblk[2]);
			}

			for (n = 1; n <= ne; n++)
			{
				n3 = 0;
				n4 = 0;

				xc = element_centre(n, 1, ico, nodes);
				yc = element_centre(n, 2, ico, nodes);

				// Elements are candidates when their centre is in the box, lower bounds excluded
				// and upper included.
				if (xc > minx && xc <= maxx) n3 = 1;

				if (yc > miny && yc <= maxy) n4 = 1;

				if (n3 == 1 && n4 == 1)
				{
					ni++;
					neall[ni] = n;
				}
			}

			if (ni > 5000) return;

			int _t_ni;
			// Removals are marked −1 in the copy inode2, so every test below still reads the
			// unchanged inode.
			int[] inode2 = new int[500 + 1];

			for (node = 1; node <= nnd; node++)
			{
				inode2[node] = inode[node];
			}

			for (node = 1; node <= ni; node++)
			{
				_t_ni = neall[node];
				n2 = 0;
				idx2 = 0;
				idx3 = 0;

				for (n = 1; n <= 4; n++)
				{
					// Slot 4 repeating one of slots 1–3 marks a triangle (idx3=1) and is not
					// counted.
					if (n == 4)
					{
						if (ico[_t_ni, n] == ico[_t_ni, 1] ||
						   ico[_t_ni, n] == ico[_t_ni, 2] ||
						   ico[_t_ni, n] == ico[_t_ni, 3])
						{
							idx3 = 1;
							continue;
						}
					}

					for (m = 1; m <= nnd; m++)
					{
						if (ico[_t_ni, n] == inode[m]) n2++;
					}
				}

				if (n2 >= 3)
				{
					for (n = 1; n <= 4; n++)
					{
						x[n] = nodes[ico[_t_ni, n], 1];
						y[n] = nodes[ico[_t_ni, n], 2];
						// dsum is a node's distances to both line ends; it equals the line length
						// for a node on the segment and grows as the node lies farther off it.
						dsum[n] = d(x[n], y[n], xblk[1], yblk[1]) + d(x[n], y[n], xblk[2], yblk[2]);
					}

					if (idx3 == 1 && n2 == 3)
					{
						// Triangle with exactly three listed nodes: the one with the largest dsum
						// among slots 1–3 is dropped, slot 3 when neither other is strictly
						// largest.
						idx2 = ico[_t_ni, 3];

						if (dsum[1] > dsum[2] && dsum[1] > dsum[3])
						{
							idx2 = ico[_t_ni, 1];
						}
						else
						{
							if (dsum[2] > dsum[3])
							{
								idx2 = ico[_t_ni, 2];
							}
						}

						for (m = 1; m <= nnd; m++)
						{
							if (inode[m] == idx2) inode2[m] = -1;
						}
					}

					if (idx3 == 0)
					{
						// irow is 1 plus the number of nodes with smaller dsum, so with four
						// distinct sums the farthest gets 4; the nodes ranked 4 and 3 are dropped.
						for (n = 1; n <= 4; n++)
						{
							irow[n] = 1;
							for (n1 = 1; n1 <= 4; n1++)
							{
								if (dsum[n] > dsum[n1]) irow[n] = irow[n] + 1;
							}
						}

						for (n = 1; n <= 4; n++)
						{
							if (irow[n] == 4) idx4 = n;

							if (irow[n] == 3) idx5 = n;
						}

						for (m = 1; m <= nnd; m++)
						{
							if (inode[m] == ico[_t_ni, idx5] || inode[m] == ico[_t_ni, idx4])
							{
								inode2[m] = -1;
							}
						}
					}
				}
			}

			ni = 0;
			for (m = 1; m <= nnd; m++)
			{
				if (inode2[m] >= 0)
				{
					ni++;
					inode[ni] = inode2[m];
				}
			}

			nnd = ni;
		}

		public static void load(int nnodes, double pre1, double pre2, double angle, double[] xblk, double[] yblk, int ne, int[,] ico, double[,] nodes, ref int nl, ref double[,] pl)
		{
			int n, node, node1, nn, index, icount;
			int[] pli = new int[500 + 1];
			int[] inod = new int[500 + 1];
			int[] irow = new int[500 + 1];
			double[] dloa = new double[500 + 1];
			double[] dist = new double[500 + 1];
			double d10, d11, x0, y0, dd;
			double prl, prr, prn, prlm, prrm;
			double smallarea = 0.0;

			double cosa, sina, cosb, sinb;

			smallarea = 1E-2;
			// Scales degrees to radians (the factor is close to π/180).
			angle = 0.017453292500000002 * angle;
			n = 1;
			index = 2;

			dd = d(xblk[index], yblk[index], xblk[n], yblk[n]);
			// (cosa, sina) is the unit direction of 1→2; cosb and sinb are the cosine and sine of
			// that direction's angle minus the load angle.
			cosa = (xblk[index] - xblk[n]) / dd;
			sina = (yblk[index] - yblk[n]) / dd;
			cosb = cosa * Math.Cos(angle) + sina * Math.Sin(angle);
			sinb = sina * Math.Cos(angle) - cosa * Math.Sin(angle);

			icount = 0;

			for (node = 1; node <= nnodes; node++)
			{
				x0 = nodes[node, 1];
				y0 = nodes[node, 2];

				d10 = d(x0, y0, xblk[n], yblk[n]);
				d11 = d(x0, y0, xblk[index], yblk[index]);

				if (d10 + d11 - dd < smallarea)
				{
					icount = icount + 1;
					dloa[icount] = d10;
					inod[icount] = node;
				}
			}

			for (node = 1; node <= icount; node++)
			{
				// Rank is icount minus the number of farther nodes, so distances 3, 1, 2 get ranks
				// 3, 1, 2 and pli comes out sorted ascending.
				irow[node] = icount;
				for (node1 = 1; node1 <= icount; node1++)
				{
					if (dloa[node] < dloa[node1])
					{
						irow[node] = irow[node] - 1;
					}
				}

				pli[irow[node]] = inod[node];
				dist[irow[node]] = dloa[node];
			}

			// Only this line's nodes are cleaned, measured and loaded; earlier lines keep theirs.
			clean_node(nnodes, ne, xblk, yblk, ico, nodes, ref icount, ref pli);

			for (node = 1; node <= icount; node++)
			{
				x0 = nodes[pli[node], 1];
				y0 = nodes[pli[node], 2];

				// Distances are recomputed because clean_node may have dropped entries and shifted
				// the list.
				dist[node] = d(x0, y0, xblk[n], yblk[n]);
			}

			for (node = 1; node <= icount; node++)
			{
				// prlm and prrm integrate the linear pressure by the trapezoid rule over the spans
				// to the previous and next node, and each node takes half of both. Example:
				// uniform pressure 10 with nodes at 0, 1, 2 gives end nodes 5 and the middle node
				// 10.
				prr = pre1 + (pre2 - pre1) / dd * dist[node];

				prl = 0;
				prn = 0;
				prlm = 0;
				prrm = 0;

				if (node > 1)
				{
					prl = pre1 + (pre2 - pre1) / dd * dist[node - 1];
					prlm = 0.5 * (prr + prl) * (dist[node] - dist[node - 1]);
				}

				if (node < icount)
				{
					prn = pre1 + (pre2 - pre1) / dd * dist[node + 1];
					prrm = 0.5 * (prr + prn) * (dist[node + 1] - dist[node]);
				}

				// A node already in pl reuses its row and nl steps back, so loads from several
				// lines add up on one row.
				nl = nl + 1;
				node1 = nl;

				for (nn = 1; nn <= nl - 1; nn++)
				{
					if (pl[nn, 1] == pli[node])
					{
						node1 = nn;
						nl = nl - 1;
					}
				}

				pl[node1, 1] = pli[node];
				// The force enters columns 2 and 4 as (sinb, −cosb); with angle 0 that is the unit
				// normal found by turning the 1→2 direction 90° clockwise.
				pl[node1, 2] = pl[node1, 2] + (0.5 * (prlm + prrm)) * sinb;
				pl[node1, 4] = pl[node1, 4] - (0.5 * (prlm + prrm)) * cosb;
			}
		}

		/// <summary>
		/// Adds two-node line elements along segment 1–2 through the nodes on it, sorted by
		/// distance from point 1; at most 100 nodes fit the work arrays.
		/// </summary>
		public static void beamelem(int mat_no, ref int ne, int nnodes, int netype, double[] xblk, double[] yblk, double[,] nodes, ref int[,] ico, ref int[] imat, ref int[] ietype, ref int[] ixy, ref int[] nvar)
		{
			int node, i, nn1, n, m;
			double dax, daw, dh, xa, ya;
			double smallarea = 0.0;
			int icount = 100;
			double[] dist = new double[1 + icount];
			int[] inod = new int[1 + icount];
			int[] irow = new int[1 + icount];
			int[] pli = new int[1 + icount];

			smallarea = 1E-2;
			nn1 = 1;
			n = 2;
			dh = d(xblk[n], yblk[n], xblk[nn1], yblk[nn1]);

			icount = 0;
			for (node = 1; node <= nnodes; node++)
			{
				xa = nodes[node, 1];
				ya = nodes[node, 2];
				dax = d(xa, ya, xblk[nn1], yblk[nn1]);
				daw = d(xa, ya, xblk[n], yblk[n]);

				if (dax + daw - dh < smallarea)
				{
					icount = icount + 1;
					dist[icount] = dax;
					inod[icount] = node;
				}
			}

			for (i = 1; i <= icount; i++)
			{
				irow[i] = icount;
				for (m = 1; m <= icount; m++)
				{
					if (dist[i] < dist[m]) irow[i] = irow[i] - 1;
				}

				pli[irow[i]] = inod[i];
			}

			// netype 19 makes one element from the nearest to the farthest node; netype 9 sets
			// nvar 4 and ixy 1 on each node and chains icount−1 elements between consecutive
			// nodes; other types add nothing.
			if (netype == 19)
			{
				ne = ne + 1;
				ietype[ne] = netype;
				imat[ne] = mat_no;
				ico[ne, 0] = 2;
				ico[ne, 1] = pli[1];
				ico[ne, 2] = pli[icount];
				ico[ne, 3] = 0;
				ico[ne, 4] = 0;
			}
			else
			{
				if (netype == 9)
				{
					for (i = 1; i <= icount; i++)
					{
						nvar[pli[i]] = 4;
						ixy[pli[i]] = 1;
					}

					for (i = 1; i <= icount - 1; i++)
					{
						ne = ne + 1;
						ietype[ne] = netype;
						imat[ne] = mat_no;
						ico[ne, 0] = 2;
						ico[ne, 1] = pli[i];
						ico[ne, 2] = pli[i + 1];
						ico[ne, 3] = 0;
						ico[ne, 4] = 0;
					}
				}
			}
		}

		/// <summary>
		/// Sets x (mat_no 1) or y (mat_no 2) of every node within 0.01 of segment 1–2 to xycoor;
		/// other mat_no values move nothing.
		/// </summary>
		public static void linemove(int nnodes, int mat_no, double xycoor, double[] xblk, double[] yblk, ref double[,] nodes)
		{
			int node, m;
			int n = 0;
			double x0, y0, dax, daw, dh;
			double smallarea = 0.0;
			smallarea = 1E-2;

			for (node = 1; node <= nnodes; node++)
			{
				x0 = nodes[node, 1];
				y0 = nodes[node, 2];
				m = 1;
				n = 2;
				dax = d(x0, y0, xblk[m], yblk[m]);
				daw = d(x0, y0, xblk[n], yblk[n]);
				dh = d(xblk[n], yblk[n], xblk[m], yblk[m]);

				if (dax + daw - dh < smallarea)
				{
					if (mat_no == 1) nodes[node, 1] = xycoor;

					if (mat_no == 2) nodes[node, 2] = xycoor;
				}
			}

			return;
		}

		/// <summary>
		/// Euclidean distance, e.g. (0,0) to (3,4) gives 5.
		/// </summary>
		public static double d(double x1, double y1, double x2, double y2)
		{
			double d = Math.Pow((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1), 0.5);
			return d;
		}

		/// <summary>
		/// Fills pore pressure for elements whose pp is still within ±0.001: the water level at the
		/// centre's x is interpolated from watbl rows 0..nwatbl (x in column 1, level in column 2,
		/// x ascending), and pp becomes depth below that level times unitww.
		/// </summary>
		public static void pwp(int ne, int nwatbl, double unitww, double[,] watbl, ref double[] pp, int[,] ico, double[,] nodes)
		{
			int node, n;
			double xc, yc, dw, zwat;
			double dep = 0.0;
			double tolppr = 0.001;

			for (node = 1; node <= ne; node++)
			{
				if (!(pp[node] > tolppr || pp[node] < -tolppr))
				{
					xc = element_centre(node, 1, ico, nodes);
					yc = element_centre(node, 2, ico, nodes);

					for (n = 1; n <= nwatbl; n++)
					{
						if (xc <= watbl[n, 1])
						{
							// Equal x in two consecutive table points would divide by zero; the
							// message is printed and the routine returns, leaving later elements
							// untouched.
							if (watbl[n, 1] == watbl[n - 1, 1])
							{
								Console.WriteLine(" Data error in water table no = {0}", n);
								return;
							}

							// Example: points (0,10) and (10,0) with centre (5,2) give dw=−1,
							// zwat=5, depth 3 and pp = 3·unitww. Centres above the water level, or
							// past the last table x, keep their pp.
							dw = (watbl[n, 2] - watbl[n - 1, 2]) / (watbl[n, 1] - watbl[n - 1, 1]);
							zwat = watbl[n - 1, 2] + dw * (xc - watbl[n - 1, 1]);
							dep = 0;
							if (zwat - yc > 0.0) dep = zwat - yc;

							if (dep > 0.0)
							{
								pp[node] = dep * unitww;
							}
							// the first segment that reaches past the centre holds it
							break;
						}
					}
				}
			}
		}
	}
}

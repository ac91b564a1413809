using System;

namespace S2d05
{
	class FemRoutines
	{
		//		==================================
		//		=== Mohr-Coulomb failure prism =====
		//		==================================

		public static double yld_mcd(int imodel, double frict, double strj1)
		{
			//		--- determines the biaxial yield intercept for the Drucker-Prager/Mohr-Coul
			//		--- imode = 1 mean-span/outside (not to be used here)
			//		---          2 mean-span/inside (not to be used here, rotation by 180 degs)
			//		---          3 mean-stress/inside
			//		---          4 mean-stress/outside

			double sr3, frirad, sinfri, yld_mcd;

			sr3 = Math.Sqrt(3.0);
			// 0.017453292 converts degrees to radians, so frict is given in degrees.
			frirad = frict * 0.017453292;
			sinfri = Math.Sin(frirad);
			yld_mcd = 0.0;

			if (imodel == 3)
			{
				yld_mcd = strj1 * sinfri;
			}
			if (imodel == 4)
			{
				// Same form as the hydrostatic term that flvect uses for imodel 4, so the two stay
				// consistent.
				yld_mcd = 6.0 * strj1 * sinfri / (sr3 * (3.0 - sinfri));
			}
			return yld_mcd;
		}



		/// <summary>
		/// Clips tensile normal stresses at tensionCutoff and then scales the in-plane stress back
		/// toward the yield surface. Arrays are 1-based: [1] and [2] are in-plane normals, [3] is
		/// shear, [4] is the out-of-plane normal.
		/// </summary>
		public static void rfact2(int imodel, double emu, double pa, double frict, double uniyld, double[] sige)
		{
			//		--- this subroutine determines scaling factors for to apply
			//		--- uniyld= true uniaxial yield stress.

			int i;
			double[] aa1 = new double[5];
			double[] flowa = new double[5];
			double cfri, ratio;
			double denum = 0.01;
			double tensionCutoff = 0.0;
			double yield = 0.0;
			for (i = 1; i <= 4; i++)
			{
				aa1[i] = sige[i];
			}
			double unid1, unid2;
			unid1 = 0.0;
			unid2 = 0.0;
			// For imodel 4, tensionCutoff stays 0, so any positive in-plane normal stress is cut to
			// zero.
			if (imodel == 1 || imodel == 2) tensionCutoff = uniyld;
			if (imodel == 3) tensionCutoff = uniyld / Math.Cos(frict * 0.017453292);
			if (aa1[1] > tensionCutoff) { unid1 = aa1[1] - tensionCutoff; aa1[1] = tensionCutoff; }
			if (aa1[2] > tensionCutoff) { unid2 = aa1[2] - tensionCutoff; aa1[2] = tensionCutoff; }
			// The clipped excess, times emu, is moved into component 4 so that the out-of-plane
			// stress reflects the release.
			if (unid1 > 0.0 || unid2 > 0.0)
			{
				//				=== unphysical stress. set it aside into stress #4
				aa1[4] = aa1[4] - emu * (unid1 + unid2);
			}
			if (unid1 > 0.0 && unid2 > 0.0)
			{
				//				=== both in tension, set the shear stress to zero
				aa1[3] = 0.0;
			}
			//		=== now find the scaling factor and scale the stresses downwards
			double sm = (aa1[1] + aa1[2] + aa1[4]) / 3.0;
			flvect(1, imodel, aa1, frict, ref flowa, ref yield);
			double target = uniyld - yld_mcd(imodel, frict, sm);
			// f and target both have the same pressure term removed, so only the deviatoric parts
			// are compared.
			double f = yield - yld_mcd(imodel, frict, sm);
			//			=== check for small dif. between yield condition and
			//			=== to avoid division by zero. f could be 0, if stresses are the same
			//			=== within 0.001
			if (!(f <= denum || Math.Abs(f - target) < denum))
			{
				// The ratio is clamped to [0,1], so stresses are only ever shrunk, never amplified
				// or flipped.
				ratio = target / f;
				if (ratio < 0.0) ratio = 0.0;
				if (ratio > 1.0) ratio = 1.0;
				// the following calculation ensures that the we do not
				// invert the order of magnitude of the principal stresses; and
				// and scaling for all stress components
				cfri = 0.5;
				// dum holds the new aa1[2] because aa1[1] is overwritten before it could be used.
				// This keeps the sum aa1[1]+aa1[2] and scales the difference by ratio. Example:
				// 10 and 2 with ratio 0.5 become 8 and 4; the sum stays 12 and the difference
				// drops from 8 to 4.
				double dum = cfri * ((1.0 - ratio) * aa1[1] + (1.0 + ratio) * aa1[2]);
				aa1[1] = cfri * ((1.0 + ratio) * aa1[1] + (1.0 - ratio) * aa1[2]);
				aa1[2] = dum;
				aa1[3] = aa1[3] * ratio;
			}
			for (int i2 = 1; i2 <= 4; i2++)
			{
				sige[i2] = aa1[i2];
			}
		}
		//		==================================
		//		=== Mohr-Coulomb failure prism =====
		//		==================================


		public static void gaussp(int iop, int ie, ref int ngauss)
		{
			//		--- pick the number of gauss points for reduced integration
			//		--- 2nd and 3rd choices are for full integration shear effects
			if (iop == 1)
			{
				ngauss = 2;
				if (ie == 1 || ie == 2 || ie == 0 || ie == 10) ngauss = 3;
				if (ie == 4) ngauss = 7;
			}
			else if (iop == 2)
			{
				ngauss = 1;
				if (ie == 5 || ie == 11) ngauss = 4;
				if (ie == 0 || ie == 10) ngauss = 9;
				if (ie == 4) ngauss = 7;
				if (ie == 1 || ie == 2) ngauss = 12;
				if (ie == 6 || ie == 7 || ie == 8) ngauss = 8;
			}
		}


		/// <summary>
		/// 4-node bilinear quad. dh and dv are the shape-function derivatives with respect to s and
		/// t, nodes 1-4 counterclockwise from (-1,-1). Only the nonzero entries of b are written,
		/// so the caller must pass b zeroed.
		/// </summary>
		public static void bliso(double s, double t, double[] xx, double[] yy, ref double det, ref double[,] b)
		{
			//     --- evaluate the strain-displacement relationship for
			//     --- quad (assume plane stress)
			//	   --- b(eps)=b*pelem_final (strain-increment-displ-increment)

			int i, j, k;
			double[] dh = new double[5];
			double[] dv = new double[5];
			double[,] dend1 = new double[3, 3];
			double[,] d1inv = new double[3, 3];

			dh[1] = -(1.0 - t) / 4.0;
			dh[2] = (1.0 - t) / 4.0;
			dh[3] = (1.0 + t) / 4.0;
			dh[4] = -(1.0 + t) / 4.0;
			dv[1] = -(1.0 - s) / 4.0;
			dv[2] = -(1.0 + s) / 4.0;
			dv[3] = (1.0 + s) / 4.0;
			dv[4] = (1.0 - s) / 4.0;
			for (i = 1; i <= 4; i++)
			{
				dend1[1, 1] = dend1[1, 1] + dh[i] * xx[i];
				dend1[1, 2] = dend1[1, 2] + dh[i] * yy[i];
				dend1[2, 1] = dend1[2, 1] + dv[i] * xx[i];
				dend1[2, 2] = dend1[2, 2] + dv[i] * yy[i];
			}
			// det is the Jacobian determinant, which the caller uses as the area scale at this
			// point. A zero det, from a degenerate element, makes d1inv infinite or NaN.
			det =
			  dend1[1, 1] * dend1[2, 2] -
			  dend1[1, 2] * dend1[2, 1];
			d1inv[1, 1] = dend1[2, 2] / det;
			d1inv[1, 2] = -dend1[1, 2] / det;
			d1inv[2, 1] = -dend1[2, 1] / det;
			d1inv[2, 2] = dend1[1, 1] / det;
			// Columns 2j-1 and 2j are the x and y displacements of node j. Rows are eps_x, eps_y
			// and gamma_xy.
			for (j = 1; j <= 4; j++)
			{
				k = 2 * j - 1;
				b[1, k] = d1inv[1, 1] * dh[j] + d1inv[1, 2] * dv[j];
				b[3, k] = d1inv[2, 1] * dh[j] + d1inv[2, 2] * dv[j];
				b[2, k + 1] = b[3, k];
				b[3, k + 1] = b[1, k];
			}

		}

		/// <summary>
		/// 8-node serendipity quad. Corners are 1-4 and midside nodes are 5-8. b needs the same
		/// zeroing as in bliso.
		/// </summary>
		public static void bqiso(double s, double t, double[] xx, double[] yy, ref double det, ref double[,] b)
		{
			//     --- evaluate the strain-displacement relationship for
			//     --- quad (assume plane stress)
			//	   --- b(eps)=b*pelem_final (strain-increment-displ-increment)

			int i, j, k;
			double[] dh = new double[9];
			double[] dv = new double[9];
			double[,] dend1 = new double[3, 3];
			double[,] d1inv = new double[3, 3];

			dh[1] = (1.0 - t) * (2.0 * s + t) / 4.0;
			dh[2] = (1.0 - t) * (2.0 * s - t) / 4.0;
			dh[3] = (1.0 + t) * (2.0 * s + t) / 4.0;
			dh[4] = (1.0 + t) * (2.0 * s - t) / 4.0;
			dh[5] = -s * (1.0 - t);
			dh[6] = (1.0 - t * t) / 2.0;
			dh[7] = -s * (1.0 + t);
			dh[8] = -(1.0 - t * t) / 2.0;
			dv[1] = (1.0 - s) * (s + 2.0 * t) / 4.0;
			dv[2] = -(1.0 + s) * (s - 2.0 * t) / 4.0;
			dv[3] = (1.0 + s) * (s + 2.0 * t) / 4.0;
			dv[4] = -(1.0 - s) * (s - 2.0 * t) / 4.0;
			dv[5] = -(1.0 - s * s) / 2.0;
			dv[6] = -t * (1.0 + s);
			dv[7] = (1.0 - s * s) / 2.0;
			dv[8] = -t * (1.0 - s);
			for (i = 1; i <= 8; i++)
			{
				dend1[1, 1] = dend1[1, 1] + dh[i] * xx[i];
				dend1[1, 2] = dend1[1, 2] + dh[i] * yy[i];
				dend1[2, 1] = dend1[2, 1] + dv[i] * xx[i];
				dend1[2, 2] = dend1[2, 2] + dv[i] * yy[i];
			}
			det =
			  dend1[1, 1] * dend1[2, 2] -
			  dend1[1, 2] * dend1[2, 1];
			d1inv[1, 1] = dend1[2, 2] / det;
			d1inv[1, 2] = -dend1[1, 2] / det;
			d1inv[2, 1] = -dend1[2, 1] / det;
			d1inv[2, 2] = dend1[1, 1] / det;
			for (j = 1; j <= 8; j++)
			{
				k = 2 * j - 1;
				b[1, k] = d1inv[1, 1] * dh[j] + d1inv[1, 2] * dv[j];
				b[3, k] = d1inv[2, 1] * dh[j] + d1inv[2, 2] * dv[j];
				b[2, k + 1] = b[3, k];
				b[3, k + 1] = b[1, k];
			}

		}

		/// <summary>
		/// 6-node triangle in area coordinates s, t and st = 1-s-t, with corner and midside nodes
		/// alternating.
		/// </summary>
		public static void bqtri(double s, double t, double[] xx, double[] yy, ref double det, ref double[,] b)
		{
			//     --- evaluate the strain-displacement relationship for
			//     --- 6-node triangle (assume plane stress)
			//	   --- b(eps)=b*pelem_final (strain-increment-displ-increment)

			int i, j, k;
			double st;
			double[] dh = new double[9];
			double[] dv = new double[9];
			double[,] dend1 = new double[3, 3];
			double[,] d1inv = new double[3, 3];

			st = 1.0 - s - t;
			dh[1] = 1.0 - 4.0 * st;
			dh[2] = 4.0 * (st - s);
			dh[3] = -1.0 + 4.0 * s;
			dh[4] = 4.0 * t;
			dh[5] = 0.0;
			dh[6] = -4.0 * t;
			dv[1] = 1.0 - 4.0 * st;
			dv[2] = -4.0 * s;
			dv[3] = 0.0;
			dv[4] = 4.0 * s;
			dv[5] = -1.0 + 4.0 * t;
			dv[6] = 4.0 * (st - t);
			for (i = 1; i <= 6; i++)
			{
				dend1[1, 1] = dend1[1, 1] + dh[i] * xx[i];
				dend1[1, 2] = dend1[1, 2] + dh[i] * yy[i];
				dend1[2, 1] = dend1[2, 1] + dv[i] * xx[i];
				dend1[2, 2] = dend1[2, 2] + dv[i] * yy[i];
			}
			det =
			  dend1[1, 1] * dend1[2, 2] -
			  dend1[1, 2] * dend1[2, 1];
			d1inv[1, 1] = dend1[2, 2] / det;
			d1inv[1, 2] = -dend1[1, 2] / det;
			d1inv[2, 1] = -dend1[2, 1] / det;
			d1inv[2, 2] = dend1[1, 1] / det;

			for (j = 1; j <= 6; j++)
			{
				k = 2 * j - 1;
				b[1, k] = d1inv[1, 1] * dh[j] + d1inv[1, 2] * dv[j];
				b[3, k] = d1inv[2, 1] * dh[j] + d1inv[2, 2] * dv[j];
				b[2, k + 1] = b[3, k];
				b[3, k + 1] = b[1, k];
			}

		}

		/// <summary>
		/// Adds body-force nodal loads for the 8-node quad at one Gauss point. Only the even (y)
		/// entries change, so loading is purely vertical, and a positive unitw pushes in -y.
		/// </summary>
		public static void dload8(double es, double et, double unitw, double wi, double wj, ref double det, ref double[] pelem0)
		{
			//     --- pelem0(18)=pelem0 +dload8    body force quad 8-9 [in(+y set to negative value for gravity]

			double w1 = -(1.0 - es) * (1.0 - et) * (1.0 + es + et) / 4;
			double w2 = -(1.0 + es) * (1.0 - et) * (1.0 - es + et) / 4;
			double w3 = -(1.0 + es) * (1.0 + et) * (1.0 - es - et) / 4;
			double w4 = -(1.0 - es) * (1.0 + et) * (1.0 + es - et) / 4;
			double w5 = (1.0 - es * es) * (1.0 - et) / 2;
			double w6 = (1.0 - et * et) * (1.0 + es) / 2;
			double w7 = (1.0 - es * es) * (1.0 + et) / 2;
			double w8 = (1.0 - et * et) * (1.0 - es) / 2;
			double un = -unitw;
			double coef = un * det * wi * wj;
			pelem0[2] = pelem0[2] + coef * w1;
			pelem0[4] = pelem0[4] + coef * w2;
			pelem0[6] = pelem0[6] + coef * w3;
			pelem0[8] = pelem0[8] + coef * w4;
			pelem0[10] = pelem0[10] + coef * w5;
			pelem0[12] = pelem0[12] + coef * w6;
			pelem0[14] = pelem0[14] + coef * w7;
			pelem0[16] = pelem0[16] + coef * w8;
		}

		public static void dload6(double es, double et, double unitw, double wi, double wj, ref double det, ref double[] pelem0)
		{
			//     --- pelem0(18)=pelem0 +dload6    body force triangle 6-8 [in(+y set to negative value for gravity]

			double w1, w2, w3, w4, w5, w6, coef;

			w1 = 1.0 - es - et;
			// w1 is the third area coordinate, not a nodal function. The six nodal weights are w2
			// to w7.
			w2 = -w1 * (1.0 - 2 * w1);
			w3 = 4 * es * w1;
			w4 = -es * (1.0 - 2.0 * es);
			w5 = 4 * es * et;
			w6 = -et * (1.0 - 2.0 * et);
			var w7 = 4.0 * et * w1;
			double un = -unitw;
			// Triangle rules carry a single weight per point, so wj does not enter coef.
			coef = un * det * wi;
			pelem0[2] = pelem0[2] + coef * w2;
			pelem0[4] = pelem0[4] + coef * w3;
			pelem0[6] = pelem0[6] + coef * w4;
			pelem0[8] = pelem0[8] + coef * w5;
			pelem0[10] = pelem0[10] + coef * w6;
			pelem0[12] = pelem0[12] + coef * w7;
		}

		public static void dload4(double es, double et, double unitw, double wi, double wj, ref double det, ref double[] pelem0)
		{
			//     --- pelem0(18)=pelem0 +dload4    body force quad 2-4 [in(+y set to negative value for gravity]

			double w1 = (1.0 - es) * (1.0 - et) / 4;
			double w2 = (1.0 + es) * (1.0 - et) / 4;
			double w3 = (1.0 + es) * (1.0 + et) / 4;
			double w4 = (1.0 - es) * (1.0 + et) / 4;
			double un = -unitw;
			double coef = un * det * wi * wj;
			pelem0[2] = pelem0[2] + coef * w1;
			pelem0[4] = pelem0[4] + coef * w2;
			pelem0[6] = pelem0[6] + coef * w3;
			pelem0[8] = pelem0[8] + coef * w4;
		}

		/// <summary>
		/// Splits a beam's weight equally between the vertical DOF of its two nodes, entries 3 and
		/// 6. These are assigned, not accumulated.
		/// </summary>
		public static void dload1(double unitw, double area, double ddl, double rba, ref double[] pelem0)
		{
			//     --- pelem0(12)=pelem0 +dload1     body force beam 1 [in(+y set to negative value for gravity]

			double pload = unitw * area * ddl;
			pelem0[3] = -0.5 * pload * rba;
			pelem0[6] = -0.5 * pload * rba;
			return;
		}

		/// <summary>
		/// Fills only the nonzero terms of the rotation matrix. iop 1 and iop 2 differ in the sign
		/// of the cosine terms, and any other iop leaves the off-diagonals untouched. Coincident
		/// nodes give ddl = 0 and NaN entries.
		/// </summary>
		public static void beam1g(int iop, double[] xx, double[] yy, ref double ddl, ref double[,] tr2)
		{
			//     --- geometric parameters of arbitrarily oriented beam element

			double sinth, costh;
			ddl = Math.Sqrt((xx[2] - xx[1]) * (xx[2] - xx[1]) +
				  (yy[2] - yy[1]) * (yy[2] - yy[1]));
			sinth = (yy[2] - yy[1]) / ddl;
			costh = (xx[2] - xx[1]) / ddl;

			tr2[1, 1] = sinth;
			tr2[2, 2] = 1.0;
			tr2[3, 3] = sinth;
			tr2[4, 4] = sinth;
			tr2[5, 5] = 1.0;
			tr2[6, 6] = sinth;
			if (iop == 2)
			{
				tr2[1, 3] = costh;
				tr2[3, 1] = -costh;
				tr2[4, 6] = costh;
				tr2[6, 4] = -costh;
				return;
			}
			if (iop == 1)
			{
				tr2[1, 3] = -costh;
				tr2[3, 1] = costh;
				tr2[4, 6] = -costh;
				tr2[6, 4] = costh;
			}
		}

		public static void trussg(int iel, double[] xx, double[] yy, ref double[,] tr1, ref double ddl)
		{
			double sinth, costh;
			ddl = Math.Sqrt((xx[2] - xx[1]) * (xx[2] - xx[1]) +
				  (yy[2] - yy[1]) * (yy[2] - yy[1]));
			// Only a message is printed. Execution continues, and the divisions below then give
			// NaN or infinity.
			if (ddl == 0.0) Console.WriteLine(" error: length = 0.0 for element {0}", iel);
			sinth = (yy[2] - yy[1]) / ddl;
			// The cosine uses x1 - x2, opposite in sign to beam1g.
			costh = (xx[1] - xx[2]) / ddl;
			for (int i = 1; i <= 4; i++) tr1[i, i] = sinth;
			tr1[1, 2] = costh;
			tr1[3, 4] = costh;
			tr1[2, 1] = -costh;
			tr1[4, 3] = -costh;
		}

		/// <summary>
		/// Rotates the in-plane stress by direction cosines tl and tm. The out-of-plane component
		/// [4] is left unchanged.
		/// </summary>
		public static void sigrot(double tl, double tm, ref double[] aa1)
		{
			double s11 = tl * tl * aa1[1] + tm * tm * aa1[2] - 2.0 * tl * -tm * aa1[3];
			double s22 = tl * tl * aa1[2] + tm * tm * aa1[1] + 2.0 * tl * -tm * aa1[3];
			double s12 = tl * -tm * (aa1[1] - aa1[2]) + aa1[3] * (tl * tl - tm * tm);
			aa1[1] = s11;
			aa1[2] = s22;
			aa1[3] = s12;
		}


		/// <summary>
		/// Plane-strain compliance from shear modulus g and bulk modulus b, which is the inverse of
		/// d2strn. Example: g = b = 1 gives c11 = 7/16, inverting dd11 = 7/3 and dd12 = 1/3.
		/// </summary>
		public static void c2strn(double g, double b, double[,] c)
		{
			int i, j;
			for (i = 0; i <= 3; i++)
			{
				for (j = 0; j <= 3; j++)
				{
					c[i, j] = 0.0;
				}
			}
			double det = 2.0 * g * (2.0 * g + 6.0 * b);
			c[1, 1] = (4.0 * g + 3.0 * b) / det;
			c[2, 1] = (2.0 * g - 3.0 * b) / det;
			c[1, 2] = c[2, 1];
			c[2, 2] = c[1, 1];
			c[3, 3] = 1.0 / g;
		}

		public static void dpstrs(double e, double anu, double th, double[,] dd)
		{
			int i, j;
			for (i = 0; i <= 3; i++)
			{
				for (j = 0; j <= 3; j++)
				{
					dd[i, j] = 0.0;
				}
			}
			// th scales the matrix by thickness. anu must stay below 1.
			double c = e * th / (1.0 - anu * anu);
			dd[1, 1] = c;
			dd[2, 1] = c * anu;
			dd[1, 2] = dd[2, 1];
			dd[2, 2] = c;
			dd[3, 3] = c * (1.0 - anu) / 2.0;
		}

		public static void dpstrn(double e, double anu, double[,] dd)
		{
			int i, j;
			for (i = 0; i <= 3; i++)
			{
				for (j = 0; j <= 3; j++)
				{
					dd[i, j] = 0.0;
				}
			}
			// This diverges as anu approaches 0.5.
			double c = e / (1.0 + anu) / (1.0 - 2.0 * anu);
			dd[1, 1] = c * (1.0 - anu);
			dd[2, 1] = c * anu;
			dd[1, 2] = dd[2, 1];
			dd[2, 2] = dd[1, 1];
			dd[3, 3] = e / (1.0 + anu) / 2.0;
		}

		public static void d2strn(double g, double b, double[,] dd)
		{
			for (int i = 0; i <= 3; i++)
			{
				for (int j = 0; j <= 3; j++)
				{
					dd[i, j] = 0.0;
				}
			}
			dd[1, 1] = (4.0 * g + 3.0 * b) / 3.0;
			dd[2, 1] = (-2.0 * g + 3.0 * b) / 3.0;
			dd[1, 2] = dd[2, 1];
			dd[2, 2] = dd[1, 1];
			dd[3, 3] = g;
		}

		//		======================================
		//		=== plasticity and failure criteria
		//		=== vector specific component routines
		//		======================================

		public static void flvect(int iop, int imodel, double[] sigv, double frict, ref double[] flowa, ref double yield)
		{
			//     --- determines the yield function or yield vector for these
			//     --- yield condition
			//     ---       imodel   1 = von mises
			//     ---                2 = tresca
			//     ---                3 = mcd
			//     ---                4 = mcd (outer)
			//     --- and load component determines the proper plane which is
			//     --- necessary for mcd yield cond.

			double[] sig = new double[5];
			double[] dev = new double[5];
			double[] dev2 = new double[5];
			double[] dev3 = new double[5];
			double hyd, dj2, dj3;
			// The ss3 initial value is always replaced below.
			double ss3 = -0.999;
			double sr3 = Math.Sqrt(3.0);
			double dx1 = 0.0;
			double dx2 = 0.0;
			//     calculate deviatoric invariants ..
			hyd = (sigv[1] + sigv[2] + sigv[4]) / 3.0;
			sig[1] = sigv[1] - hyd;
			sig[2] = sigv[2] - hyd;
			sig[3] = sigv[3];
			sig[4] = sigv[4] - hyd;
			dj2 = sig[3] * sig[3] + 0.5 * (sig[1] * sig[1] + sig[2] * sig[2] + sig[4] * sig[4]);
			dj3 = sig[4] * (sig[4] * sig[4] - dj2);
			dx1 = Math.Sqrt(dj2);
			// With a hydrostatic state, dj2 = 0 and the Lode angle is set to 0 to avoid dividing
			// by zero.
			if (dj2 != 0.0)
			{
				ss3 = -1.50 * sr3 * dj3 / dx1 / dj2;
				if (ss3 > 1.0) ss3 = 1.0;
			}
			else
			{
				ss3 = 0.0;
			}
			// Clamping keeps Asin within its domain, so theta stays in [-30, 30] degrees.
			if (ss3 > 1.0) ss3 = 1.0;
			if (ss3 < -1.0) ss3 = -1.0;
			double theta = Math.Asin(ss3) / 3.0;
			//     --- four different yield vectors
			if (imodel == 1)
			{
				//     --- assume that this is mises for now and no hydrostatic
				yield = 2.0 * Math.Cos(theta) * dx1;
			}
			else if (imodel == 2)
			{
				//     --- tresca; imagine a horizontal hexagonal cylinder
				yield = sr3 * dx1;
			}
			else if (imodel == 3)
			{
				//     --- cheap mohr/coulomb
				double stanth = frict * 0.017453292;
				double sinfri = Math.Sin(stanth);
				yield = hyd * sinfri + dx1 * (Math.Cos(theta) - Math.Sin(theta) * sinfri / sr3);
			}
			else if (imodel == 4)
			{
				//     --- cheap mohr/coulomb
				double stanth = frict * 0.017453292;
				double sinfri = Math.Sin(stanth);
				yield = 6.0 * hyd * sinfri / (sr3 * (3.0 - sinfri)) + dx1;
			}
			// iop 1 returns the yield value only and leaves flowa unchanged.
			if (iop == 1) return;
			//	   --- for newton-raphson skip over the rest
			if (dx1 == 0.0) return;
			//	   --- assume that flow vector and dev vector are same within k/mcd yield conditions
			int ncomp = 4;
			double tantha = Math.Tan(theta);
			double tanth3 = Math.Tan(3.0 * theta);
			double sintha = Math.Sin(theta);
			double costha = Math.Cos(theta);
			double cos3th = Math.Cos(3.0 * theta);
			dev[1] = 1.0;
			dev[2] = 1.0;
			dev[3] = 0.0;
			dev[4] = 1.0;
			for (int i = 1; i <= ncomp; i++) dev2[i] = 0.5 * sig[i] / dx1;
			dev2[3] = sig[3] / dx1;
			dev3[1] = sig[2] * sig[4] + dj2 / 3.0;
			dev3[2] = sig[1] * sig[4] + dj2 / 3.0;
			dev3[3] = -2.0 * sig[3] * sig[4];
			dev3[4] = sig[1] * sig[2] - sig[3] * sig[3] + dj2 / 3.0;
			double ddx1 = 0.0;
			double ddx3 = 0.0;
			switch (imodel)
			{
				case 1:
					dx2 = 0.0;
					// Near the +/-30 degree corners cos3th goes to 0. The corner derivative is
					// therefore used from 29 degrees onward instead of dividing.
					double deg = Math.Abs(theta * 57.29577951308);
					if (deg >= 29.0)
					{
						ddx1 = sr3;
						ddx3 = 0.0;
					}
					else
					{
						ddx1 = 2.0 * costha * (1.0 + tantha * tanth3);
						ddx3 = sr3 * sintha / (dj2 * cos3th);
					}
					break;
				case 2:
					dx2 = 0.0;
					ddx1 = sr3;
					ddx3 = 0.0;
					break;
				case 3:
					dx2 = Math.Sin(frict * 0.017453292) / 3.0;
					deg = Math.Abs(theta * 57.29577951308);
					if (deg >= 29.0)
					{
						ddx3 = 0.0;
						double tet = 1.0;
						// The corner branch is chosen by the sign of theta.
						if (theta > 0.0) tet = -1.0;
						ddx1 = 0.5 * (sr3 + tet * dx2 * sr3);
					}
					else
					{
						ddx1 = costha * (1.0 + tantha * tanth3 + dx2 * (tanth3 - tantha) * sr3);
						ddx3 = (sr3 * sintha + 3.0 * dx2 * costha) / (2.0 * dj2 * cos3th);
					}
					break;
				case 4:
					double stanth = frict * 0.017453292;
					double sinfri = Math.Sin(stanth);
					dx2 = 2.0 * sinfri / (sr3 * (3.0 - sinfri));
					ddx1 = 1.0;
					ddx3 = 0.0;
					break;
			}
			//     --- the return vector ..
			for (int i = 1; i <= ncomp; i++) flowa[i] = dx2 * dev[i] + ddx1 * dev2[i] + ddx3 * dev3[i];
		}

		/// <summary>
		/// Computes D*flowa into dvect and the plastic denominator hards + flowa'*D*flowa. emu is
		/// Poisson's ratio, and 0.5 divides by zero.
		/// </summary>
		public static void flowpl(double gmod, double emu, double hards,ref double denom,double[] flowa, double[] dvect)
		{
			int ncomp = 4;
			double temp4 = gmod * (1.0 + emu) * 2.0;
			// temp is 2G. bulk is lambda times the volumetric part of flowa.
			double temp = temp4 / (1.0 + emu);
			double bulk = temp4 * emu * (flowa[1] + flowa[2] + flowa[4]) / (1.0 + emu) / (1.0 - 2.0 * emu);
			//                                                               || is the bulk contrib.
			dvect[1] = temp * flowa[1] + bulk;
			dvect[2] = temp * flowa[2] + bulk;
			// The shear term is G times flowa[3], because flowa[3] already carries the engineering
			// factor of 2.
			dvect[3] = 0.5 * flowa[3] * temp4 / (1.0 + emu);
			dvect[4] = temp * flowa[4] + bulk;
			denom = hards;
			for (int j = 1; j <= ncomp; j++) denom = denom + flowa[j] * dvect[j];
		}

	}
}

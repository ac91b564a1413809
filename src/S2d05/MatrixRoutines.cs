using System;

namespace S2d05
{
	/// <summary>
	/// Matrix products and the symmetric banded equation solver used by both engines.
	/// All arrays are one-based (index 0 unused); results overwrite the output array.
	/// </summary>
	class MatrixRoutines
	{
		/// <summary>c (m x n) = transpose(a) * b, a being l x m and b l x n.</summary>
		public static void dmult0(double[,] a, double[,] b, double[,] c, int l, int m, int n)
		{
			for (int i = 1; i <= m; i++)
				for (int j = 1; j <= n; j++)
				{
					double sum = 0.0;
					for (int k = 1; k <= l; k++) sum += a[k, i] * b[k, j];
					c[i, j] = sum;
				}
		}

		/// <summary>c (l x n) = a * b, a being l x m and b m x n.</summary>
		public static void dmult1(double[,] a, double[,] b, double[,] c, int l, int m, int n)
		{
			for (int i = 1; i <= l; i++)
				for (int j = 1; j <= n; j++)
				{
					double sum = 0.0;
					for (int k = 1; k <= m; k++) sum += a[i, k] * b[k, j];
					c[i, j] = sum;
				}
		}

		/// <summary>y (l) = a * x, a being l x m.</summary>
		public static void dmulv1(double[,] a, double[] x, double[] y, int l, int m)
		{
			for (int i = 1; i <= l; i++)
			{
				double sum = 0.0;
				for (int k = 1; k <= m; k++) sum += a[i, k] * x[k];
				y[i] = sum;
			}
		}

		/// <summary>
		/// Solves the symmetric banded system K x = b in place. a holds the lower band column by
		/// column, K(i,j) for j &lt;= i &lt; j+lband at a[(j-1)*lband + (i-j) + 1]; b holds the load on
		/// entry and the solution on return. iop 1 factors a in place (K = L D L^T, D on the
		/// diagonal, L below it) and solves; iop 2 solves with the factors already in a.
		/// A pivot not above tol leaves its unknown at zero. iop 1 gives back in tol the smallest
		/// negative pivot, if any, so a tol not above zero tells that K is not positive definite.
		/// </summary>
		public static void dfband(double[] a, double[] b, int n, int lband, int iop, ref double tol, double det, int ierr, int lband0)
		{
			if (iop == 1)
			{
				double least = tol;
				for (int k = 1; k <= n; k++)
				{
					int kk = (k - 1) * lband + 1;
					double pivot = a[kk];
					int last = Math.Min(n, k + lband - 1);
					if (pivot < 0.0 && pivot < least) least = pivot;
					if (Math.Abs(pivot) <= tol)
					{
						a[kk] = 0.0;
						for (int i = k + 1; i <= last; i++) a[kk + i - k] = 0.0;
						continue;
					}
					for (int i = k + 1; i <= last; i++)
					{
						double aik = a[kk + i - k];
						if (aik == 0.0) continue;
						double f = aik / pivot;
						for (int j = k + 1; j <= i; j++)
							a[(j - 1) * lband + (i - j) + 1] -= f * a[kk + j - k];
					}
					for (int i = k + 1; i <= last; i++) a[kk + i - k] /= pivot;
				}
				tol = least;
			}

			// forward substitution L y = b, then D z = y, then back substitution L^T x = z
			for (int k = 1; k <= n; k++)
			{
				int kk = (k - 1) * lband + 1;
				int last = Math.Min(n, k + lband - 1);
				double bk = b[k];
				if (bk == 0.0) continue;
				for (int i = k + 1; i <= last; i++) b[i] -= a[kk + i - k] * bk;
			}
			for (int k = 1; k <= n; k++)
			{
				double d = a[(k - 1) * lband + 1];
				b[k] = d == 0.0 ? 0.0 : b[k] / d;
			}
			for (int k = n; k >= 1; k--)
			{
				int kk = (k - 1) * lband + 1;
				int last = Math.Min(n, k + lband - 1);
				double sum = b[k];
				for (int i = k + 1; i <= last; i++) sum -= a[kk + i - k] * b[i];
				b[k] = sum;
			}
		}
	}
}

/*
 * Checks the banded solver dfband on a small symmetric matrix. Band stores the matrix in the
 * engines' band layout. Times multiplies by the same matrix written out in full, so a right-hand
 * side with a known answer can be built. Mode 1 factors the matrix and solves; mode 2 solves a
 * second load with the stored factors. A matrix with a negative diagonal must give a tol that is
 * not positive.
 */
using Xunit;

namespace Tests
{
    public class SolverTests
    {
        // K = tridiag(-1, 4, -1) plus K(3,1) = K(1,3) = 1 (band width 3), stored as the engines
        // store it: K(i,j), j <= i < j + lband, at (j-1)*lband + (i-j) + 1.
        static double[] Band(int n, int lband)
        {
            var a = new double[n * lband + 1];
            for (int j = 1; j <= n; j++)
            {
                a[(j - 1) * lband + 1] = 4.0;
                if (j < n) a[(j - 1) * lband + 2] = -1.0;
            }
            // K(3,1) sits at (1-1)*3 + (3-1) + 1 = 3.
            a[3] = 1.0;
            return a;
        }

        static double[] Times(int n, double[] x)
        {
            var y = new double[n + 1];
            for (int i = 1; i <= n; i++)
            {
                y[i] = 4.0 * x[i];
                if (i > 1) y[i] -= x[i - 1];
                if (i < n) y[i] -= x[i + 1];
            }
            y[1] += x[3];
            y[3] += x[1];
            return y;
        }

        [Fact]
        public void FactorsOnceThenSolvesASecondLoadWithTheFactors()
        {
            const int n = 6, lband = 3;
            double[] a = Band(n, lband);
            double[] x1 = { 0, 1, -2, 3, 0.5, -1, 2 };
            double[] b = Times(n, x1);
            double tol = 1e-10;
            S2d05.MatrixRoutines.dfband(a, b, n, lband, 1, ref tol, 0.0, 0, 0);
            for (int i = 1; i <= n; i++) Assert.Equal(x1[i], b[i], 10);
            // tol is unchanged after factoring a positive definite matrix.
            Assert.Equal(1e-10, tol);

            double[] x2 = { 0, -3, 0, 1, 1, 2, -0.25 };
            b = Times(n, x2);
            // Mode 2 uses the factors left in a by the first call, without factoring again.
            S2d05.MatrixRoutines.dfband(a, b, n, lband, 2, ref tol, 0.0, 0, 0);
            for (int i = 1; i <= n; i++) Assert.Equal(x2[i], b[i], 10);
        }

        [Fact]
        public void FactoringAMatrixThatIsNotPositiveDefiniteGivesBackItsNegativePivot()
        {
            const int n = 6, lband = 3;
            double[] a = Band(n, lband);
            // K(1,1) becomes -4, so the first pivot is negative.
            a[1] = -4.0;
            double tol = 1e-8;
            S2d05.MatrixRoutines.dfband(a, new double[n + 1], n, lband, 1, ref tol, 0.0, 0, 0);
            Assert.True(tol <= 0.0, "tol " + tol);
        }
    }
}

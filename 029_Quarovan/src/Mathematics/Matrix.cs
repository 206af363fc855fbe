/*
 * Standalone helpers on two-dimensional double arrays, independent of TMatrix: a Cholesky factor
 * through MathNet.Numerics, a matrix-vector product, an exact identity test and a
 * positive-definiteness test based on its own Cholesky-style elimination.
 */
using System;

namespace Quarovan.Mathematics
{
    // class for performing simple matrix operations
    internal static class Matrix
    {
        public static double[,] CholeskyDecompose(double[,] matrix)
        {
            var columns = new System.Collections.Generic.List<MathNet.Numerics.LinearAlgebra.Vector<double>>();
            // Each input row becomes a column of the MathNet matrix, so the library factors the
            // transpose; for a symmetric input that is the same matrix. MathNet throws when the
            // matrix is not positive definite. The lower-triangular factor is copied back entry by
            // entry.
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                var row = new double[matrix.GetLength(1)];
                for (int j = 0; j < row.Length; j++)
                {
                    row[j] = matrix[i, j];
                }
                var vector = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(row);
                columns.Add(vector);
            }
            MathNet.Numerics.LinearAlgebra.Matrix<double> aMatrix = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix.OfColumnVectors(columns.ToArray());
            MathNet.Numerics.LinearAlgebra.Factorization.Cholesky<double> chol = aMatrix.Cholesky();
            int size = matrix.GetLength(0);
            var cholesky = new double[size, size];
            for (int j = 0; j < chol.Factor.ColumnCount; j++)
            {
                for (int i = 0; i < chol.Factor.RowCount; i++)
                {
                    cholesky[j, i] = chol.Factor[j, i];
                }
            }
            return cholesky;
        }

        public static double[] Multiply(double[,] matrix, double[] vector)
        {
            // The result has vector.Length entries, and only the leading vector.Length rows and
            // columns of matrix are read, so matrix needs at least that many of each.
            var result = new double[vector.Length];
            for (int i = 0; i < vector.Length; i++)
            {
                for (int j = 0; j < vector.Length; j++)
                {
                    result[i] += matrix[i, j]*vector[j];
                }
            }
            return result;
        }

        public static bool CheckIdentity(double[,] matrix)
        {
            // Comparisons are exact: a diagonal entry of 0.9999999 or an off-diagonal entry of
            // 1e-20 fails. An empty 0 × 0 array counts as an identity.
            if (matrix.GetLength(0) != matrix.GetLength(1))
            {
                return false;
            }

            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                if (matrix[i, i] != 1)
                {
                    return false;
                }
            }

            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                for (int j = 0; j < matrix.GetLength(1); j++)
                {
                    if ((i != j) && (matrix[j, i] != 0))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool IsPositiveDefinite(double[,] matrix)
        {
            if (matrix.GetLength(0) != matrix.GetLength(1))
            {
                return false;
            }
            // Only the lower triangle and the diagonal are read, so the matrix is treated as
            // symmetric. Example: [[4, 2], [2, 3]] gives pivots 4 and 3 − 1² = 2, both positive,
            // so the result is true. A 0 × 0 array returns true.
            bool pdef = true;
            var factor = new double[matrix.GetLength(0), matrix.GetLength(0)];

            // Each pivot of a Cholesky elimination is computed from the input's lower triangle
            // and the factor built so far. The matrix counts as positive definite only if
            // every pivot is greater than zero.
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                double sum = 0;
                for (int k = 0; k < i; k++)
                {
                    double temp = matrix[i, k];
                    for (int j = 0; j < k; j++)
                    {
                        temp -= factor[k, j]*factor[i, j];
                    }
                    // Division by an earlier diagonal entry of the factor: a zero there gives
                    // infinity or NaN, and the comparison with zero then decides the result.
                    temp = temp/factor[k, k];
                    factor[i, k] = temp;
                    sum += (temp*temp);
                }
                sum = matrix[i, i] - sum;

                pdef = pdef && (sum > 0);
                // A non-positive pivot gives a square root of zero or NaN, but the loop continues;
                // pdef already holds the answer.
                factor[i, i] = Math.Sqrt(sum);
            }
            return pdef;
        }
    }
}

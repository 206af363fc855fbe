using System;
using System.Collections.Generic;

namespace Quarovan.Mathematics
{
    public static class Matrix
    {
        /// <summary>
        /// Computes the cholesky decomposition for a symmetric positive definite matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <returns>The cholesky decomposition for this matrix in matrix form.</returns>
        public static double[,] CholeskyDecompose(double[,] matrix)
        {
            // Row i of the input becomes column i of the dense matrix, so the matrix is
            // transposed. For the symmetric input that Cholesky needs, this changes nothing.
            List<MathNet.Numerics.LinearAlgebra.Vector<double>> giantVector = new List<MathNet.Numerics.LinearAlgebra.Vector<double>>();
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                double[] columnVector = new double[matrix.GetLength(1)];
                for (int j = 0; j < columnVector.Length; j++)
                {
                    columnVector[j] = matrix[i, j];
                }

                var vector = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(columnVector);
                giantVector.Add(vector);
            }
            var denseMatrix = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix.OfColumnVectors(giantVector.ToArray());
            // MathNet throws here if the matrix is not positive definite.
            var choleskyDecomposed = denseMatrix.Cholesky();

            int size = matrix.GetLength(0);
            double[,] CholeskyMatrix = new double[size, size];

            // The factor is lower triangular L with matrix = L·Lᵀ. It is copied element by element
            // into a plain array.
            for (int i = 0; i < choleskyDecomposed.Factor.ColumnCount; i++)
            {
                for (int j = 0; j < choleskyDecomposed.Factor.RowCount; j++)
                {
                    CholeskyMatrix[i, j] = choleskyDecomposed.Factor[i, j];
                }
            }

            return CholeskyMatrix;
        }

        /// <summary>
        /// Gets the resulting vector by a multiplication of a matrix with a vector.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="vector">The vector to multiply.</param>
        /// <returns>A vector of size vector.Length.</returns>
        public static double[] Multiply(double[,] matrix, double[] vector)
        {
            // Both loops run to vector.Length, so only the leading square block of the matrix is
            // read.
            double[] result = new double[vector.Length];
            for (int i = 0; i < vector.Length; i++)
            {
                for (int j = 0; j < vector.Length; j++)
                {
                    result[i] += matrix[i, j] * vector[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if matrix is an indentity matrix.
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns>True if matrix is an identity matrix.</returns>
        public static bool CheckIdentity(double[,] matrix)
        {
            if (matrix.GetLength(0) != matrix.GetLength(1))
            {
                return false;
            }

            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                // The comparison is exact, with no tolerance, so a diagonal entry of 1.0000001 is
                // not identity.
                if (matrix[i, i] != 1.0)
                {
                    return false;
                }
            }

            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                for (int j = 0; j < matrix.GetLength(1); j++)
                {
                    if (i != j)
                    {
                        if (matrix [j,i] != 0.0)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified matrix is positive definite.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <returns>True if matrix is positive definite.</returns>
        public static bool IsPositiveDefinite(double[,] matrix)
        {
            //see cholesky decomposition. If a pivot-element is zero for the decomposition. then matrix is proved not positive definite.
            if (matrix.GetLength(0) != matrix.GetLength(1))
            {
                return false;
            }

            // Each diagonal is reduced by the squared, scaled off-diagonal terms of its row and
            // must stay positive. For [[4,2],[2,3]], row 1 gives 3 − (2/2)² = 2 > 0, so the
            // result is true.
            bool result = true; // Assume it to be positive definite
            double[,] factor = new double[matrix.GetLength(0), matrix.GetLength(0)];
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                double sum = 0;
                for (int j = 0; j < i; j++)
                {
                    double A = matrix[i, j];
                    for (int k = 0; k < j; k++)
                    {
                        A = A - factor[j, k] * factor[i, k];
                    }
                    A = A / factor[j, j];
                    factor[i, j] = A;
                    sum += A * A;
                }
                sum = matrix[i, i] - sum;
                factor[i, i] = Math.Sqrt(sum);

                // Later rows are still evaluated after a failure, but the result cannot turn back
                // to true.
                result = result && sum > 0;
            }

            return result;
        }
    }
}

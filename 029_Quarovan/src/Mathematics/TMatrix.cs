/*
 * Holds a matrix as jagged rows plus a right-hand-side Vector with one entry per row, and solves
 * square systems by LU decomposition with scaled partial pivoting. Decomposition copies a source
 * matrix and its Vector into this object and factors them in place, recording row swaps in FIndex.
 * ImprovedSolver then solves and refines once against the unfactored source, leaving the answer in
 * Vector. GetFilteredMatrix and CombineVector remove all-zero indices from a system and scatter
 * the reduced solution back. SetDimensions must be called first, since the arrays start null.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Mathematics
{
    //' @brief Base class for optimization methods
    internal class TMatrix
    {
        /// <summary>
        /// Row chosen as pivot for each column during Decomposition; BackSubstitution replays these
        /// swaps on the right-hand side.
        /// </summary>
        private int[] FIndex;
        /// <summary>
        /// Sign from the row swaps times the product of U's diagonal; meaningful only after
        /// Decomposition.
        /// </summary>
        private double determinant;

        public TMatrix()
        {
            // Set default
            Tolerance = 0.0F;
        }

        public int RowCount
        {
            get
            {
                // Zero rows until SetDimensions runs; ColumnCount reads the length of the first
                // row.
                if (Matrix != null)
                {
                    return Matrix.Length;
                }
                return 0;
            }
        }

        public int ColumnCount
        {
            get
            {
                if (RowCount <= 0)
                {
                    return 0;
                }
                return Matrix[0].Length;
            }
        }

        public double[][] Matrix { get; private set; }
        public double[] Vector { get; private set; }

        public double this[int aRowNumber, int aColumnNumber]
        {
            get
            {
                // Out-of-range reads return 0 and out-of-range writes are ignored, without
                // exceptions.
                if (aRowNumber < 0 || aRowNumber >= RowCount || aColumnNumber < 0 || aColumnNumber >= ColumnCount)
                {
                    return 0;
                }
                return Matrix[aRowNumber][aColumnNumber];
            }
            set
            {
                if (aRowNumber >= 0 && aRowNumber < RowCount && aColumnNumber >= 0 && aColumnNumber < ColumnCount)
                {
                    Matrix[aRowNumber][aColumnNumber] = value;
                }
            }
        }

        /// <summary>
        /// Scales the singularity threshold in Decomposition; with the default 0, a column is
        /// rejected only when all its pivot candidates are zero.
        /// </summary>
        public double Tolerance { get; set; }

        //' Sets the size of he matrix.
        //'
        //' @param rowCount The number of rows.
        //' @param columnCount The number of columns.
        public void SetDimensions(int rowCount, int columnCount)
        {
            if (rowCount < 0 || columnCount < 0)
            {
                throw (new EDMatrixError("MatrixErrorOutOfRange"));
            }
            // Recreates all arrays filled with zeros, discarding contents and any earlier
            // decomposition.
            Matrix = ArraySupport.CreateJaggedArray(rowCount, columnCount);
            Vector = new double[rowCount];
            FIndex = new int[rowCount];
        }

        //' Performs the Crout-decomposion
        //'
        //' @param source
        public void Decomposition(TMatrix source)
        {
            int rowCount = RowCount;
            int columnCount = ColumnCount;

            // This object and source must already share the same square size. source may be this
            // object, in which case its entries are overwritten by the factors.
            if (rowCount != source.RowCount || columnCount != source.ColumnCount)
            {
                throw new EDMatrixError("sMatrixErrorNoEqualSize");
            }
            if (rowCount != columnCount)
            {
                throw new EDMatrixError("sMatrixErrorNotSquared");
            }

            int rowCountMax = -1;
            double aMaxValue = 0;
            var aScale = new double[rowCount];

            for (int i = 0; i < rowCount; i++)
            {
                aMaxValue = 0;
                Vector[i] = source.Vector[i];
                for (int j = 0; j < columnCount; j++)
                {
                    Matrix[i][j] = source.Matrix[i][j];
                    aMaxValue = Math.Max(aMaxValue, Math.Abs(source.Matrix[i][j]));
                }
                if (aMaxValue == 0)
                {
                    throw new EDMatrixError("sMatrixErrorSingular");
                }
                // Per-row scale of 1 / largest absolute entry, so pivot candidates are compared
                // relative to the size of their row.
                aScale[i] = 1.0/aMaxValue;
            }
            // aMaxValue here is the largest entry of the last row, not of the whole matrix.
            double limitValue = Tolerance*aMaxValue;

            determinant = 1;
            for (int j = 0; j < columnCount; j++)
            {
                // Crout order: for column j, the entries above the diagonal become U first, then
                // the entries on and below it get the sums that decide the pivot.
                for (int i = 0; i < j; i++)
                {
                    double value = this.Matrix[i][j];
                    for (int k = 0; k < i; k++)
                    {
                        value = value - this.Matrix[i][k]*this.Matrix[k][j];
                    }
                    this.Matrix[i][j] = value;
                }

                aMaxValue = limitValue;
                for (int i = j; i < rowCount; i++)
                {
                    double value = this.Matrix[i][j];
                    for (int k = 0; k < j; k++)
                    {
                        value = value - this.Matrix[i][k]*this.Matrix[k][j];
                    }
                    this.Matrix[i][j] = value;
                    double aFactor = aScale[i]*Math.Abs(value);
                    // With >=, ties go to the later row. If no scaled candidate exceeds
                    // limitValue, aMaxValue stays equal to it and the matrix is reported singular.
                    if (aFactor >= aMaxValue)
                    {
                        aMaxValue = aFactor;
                        rowCountMax = i;
                    }
                }
                if (aMaxValue == limitValue)
                {
                    throw new EDMatrixError("sMatrixErrorSingular");
                }

                // Whole rows are swapped, including L entries already computed, and the displaced
                // row's scale moves with it; Vector is not permuted, FIndex records the swap.
                // Example: [[2, 1], [4, 3]] has equal scaled candidates 1 and 1, so row 1 is the
                // pivot. This yields L multiplier 0.5, U = [[4, 3], [0, −0.5]] and determinant −1
                // × 4 × −0.5 = 2.
                if (j != rowCountMax)
                {
                    for (int k = 0; k < columnCount; k++)
                    {
                        double value = this.Matrix[rowCountMax][k];
                        this.Matrix[rowCountMax][k] = this.Matrix[j][k];
                        this.Matrix[j][k] = value;
                    }
                    determinant = -determinant;
                    aScale[rowCountMax] = aScale[j];
                }
                FIndex[j] = rowCountMax;
                if (j != columnCount)
                {
                    // Dividing the entries below the pivot by it gives L with an implicit unit
                    // diagonal, stored beside U in the same array.
                    double value = 1/this.Matrix[j][j];
                    for (int i = j + 1; i < rowCount; i++)
                    {
                        this.Matrix[i][j] = this.Matrix[i][j]*value;
                    }
                }
            }

            for (int i = 0; i < rowCount; i++)
            {
                determinant = determinant*this.Matrix[i][i];
            }
        }

        //' Solves equation Q* x = G once q is decomposed
        //'
        //' @param ASource The source of the decomposition
        public void ImprovedSolver(TMatrix ASource)
        {
            if (this == ASource)
            {
                throw new EDMatrixError("sMatrixErrorNoSource");
            }
            if (RowCount != ColumnCount)
            {
                throw new EDMatrixError("sMatrixErrorNotSquared");
            }
            // Vector holds the right-hand side copied by Decomposition; after this call it holds a
            // first solution x.
            BackSubstitution(Vector);

            var improv = new double[RowCount];
            // The residual A·x − b uses the unfactored ASource, which is why ASource must be a
            // different object. Solving for that error and subtracting it refines x once.
            for (int i = 0; i < RowCount; i++)
            {
                double fact = -ASource.Vector[i];
                for (int j = 0; j < ColumnCount; j++)
                {
                    fact = fact + ASource.Matrix[i][j]*Vector[j];
                }
                improv[i] = fact;
            }
            BackSubstitution(improv);
            for (int i = 0; i < RowCount; i++)
            {
                Vector[i] = Vector[i] - improv[i];
            }
        }

        //' Multiply Q*A
        //'
        //' @param other The matrix to multiply with.
        //' @return The resulting matrix.
        public TMatrix Multiply(TMatrix other)
        {
            if (ColumnCount != other.RowCount)
            {
                throw new EDMatrixError("sMatrixErrorNoEqualSize");
            }
            var aMatrix = new TMatrix();
            aMatrix.SetDimensions(RowCount, other.ColumnCount);

            // The result's Vector also becomes this matrix times other.Vector; this object's own
            // Vector is not used.
            for (int i = 0; i < RowCount; i++)
            {
                for (int j = 0; j < ColumnCount; j++)
                {
                    double fact = this.Matrix[i][j];
                    for (int k = 0; k < other.ColumnCount; k++)
                    {
                        aMatrix.Matrix[i][k] = aMatrix.Matrix[i][k] + fact*other.Matrix[j][k];
                    }
                    aMatrix.Vector[i] = aMatrix.Vector[i] + fact*other.Vector[j];
                }
            }
            return aMatrix;
        }

        //' Multiply of this matrix and transform
        //'
        //' @return The resulting matrix.
        public TMatrix Quadrature()
        {
            // Transpose leaves its Vector at zero, so the result is AᵀA with Vector Aᵀb, where b
            // is this object's Vector. For an m × n matrix the result is n × n.
            return Transpose().Multiply(this);
        }

        //' Add other matrix
        //'
        //' @param other The matrix to add
        public void Add(TMatrix other)
        {
            // Only matrix entries are summed; Vector is left as it was.
            int n = RowCount;
            int m = ColumnCount;

            if (n != other.RowCount || m != other.ColumnCount)
            {
                throw new EDMatrixError("sMatrixErrorNoEqualSize");
            }

            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    this.Matrix[i][j] = this.Matrix[i][j] + other.Matrix[i][j];
                }
            }
        }

        //' multiply the matrix with a constant factor
        //'
        //' @param factor The factor with which to multiply.
        public void MultiplyByFactor(double factor)
        {
            // Vector is not scaled.
            int n = RowCount;
            int m = ColumnCount;
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    this.Matrix[i][j] = factor*this.Matrix[i][j];
                }
            }
        }

        //' Transposes the current matrix
        //'
        //' @return The transposed matrix
        public TMatrix Transpose()
        {
            int columnCount = ColumnCount;
            int rowCount = RowCount;
            var aMatrix = new TMatrix();
            // The transpose gets a zero Vector; Vector is not carried over.
            aMatrix.SetDimensions(columnCount, rowCount);
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    aMatrix.Matrix[j][i] = this.Matrix[i][j];
                }
            }
            return aMatrix;
        }

        //' Performs a complete duplication of the matrix
        //'
        //' @return The duplicated matrix
        public TMatrix Duplicate()
        {
            int rowCount = RowCount;
            int columnCount = ColumnCount;
            var aMatrix = new TMatrix();
            // Copies entries and Vector but not the pivot record or determinant, so a duplicate
            // must be decomposed before it can be solved.
            aMatrix.SetDimensions(rowCount, columnCount);
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    aMatrix.Matrix[i][j] = this.Matrix[i][j];
                }
                aMatrix.Vector[i] = Vector[i];
            }
            return aMatrix;
        }

        //' Sets all entries of the matrix to zero, no arrays are destroyed.
        public void SetToNaught()
        {
            int rowCount = RowCount;
            int columnCount = ColumnCount;

            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    this.Matrix[i][j] = 0;
                }
                Vector[i] = 0;
            }
        }

        //' Calculates the determinant.
        //'
        //' @return The calculated determinant.
        public double FetchDeterminant()
        {
            // Decomposing onto itself replaces the entries with LU factors, so the original values
            // are lost. A singular matrix throws instead of returning 0.
            Decomposition(this);
            return determinant;
        }

        public TMatrix GetFilteredMatrix(out int[] excluded)
        {
            // Index i is dropped when row i and column i of the leading square block are all zero.
            // If nothing is dropped, this same object is returned, not a copy. Example: a 3 × 3
            // with index 1 zero gives excluded [1] and a 2 × 2 built from indices 0 and 2, with
            // their Vector entries.
            int dimension = Math.Min(RowCount, ColumnCount);
            var excludeList = new List<int>();
            for (int i = 0; i < dimension; i++)
            {
                bool emptyJacobian = true;
                for (int j = 0; j < dimension; j++)
                {
                    if ((this[i, j] != 0) || (this[j, i] != 0))
                    {
                        emptyJacobian = false;
                    }
                }
                if (emptyJacobian)
                {
                    excludeList.Add(i);
                }
            }

            if (excludeList.Count == 0)
            {
                excluded = new int[0];
                return this;
            }

            var aMatrix = new TMatrix();
            int dimension2 = dimension - excludeList.Count;
            aMatrix.SetDimensions(dimension2, dimension2);
            int k = 0;
            // k and l count the rows and columns skipped so far, shifting kept entries up and
            // left.
            for (int i = 0; i < dimension; i++)
            {
                if (excludeList.Contains(i))
                {
                    k++;
                    continue;
                }
                aMatrix.Vector[i - k] = Vector[i];
                int l = 0;
                for (int j = 0; j < dimension; j++)
                {
                    if (excludeList.Contains(j))
                    {
                        l++;
                        continue;
                    }
                    aMatrix[i - k, j - l] = this[i, j];
                }
            }

            excluded = excludeList.ToArray();
            return aMatrix;
        }

        public void CombineVector(double[] newSolution, int[] excludedRows)
        {
            // Writes newSolution into the non-excluded indices in order; excluded indices keep
            // their old value. Example: excluded [1] and newSolution [a, b] set Vector[0] = a and
            // Vector[2] = b.
            int k = 0;
            for (int i = 0; i < Vector.Length; i++)
            {
                bool include = false;
                foreach (int j in excludedRows)
                {
                    if (j == i)
                    {
                        include = true;
                        break;
                    }
                }
                if (include)
                {
                    k++;
                    continue;
                }
                Vector[i] = newSolution[i - k];
            }
        }

        //' Solves equation Q* x = AVector using the decomposition of Q
        //'
        //' @param AVector For Vector, that contains a unit vector. After call Vector is the solution of the initial vector.
        private void BackSubstitution(double[] AVector)
        {
            // Forward pass: each step first applies the recorded swap to AVector, then subtracts L
            // terms. m marks the first nonzero entry, so leading zeros skip the sums.
            int m = -1;
            for (int i = 0; i < RowCount; i++)
            {
                int llj = FIndex[i];
                double temp = AVector[llj];
                AVector[llj] = AVector[i];
                if (m != -1)
                {
                    for (int j = m; j < i; j++)
                    {
                        temp = temp - this.Matrix[i][j]*AVector[j];
                    }
                }
                else
                {
                    if (temp != 0)
                    {
                        m = i;
                    }
                }
                AVector[i] = temp;
            }
            // The backward pass divides by U's diagonal, leaving the solution in AVector in place.
            for (int i = RowCount - 1; i >= 0; i--)
            {
                double temp = AVector[i];
                for (int j = i + 1; j < RowCount; j++)
                {
                    temp = temp - this.Matrix[i][j]*AVector[j];
                }
                AVector[i] = temp/this.Matrix[i][i];
            }
        }
    }
}

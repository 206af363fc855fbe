/*
 * Dense linear-system solver on jagged arrays, where each matrix carries a right-hand-side Vector
 * alongside its elements. A caller sizes a matrix with SetDimensions, LU-decomposes a source into
 * it with Decomposition, then calls ImprovedSolver with that same source, which leaves the refined
 * solution in Vector. Decomposition records row swaps in FIndex and the determinant;
 * BackSubstitution and FetchDeterminant read them. Multiply, Quadrature and Transpose build
 * normal-equation products. GetFilteredMatrix removes index positions whose row and column are
 * both zero before a solve, and CombineVector writes the solution back afterwards.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Matrix with a right hand side vector, supporting decomposition and solving.
    /// </summary>
    public class TMatrix
    {
        /// <summary>
        /// Pivot row chosen for each column by Decomposition. BackSubstitution replays these swaps
        /// on a right-hand side, so it is valid only after a decomposition of the current contents.
        /// </summary>
        private int[] FIndex;
        /// <summary>
        /// Product of the U diagonal, with the sign flipped once per row swap; only Decomposition
        /// sets it.
        /// </summary>
        private double determinant;

        /// <summary>
        /// Initializes a new instance of the <see cref="TMatrix"/> class.
        /// </summary>
        public TMatrix()
        {
            // With a zero tolerance, a column counts as singular only when every scaled pivot
            // candidate is zero.
            Tolerance = 0.0;
        }

        /// <summary>
        /// Gets or sets the element at the given position; out of range positions read as 0 and are ignored on write.
        /// </summary>
        /// <param name="aRowNumber">The row number.</param>
        /// <param name="aColumnNumber">The column number.</param>
        /// <returns>The element value.</returns>
        public double this[int aRowNumber, int aColumnNumber]
        {
            get
            {
                // Out-of-range reads yield 0.0 instead of throwing. Before SetDimensions, RowCount
                // is 0, so every read yields 0.0.
                if (aRowNumber < 0 || aRowNumber >= RowCount || aColumnNumber < 0 || aColumnNumber >= ColumnCount)
                {
                    return 0.0;
                }
                return Matrix[aRowNumber][aColumnNumber];
            }
            set
            {
                // Writes outside the dimensions are silently dropped.
                if (aRowNumber >= 0 && aRowNumber < RowCount && aColumnNumber >= 0 && aColumnNumber < ColumnCount)
                {
                    Matrix[aRowNumber][aColumnNumber] = value;
                }
            }
        }

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        public int RowCount
        {
            get
            {
                // Null until SetDimensions has run, in which case the matrix reports zero rows.
                if (Matrix != null)
                {
                    return Matrix.Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // The column count comes from the first row, so a matrix with zero rows reports
                // zero columns whatever width was requested.
                if (RowCount <= 0)
                {
                    return 0;
                }
                return Matrix[0].Length;
            }
        }

        /// <summary>
        /// Gets the matrix elements.
        /// </summary>
        public double[][] Matrix { get; private set; }

        /// <summary>
        /// Gets the right hand side vector.
        /// </summary>
        public double[] Vector { get; private set; }

        /// <summary>
        /// Gets or sets the tolerance used to detect singularity.
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// Sets the dimensions of the matrix.
        /// </summary>
        /// <param name="rowCount">The row count.</param>
        /// <param name="columnCount">The column count.</param>
        public void SetDimensions(int rowCount, int columnCount)
        {
            // Zero sizes are accepted; only negative sizes throw.
            if (rowCount < 0 || columnCount < 0)
            {
                throw new EDMatrixError("MatrixErrorOutOfRange");
            }
            // Replaces all previous contents, including Vector and the pivot record, so any
            // earlier decomposition is lost.
            Matrix = ArraySupport.CreateJaggedArray(rowCount, columnCount);
            Vector = new double[rowCount];
            FIndex = new int[rowCount];
        }

        /// <summary>
        /// Performs an LU decomposition with partial pivoting of the source into this matrix.
        /// </summary>
        /// <param name="source">The source matrix.</param>
        public void Decomposition(TMatrix source)
        {
            // This matrix must already have the same dimensions as source. Source may be this
            // object itself, as in FetchDeterminant; the copy below then rewrites each value
            // unchanged.
            int rowCount = RowCount;
            int columnCount = ColumnCount;
            if (rowCount != source.RowCount || columnCount != source.ColumnCount)
            {
                throw new EDMatrixError("sMatrixErrorNoEqualSize");
            }
            if (rowCount != columnCount)
            {
                throw new EDMatrixError("sMatrixErrorNotSquared");
            }

            int pivotRow = -1;
            double largest = 0.0;
            var scaling = new double[rowCount];
            // Copies the source and records, for each row, the reciprocal of its largest absolute
            // element, so pivots are compared relative to the size of their row.
            for (int row = 0; row < rowCount; row++)
            {
                largest = 0.0;
                Vector[row] = source.Vector[row];
                for (int column = 0; column < columnCount; column++)
                {
                    Matrix[row][column] = source.Matrix[row][column];
                    largest = Math.Max(largest, Math.Abs(source.Matrix[row][column]));
                }
                // A row of zeros makes the system singular at once.
                if (largest == 0.0)
                {
                    throw new EDMatrixError("sMatrixErrorSingular");
                }
                scaling[row] = 1.0 / largest;
            }

            // At this point largest holds the last row's maximum, so the threshold is Tolerance
            // times that value; with the default Tolerance of 0 the threshold is 0.
            double threshold = Tolerance * largest;
            determinant = 1.0;
            for (int column = 0; column < columnCount; column++)
            {
                double sum;
                // Entries above the diagonal in this column become U entries, each reduced by the
                // products of L and U entries already finished.
                for (int row = 0; row < column; row++)
                {
                    sum = Matrix[row][column];
                    for (int k = 0; k < row; k++)
                    {
                        sum -= Matrix[row][k] * Matrix[k][column];
                    }
                    Matrix[row][column] = sum;
                }

                largest = threshold;
                // Entries on and below the diagonal are reduced the same way, and each is a pivot
                // candidate scored by its scaled magnitude. Because of >=, a later row wins a tie.
                for (int row = column; row < rowCount; row++)
                {
                    sum = Matrix[row][column];
                    for (int k = 0; k < column; k++)
                    {
                        sum -= Matrix[row][k] * Matrix[k][column];
                    }
                    Matrix[row][column] = sum;
                    double figure = scaling[row] * Math.Abs(sum);
                    if (figure >= largest)
                    {
                        largest = figure;
                        pivotRow = row;
                    }
                }
                // No candidate exceeded the threshold; with Tolerance 0, for example, every
                // reduced entry in the column is 0, so the matrix is reported as singular.
                if (largest == threshold)
                {
                    throw new EDMatrixError("sMatrixErrorSingular");
                }

                // Swapping whole rows also moves the L entries already computed. Each swap flips
                // the determinant's sign, and the displaced row's scale moves with it.
                if (column != pivotRow)
                {
                    for (int k = 0; k < columnCount; k++)
                    {
                        double swap = Matrix[pivotRow][k];
                        Matrix[pivotRow][k] = Matrix[column][k];
                        Matrix[column][k] = swap;
                    }
                    determinant = -determinant;
                    scaling[pivotRow] = scaling[column];
                }
                // Recorded even when no swap happened, so BackSubstitution can replay the
                // permutation row by row.
                FIndex[column] = pivotRow;

                if (column != columnCount)
                {
                    // Dividing the subdiagonal entries by the pivot leaves L with an implicit unit
                    // diagonal. For the last column the inner loop does not run.
                    double factor = 1.0 / Matrix[column][column];
                    for (int row = column + 1; row < rowCount; row++)
                    {
                        Matrix[row][column] = Matrix[row][column] * factor;
                    }
                }
            }

            // Worked example: [[2,1],[4,3]] gives equal scaled scores of 1 in column 0, so row 1
            // is taken and the sign becomes −1. U is then [[4,3],[0,−0.5]] with L entry 0.5, and
            // the determinant is −1·4·(−0.5) = 2.
            for (int row = 0; row < rowCount; row++)
            {
                determinant *= Matrix[row][row];
            }
        }

        /// <summary>
        /// Solves the decomposed system and improves the solution with one refinement step.
        /// </summary>
        /// <param name="ASource">The original (not decomposed) matrix.</param>
        public void ImprovedSolver(TMatrix ASource)
        {
            // The source must be a separate object holding the original matrix and right-hand
            // side, because this object's elements are the LU factors and its Vector is
            // overwritten with the solution.
            if (ReferenceEquals(this, ASource))
            {
                throw new EDMatrixError("sMatrixErrorNoSource");
            }
            if (RowCount != ColumnCount)
            {
                throw new EDMatrixError("sMatrixErrorNotSquared");
            }

            // Requires a prior Decomposition(ASource) on this object. That call copied the
            // right-hand side into Vector, which is now solved in place.
            BackSubstitution(Vector);
            var residual = new double[RowCount];
            // The residual r = A·x − b is computed with the original, unfactored source, so
            // rounding error in the factors shows up in it.
            for (int row = 0; row < RowCount; row++)
            {
                double sum = -ASource.Vector[row];
                for (int column = 0; column < ColumnCount; column++)
                {
                    sum += ASource.Matrix[row][column] * Vector[column];
                }
                residual[row] = sum;
            }
            // Solving A·d = r with the same factors gives the correction d, and x − d is one step
            // of iterative refinement.
            BackSubstitution(residual);
            for (int row = 0; row < RowCount; row++)
            {
                Vector[row] = Vector[row] - residual[row];
            }
        }

        /// <summary>
        /// Multiplies this matrix with another matrix.
        /// </summary>
        /// <param name="other">The other matrix.</param>
        /// <returns>The product.</returns>
        public TMatrix Multiply(TMatrix other)
        {
            // The result's matrix is this·other and its Vector is this·other.Vector; this object's
            // own Vector is not used.
            if (ColumnCount != other.RowCount)
            {
                throw new EDMatrixError("sMatrixErrorNoEqualSize");
            }

            var result = new TMatrix();
            result.SetDimensions(RowCount, other.ColumnCount);
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column < ColumnCount; column++)
                {
                    double value = Matrix[row][column];
                    for (int k = 0; k < other.ColumnCount; k++)
                    {
                        // Accumulates with +=, so it relies on the freshly dimensioned result
                        // starting from zeros.
                        result.Matrix[row][k] += value * other.Matrix[column][k];
                    }
                    result.Vector[row] += value * other.Vector[column];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the product of the transpose of this matrix with this matrix.
        /// </summary>
        /// <returns>The quadrature.</returns>
        public TMatrix Quadrature()
        {
            // For an m×n matrix A with right-hand side b, this gives the n×n matrix AᵀA and the
            // vector Aᵀb, because Multiply maps this object's Vector through the transpose.
            return Transpose().Multiply(this);
        }

        /// <summary>
        /// Adds another matrix to this matrix.
        /// </summary>
        /// <param name="other">The other matrix.</param>
        public void Add(TMatrix other)
        {
            int rowCount = RowCount;
            int columnCount = ColumnCount;
            if (rowCount != other.RowCount || columnCount != other.ColumnCount)
            {
                throw new EDMatrixError("sMatrixErrorNoEqualSize");
            }
            // Only the elements are added; Vector keeps its current values.
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    Matrix[row][column] = Matrix[row][column] + other.Matrix[row][column];
                }
            }
        }

        /// <summary>
        /// Multiplies all elements with a factor.
        /// </summary>
        /// <param name="factor">The factor.</param>
        public void MultiplyByFactor(double factor)
        {
            // Only the elements are scaled; Vector is left unchanged.
            int rowCount = RowCount;
            int columnCount = ColumnCount;
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    Matrix[row][column] = factor * Matrix[row][column];
                }
            }
        }

        /// <summary>
        /// Returns the transpose of this matrix.
        /// </summary>
        /// <returns>The transposed matrix.</returns>
        public TMatrix Transpose()
        {
            int columnCount = ColumnCount;
            int rowCount = RowCount;
            var result = new TMatrix();
            // Only the elements are transposed; the result's Vector stays all zero.
            result.SetDimensions(columnCount, rowCount);
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    result.Matrix[column][row] = Matrix[row][column];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a copy of this matrix including its vector.
        /// </summary>
        /// <returns>The copy.</returns>
        public TMatrix Duplicate()
        {
            // Copies the elements and Vector into new arrays, so the copy can be decomposed
            // without touching this matrix.
            int rowCount = RowCount;
            int columnCount = ColumnCount;
            var result = new TMatrix();
            result.SetDimensions(rowCount, columnCount);
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    result.Matrix[row][column] = Matrix[row][column];
                }
                result.Vector[row] = Vector[row];
            }
            return result;
        }

        /// <summary>
        /// Sets all elements and the vector to zero.
        /// </summary>
        public void SetToNaught()
        {
            int rowCount = RowCount;
            int columnCount = ColumnCount;
            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    Matrix[row][column] = 0.0;
                }
                Vector[row] = 0.0;
            }
        }

        /// <summary>
        /// Decomposes the matrix and returns its determinant.
        /// </summary>
        /// <returns>The determinant.</returns>
        public double FetchDeterminant()
        {
            // Decomposes in place, so the elements are replaced by LU factors and rows may be
            // permuted. A singular or non-square matrix throws EDMatrixError instead of returning
            // 0.
            Decomposition(this);
            return determinant;
        }

        /// <summary>
        /// Returns a matrix without the rows and columns that are entirely zero.
        /// </summary>
        /// <param name="excluded">The indices of the excluded rows.</param>
        /// <returns>The filtered matrix.</returns>
        public TMatrix GetFilteredMatrix(out int[] excluded)
        {
            // Only the leading square block is inspected. Position i is dropped when row i and
            // column i are both zero inside that block.
            int size = Math.Min(RowCount, ColumnCount);
            var excludedRows = new List<int>();
            for (int i = 0; i < size; i++)
            {
                bool allZero = true;
                for (int j = 0; j < size; j++)
                {
                    if (this[i, j] != 0.0 || this[j, i] != 0.0)
                    {
                        allZero = false;
                    }
                }
                if (allZero)
                {
                    excludedRows.Add(i);
                }
            }

            // With nothing to drop, the same instance is returned rather than a copy, so changes
            // to the result change this matrix.
            if (excludedRows.Count == 0)
            {
                excluded = new int[0];
                return this;
            }

            var filtered = new TMatrix();
            int filteredSize = size - excludedRows.Count;
            filtered.SetDimensions(filteredSize, filteredSize);
            // Each kept element shifts up and left by the number of dropped rows and columns
            // before it. For example, dropping index 1 of a 3×3 matrix maps rows and columns 0 and
            // 2 to 0 and 1, and the Vector entries move the same way.
            int skippedRows = 0;
            for (int row = 0; row < size; row++)
            {
                if (excludedRows.Contains(row))
                {
                    skippedRows++;
                }
                else
                {
                    filtered.Vector[row - skippedRows] = Vector[row];
                    int skippedColumns = 0;
                    for (int column = 0; column < size; column++)
                    {
                        if (excludedRows.Contains(column))
                        {
                            skippedColumns++;
                        }
                        else
                        {
                            filtered[row - skippedRows, column - skippedColumns] = this[row, column];
                        }
                    }
                }
            }

            excluded = excludedRows.ToArray();
            return filtered;
        }

        /// <summary>
        /// Puts a solution of a filtered matrix back into the vector, skipping the excluded rows.
        /// </summary>
        /// <param name="newSolution">The solution of the filtered matrix.</param>
        /// <param name="excludedRows">The excluded rows.</param>
        public void CombineVector(double[] newSolution, int[] excludedRows)
        {
            // Reverses the index mapping of GetFilteredMatrix. For example, with excluded {1} and
            // newSolution [a, b], Vector[0] = a and Vector[2] = b, while Vector[1] keeps its
            // previous value.
            int skipped = 0;
            for (int i = 0; i < Vector.Length; i++)
            {
                bool isExcluded = false;
                foreach (int excludedRow in excludedRows)
                {
                    if (excludedRow == i)
                    {
                        isExcluded = true;
                        break;
                    }
                }
                if (isExcluded)
                {
                    skipped++;
                }
                else
                {
                    Vector[i] = newSolution[i - skipped];
                }
            }
        }

        /// <summary>
        /// Solves L·U·x = b in place on AVector, using the factors and FIndex from Decomposition.
        /// The forward pass applies the recorded row swaps as it goes.
        /// </summary>
        private void BackSubstitution(double[] AVector)
        {
            double sum;
            int firstNonZero = -1;
            for (int row = 0; row < RowCount; row++)
            {
                int pivot = FIndex[row];
                sum = AVector[pivot];
                AVector[pivot] = AVector[row];
                // Until the first nonzero entry appears, every earlier entry is zero and
                // contributes nothing, so the inner sum starts at firstNonZero.
                if (firstNonZero != -1)
                {
                    for (int column = firstNonZero; column < row; column++)
                    {
                        sum -= Matrix[row][column] * AVector[column];
                    }
                }
                else if (sum != 0.0)
                {
                    firstNonZero = row;
                }
                AVector[row] = sum;
            }

            // Back substitution divides by each U diagonal entry. With the factors of
            // [[2,1],[4,3]] and b = [3,7], the forward pass gives [7, −0.5] and this pass gives x
            // = [1, 1].
            for (int row = RowCount - 1; row >= 0; row--)
            {
                sum = AVector[row];
                for (int column = row + 1; column < RowCount; column++)
                {
                    sum -= Matrix[row][column] * AVector[column];
                }
                AVector[row] = sum / Matrix[row][row];
            }
        }
    }
}

/*
 * Holds a dense matrix with a right-hand-side vector and solves the linear system by LU
 * decomposition with scaled partial pivoting. A working instance sized by SetDimensions receives
 * the factors, the pivot order and a copy of the vector from Decomposition(source).
 * ImprovedSolver(source) then leaves the refined solution in Vector. Quadrature forms the normal
 * equations of a rectangular system. GetFilteredMatrix removes index positions whose row or column
 * is all zero, and CombineVector writes a filtered result back to the full-size positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class SearchAlgorithmMatrix
    {
        /// <summary>
        /// Pivot order from Decomposition: entry c is the row swapped into position c, and
        /// BackSubstitution replays these swaps on the right-hand side.
        /// </summary>
        private int[] fIndex;

        /// <summary>
        /// Product of U's diagonal, negated once per row swap, which equals the determinant of the
        /// source matrix.
        /// </summary>
        private double determinant;

        public SearchAlgorithmMatrix()
        {
            Tolerance = 0;
        }

        public int RowCount
        {
            get
            {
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

                // Read from the first row, so every row is taken to have that length.
                return Matrix[0].Length;
            }
        }

        public double[][] Matrix { get; private set; }

        /// <summary>
        /// Right-hand side, one entry per row; ImprovedSolver overwrites it with the solution.
        /// </summary>
        public double[] Vector { get; private set; }

        /// <summary>
        /// Out-of-range reads return 0 and out-of-range writes are ignored; e.g. this[5, 0] on a
        /// 3×3 matrix reads 0, and assigning to it changes nothing.
        /// </summary>
        public double this[int aRowNumber, int aColumnNumber]
        {
            get
            {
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
        /// This value is multiplied by the largest absolute entry of the last source row to give
        /// the lowest scaled pivot Decomposition accepts. The default of 0 accepts any pivot that
        /// is not essentially zero.
        /// </summary>
        public double Tolerance { get; set; }


        /// <summary>
        /// Replaces Matrix, Vector and fIndex with new arrays, discarding earlier contents;
        /// negative sizes throw.
        /// </summary>
        public void SetDimensions(int rowCount, int columnCount)
        {
            if (rowCount < 0 || columnCount < 0)
            {
                throw new SearchAlgorithmMatrixException("MatrixErrorOutOfRange");
            }

            Matrix = ArraySupport.CreateJaggedArray(rowCount, columnCount);

            Vector = new double[rowCount];
            fIndex = new int[rowCount];
        }

        
        /// <summary>
        /// This instance must already have the same square size as source. The method copies
        /// source's matrix and vector, then factors in place by Crout's method: below the diagonal
        /// holds L with an implied unit diagonal, and on and above it holds U, for the rows
        /// permuted as fIndex records. Source stays unchanged, so ImprovedSolver can use it for the
        /// residual.
        /// </summary>
        public void Decomposition(SearchAlgorithmMatrix source)
        {
            int matrixRows = RowCount;
            int matrixColumns = ColumnCount;

            int sourceMatrixRows = source.RowCount;
            int sourceMatrixColumns = source.ColumnCount;

            if (matrixRows != sourceMatrixRows || matrixColumns != sourceMatrixColumns)
            {
                throw new SearchAlgorithmMatrixException("sMatrixErrorNoEqualSize");
            }

            if (matrixRows != matrixColumns)
            {
                throw new SearchAlgorithmMatrixException("sMatrixErrorNotSquared");
            }

            int pivot = -1;

            double maxValue = 0;

            double[] scaling = new double[matrixRows];

            double pivotElement;

            // Scaling is 1 over each row's largest absolute entry, so pivots are compared relative
            // to their row's size; e.g. [2, -8] gets 0.125. An all-zero row throws singular at
            // once.
            for (int r = 0; r < matrixRows; r++)
            {
                Vector[r] = source.Vector[r];
                maxValue = 0;
                double[][] sourceMatrix = source.Matrix;
                for (int c = 0; c < matrixColumns; c++)
                {
                    Matrix[r][c] = sourceMatrix[r][c];
                    maxValue = System.Math.Max(maxValue, System.Math.Abs(sourceMatrix[r][c]));
                }

                if (ObjectExtensions.AlmostZero(maxValue, double.Epsilon))
                {
                    throw new SearchAlgorithmMatrixException("sMatrixErrorSingular");
                }
                else
                {
                    scaling[r] = 1 / maxValue;
                }
            }

            // maxValue still holds the last row's largest absolute entry here.
            pivotElement = Tolerance * maxValue;

            determinant = 1;

            for (int c = 0; c < matrixColumns; c++)
            {
                double value;

                for (int r = 0; r < c; r++)
                {
                    value = Matrix[r][c];

                    for (int k = 0; k < r; k++)
                    {
                        value -= (Matrix[r][k] * Matrix[k][c]);
                    }

                    Matrix[r][c] = value;
                }

                maxValue = pivotElement;

                // Reduces the diagonal and lower entries, keeping the row with the largest scaled
                // magnitude as pivot; because of >=, a later row wins a tie.
                for (int r = c; r < matrixRows; r++)
                {
                    double value2 = Matrix[r][c];

                    for (int k = 0; k < c; k++)
                    {
                        value2 -= Matrix[r][k] * Matrix[k][c];
                    }

                    Matrix[r][c] = value2;

                    double pivot2 = scaling[r] * Math.Abs(value2);

                    if (pivot2 >= maxValue)
                    {
                        maxValue = pivot2;

                        pivot = r;
                    }
                }

                // No candidate rose above the threshold, so the column has no usable pivot.
                if (ObjectExtensions.AlmostZero(maxValue - pivotElement, double.Epsilon))
                {
                    throw new SearchAlgorithmMatrixException("sMatrixErrorSingular");
                }

                // The vector is not swapped here, because BackSubstitution applies fIndex instead.
                // Row c's scaling factor follows it to position pivot, since position c is not
                // read again.
                if (c != pivot)
                {
                    for (int k = 0; k < matrixColumns; k++)
                    {
                        double pivotValue = Matrix[pivot][k];

                        Matrix[pivot][k] = Matrix[c][k];

                        Matrix[c][k] = pivotValue;
                    }

                    determinant = -determinant;

                    scaling[pivot] = scaling[c];

                }

                fIndex[c] = pivot;

                if (c != matrixColumns)
                {
                    double pivotValue = Matrix[c][c];

                    pivotValue = 1 / pivotValue;


                    // Dividing by the pivot turns the lower entries into L multipliers.
                    for (int r = c + 1; r < matrixRows; r++)
                    {
                        Matrix[r][c] = Matrix[r][c] * pivotValue;
                    }
                }
            }

            // e.g. a diagonal of 2, 3, -1 after one swap gives determinant 6.
            for (int r = 0; r < matrixRows; r++)
            {
                determinant = determinant * Matrix[r][r];
            }
        }

        
        /// <summary>
        /// Requires Decomposition(source) to have run on this instance. It solves for x from the LU
        /// factors in place of Vector, then computes the residual A·x − b from source's unfactored
        /// matrix and vector. That residual is solved through the same factors and subtracted from
        /// x, giving one step of iterative refinement. Passing this instance as source throws,
        /// because its matrix holds factors rather than A.
        /// </summary>
        public void ImprovedSolver(SearchAlgorithmMatrix source)
        {
            double aSum;

            if (this == source)
            {
                throw new SearchAlgorithmMatrixException("sMatrixErrorNoSource");
            }

            if (RowCount != ColumnCount)
            {
                throw new SearchAlgorithmMatrixException("sMatrixErrorNotSquared");
            }

            BackSubstitution(Vector);

            double[] residual = new double[RowCount];

            // e.g. A = [[2]], b = [4] and x = 2.0001 give residual 0.0002; solving gives 0.0001,
            // and subtracting it leaves 2.
            for (int row = 0; row < RowCount; row++)
            {
                aSum = -source.Vector[row];
                for (int col = 0; col < ColumnCount; col++)
                {
                    aSum = aSum + (source.Matrix[row][col] * Vector[col]);
                }

                residual[row] = aSum;
            }

            BackSubstitution(residual);

            for (int row = 0; row < RowCount; row++)
            {
                Vector[row] = Vector[row] - residual[row];
            }
        }

        
        /// <summary>
        /// Returns this × other with this.RowCount rows and other.ColumnCount columns; the result's
        /// Vector is this matrix times other.Vector. Mismatched inner sizes throw; e.g. 2×3 times
        /// 3×4 gives 2×4 with a vector of length 2.
        /// </summary>
        public SearchAlgorithmMatrix Multiply(SearchAlgorithmMatrix other)
        {
            int matrixColumns = ColumnCount;
            int otherMatrixRows = other.RowCount;

            if (matrixColumns != otherMatrixRows)
            {
                throw new SearchAlgorithmMatrixException("sMatrixErrorNoEqualSize");
            }

            int otherMatrixColumns = other.ColumnCount;

            SearchAlgorithmMatrix result = new SearchAlgorithmMatrix();

            int matrixRows = RowCount;

            result.SetDimensions(matrixRows, otherMatrixColumns);

            for (int row = 0; row < matrixRows; row++)
            {
                for (int col = 0; col < ColumnCount; col++)
                {
                    double mValue = Matrix[row][col];

                    for (int otherCol = 0; otherCol < other.ColumnCount; otherCol++)
                    {
                        result.Matrix[row][otherCol] += mValue * other.Matrix[col][otherCol];
                    }

                    result.Vector[row] += mValue * other.Vector[col];
                }
            }

            return result;
        }

        
        /// <summary>
        /// Returns Aᵀ·A with vector Aᵀ·b, because Multiply takes the vector term from this
        /// instance's Vector; an m×n matrix gives n×n normal equations.
        /// </summary>
        public SearchAlgorithmMatrix Quadrature()
        {
            SearchAlgorithmMatrix transpose = Transpose();

            return transpose.Multiply(this);

        }

        
        /// <summary>
        /// Only the matrix is transposed; the result's Vector is a new zero array of length
        /// ColumnCount.
        /// </summary>
        public SearchAlgorithmMatrix Transpose()
        {

            int matrixColumns = ColumnCount;
            int matrixRows = RowCount;

            SearchAlgorithmMatrix result = new SearchAlgorithmMatrix();

            result.SetDimensions(matrixColumns, matrixRows);

            for (int r = 0; r < matrixRows; r++)
            {
                for (int c = 0; c < matrixColumns; c++)
                {
                    result.Matrix[c][r] = Matrix[r][c];
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a filtered version of the matrix in which empty rows and columns are removed.
        /// Method also returns an array with the indexes of the deleted ones
        /// </summary>
        public SearchAlgorithmMatrix GetFilteredMatrix(out int[] excluded)
        {
            // Only the leading min(RowCount, ColumnCount) square is examined, and each index is
            // tested as both a row and a column. For example, a 3×3 matrix with row 1 all zero
            // excludes index 1 and keeps rows and columns 0 and 2.
            int maximum = Math.Min(RowCount, ColumnCount);

            List<int> excludedRows = new List<int>();

            for (int r = 0; r < maximum; r++)
            {
                bool rowAllZero = true;
                bool colAllZero = true;


                for (int c = 0; c < maximum; c++)
                {
                    if (!this[r, c].AlmostZero(double.Epsilon))
                    {
                        rowAllZero = false;
                    }
                    if (!this[c, r].AlmostZero(double.Epsilon))
                    {
                        colAllZero = false;
                    }
                }

                if (rowAllZero || colAllZero)
                {
                    excludedRows.Add(r);
                }

            }

            // With nothing excluded, this same instance is returned rather than a copy.
            if (excludedRows.Count == 0)
            {
                excluded = new int[0];
                return this;
            }
            else
            {
                SearchAlgorithmMatrix alternativeMatrix = new SearchAlgorithmMatrix();

                int size = maximum - excludedRows.Count;

                alternativeMatrix.SetDimensions(size, size);

                // CALCULATE CORRESPONDING INDEXES FOR BOTH ROWS AND COLUMNS
                // AND FILL THE NEW MATRIX USING THOSE INDEXES

                int numberOfSkippedRows = 0;
                // Each kept index moves down by the number of excluded indices before it, and the
                // same shift applies to columns.
                for (int i = 0; i < maximum; i++)
                {
                    if (excludedRows.Contains(i))
                    {
                        numberOfSkippedRows++;
                        continue;
                    }

                    alternativeMatrix.Vector[i - numberOfSkippedRows] = Vector[i];

                    int numberOfSkippedColumns = 0;

                    for (int j = 0; j < maximum; j++)
                    {

                        if (excludedRows.Contains(j))
                        {
                            numberOfSkippedColumns++;
                            continue;
                        }

                        alternativeMatrix[i - numberOfSkippedRows, j - numberOfSkippedColumns] = this[i, j];

                    }
                }

                excluded = excludedRows.ToArray();

                return alternativeMatrix;
            }
        }

        /// <summary>
        /// An out-of-range index reads zeros through the indexer and so returns true;
        /// IsColumnAllZero behaves the same way.
        /// </summary>
        public bool IsRowAllZero(int rowIndex)
        {
            for (int c = 0; c < ColumnCount; c++)
            {
                if (!this[rowIndex, c].AlmostZero(double.Epsilon))
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsColumnAllZero(int columnIndex)
        {
            for (int r = 0; r < RowCount; r++)
            {
                if (!this[r, columnIndex].AlmostZero(double.Epsilon))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reverses GetFilteredMatrix: every non-excluded position of this full-size instance takes
        /// its value from the filtered matrix, while excluded rows and columns keep their current
        /// values. Vector.Length is taken as the full square size.
        /// </summary>
        public void CombineVector(SearchAlgorithmMatrix searchAlgorithmMatrix, int[] excludedRows)
        {
            int[] rowIndexes = new int[Vector.Length];

            // e.g. size 3 with excluded [1] maps the indices to [0, -1, 1], where -1 marks an
            // excluded row.
            for (int i = 0; i < Vector.Length; i++)
            {
                int numberOfSkippedRows = 0;

                for (int j = 0; j < excludedRows.Length; j++)
                {
                    if (excludedRows[j] == i)
                    {
                        rowIndexes[i] = -1;
                        continue;
                    }

                    if (excludedRows[j] < i)
                    {
                        numberOfSkippedRows++;
                    }
                }

                if (rowIndexes[i] != -1)
                {
                    rowIndexes[i] = i - numberOfSkippedRows;
                }
            }

            // fill with new values
            for (int r = 0; r < Vector.Length; r++)
            {
                if (rowIndexes[r] != -1)
                {
                    Vector[r] = searchAlgorithmMatrix.Vector[rowIndexes[r]];

                    // The column loop runs over the full-size positions, matching how rowIndexes
                    // is indexed, so every non-excluded column of the full matrix is visited.
                    for (int c = 0; c < Vector.Length; c++)
                    {
                        if (rowIndexes[c] != -1)
                        {
                            this[r, c] = searchAlgorithmMatrix[rowIndexes[r], rowIndexes[c]];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solves L·U·x = vector in place using the factors from Decomposition. The forward pass
        /// undoes the fIndex swaps one at a time and subtracts L terms starting from startIndex,
        /// the first nonzero entry, since earlier zeros add nothing; e.g. for a permuted [0, 0, 5]
        /// the sums start at index 2. The backward pass divides by U's diagonal, working from the
        /// last row up.
        /// </summary>
        private void BackSubstitution(double[] vector)
        {
            double nextValue;

            int startIndex = -1;

            nextValue = 0;

            for (int k = 0; k < RowCount; k++)
            {
                int index = fIndex[k];

                nextValue = vector[index];

                vector[index] = vector[k];

                if (startIndex != -1)
                {
                    for (int j = startIndex; j < k; j++)
                    {
                        nextValue -= (Matrix[k][j] * vector[j]);
                    }
                }
                else
                {
                    if (!nextValue.AlmostZero(double.Epsilon))
                    {
                        startIndex = k;
                    }
                }

                vector[k] = nextValue;
            }

            for (int k = RowCount - 1; k >= 0; k--)
            {
                nextValue = vector[k];

                for (int j = k + 1; j < RowCount; j++)
                {
                    nextValue -= (Matrix[k][j] * vector[j]);
                }

                vector[k] = nextValue / Matrix[k][k];
            }
        }
    }
}

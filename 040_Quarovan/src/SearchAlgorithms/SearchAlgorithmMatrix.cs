using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms {
	/// <summary>
	/// A class to do some basic matrix-calculations
	/// </summary>
	public class SearchAlgorithmMatrix {
		#region Fields

		private int[] fIndex;
		private double determinant;

		#endregion

		#region Constructor

		/// <summary>
		/// Zero-matrix, unit-vector. Tolerance will be zero.
		/// </summary>
		public SearchAlgorithmMatrix() {
			// With Tolerance 0, tiny is also 0, so Decomposition then rejects only exactly zero
			// pivots.
			Tolerance = 0;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Indexer, returns 0 if given index is outside the matrix
		/// </summary>
		public double this [int aRowNumber, int aColumnNumber] {
			get {
				// Reads outside the matrix return 0 and writes outside it are dropped silently.
				// GetFilteredMatrix and CombineVector rely on this.
				if ((aRowNumber < 0) || (aRowNumber >= RowCount) ||
					(aColumnNumber < 0) || (aColumnNumber >= ColumnCount)) {
					return 0;
				}
				return Matrix[aRowNumber][aColumnNumber];
			}
			set {
				if ((aRowNumber >= 0) && (aRowNumber < RowCount) &&
					(aColumnNumber >= 0) && (aColumnNumber < ColumnCount)) {
					Matrix[aRowNumber][aColumnNumber] = value;
				}
			}
		}	
		/// <summary>
		/// The Row-count of the matrix
		/// </summary>
		public int RowCount {
			// Before SetDimensions is called, Matrix is null and both counts are 0.
			get { return Matrix?.Length ?? 0; }
		}

		/// <summary>
		/// The column-count of the matrix
		/// </summary>
		public int ColumnCount {
			get { return RowCount <= 0 ? 0 : Matrix[0].Length; }
		}

		/// <summary>
		/// The matrix itself (a jagged array)
		/// </summary>
		public double[][] Matrix { get; private set; }		

		public double[] Vector { get; private set; }

		/// <summary>
		/// The Tolerance to use when calculating things
		/// </summary>
		public double Tolerance { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Resize the matrix
		/// </summary>
		/// <param name="rowCount"></param>
		/// <param name="columnCount"></param>
		public void SetDimensions (int rowCount, int columnCount) {
			if ((rowCount < 0) || (columnCount < 0)) {
				throw new SearchAlgorithmMatrixException("MatrixErrorOutOfRange");
			}
			// Resizing discards the previous matrix, the vector and the pivot indexes.
			Matrix = ArraySupport.CreateJaggedArray(rowCount, columnCount);
			Vector = new double[rowCount];
			fIndex = new int[rowCount];
		}

		/// <summary>
		/// Calculate the LU-decomposition of a given matrix <paramref name="source"/>
		/// </summary>
		/// <param name="source"></param>
		public void Decomposition(SearchAlgorithmMatrix source) {
			// This instance receives the copy and the LU factors, so it must already be sized like
			// source. Source itself is left unchanged.
			int rowCount = RowCount;
			int columnCount = ColumnCount;
			if ((rowCount != source.RowCount) || (columnCount != source.ColumnCount)) {
				throw new SearchAlgorithmMatrixException("sMatrixErrorNoEqualSize");
			}
			if (rowCount != columnCount) {
				throw new SearchAlgorithmMatrixException("sMatrixErrorNotSquared");
			}
			// diagonals must ge > 0
			int largesti = -1; // to avoid the "possible use of unassigned variable" error
			double largest = 0;
			// This is array Vv in Num. Recepies, indicating the largest value in each row, should/could be stored separately

			double[] Vv = new double[rowCount];

			int i;
			for (i = 0; i < rowCount; i++) {
				largest = 0;
				Vector[i] = source.Vector[i];
				// refine the matrix, and determine the largest value in the row
				for (int j = 0; j < columnCount; j++) {
					Matrix[i][j] = source.Matrix[i][j];
					largest = Math.Max(largest, Math.Abs(source.Matrix[i][j]));
				}

				// A row of zeros is rejected before scaling, because 1/largest would be infinite.
				if (largest.AlmostZero(double.Epsilon)) {
					throw new SearchAlgorithmMatrixException("sMatrixErrorSingular");
				}
				// store the inverse of the largest value
				Vv[i] = 1 / largest;
			}

			// loss of significance
			double tiny = Tolerance * largest;

			determinant = 1;

			// Crout's method with partial pivoting
			for (int j = 0; j < columnCount; j++) {
				// calculate the values above the diagonal
				for (i = 0; i < j; i++) {
					double sum = Matrix[i][j];
					for (int k = 0; k < i; k++) {
						sum -= Matrix[i][k] * Matrix[k][j];
					}
					Matrix[i][j] = sum;
				}
				// largest value found
				largest = tiny;
				// calculate the values on and below the diagonal
				for (i = j; i < rowCount; i++) {
					double sum = Matrix[i][j];
					for (int k = 0; k < j; k++) {
						sum -= Matrix[i][k] * Matrix[k][j];
					}
					Matrix[i][j] = sum;
					double dum = Vv[i] * Math.Abs(sum);
					// Is the new figure better than the previous best?
					if (dum >= largest) {
						largest = dum;
						largesti = i;
					}
				}

				// The decomposition fails when no candidate exceeded tiny, meaning the column has
				// no usable pivot.
				if ((largest - tiny).AlmostZero(double.Epsilon)) {
					throw new SearchAlgorithmMatrixException("sMatrixErrorSingular");
				}

				// largesti is always set in this loop, because the first comparison is against
				// tiny and the check above throws otherwise.
				if (j != largesti) {
					// swap rows
					for (int k = 0; k < columnCount; k++) {
						double temp = Matrix[largesti][k];
						Matrix[largesti][k] = Matrix[j][k];
						Matrix[j][k] = temp;
					}
					// change the sign of the determinant
					determinant = -determinant;
					// as well as the appropriate position in the 
					// Vv vector
					Vv[largesti] = Vv[j];
				}

				// column to remember the index
				fIndex[j] = largesti;

				// This condition is always true inside the loop. For the last column the inner
				// loop does not run.
				if (j != columnCount) {
					double divisor = 1 / Matrix[j][j];
					for (int k = j + 1; k < rowCount; k++) {
						Matrix[k][j] *= divisor;
					}
				}
			}
			// The determinant is the product of the U diagonal, with its sign adjusted for the row
			// swaps.
			for (int j = 0; j < rowCount; j++) {
				determinant *= Matrix[j][j];
			}
		}

		/// <summary>
		/// Use the LU-decomposition of <paramref name="source"/> in order to solve a vector.
		/// Actually the calculation is a little bit more complicated: solving an adapted formula using
		/// the back substitution, then calculating a divergence-vector for this result and using the result
		/// to readjust the original result.
		/// </summary>
		/// <param name="source"></param>
		public void ImprovedSolver(SearchAlgorithmMatrix source) {
			// This instance must hold the LU of source from Decomposition, and source keeps the
			// original A and b for the residual.
			if (this == source) {
				throw new SearchAlgorithmMatrixException("sMatrixErrorNoSource");
			}
			if (RowCount != ColumnCount) {
				throw new SearchAlgorithmMatrixException("sMatrixErrorNotSquared");
			}
			// T solution
			BackSubstitution(Vector);

			double[] divergence = new double[RowCount];
			// calculate the diverting components
			for (int i = 0; i < RowCount; i++) {
				// The residual is A·x − b, computed against the unfactored source.
				double sum = -source.Vector[i];
				for (int j = 0; j < ColumnCount; j++) {
					sum += source.Matrix[i][j] * Vector[j];
				}
				divergence[i] = sum;
			}

			// use the divergence part in the back substitution
			BackSubstitution(divergence);

			// improve the solution with the back substitution
			for (int k = 0; k < RowCount; k++) {
				Vector[k] -= divergence[k];
			}
		}

		/// <summary>
		/// Multiply this matrix and vector with another matrix and vector
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public SearchAlgorithmMatrix Multiply(SearchAlgorithmMatrix other) {
			// check number of Columns and rows 
			if (ColumnCount != other.RowCount) {
				throw new SearchAlgorithmMatrixException("sMatrixErrorNoEqualSize");
			}
			// Vector is multiplied along with the matrix: result.Vector = this · other.Vector.
			SearchAlgorithmMatrix result = new SearchAlgorithmMatrix();
			result.SetDimensions(RowCount, other.ColumnCount);
			// create the matrix times matrix and matrix times vector
			for (int i = 0; i < RowCount; i++) {
				for (int j = 0; j < ColumnCount; j++) {
					double temp = Matrix[i][j];
					for (int k = 0; k < other.ColumnCount; k++) {
						result.Matrix[i][k] += temp * other.Matrix[j][k];
					}
					result.Vector[i] += temp * other.Vector[j];
				}
			}
			return result;
		}

		/// <summary>
		/// Multiply (the transpose of this matrix) and this matrix
		/// </summary>
		/// <returns></returns>
		public SearchAlgorithmMatrix Quadrature() {
			// This yields AᵀA and Aᵀb, the normal equations of a least-squares fit.
			return Transpose().Multiply(this);
		}

		/// <summary>
		/// Create the transpose of this matrix
		/// </summary>
		/// <returns></returns>
		public SearchAlgorithmMatrix Transpose() {
			int columnCount = ColumnCount;
			int rowCount = RowCount;
			SearchAlgorithmMatrix result = new SearchAlgorithmMatrix();
			result.SetDimensions(columnCount, rowCount);
			for (int i = 0; i < rowCount; i++) {
				for (int j = 0; j < columnCount; j++) {
					result.Matrix[j][i] = Matrix[i][j];
				}
			}
			return result;
		}

		public SearchAlgorithmMatrix GetFilteredMatrix(out int[] excluded) {
			// Only the leading square part is inspected, and any extra rows or columns are dropped
			// from the result.
			int size = Math.Min(RowCount, ColumnCount);
			List<int> indexes = new List<int>();
			for (int i = 0; i < size; i++) {
				bool rowIsAllZeroes = true;
				bool columnIsAllZeroes = true;
				for (int j = 0; j < size; j++) {
					if (!this[i, j].AlmostZero(double.Epsilon)) {
						rowIsAllZeroes = false;
					}
					if (!this[j, i].AlmostZero(double.Epsilon)) {
						columnIsAllZeroes = false;
					}
				}
				// An index whose row or column is all zero is removed as both a row and a column,
				// so the result stays square.
				if (rowIsAllZeroes || columnIsAllZeroes) {
					indexes.Add(i);
				}
			}
			if (indexes.Count == 0) {
				excluded = new int[0];
				// When nothing is excluded, the same instance is returned rather than a copy.
				return this;
			}
			SearchAlgorithmMatrix result = new SearchAlgorithmMatrix();
			int dimension = size - indexes.Count;
			result.SetDimensions(dimension, dimension);
			int d1 = 0;
			for (int i = 0; i < size; i++) {				
				if (indexes.Contains(i)) {
					d1++;
				} else {
					// d1 counts the rows already skipped, so i − d1 is the position in the reduced
					// matrix.
					result.Vector[i - d1] = Vector[i];
					int d2 = 0;
					for (int j = 0; j < size; j++) {
						if (indexes.Contains(j)) {
							d2++;
						} else {
							result[i - d1, j - d2] = this[i, j];
						}
					}
				}
			}
			excluded = indexes.ToArray();
			return result;
		}

		public bool IsRowAllZero(int rowIndex) {
			for (int i = 0; i < ColumnCount; i++) {
				if (!this[rowIndex, i].AlmostZero(double.Epsilon)) {
					return false;
				}
			}
			return true;
		}

		public bool IsColumnAllZero(int columnIndex) {
			for (int i = 0; i < RowCount; i++) {
				if (!this[i, columnIndex].AlmostZero(double.Epsilon)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// This is the inverse of GetFilteredMatrix: it scatters a reduced solution back to full
		/// size. excludedRows must hold the indexes GetFilteredMatrix returned.
		/// </summary>
		public void CombineVector(SearchAlgorithmMatrix searchAlgorithmMatrix, int[] excludedRows) {
			int[] projectedIndexes = new int[Vector.Length];
			for (int i = 0; i < Vector.Length; i++) {
				int subtraction = 0;
				for (int j = 0; j < excludedRows.Length; j++) {
					if (excludedRows[j] == i) {
						// Excluded indexes are marked −1 and keep their previous entries.
						projectedIndexes[i] = -1;
					} else if (excludedRows[j] < i) {
						subtraction++;
					}
				}
				if (projectedIndexes[i] != -1) {
					// Example: with index 1 excluded, index 3 maps to position 2.
					projectedIndexes[i] = i - subtraction;
				}
			}
			for (int i = 0; i < Vector.Length; i++) {
				// we skip the rows which epsilon values are present in the matrix 
				// and in the vector of lhs factors because we want to keep the zero 
				// values there not to modify the solution vector of the simultaneous 
				// equation system if we take the epsilons into account
				if (projectedIndexes[i] != -1) {
					Vector[i] = searchAlgorithmMatrix.Vector[projectedIndexes[i]];
					for (int j = 0; j < Vector.Length; j++) {
						// we skip the rows which epsilon values are present in the matrix 
						// because we want to keep the zero values there not to modify 
						// the solution vector of the simultaneous equation system 
						// if we take the epsilons into account
						if (projectedIndexes[j] != -1) {
							this[i, j] = searchAlgorithmMatrix[projectedIndexes[i], projectedIndexes[j]];
						}
					}
				}
			}
		}

		/// <summary>
		/// Translate the solution. Make use of the LU-decomposition that is already present.
		/// </summary>
		/// <param name="vector">the vector from which the solution must be calculated. Can contain the RHS-solution</param>
		private void BackSubstitution(double[] vector) {
			// When used with a vector having all zeroes, those are just returned as being zeroes

			// When ii>-1, a non-zero model-element has already appeared. For those cases, the calculation shifts a little bit
			int ii = -1;

			// Forward substitution. To part with the values under the diagonal, making use of the reduced zeroes at the beginning of the vector
			for (int j = 0; j < RowCount; j++) {
				// The row swaps recorded during Decomposition are applied to the right-hand side
				// as it is read.
				int line = fIndex[j];
				double sum = vector[line];
				vector[line] = vector[j];
				// Leading zeros of the permuted vector are skipped, so the sums start at the first
				// nonzero entry.
				if (ii != -1) {
					for (int k = ii; k < j; k++) {
						sum -= Matrix[j][k] * vector[k];
					}
				} else if (!sum.AlmostZero(double.Epsilon)) {
					// The model starts with the first non-zero element
					ii = j;
				}
				// Store the intermediary result
				vector[j] =  sum;
			}

			// Backward substitution. To now find out the values of the expanded diagonals and store them in the vector
			for (int j = RowCount - 1; j >= 0; j--) {
				double sum = vector[j];
				for (int k = j + 1; k < RowCount; k++) {
					sum -= Matrix[j][k] * vector[k];
				}
				// Dividing by the U diagonal gives infinity or NaN if a pivot was exactly zero.
				vector[j] = sum / Matrix[j][j];
			}
		}

		#endregion
	}
}

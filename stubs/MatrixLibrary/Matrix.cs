// Stand-in for MatrixLibrary's Matrix: a dense rows x columns matrix of doubles with element access,
// products (matrix by matrix, number by matrix) and the inverse of a square matrix by Gauss-Jordan
// elimination with partial pivoting.
using System;

namespace MatrixLibrary
{
	/// <summary>
	/// Stores a rows by columns grid of doubles; each product builds a fresh matrix from
	/// row-by-column sums, and Inverse runs Gauss-Jordan on a cloned copy, takes the largest pivot
	/// in each column, swaps rows in the copy and the identity together, and throws once a pivot's
	/// size falls below 1e-12.
	/// </summary>
	public class Matrix
	{
		private readonly double[,] _values;

		public Matrix(int rows, int columns)
		{
			if (rows <= 0 || columns <= 0)
			{
				throw new ArgumentException("A matrix needs at least one row and one column.");
			}
			_values = new double[rows, columns];
		}

		private int Rows
		{
			get { return _values.GetLength(0); }
		}

		private int Columns
		{
			get { return _values.GetLength(1); }
		}

		public double this[int row, int column]
		{
			get { return _values[row, column]; }
			set { _values[row, column] = value; }
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			if (a.Columns != b.Rows)
			{
				throw new ArgumentException(string.Format("Cannot multiply a {0}x{1} matrix by a {2}x{3} one.", a.Rows, a.Columns, b.Rows, b.Columns));
			}
			Matrix result = new Matrix(a.Rows, b.Columns);
			for (int i = 0; i < a.Rows; i++)
			{
				for (int j = 0; j < b.Columns; j++)
				{
					double sum = 0.0;
					for (int k = 0; k < a.Columns; k++)
					{
						sum += a._values[i, k] * b._values[k, j];
					}
					result._values[i, j] = sum;
				}
			}
			return result;
		}

		public static Matrix operator *(double scalar, Matrix m)
		{
			Matrix result = new Matrix(m.Rows, m.Columns);
			for (int i = 0; i < m.Rows; i++)
			{
				for (int j = 0; j < m.Columns; j++)
				{
					result._values[i, j] = scalar * m._values[i, j];
				}
			}
			return result;
		}

		/// <summary>Throws when the matrix is not square or is singular.</summary>
		public static Matrix Inverse(Matrix m)
		{
			int n = m.Rows;
			if (n != m.Columns)
			{
				throw new ArgumentException("Only a square matrix has an inverse.");
			}
			double[,] work = (double[,])m._values.Clone();
			Matrix inverse = new Matrix(n, n);
			for (int i = 0; i < n; i++)
			{
				inverse._values[i, i] = 1.0;
			}
			for (int col = 0; col < n; col++)
			{
				int pivot = col;
				for (int row = col + 1; row < n; row++)
				{
					if (Math.Abs(work[row, col]) > Math.Abs(work[pivot, col]))
					{
						pivot = row;
					}
				}
				if (Math.Abs(work[pivot, col]) < 1e-12)
				{
					throw new InvalidOperationException("The matrix is singular and has no inverse.");
				}
				if (pivot != col)
				{
					SwapRows(work, pivot, col);
					SwapRows(inverse._values, pivot, col);
				}
				double scale = work[col, col];
				for (int j = 0; j < n; j++)
				{
					work[col, j] /= scale;
					inverse._values[col, j] /= scale;
				}
				for (int row = 0; row < n; row++)
				{
					double factor = work[row, col];
					if (row == col || factor == 0.0)
					{
						continue;
					}
					for (int j = 0; j < n; j++)
					{
						work[row, j] -= factor * work[col, j];
						inverse._values[row, j] -= factor * inverse._values[col, j];
					}
				}
			}
			return inverse;
		}

		private static void SwapRows(double[,] values, int a, int b)
		{
			for (int j = 0; j < values.GetLength(1); j++)
			{
				double t = values[a, j];
				values[a, j] = values[b, j];
				values[b, j] = t;
			}
		}
	}
}

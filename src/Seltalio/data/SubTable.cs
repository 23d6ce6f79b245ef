/*
 * Produces spreadsheet cell addresses such as "E78" for a rectangular block anchored at a start
 * column and row. Each NextCell call returns the address at the current index and then advances
 * the index, walking either across rows or down columns. HasNextCell reports whether the index is
 * still inside width times height. One instance can be passed through several calls, so each call
 * continues where the previous one stopped.
 */
using UnityEngine;


namespace Seltalio.data
{
    public class SubTable
    {
        /// <summary>
        /// Column letters are limited to A to Z, and shifted columns are clamped into this range.
        /// </summary>
        private static readonly char[] _alpha = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        private int _iterationIndex = 0;
        private char _startColumn;
        private int _startRow;
        /// <summary>
        /// Width and height default to 1, which the shorter constructor keeps.
        /// </summary>
        private int _tableHeight = 1;
        private int _tableWidth = 1;
        private IterationMode _iterationMode;
        public int tableHeight { get { return _tableHeight; } }

        private SubTable()
        {
        }

        public SubTable(char startColumn, int startRow, IterationMode iterationMode = IterationMode.RowThenColumn)
        {
            _startColumn = startColumn;
            _startRow = startRow;
            _iterationMode = iterationMode;
        }

        public SubTable(char startColumn, int startRow, int tableWidth, int tableHeight, IterationMode iterationMode = IterationMode.RowThenColumn)
        {
            _startColumn = startColumn;
            _startRow = startRow;
            _tableWidth = tableWidth;
            _tableHeight = tableHeight;
            _iterationMode = iterationMode;
        }

        /// <summary>
        /// There is no bounds check. Past the last cell the address keeps advancing, and in
        /// RowThenColumn mode with width 1 it moves straight down, so a 1x1 table can read a column
        /// of any length.
        /// </summary>
        public string NextCell()
        {
            var cell = GetNextCell();
            _iterationIndex++;

            return cell;
        }

        public bool HasNextCell()
        {
            return _iterationIndex < (_tableWidth*_tableHeight);
        }

        /// <summary>
        /// In RowThenColumn, index 3 in a table two wide gives column offset 1 and row offset 1,
        /// for example C61 from B60. In ColumnThenRow, index 12 in a table ten high gives column
        /// offset 1 and row offset 2. Rows below 1 are raised to 1.
        /// </summary>
        private string GetNextCell()
        {
            int colOffset, rowOffset;
            if(_iterationMode == IterationMode.RowThenColumn) 
            {
                colOffset = _iterationIndex % _tableWidth;
                rowOffset = _iterationIndex / _tableWidth;
            }
            else
            {
                colOffset = _iterationIndex / _tableHeight;
                rowOffset = _iterationIndex % _tableHeight;
            }
			var col = GetOffsetColumn(_startColumn, colOffset);
			var row = Mathf.Max (1, _startRow + rowOffset);

            return col + row.ToString();
        }

        /// <summary>
        /// Returns a table with a shifted origin, the same size and an index of zero. Its iteration
        /// mode stays at the enum's first value, RowThenColumn.
        /// </summary>
        public SubTable CreateWithOffset(int colOffset = 0, int rowOffset = 0)
        {
            var col = GetOffsetColumn(_startColumn, colOffset);
			var row = Mathf.Max (1, _startRow + rowOffset);

            var newTable = new SubTable();
            newTable._startColumn = col;
            newTable._startRow = row;
            newTable._tableHeight = this._tableHeight;
            newTable._tableWidth = this._tableWidth;
            return newTable;
        }

        /// <summary>
        /// A column outside A to Z makes IndexOf return -1, so an offset of 0 yields 'A'.
        /// </summary>
        private static char GetOffsetColumn(char currentChar, int offset)
        {
			var curCharIdx = System.Array.IndexOf(_alpha, currentChar);
            
			return _alpha[Mathf.Clamp(curCharIdx + offset, 0, _alpha.Length - 1)];
        }

		public enum IterationMode
		{
			RowThenColumn,
			ColumnThenRow
		}
    }
}

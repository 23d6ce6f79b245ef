using System.Linq;

namespace Seltalio.data
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine;
	
	/// <summary>
	/// Class to read data from TSV used by Google Spreadsheet.
	/// </summary>
	public class TsvSheet
	{
		/// <summary>
		/// Rows of boxed float, int or string values. This is null after a parse failure, so any
		/// later cell read throws.
		/// </summary>
		private List<object[]> _cells;
		
		protected TsvSheet( string tsvData )
		{
			try
			{
				// Rows are split on '\n' only, so CRLF exports leave '\r' on each row's last cell;
				// BoolCell treats a lone "\r" as false.
				var rows = tsvData.Split('\n');
				
				_cells = new List<object[]>( rows.Length );
				
				for ( int rowIndex = 0; rowIndex < rows.Length; rowIndex++ )
				{
					var row = rows[rowIndex];
					var columns = row.Split('\t');
					var rowCells = new object[columns.Length];
					
					for ( int colIndex = 0; colIndex < columns.Length; colIndex++ )
					{
						var text = columns[colIndex];
						
						float floatVal;
						// Only text with a dot is tried as float. '%' is stripped without scaling,
						// so "12.5%" gives 12.5f and "50%" gives int 50.
						if ( text.Contains(".") && float.TryParse(text.Replace("%", string.Empty), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatVal) )
						{
							rowCells[colIndex] = floatVal;
						}
						else
						{
							int intVal;
							if ( int.TryParse( text.Replace("%", string.Empty), out intVal) )
							{
								rowCells[colIndex] = intVal;
							}
							else
							{
								rowCells[colIndex] = text;
							}
						}
					}
					
					_cells.Add( rowCells );
				}
			}
			catch (Exception e)
			{
				Log.Error("Cannot process TSV data\n" + e.Message, null);
				
				_cells = null;
			}
		}
		
		/// <summary>
		/// Parses a cell specified by, for example, "B9" => { Column = 1, Row = 8 }
		/// </summary>
		/// <returns>The cell.</returns>
		/// <param name="id">Identifier.</param>
		public object ParseCell( string id )
		{
			// Transform column id to zero based index
			int col = id[0] - 'A';
					
			// Transform row id to zero based index
			int row = int.Parse(id.Substring(1)) - 1;	
			// Only single-letter columns A–Z work; "AA3" fails in int.Parse. Rows are one-based,
			// e.g. "C4" reads _cells[3][2].
			return _cells[row][col];
			
		}

		/// <summary>
		/// Parses a cell and returns content of the cell as int if possible.
		/// </summary>
		/// <returns>The int cell.</returns>
		/// <param name="id">Identifier of cell like "B4"</param>
		protected int IntCell( string id )
		{
			object cellValue = ParseCell(id);
			
			if ( cellValue is float )
			{
				// Mathf.RoundToInt rounds halves to even: 2.5 gives 2, 3.5 gives 4.
				return Mathf.RoundToInt( (float)cellValue );
			}
			else if ( cellValue is int )
			{
				return (int)cellValue;
			}
			else
			{
				Debug.LogWarning("Cell " + id + " in the sync data is not a number.");
				return 0;
			}
		}
		
		/// <summary>
		/// Parses a cell and returns content of the cell as float if possible.
		/// </summary>
		/// <returns>The float cell.</returns>
		/// <param name="id">Identifier of cell like "B4"</param>
		protected float FloatCell( string id )
		{
			object cellValue = ParseCell(id);
			
			if ( cellValue is int )
			{
				return (int)cellValue;
			}
			else if ( cellValue is float )
			{
				return (float)cellValue;
			}
			else
			{
				Debug.LogWarning("Cell " + id + " in the sync data is not a number.");
				return 0f;
			}
		}
		
		/// <summary>
		/// Parses a cell and returns content of the cell as bool if possible.
		/// </summary>
		/// <returns>The bool.</returns>
		/// <param name="id">Identifier of cell like "B4"</param>
		public bool BoolCell( string id )
		{
			object cellValue = ParseCell(id);
			
			// Compared as text, so int 1 and "true" match, but "TRUE" or "yes" log a warning and
			// give false.
			if ( cellValue.ToString() == "1" || cellValue.ToString() == "true" )
			{
				return true;
			}
			else if ( cellValue.ToString() == "0" ||  cellValue.ToString() == string.Empty || cellValue.ToString() == "false" || cellValue.ToString() == "\r" )
			{
				return false;
			}
			else
			{
				Debug.LogWarning("Cell " + id + " in the sync data is not a number or bool.");
				return false;
			}
		}
		
		public virtual bool Import()
		{
			return false;
		}
	}
	
	
}

// Stand-in for the outside business framework's DataGrid (OakLeaf.MM.Main.Windows.Forms): row
// change event, row selection helpers and cell-click row selection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace OakLeaf.MM.Main.Windows.Forms
{
	public delegate void mmDataGridRowChangedDelegate(object sender, mmDataGridRowChangedEventArgs e);

	public class mmDataGridRowChangedEventArgs : EventArgs
	{
		public mmDataGridRowChangedEventArgs(int row)
		{
			Row = row;
		}

		public int Row { get; private set; }
	}

	public class mmDataGrid : DataGrid
	{
		private int lastRow = -1;

		/// <summary>Raised when the current row changes.</summary>
		public event mmDataGridRowChangedDelegate RowChanged;

		/// <summary>A click on a cell selects its row and leaves the cell being edited.</summary>
		[DefaultValue(true)]
		public bool SelectRowOnCellClick { get; set; } = true;

		/// <summary>A copy of the selected row numbers.</summary>
		public int[] SelectedRows
		{
			get
			{
				List<int> rows = new List<int>();
				CurrencyManager manager = GetCurrencyManager();
				for (int row = 0; manager != null && row < manager.Count; row++)
				{
					if (IsSelected(row))
					{
						rows.Add(row);
					}
				}
				return rows.ToArray();
			}
		}

		public void ClearSelectedRows()
		{
			ResetSelection();
		}

		public void SelectRow(int row)
		{
			Select(row);
		}

		/// <summary>Ends the edit of the current cell, committing it.</summary>
		public virtual bool EndEdit()
		{
			CurrencyManager manager = GetCurrencyManager();
			ITypedList list = manager == null ? null : manager.List as ITypedList;
			DataGridTableStyle style = list == null ? null : TableStyles[list.GetListName(null)];
			if (style == null || CurrentCell.ColumnNumber >= style.GridColumnStyles.Count)
			{
				return true;
			}
			return EndEdit(style.GridColumnStyles[CurrentCell.ColumnNumber], CurrentRowIndex, false);
		}

		public virtual CurrencyManager GetCurrencyManager()
		{
			return ListManager;
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			if (CurrentRowIndex != lastRow)
			{
				lastRow = CurrentRowIndex;
				if (RowChanged != null)
				{
					RowChanged(this, new mmDataGridRowChangedEventArgs(lastRow));
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			HitTestInfo hit = HitTest(e.X, e.Y);
			if (SelectRowOnCellClick && hit.Type == HitTestType.Cell)
			{
				// Under Mono, Select ends the cell's edit: the clicked cell is made current again,
				// so it stays in edit.
				Select(hit.Row);
				CurrentCell = new DataGridCell(hit.Row, hit.Column);
			}
		}
	}
}

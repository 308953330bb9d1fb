/*
 * A text grid column whose cell colors come from per-row delegates: each row number is passed to
 * the back and fore color callbacks, which default to white and black. Paint swaps in brushes
 * built from those colors and then always hands off to the base painting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BridaRel
{
	public class DataGridColoredRowColumn : DataGridTextBoxColumn
	{

    public DynamicBackColor columnBackColor = new DynamicBackColor(DataGridColoredRowColumn.getDefaultBackColor);

    public DynamicForeColor columnForeColor = new DynamicForeColor(DataGridColoredRowColumn.getDefaultForeColor);

    public DataGridColoredRowColumn()
    { 
    }

    public DataGridColoredRowColumn(DynamicBackColor backColor)
    {
      columnBackColor = backColor;
    }


    public DataGridColoredRowColumn(DynamicBackColor backColor,DynamicForeColor foreColor)
      : this(backColor)
    {
      columnForeColor = foreColor;
    }

    public delegate Color DynamicBackColor(int rowNum);
    public delegate Color DynamicForeColor(int rowNum);

    public static Color getDefaultForeColor(int rowNum)
    {
      return Color.Black;
    }
    public static Color getDefaultBackColor(int rowNum)
    {
      return Color.White;
    }

		protected override void Paint(Graphics gGraphic,Rectangle bounds,CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			// Override the column's Paint method
			bool ownBrushes = false;
			try
			{
			    object val = this.GetColumnValueAtRow(source, rowNum);
                // Selected rows and null values keep the grid's own brushes, so the selection
                // highlight still shows.
                if (!this.DataGridTableStyle.DataGrid.IsSelected(rowNum) && val != null)
				{
          backBrush = new SolidBrush(columnBackColor(rowNum));
          foreBrush = new SolidBrush(columnForeColor(rowNum));
          ownBrushes = true;
				}

			}
			catch(Exception oException)
			{
				// A failure while reading the value or calling a delegate is shown in a message
				// box, and the finally block still paints the cell with whichever brushes are set.
				MessageBox.Show(oException.ToString());
			}
			finally
			{
				base.Paint(gGraphic, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
				// Only the brushes made here are released; the grid's own stay in its hands.
				if (ownBrushes)
				{
					backBrush.Dispose();
					foreBrush.Dispose();
				}
			}
				
		}
	}	
}

/*
 * A text grid column that flags numbers outside a set range. A cell whose text parses as a double
 * below MinValue or above MaxValue is painted red on white, and any other cell black on white.
 * Selected rows keep the grid's brushes, and the text is drawn with PaintText rather than the base
 * Paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BridaRel
{
	
	/*----------- 
  Custom Column To Allow Cell Colors To Be Dynamically
  Changed At Runtime 
*------------*/
	public class IOTDataGridCustomColorColumn : DataGridTextBoxColumn
	{
    /// <summary>
    /// The defaults span the whole double range, so no finite value is flagged until MinValue or
    /// MaxValue is narrowed.
    /// </summary>
    private double dblMinValue = double.MinValue;
    private double dblMaxValue = double.MaxValue;

    public double MinValue
    {
      get { return dblMinValue; }
      set { dblMinValue = value; }
    }
    public double MaxValue
    {
      get { return dblMaxValue; }
      set { dblMaxValue = value; }
    }


		private Color ValidForeColor = Color.Black;
		private Color ValidBackColor = Color.White;
        private Color InvalidForeColor = Color.Red ;
		private Color InvalidBackColor = Color.White;

		public IOTDataGridCustomColorColumn()
		{

		}

		private void InitializeComponent()
		{

		}

		protected override void Paint(Graphics gGraphic,Rectangle bounds,CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
      // It starts as an empty string so the finally block has text to draw if reading the value
      // throws.
      object val = string.Empty;
      bool ownBrushes = false;

      // Override the column's Paint method
      try
			{
        double dblVal = 0; 
				val = this.GetColumnValueAtRow(source, rowNum);	
				if(!this.DataGridTableStyle.DataGrid.IsSelected(rowNum))
				{	

          if (val != null && double.TryParse(val.ToString(), out dblVal) == true)
          {
            // Both bounds are inclusive: with MinValue 0 and MaxValue 100, the value 100 is valid
            // and 150 turns red.
            if (dblVal < dblMinValue || dblVal > dblMaxValue)
            {
              backBrush = new SolidBrush(InvalidBackColor);
              foreBrush = new SolidBrush(InvalidForeColor);
            }
            else
            {
              backBrush = new SolidBrush(ValidBackColor);
              foreBrush = new SolidBrush(ValidForeColor);
            }
          }
          else
          {
            // Nulls and text that does not parse as a number get the valid colors.
            backBrush = new SolidBrush(ValidBackColor);
            foreBrush = new SolidBrush(ValidForeColor);
          }
          ownBrushes = true;
				}

			}
			catch(Exception oException)
			{
				MessageBox.Show(oException.ToString());
			}
			finally
			{
				// Call the object the PaintText procedures
        PaintText(gGraphic,bounds,val.ToString(),backBrush,foreBrush,alignToRight);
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

/*
 * A text grid column that shows a digit string as a formatted phone number. The PhoneNumber setter
 * does the formatting, and Paint draws the stored result with PaintText.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BridaRel
{
	public class IOTDataGridPhoneNumberColumn : DataGridTextBoxColumn
	{
		private string strPhoneNumber;
		
		public string PhoneNumber
		{
			get
			{
				return strPhoneNumber;
			} 
			set
			{
				// Ten characters become "(123) 456 - 7890". Longer strings add the rest as an
				// extension, so "123456789012" becomes "(123) 456 - 7890 ext 12". Shorter strings
				// are kept as they are.
				strPhoneNumber = value.ToString().Length > 10 ? "("+value.ToString().Substring(0,3)+") " + value.ToString().Substring(3,3)+
                                                        " - "+value.ToString().Substring(6,4) + " ext " + value.ToString().Substring(10) :
                         value.ToString().Length == 10 ? "(" + value.ToString().Substring(0, 3) + ") " + value.ToString().Substring(3, 3) +
                                                        " - " + value.ToString().Substring(6, 4) : value.ToString();
			}
		}

		public IOTDataGridPhoneNumberColumn()
		{

		}

		private void InitializeComponent()
		{

		}

		protected override void Paint(Graphics gGraphic,Rectangle bounds,CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			// Override the column's Paint method
			try
			{
        // The field is shared by all rows, so when the row number is negative or the value is
        // null, the text stored last is painted.
        if (rowNum >= 0)
				{
					object val = this.GetColumnValueAtRow(source, rowNum);	
					if(val != null)
					{
						PhoneNumber = val.ToString();
					}
				}

			}
			catch(Exception oException)
			{
				MessageBox.Show(oException.ToString());
			}
			finally
			{
				// Call the object the PaintText procedures
				PaintText(gGraphic,bounds,this.PhoneNumber,backBrush,foreBrush,alignToRight);
			}
				
		}
	}	
}

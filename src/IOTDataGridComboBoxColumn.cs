/*
 * Grid column that shows a lookup's display text for a stored key and edits it with one hidden
 * drop-down list combo box that is reused for every row. The constructor resolves the lookup view
 * and display column, sizes the drop-down and the column to the widest display string, and adds
 * the combo to the grid. Edit places the combo over the cell and sets edit state; Commit writes
 * the chosen value back and hides it, and Abort only hides it. Painting maps the cell's key to
 * display text by scanning the lookup view.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using OakLeaf.MM.Main.Data;

namespace BridaRel
{
    public class IOTDataGridComboBoxColumn : DataGridColumnStyle
    {
        private IOTComboBox cmbComboBox;
        private DataView dvDataView;
        private bool boolInEdit;
        private string strBindingSourceDisplayMember;
        private string strBindingSourceValueMember;
        private int intXMargin = 2;		// Cell Editing margins
        private int intYMargin = 1;		// Cell Editing margins

        public IOTDataGridComboBoxColumn(DataTable dtSource, DataGrid dataGrid, string strBindingSource, string strBindingSourceDisplayMember, string strBindingSourceValueMember, string strBindingValueSource, string strBindingValueSourceMember)
            : base()
        {
            cmbComboBox = new IOTComboBox();
            cmbComboBox.Visible = false;
            cmbComboBox.AutoSetEnabled = false;
            cmbComboBox.BindingSource = strBindingSource;
            cmbComboBox.BindingSourceDisplayMember = strBindingSourceDisplayMember;
            cmbComboBox.BindingSourceValueMember = strBindingSourceValueMember;
            cmbComboBox.BindingValueSource = strBindingValueSource;
            cmbComboBox.BindingValueSourceMember = strBindingValueSourceMember;
            cmbComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.strBindingSourceValueMember = strBindingSourceValueMember;

            Graphics g = dataGrid.CreateGraphics();
            float fltMaxStringWidth = 0;
            SizeF sizfltMaxSize = new SizeF(0, 0);
            DataView dv;
            string displayMemberColumn;

            // A dotted display member names a path: the second-to-last part picks the lookup view
            // and the last part the column, so "Orders.Customer.Name" reads column Name from the
            // Customer view; outside an mmDataSet the source table's default view is used.
            if (strBindingSourceDisplayMember.Contains("."))
            {
                string[] displayMemberPath = strBindingSourceDisplayMember.Split(new string[] { "." }, StringSplitOptions.None);
                mmDataSet dsSource = dtSource.DataSet as mmDataSet;

                if (dsSource == null)
                {
                    dv = dtSource.DefaultView;
                }
                else
                {
                    dv = dsSource.GetDataView(displayMemberPath[displayMemberPath.Length - 2]);
                }

                displayMemberColumn = displayMemberPath[displayMemberPath.Length - 1];
            }
            else
            {
                dv = dtSource.DefaultView;
                displayMemberColumn = strBindingSourceDisplayMember;
            }

            // Every lookup row is measured in the grid font to find the widest display text.
            foreach (DataRowView drv in dv)
            {
                sizfltMaxSize = g.MeasureString(drv[displayMemberColumn].ToString(), dataGrid.Font);

                if (sizfltMaxSize.Width > fltMaxStringWidth)
                {
                    fltMaxStringWidth = sizfltMaxSize.Width;
                }
            }
            g.Dispose();

            this.dvDataView = dv;
            this.strBindingSourceDisplayMember = displayMemberColumn;
            // The drop-down is at least the combo's minimum width, and the column adds 25 pixels
            // on top of it.
            cmbComboBox.DropDownWidth = (int)Math.Max(Math.Ceiling(fltMaxStringWidth), cmbComboBox.MinimumSize.Width);
            this.Width = cmbComboBox.DropDownWidth + 25;
            // The combo becomes a child of the grid so it can be placed over a cell during
            // editing.
            dataGrid.Controls.Add(cmbComboBox);
        }

        protected override void Abort(int rowNum)
        {
            boolInEdit = false;
            cmbComboBox.Hide();
        }

        protected override bool Commit(CurrencyManager dataSource, int intRowNum)
        {
            // Outside an edit there is nothing to write, and the commit counts as successful.
            if (!boolInEdit)
                return true;

            try
            {
                object tmp = cmbComboBox.SelectedValue;

                // Choosing the null text stores DBNull; the value is written only when it differs
                // from the cell's, and any exception makes the commit fail while finally still
                // ends the edit and hides the combo.
                if (this.NullText.Equals(tmp)) tmp = Convert.DBNull;

                if (!tmp.Equals(GetColumnValueAtRow(dataSource, intRowNum)))
                {
                    SetColumnValueAtRow(dataSource, intRowNum, tmp);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                boolInEdit = false;
                cmbComboBox.Hide();
            }

            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // The selection is cleared first so a previous row's text does not show while the combo
            // is placed, nor stand for a value the list lacks.
            cmbComboBox.SelectedIndex = -1;

            // For a cell that is not visible the combo is hidden and edit state is not entered.
            if (!cellIsVisible)
            {
                cmbComboBox.Hide();
                return;
            }

            // The combo is inset by the margins, e.g. cell bounds (10, 20, 100, 18) become (12,
            // 21, 96, 17).
            bounds.Offset(intXMargin, intYMargin);
            bounds.Width -= intXMargin * 2;
            bounds.Height -= intYMargin;

            cmbComboBox.Bounds = bounds;
            // A read-only or disabled column shows no combo but still enters edit state.
            cmbComboBox.Visible = (!readOnly && cmbComboBox.Enabled);
            // The cell's current value preselects the matching entry; typed instant text then
            // replaces it and the caret goes to the end of the text.
            cmbComboBox.SelectedValue = GetText(GetColumnValueAtRow(source, rowNum));

            if (instantText != null)
            {
                cmbComboBox.SelectedValue = instantText;
                int intLength = cmbComboBox.Text.Length;
                cmbComboBox.Select(intLength, 0);
            }
            else
            {
                cmbComboBox.SelectAll();
            }

            boolInEdit = true;
        }

        protected override int GetMinimumHeight()
        {
            // The editor's own height plus the top margin sets the smallest row height.
            return (cmbComboBox.PreferredHeight + intYMargin);
        }

        protected override int GetPreferredHeight(Graphics g, object val)
        {
            return FontHeight + intYMargin;
        }

        protected override Size GetPreferredSize(Graphics g, object val)
        {
            // Preferred size is the measured text plus the horizontal margin on both sides and the
            // vertical margin once.
            Size sizPreferredSize = Size.Ceiling(g.MeasureString(GetText(val), this.DataGridTableStyle.DataGrid.Font));
            sizPreferredSize.Width += intXMargin * 2;	// Add space for padding
            sizPreferredSize.Height += intYMargin;		// Add space for cell editing
            return sizPreferredSize;
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // The stored value's text is compared as a string with each lookup row's value member,
            // and the first match's display text is painted; with no match the raw value text is
            // painted.
            string tmp = GetText(GetColumnValueAtRow(source, rowNum));

            foreach (DataRowView drv in dvDataView)
            {
                if (drv[this.strBindingSourceValueMember].ToString() == tmp)
                {
                    tmp = drv[this.strBindingSourceDisplayMember].ToString();
                    break;
                }
            }

            PaintText(g, bounds, tmp, alignToRight);
        }

        /// <summary>
        /// The grid paints through this overload; Mono's base paints nothing here, so it is sent on
        /// to the overload above, as .NET's base does.
        /// </summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            Paint(g, bounds, source, rowNum, alignToRight);
        }

        private void PaintText(Graphics g, Rectangle bounds, string text, bool alignToRight)
        {
            // Colours come from the table style; brushes and the string format are created for
            // each paint and disposed at the end.
            Brush backBr = new SolidBrush(DataGridTableStyle.BackColor);
            Brush foreBrush = new SolidBrush(DataGridTableStyle.ForeColor);
            Rectangle boundingRect = bounds;

            StringFormat format = new StringFormat();

            if (alignToRight)
            {
                format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }

            switch (Alignment)
            {
                case HorizontalAlignment.Left:
                    format.Alignment = StringAlignment.Near;
                    break;
                case HorizontalAlignment.Right:
                    format.Alignment = StringAlignment.Far;
                    break;
                case HorizontalAlignment.Center:
                    format.Alignment = StringAlignment.Center;
                    break;
            }
            format.FormatFlags |= StringFormatFlags.NoWrap;

            g.FillRectangle(backBr, boundingRect);

            // The whole cell is filled first, then the text rectangle is moved down by the Y
            // margin and the combo's top margin and shortened by the Y margin and the combo's
            // vertical margin.
            boundingRect.Offset(0, intYMargin + cmbComboBox.Margin.Top);
            boundingRect.Height -= intYMargin + cmbComboBox.Margin.Vertical;

            g.DrawString(text, this.DataGridTableStyle.DataGrid.Font, foreBrush, boundingRect, format);

            format.Dispose();
            backBr.Dispose();
            foreBrush.Dispose();
        }

        private string GetText(object val)
        {
            // DBNull shows NullText, a null reference shows an empty string, and anything else
            // shows its ToString.
            if (val == System.DBNull.Value)
                return NullText;
            else if (val != null)
                return val.ToString();
            else
                return String.Empty;
        }
    }
}

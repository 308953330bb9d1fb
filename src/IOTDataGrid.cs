/*
 * Extends the data grid with incremental search, single-row selection and blocking of the Delete
 * key. Typed characters, from KeyPress or routed in from ProcessDialogKey, accumulate in
 * SearchText; each one restarts a one-shot timer, and when it elapses ResetSearchText clears the
 * text. The search matches on the first sort column of the bound view and moves the current row to
 * the first hit. RowChanged keeps only the current row selected, and the mouse handlers record
 * whether a button is held so that step can be skipped during a click.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using OakLeaf.MM.Main.Data;
using OakLeaf.MM.Main.Windows.Forms;
using OakLeaf.MM.Main;
using IOT.IOTStrLib;

namespace BridaRel
{
    public class IOTDataGrid : mmDataGrid
    {
        private System.ComponentModel.Container components;
        private System.Timers.Timer SearchTextResetTimer = new System.Timers.Timer();

        /// <summary>
        /// The column the incremental search matches on; it is refreshed from the view's sort on
        /// each key and keeps its last value when the view has no sort.
        /// </summary>
        protected string SortColumnField;
        protected string SearchText;
        
        private int searchtextresettime = 1000;
        private bool enableincrementalsearching = true;
        private bool selectcurrentrow = true;
        private bool allowDelete;
        private bool repaintRequested;

        /// <summary>
        /// True between MouseDown and MouseUp; read by the row-change handler together with
        /// SelectRowOnCellClick.
        /// </summary>
        protected bool isMouseDown;

        public IOTDataGrid()
        {
            InitializeComponent();

            this.SearchTextResetTimer.Elapsed += new System.Timers.ElapsedEventHandler(ResetSearchText);
            this.SearchTextResetTimer.Enabled = false;
            this.SearchTextResetTimer.AutoReset = false;
            // Elapsed runs on the grid's own thread, so the reset cannot race the typed keys.
            this.SearchTextResetTimer.SynchronizingObject = this;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.CaptionVisible = false;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IOTDataGrid_MouseDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IOTDataGrid_KeyPress);
            this.RowChanged += new OakLeaf.MM.Main.Windows.Forms.mmDataGridRowChangedDelegate(this.IOTDataGrid_RowChanged);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.IOTDataGrid_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        /// <summary>
        /// Painting errors are swallowed and a repaint is requested instead, so a transient binding
        /// error does not bring down the form. One repaint is requested per run of failures, so an
        /// error that keeps recurring does not repaint without end.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                base.OnPaint(pe);
                repaintRequested = false;
            }
            catch
            {
                if (!repaintRequested)
                {
                    repaintRequested = true;
                    this.Invalidate();
                }
            }
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            // The low word of WParam is the key code and 0x100 is the Windows key-down message;
            // when AllowDelete is false a Delete key-down is reported as handled here, so it is
            // consumed before the grid acts on it.
            if (((msg.WParam.ToInt32() & 0xFFFF) == (int)Keys.Delete) && (msg.Msg == 0x100))
            {
                return !AllowDelete;
            }

            return base.PreProcessMessage(ref msg);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Same check in the command-key path; when AllowDelete is true the Delete key-down is
            // reported unhandled here rather than passed to the base.
            if (((msg.WParam.ToInt32() & 0xFFFF) == (int)Keys.Delete) && (msg.Msg == 0x100))
            {
                return !AllowDelete;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        private void IOTDataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (EnableIncrementalSearching)
            {
                this.SearchTextResetTimer.Stop();
                this.SearchText += e.KeyChar.ToString();

                int intRow = -1;

                if (!mmString.Empty(SearchText))
                {
                    DataView dv = (DataView)GetCurrencyManager().List;
                    DataTable dt = dv.Table;
                    DataRow[] foundRows;
                    string criteria = "";

                    try
                    {
                        // The search column is the first sort key with its direction and brackets
                        // removed, e.g. a sort of "[Name] DESC, Id" gives Name.
                        if (!dv.Sort.Equals(string.Empty))
                        {
                            SortColumnField = dv.Sort.Split(',')[0].Trim().Split(' ')[0].Replace("[", "").Replace("]", "");
                        }

                        // Text columns match by prefix with single quotes doubled, so typing a
                        // then b searches Name like 'ab%'; other types need an exact value, and
                        // text that cannot be converted throws into the catch.
                        if (dt.Columns[SortColumnField].DataType == typeof(string))
                        {
                            criteria = string.Format(SortColumnField + " like '{0}%'", SearchText.Replace("'", "''"));
                        }
                        else
                        {
                            criteria = string.Format(SortColumnField + " = {0}", Convert.ChangeType(SearchText, dt.Columns[SortColumnField].DataType));
                        }

                        foundRows = dt.Select(criteria, dv.Sort);

                        if (foundRows.Length > 0)
                        {
                            // The first match in sort order is looked up again in the view to get
                            // its row position there, by its values in every sort column.
                            intRow = dv.Find(Array.ConvertAll(dv.Sort.Split(','), column => foundRows[0][column.Trim().Split(' ')[0].Replace("[", "").Replace("]", "")]));
                        }
                        else
                        {
                            intRow = this.CurrentRowIndex;
                        }
                    }
                    catch
                    {
                        // Any failure in finding the column, converting the text or filtering
                        // leaves the cursor on the current row.
                        intRow = this.CurrentRowIndex;
                    }
                }

                try
                {
                    ClearSelectedRows();
                }
                catch (IndexOutOfRangeException)
                {
                }

                // Find returns -1 when the key values are not in the view, and then no row is
                // selected.
                if (intRow >= 0)
                {
                    SelectRow(intRow);
                    this.CurrentRowIndex = intRow;
                }

                // Restarting the timer with the current delay gives the next key that long to
                // extend the search, 1000 ms by default.
                this.SearchTextResetTimer.Interval = this.SearchTextResetTime;
                this.SearchTextResetTimer.Start();

                // Marking the key handled keeps it from being typed into the cell, which is why
                // searching also disables data entry.
                e.Handled = true;
            }
        }

        private void IOTDataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isMouseDown = true;
        }

        private void IOTDataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isMouseDown = false;
        }

        private void IOTDataGrid_RowChanged(object sender, mmDataGridRowChangedEventArgs e)
        {
            if (SelectCurrentRowOnly)
            {
                // Every selected row is unselected first, so afterwards at most the current row
                // stays selected.
                foreach (int selectedRow in SelectedRows)
                {
                    try
                    {
                        UnSelect(selectedRow);
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                }

                try
                {
                    if (!this.IsSelected(this.CurrentRowIndex))
                    {
                        // Selecting the current row is skipped while a mouse button is held and
                        // SelectRowOnCellClick is set.
                        if (!(this.isMouseDown && this.SelectRowOnCellClick))
                        {
                            this.SelectRow(this.CurrentRowIndex);
                        }
                    }
                }
                catch (IndexOutOfRangeException)
                {
                }
            }
        }

        [Browsable(true), Category("Behavior"), DefaultValue(false), Description("Allows deleting a record with the delete key.")]
        public bool AllowDelete
        {
            get
            {
                return allowDelete;
            }
            set
            {
                allowDelete = value;
            }
        }

        [Browsable(true), Category("Behavior"), DefaultValue(true), Description("Allows searching on the currently sorted column by typing. Will also disable data entry on the grid.")]
        public bool EnableIncrementalSearching
        {
            get
            {
                return enableincrementalsearching;
            }
            set
            {
                enableincrementalsearching = value;
            }
        }

        [Browsable(true), Category("Behavior"), DefaultValue(1000), Description("The time (in milliseconds) that is needed for the search text to reset.")]
        public int SearchTextResetTime
        {
            get
            {
                return searchtextresettime;
            }
            set
            {
                // Values of zero or less become 1 ms because the timer accepts only positive
                // intervals; e.g. 0 gives 1.
                searchtextresettime = value > 0 ? value : 1;
                SearchTextResetTimer.Interval = searchtextresettime;
            }
        }

        [Browsable(true), Category("Behavior"), DefaultValue(true), Description("Indicates if the current row (and only the current row) should always be selected.")]
        public bool SelectCurrentRowOnly
        {
            get
            {
                return selectcurrentrow;
            }
            set
            {
                selectcurrentrow = value;
            }
        }

        public void ResetSearchText(object source, System.Timers.ElapsedEventArgs e)
        {
            ResetSearchText();
        }

        /// <summary>
        /// Clears the accumulated text and stops the timer so the next key starts a new search; it
        /// can be called directly as well as from the timer.
        /// </summary>
        public void ResetSearchText()
        {
            SearchText = "";
            this.SearchTextResetTimer.Stop();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool retValue = false;

            if (EnableIncrementalSearching)
            {
                // A key that translates to a character is fed to the search as a key press and
                // reported handled, so it never reaches the base handling; a zero result means no
                // character, and the base handles the key.
                char translatedKey = KeysConvert.KeysToChar(keyData);

                if (translatedKey == 0)
                {
                    retValue = base.ProcessDialogKey(keyData);
                }
                else
                {
                    IOTDataGrid_KeyPress(this, new KeyPressEventArgs(translatedKey));
                    retValue = true;
                }

            }
            else
            {
                retValue = base.ProcessDialogKey(keyData);
            }

            return retValue;
        }

        public override bool EndEdit()
        {
            bool retValue = true;

            // With no current row (index -1) the base is not asked to end an edit and success is
            // reported.
            if (CurrentRowIndex >= 0)
            {
                retValue = base.EndEdit();
            }

            return retValue;
        }

        public override CurrencyManager GetCurrencyManager()
        {
            CurrencyManager cm = base.GetCurrencyManager();

            // When the base has no currency manager, one is looked up from the binding context by
            // data source and member.
            if (cm == null)
            {
                cm = (CurrencyManager)BindingContext[DataSource, DataMember];
            }

            return cm;
        }
    }
}

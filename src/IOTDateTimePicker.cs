/*
 * Date picker that can show an empty value. The base format stays Custom, and the displayed
 * pattern switches between a quoted null text and a date pattern built from Format and the current
 * culture. Setting Value to null or DBNull enters the null state, and so does Delete; setting a
 * date, or closing the drop-down with no mouse button held, leaves it and raises ValueChanged.
 * Enter can move focus to the next control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using OakLeaf.MM.Main.Windows.Forms;

namespace BridaRel
{
    [ComVisible(false)]
    public class IOTDateTimePicker : mmDateTimePicker, IEnterKeyTabInterface
    {
        private bool shouldEnterKeyActAsTab = false;
        #region Instance Variables
        /// <summary>
        /// True while the null text shows; the base still holds a date then, but Value returns
        /// null.
        /// </summary>
        private bool _isNull;
        private string _nullValue;
        private DateTimePickerFormat _format = DateTimePickerFormat.Long;
        private string _customFormat;
        private string _formatAsString;
        #endregion

        public IOTDateTimePicker()
        {
            // The base Format must be Custom for the pattern strings to show; NullValue is set
            // before Format, so the first SetFormat applies the culture's long date pattern.
            base.Format = DateTimePickerFormat.Custom;
            NullValue = " ";
            Format = DateTimePickerFormat.Long;
        }

        [Browsable(true), Category("Behavior"), DefaultValue(false), Description("Indicates if the enter key should act like a tab.")]
        public bool ShouldEnterKeyActAsTab
        {
            get
            {
                return shouldEnterKeyActAsTab;
            }
            set
            {
                shouldEnterKeyActAsTab = value;
            }
        }

        public new object Value
        {
            get
            {
                if (_isNull)
                {
                    return null;
                }
                else
                {
                    return base.Value;
                }
            }

            set
            {
                if ((value == null) || (value == DBNull.Value))
                {
                    SetToNullValue();
                    // The base cannot hold null, so it keeps the current time behind the null
                    // text.
                    base.Value = DateTime.Now;
                    return;
                }
                else
                {
                    SetToDateTimeValue();
                    base.Value = (DateTime)value;
                }
            }
        }

        [Browsable(true), DefaultValue(DateTimePickerFormat.Long), TypeConverter(typeof(Enum))]
        public new DateTimePickerFormat Format
        {
            get
            {
                return _format;
            }

            set
            {
                _format = value;
                // While the null text shows, the new format waits until a date is set again.
                if (!_isNull)
                {
                    SetFormat();
                }
                OnFormatChanged(EventArgs.Empty);
            }
        }

        public new string CustomFormat
        {
            get { return _customFormat; }
            set
            {
                _customFormat = value;
                // Applied at once when Format is already Custom, unless the null text shows.
                if (_format == DateTimePickerFormat.Custom && !_isNull)
                {
                    SetFormat();
                }
            }
        }

        [Browsable(true), Category("Behavior"), Description("The string used to display null values in the control"), DefaultValue(" ")]
        public string NullValue
        {
            get { return _nullValue; }
            set { _nullValue = value; }
        }

        private string FormatAsString
        {
            get
            {
                return _formatAsString;
            }

            set
            {
                _formatAsString = value;
                base.CustomFormat = value;
            }
        }

        private void SetFormat()
        {
            System.Globalization.DateTimeFormatInfo dtfi = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
            switch (_format)
            {
                case DateTimePickerFormat.Long:
                    FormatAsString = dtfi.LongDatePattern;
                    break;
                case DateTimePickerFormat.Short:
                    FormatAsString = dtfi.ShortDatePattern;
                    break;
                case DateTimePickerFormat.Time:
                    FormatAsString = dtfi.ShortTimePattern;
                    break;
                case DateTimePickerFormat.Custom:
                    // Custom uses the CustomFormat text as the pattern.
                    FormatAsString = CustomFormat;
                    break;
            }
        }

        private void SetToNullValue()
        {
            _isNull = true;
            // The null text is wrapped in single quotes so it prints as literal text, e.g. none
            // becomes 'none'; a null or empty text becomes a single space.
            base.CustomFormat = (_nullValue == null || _nullValue == String.Empty) ? " " : "'" + _nullValue + "'";
        }

        private void SetToDateTimeValue()
        {
            // Only a change out of the null state reapplies the pattern and raises ValueChanged
            // here; setting one date after another does not.
            if (_isNull)
            {
                SetFormat();
                _isNull = false;
                base.OnValueChanged(new System.EventArgs());
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == (char)Keys.Enter)
            {
                ProcessEnterKey();
            }
        }

        protected override void OnCloseUp(EventArgs e)
        {
            // Closing the drop-down ends the null state only when no mouse button is held.
            if (Control.MouseButtons == System.Windows.Forms.MouseButtons.None)
            {
                if (_isNull == true)
                {
                    SetToDateTimeValue();
                    _isNull = false;
                }
            }

            base.OnCloseUp(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Delete clears to null and raises ValueChanged, since entering the null state
                // raises none itself.
                Value = null;
                OnValueChanged(EventArgs.Empty);
            }
            base.OnKeyUp(e);
        }

        public void ProcessEnterKey()
        {
            if (ShouldEnterKeyActAsTab)
            {
                // Focus moves forward over tab stops, into nested controls, wrapping past the last
                // one.
                FindForm().SelectNextControl(this, true, true, true, true);
            }
        }
    }
}

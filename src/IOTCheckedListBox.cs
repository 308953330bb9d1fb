/*
 * A checked list box that, when BindBitWise is on, exchanges its check marks as one integer of
 * flags instead of a selected item. Item i stands for bit 2 to the power i: reading SelectedValue
 * ORs together the bits of the checked items, and writing it checks exactly the items whose bits
 * are set. With BindBitWise off, both directions pass straight to the base control.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32; 
using OakLeaf.MM.Main.Windows.Forms;
namespace BridaRel
{
  public class IOTCheckedListBox : mmCheckedListBox, IBitWiseBindable
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;
    private bool bindBitWise = false;


    public IOTCheckedListBox()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
     
    }
    #endregion

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
    {
      base.OnPaint(pe);

    }

    [Browsable(true),
   Category("Data"),
   DefaultValue(false),
   Description("Indicates if the selected values for the control should be bound to an integer field through bitwise operations.")]
    public bool BindBitWise
    {
      get
      {
        return this.bindBitWise;

      }
      set
      {
        this.bindBitWise = value;
      }
    }

    public object SelectedValue
    {
      get
      {

        // This stays 0 when nothing is checked, when there is no current record, or when a caught
        // exception ends the loop early.
        int iValue = 0;

        if (this.BindBitWise == true)
        {
          try
          {
            // Bits are gathered only while the binding has a current record; a missing
            // ValueBinding throws a NullReferenceException that is caught, which leaves 0.
            if (this.ValueBinding.BindingManagerBase.Position >= 0)
            {
              for (int i = 0; i < this.Items.Count; i++)
              {
                // For example, with items 0 and 2 checked the loop ORs 1 and 4, giving 5.
                int iOption = (int)Math.Pow(2, i);

                if (this.GetItemChecked(i) == true)
                  iValue = iValue | iOption;
              }
            }
          }
          catch (NullReferenceException) { }
          catch (OverflowException) { }
          catch (ReadOnlyException) { }
        }

        if (this.BindBitWise == false)
        {
          return base.SelectedValue;
        }
        else
        {
          return iValue;
        }
      }

      set
      {
        if (this.BindBitWise == true)
        {
          try
          {
            // Only int and DBNull values change the check marks; any other value is ignored in
            // bitwise mode.
            if (value is int)
            {
              for (int i = 0; i < this.Items.Count; i++)
              {
                int iOption = (int)Math.Pow(2, i);

                // For example, a value of 5 checks items 0 and 2 and unchecks item 1 and every
                // later item.
                if ((iOption & (int)value) == iOption)
                  this.SetItemChecked(i, true);
                else
                  this.SetItemChecked(i, false);
              }
            }
            else if (value is DBNull)
            {
              // A database null clears every check mark.
              for (int i = 0; i < this.Items.Count; i++)
              {
                this.SetItemChecked(i, false);
              }
            }
          }
          catch (NullReferenceException) { }
          catch (OverflowException) { }


        }
        else
        {
          base.SelectedValue = value;
        }

      }
    }
  }
}

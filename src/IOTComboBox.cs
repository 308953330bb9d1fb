/*
 * Fills a combo box's list from a table of one named business object registered on its business
 * form, and can bind SelectedValue to a column of a second named object's current table. The work
 * is done once, on the first visibility change while the box sits on a business form, so the
 * string properties must be set before the box is shown. The DataSource check keeps later
 * visibility changes from filling the list or binding the value again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using OakLeaf.MM.Main.Business;
using OakLeaf.MM.Main.Windows.Forms;

namespace BridaRel
{
	/// <summary>
	/// Combo box that fills its list from a business object registered on its business form, and
	/// binds its SelectedValue to another one's column.
	/// </summary>
	public class IOTComboBox : ComboBox
	{
		/// <summary>
		/// Starts true to match the DefaultValue attribute, so the designer writes the property out
		/// only when it is turned off.
		/// </summary>
		private bool autoSetEnabled = true;

		[Browsable(true), Category("Behavior"), DefaultValue(true), Description("Indicates if the combo box is enabled and disabled with its form's edit mode.")]
		public bool AutoSetEnabled
		{
			get { return autoSetEnabled; }
			set { autoSetEnabled = value; }
		}

		[Browsable(true), Category("Data"), DefaultValue(null), Description("The business object whose data fills the list.")]
		public string BindingSource { get; set; }

		[Browsable(true), Category("Data"), DefaultValue(null), Description("The column shown in the list; Table.Column names another table of the data set.")]
		public string BindingSourceDisplayMember { get; set; }

		[Browsable(true), Category("Data"), DefaultValue(null), Description("The column whose value is the selected value.")]
		public string BindingSourceValueMember { get; set; }

		[Browsable(true), Category("Data"), DefaultValue(null), Description("The business object whose column the selected value is bound to.")]
		public string BindingValueSource { get; set; }

		[Browsable(true), Category("Data"), DefaultValue(null), Description("The column the selected value is bound to.")]
		public string BindingValueSourceMember { get; set; }

		/// <summary>
		/// The first time the combo box shows on a business form, the list is filled and the value
		/// bound.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			mmBusinessForm form = FindForm() as mmBusinessForm;
			// A box with no business form or no BindingSource name is left alone.
			// BindingSourceDisplayMember must be set whenever BindingSource is, because it is
			// split without a check.
			if (form != null && DataSource == null && !string.IsNullOrEmpty(BindingSource))
			{
				mmBaseBusinessObject source = form.GetBusinessObject(BindingSource);
				string[] displayMemberPath = BindingSourceDisplayMember.Split('.');
				// Only the last two parts of the path count: "Zips.City" gives table Zips and
				// display column City, "A.B.C" gives table B and column C, and a plain "City" uses
				// the source's current table.
				string table = displayMemberPath.Length > 1 ? displayMemberPath[displayMemberPath.Length - 2] : source.CurrentTableName;
				DisplayMember = displayMemberPath[displayMemberPath.Length - 1];
				ValueMember = BindingSourceValueMember;
				DataSource = source.GetCurrentDataSet().Tables[table];

				// The binding path is the value source's current table name, a dot and the member,
				// for example "AllZips.Zip". The binding is added only when both the value source
				// name and the member are given.
				mmBaseBusinessObject valueSource = string.IsNullOrEmpty(BindingValueSource) ? null : form.GetBusinessObject(BindingValueSource);
				if (valueSource != null && !string.IsNullOrEmpty(BindingValueSourceMember))
				{
					DataBindings.Add("SelectedValue", valueSource.GetCurrentDataSet(), valueSource.CurrentTableName + "." + BindingValueSourceMember);
				}
			}
			// The base call comes last, so VisibleChanged handlers already see the filled list.
			base.OnVisibleChanged(e);
		}
	}
}

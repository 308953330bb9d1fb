/*
 * Tests the entry controls on a plain Form that holds a one-row Contacts table and a second text
 * box. Focusing that second box takes focus away from the control under test, which is what
 * commits its bound value to the row.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BridaRel;
using CrystalDecisions.Windows.Forms;
using Xunit;

public class EntryControlTests : IDisposable
{
	private readonly Form form = new Form();
	private readonly DataTable table = new DataTable("Contacts");
	private readonly TextBox other = new TextBox { Top = 200 };

	public EntryControlTests()
	{
		table.Columns.Add("Phone");
		table.Columns.Add("Options", typeof(int));
		table.Rows.Add("5550001111", 5);
		form.Controls.Add(other);
	}

	public void Dispose()
	{
		form.Dispose();
	}

	/// <summary>
	/// Adds the control, shows the form and pumps messages so that handles and bindings exist, then
	/// focuses the control.
	/// </summary>
	private T Show<T>(T control) where T : Control
	{
		form.Controls.Add(control);
		form.Show();
		Application.DoEvents();
		control.Focus();
		return control;
	}

	[Fact]
	public void MaskedTextBoxShowsMaskedAndStoresUnmasked()
	{
		IOTTextBox box = new IOTTextBox { InputMask = "(999) 999-9999" };
		box.DataBindings.Add("Text", table, "Phone");
		Show(box);
		// The stored digits are shown through the mask, and MaxLength equals the 14 characters of
		// the mask.
		Assert.Equal("(555) 000-1111", box.Text);
		Assert.Equal(14, box.MaxLength);

		box.Text = "";
		Window.Type(box, "5551234567");
		Assert.Equal("(555) 123-4567", box.Text);
		other.Focus();
		// By default the row receives only the digits typed, without the mask's literals.
		Assert.Equal("5551234567", table.Rows[0]["Phone"]);

		// With StoreInputMask on, the row receives the formatted text.
		box.StoreInputMask = true;
		box.Focus();
		box.Text = "";
		Window.Type(box, "5559876543");
		other.Focus();
		Assert.Equal("(555) 987-6543", table.Rows[0]["Phone"]);

		// A mask that ends with a literal leaves room to type up to it.
		box.Focus();
		box.InputMask = "(999)";
		box.Text = "";
		Window.Type(box, "123");
		Assert.Equal("(123)", box.Text);
	}

	[Fact]
	public void EnterActsAsTabWhenAsked()
	{
		IOTTextBox box = Show(new IOTTextBox { ShouldEnterKeyActAsTab = true });
		// The other box comes next in tab order, so Enter acting as Tab must move focus there.
		other.TabIndex = box.TabIndex + 1;
		Window.Type(box, "\r");
		Assert.True(other.Focused);
	}

	[Fact]
	public void DatePickerShowsNullTextAndDeleteClearsIt()
	{
		IOTDateTimePicker picker = Show(new IOTDateTimePicker { NullValue = "(none)" });
		// DBNull reads back as null, and the picker shows NullValue as its text.
		picker.Value = DBNull.Value;
		Assert.Null(picker.Value);
		Assert.Equal("(none)", picker.Text);

		DateTime date = new DateTime(2024, 2, 29);
		picker.Value = date;
		Assert.Equal(date, picker.Value);
		bool changed = false;
		picker.ValueChanged += (sender, e) => changed = true;
		// 0x101 is WM_KEYUP, so releasing Delete clears the value and raises ValueChanged.
		Window.Send(picker, 0x101, (int)Keys.Delete);
		Assert.Null(picker.Value);
		Assert.True(changed);
	}

	[Fact]
	public void CheckedListBindsBitWise()
	{
		IOTCheckedListBox list = new IOTCheckedListBox { BindBitWise = true };
		list.Items.AddRange(new object[] { "Email", "Phone", "Post" });
		list.DataBindings.Add("SelectedValue", table, "Options");
		Show(list);
		// Options holds 5, binary 101, so items 0 and 2 are checked.
		Assert.Equal(new[] { true, false, true }, new[] { list.GetItemChecked(0), list.GetItemChecked(1), list.GetItemChecked(2) });

		list.SetItemChecked(1, true);
		other.Focus();
		// Checking item 1 as well gives 1 + 2 + 4 = 7.
		Assert.Equal(7, table.Rows[0]["Options"]);
	}

	[Fact]
	public void MoverCarriesItemsBetweenItsLists()
	{
		IOTMoverControl mover = Show(new IOTMoverControl());
		mover.lstAvailable.Items.AddRange(new object[] { "A", "B", "C" });
		mover.lstAvailable.SelectedItem = "B";
		mover.btnMove.PerformClick();
		Assert.Equal(new object[] { "B" }, mover.lstSelected.Items.Cast<object>());
		// Move All carries A and C over to join B, and Remove All brings all three back.
		mover.btnMoveAll.PerformClick();
		mover.btnRemoveAll.PerformClick();
		Assert.Equal(3, mover.lstAvailable.Items.Count);
		Assert.Empty(mover.lstSelected.Items);
	}

	[Fact]
	public void WheelFocusesTheReportPage()
	{
		IOTCrystalReportViewer viewer = Show(new IOTCrystalReportViewer());
		other.Focus();
		// 0x20A is WM_MOUSEWHEEL, and 120 << 16 puts one wheel notch in the high word of wParam.
		Window.Send(viewer, 0x20A, 120 << 16);
		// The page is the first control of the selected tab of a TabControl nested two levels
		// inside the viewer.
		Control page = ((TabControl)viewer.Controls[0].Controls[0]).SelectedTab.Controls[0];
		Assert.True(page.Focused);
	}
}

/*
 * Drives the command and navigation toolbars on a ZipForm over three seeded rows by simulated
 * clicks. The tests check what reaches the database, which buttons show or are enabled while
 * viewing and while editing, navigation limits at both ends, a vetoed add, and closing the form.
 */
using System.Windows.Forms;
using BridaRel;
using Xunit;

public class CommandToolBarTests
{
	public CommandToolBarTests()
	{
		TestDatabase.Create("10001", "New York", "NY", "60601", "Chicago", "IL", "94105", "San Francisco", "CA");
	}

	private static ZipForm<IOTCommandToolBar> NewForm()
	{
		ZipForm<IOTCommandToolBar> form = new ZipForm<IOTCommandToolBar>(components => new IOTCommandToolBar(components));
		// With both confirmations off, Delete and Undo act at once instead of waiting on a dialog.
		form.Bar.ConfirmDelete = form.Bar.ConfirmUndo = false;
		form.Bar.PrimaryBusinessObject = form.Zips;
		return form;
	}

	[Fact]
	public void AddTypeSaveWritesTheRowAndReturnsToViewing()
	{
		using (ZipForm<IOTCommandToolBar> form = NewForm())
		{
			IOTCommandToolBar bar = form.Bar;
			// The text boxes stay read-only while viewing, and Add makes them editable.
			Assert.True(form.CityBox.ReadOnly);
			Click.On(bar, bar.btnAdd);
			Assert.False(form.CityBox.ReadOnly);
			Assert.True(bar.btnSave.Visible && bar.btnUndo.Visible && !bar.btnAdd.Visible && !bar.btnEdit.Visible);
			// The added row follows the three seeded rows at positions 0 to 2.
			Assert.Equal(3, form.Records.Position);
			// Focus moves from box to box as typing would, so each box's value is validated into
			// the row when it loses focus.
			form.ZipBox.Focus();
			form.ZipBox.Text = "02108";
			form.CityBox.Focus();
			form.CityBox.Text = "Boston";
			Click.On(bar, bar.btnSave);

			Assert.Equal("02108", TestDatabase.Scalar("SELECT Zip FROM AllZips WHERE City = 'Boston'"));
			Assert.True(bar.btnAdd.Visible && bar.btnEdit.Visible && !bar.btnSave.Visible && !bar.btnUndo.Visible);
			Assert.True(form.CityBox.ReadOnly);
		}
	}

	[Fact]
	public void UndoRestoresAnEditAndSaveWritesIt()
	{
		using (ZipForm<IOTCommandToolBar> form = NewForm())
		{
			IOTCommandToolBar bar = form.Bar;
			Click.On(bar, bar.btnEdit);
			form.CityBox.Focus();
			form.CityBox.Text = "Gotham";
			form.ZipBox.Focus();
			Click.On(bar, bar.btnUndo);
			Assert.Equal("New York", form.CityBox.Text);
			Assert.True(form.CityBox.ReadOnly);

			// Edit followed by Save with no change must leave the stored city as it was.
			Click.On(bar, bar.btnEdit);
			Click.On(bar, bar.btnSave);
			Assert.Equal("New York", TestDatabase.Scalar("SELECT City FROM AllZips WHERE Zip = '10001'"));
			Click.On(bar, bar.btnEdit);
			form.CityBox.Focus();
			form.CityBox.Text = "Gotham";
			Click.On(bar, bar.btnSave);
			Assert.Equal("Gotham", TestDatabase.Scalar("SELECT City FROM AllZips WHERE Zip = '10001'"));
		}
	}

	[Fact]
	public void DeleteRemovesTheCurrentRow()
	{
		using (ZipForm<IOTCommandToolBar> form = NewForm())
		{
			form.Records.Position = 1;
			Click.On(form.Bar, form.Bar.btnDelete);
			Assert.Equal(0L, TestDatabase.Scalar("SELECT COUNT(*) FROM AllZips WHERE City = 'Chicago'"));
			Assert.Equal(2L, TestDatabase.Scalar("SELECT COUNT(*) FROM AllZips"));
		}
	}

	[Fact]
	public void NavigationMovesAndLocksAtTheEndsAndWhileEditing()
	{
		using (ZipForm<IOTCommandToolBar> form = NewForm())
		{
			IOTCommandToolBar bar = form.Bar;
			// At position 0 First and Prior are disabled.
			Assert.False(bar.btnFirst.Enabled || bar.btnPrior.Enabled);
			Click.On(bar, bar.btnNext);
			Assert.Equal(1, form.Records.Position);
			Assert.Equal("Chicago", form.CityBox.Text);
			// Close sits on the same row as Add, so at this width the bar lays out in a single
			// row.
			Assert.Equal(bar.btnAdd.Rectangle.Top, bar.btnClose.Rectangle.Top);
			Click.On(bar, bar.btnLast);
			Assert.Equal(2, form.Records.Position);
			Assert.False(bar.btnNext.Enabled || bar.btnLast.Enabled);
			Assert.True(bar.btnFirst.Enabled && bar.btnPrior.Enabled);
			Click.On(bar, bar.btnPrior);
			Assert.Equal(1, form.Records.Position);
			Click.On(bar, bar.btnFirst);
			Assert.Equal(0, form.Records.Position);

			Click.On(bar, bar.btnEdit);
			// While editing, navigation and Delete are disabled.
			Assert.False(bar.btnNext.Enabled || bar.btnLast.Enabled || bar.btnDelete.Enabled);
		}
	}

	[Fact]
	public void BeforeAddVetoesHideNavigationAndCloseCloses()
	{
		using (ZipForm<IOTCommandToolBar> form = NewForm())
		{
			IOTCommandToolBar bar = form.Bar;
			// A handler that returns false vetoes the add, so no row is added and the bar stays
			// out of adding mode.
			bar.BeforeAddRecord += (source, e) => false;
			Click.On(bar, bar.btnAdd);
			Assert.False(bar.isAdding);
			Assert.Equal(3, form.Zips.GetCurrentDataSet().Tables["AllZips"].Rows.Count);

			bar.HideNavigationButtons = true;
			Assert.False(bar.btnFirst.Visible || bar.btnPrior.Visible || bar.btnNext.Visible || bar.btnLast.Visible);
			// Hiding the navigation buttons leaves HidePictures unchanged.
			Assert.False(bar.HidePictures);

			Click.On(bar, bar.btnClose);
			Assert.False(form.Visible);
		}
	}

	[Fact]
	public void NavigationToolBarMovesTheRecord()
	{
		// This bar gets no container and no primary business object, and its clicks still move the
		// form's Records position.
		using (ZipForm<IOTNavigationToolBar> form = new ZipForm<IOTNavigationToolBar>(components => new IOTNavigationToolBar()))
		{
			Click.On(form.Bar, form.Bar.btnNext);
			Click.On(form.Bar, form.Bar.btnNext);
			Assert.Equal(2, form.Records.Position);
			Click.On(form.Bar, form.Bar.btnPrior);
			// Next twice reaches position 2, and Prior goes back to 1, which is Chicago.
			Assert.Equal("Chicago", form.CityBox.Text);
		}
	}
}

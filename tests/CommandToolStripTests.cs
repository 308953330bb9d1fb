/*
 * Runs the same kind of checks on the ToolStrip versions of the command and navigation bars. These
 * bars hide buttons through Available rather than Visible, and they must centre themselves and
 * keep all items on one row.
 */
using System.Windows.Forms;
using BridaRel;
using Xunit;

public class CommandToolStripTests
{
	public CommandToolStripTests()
	{
		TestDatabase.Create("10001", "New York", "NY", "60601", "Chicago", "IL", "94105", "San Francisco", "CA");
	}

	private static ZipForm<IOTCommandToolStrip> NewForm()
	{
		ZipForm<IOTCommandToolStrip> form = new ZipForm<IOTCommandToolStrip>(components => new IOTCommandToolStrip(components));
		form.Bar.ConfirmDelete = form.Bar.ConfirmUndo = false;
		form.Bar.PrimaryBusinessObject = form.Zips;
		return form;
	}

	/// <summary>
	/// Click.On takes the owning strip and the item, so this helper looks up the item's Owner.
	/// </summary>
	private static void Click(ToolStripItem item)
	{
		global::Click.On(item.Owner, item);
	}

	[Fact]
	public void AddTypeSaveWritesTheFirstRowAndReturnsToViewing()
	{
		// Create with no triples leaves the table empty, so Add produces the first and only row.
		TestDatabase.Create();
		using (ZipForm<IOTCommandToolStrip> form = NewForm())
		{
			IOTCommandToolStrip strip = form.Bar;
			// The business object is replaced, and put back, while its list has no rows.
			AllZips other = new AllZips();
			other.GetAllZips();
			strip.PrimaryBusinessObject = other;
			strip.PrimaryBusinessObject = form.Zips;
			Click(strip.btnAdd);
			Assert.True(strip.btnSave.Available && strip.btnSave.Enabled && strip.btnUndo.Available && !strip.btnAdd.Available);
			// The new row is the only row, so Delete and the navigation buttons stay disabled.
			Assert.False(strip.btnDelete.Enabled || strip.btnFirst.Enabled || strip.btnNext.Enabled);
			Assert.False(form.CityBox.ReadOnly);
			form.ZipBox.Focus();
			form.ZipBox.Text = "02108";
			form.CityBox.Focus();
			form.CityBox.Text = "Boston";
			Click(strip.btnSave);

			Assert.Equal("02108", TestDatabase.Scalar("SELECT Zip FROM AllZips WHERE City = 'Boston'"));
			Assert.True(strip.btnAdd.Available && strip.btnEdit.Available && !strip.btnSave.Available);
			Assert.True(form.CityBox.ReadOnly);
			strip.HidePictures = false;
			Assert.False(strip.HidePictures);
		}
	}

	[Fact]
	public void UndoRestoresAnEditAndDeleteRemovesTheRow()
	{
		using (ZipForm<IOTCommandToolStrip> form = NewForm())
		{
			IOTCommandToolStrip strip = form.Bar;
			Click(strip.btnEdit);
			form.CityBox.Focus();
			form.CityBox.Text = "Gotham";
			form.ZipBox.Focus();
			Click(strip.btnUndo);
			Assert.Equal("New York", form.CityBox.Text);

			// Undo ended editing, so Delete acts on the current row, New York at position 0, and
			// with ConfirmDelete off the row is removed at once.
			Click(strip.btnDelete);
			Assert.Equal(0L, TestDatabase.Scalar("SELECT COUNT(*) FROM AllZips WHERE City = 'New York'"));
		}
	}

	[Fact]
	public void NavigationMovesOncePerClick()
	{
		using (ZipForm<IOTCommandToolStrip> form = NewForm())
		{
			IOTCommandToolStrip strip = form.Bar;
			Assert.False(strip.btnFirst.Enabled || strip.btnPrior.Enabled);
			Click(strip.btnNext);
			Assert.Equal(1, form.Records.Position);
			Click(strip.btnNext);
			Assert.Equal(2, form.Records.Position);
			Click(strip.btnPrior);
			Assert.Equal("Chicago", form.CityBox.Text);
		}
	}

	[Fact]
	public void AutoCenterAndSingleRowAutoSizeShowAllItemsOnOneCentredRow()
	{
		using (ZipForm<IOTCommandToolStrip> form = NewForm())
		{
			IOTCommandToolStrip strip = form.Bar;
			form.Width = 900;
			// Layout runs twice and the height must not change between the passes, so the strip
			// does not grow on each pass.
			strip.PerformLayout();
			int height = strip.Height;
			strip.PerformLayout();
			Assert.Equal(height, strip.Height);
			// A height within 8 pixels of one button means a single row of items.
			Assert.InRange(height, strip.btnClose.Height, strip.btnClose.Height + 8);
			// The strip is centred on the form: a strip 600 wide on the 900-wide form sits at 450
			// - 300 = 150.
			Assert.Equal(form.Width / 2 - strip.Width / 2, strip.Left);
			foreach (ToolStripItem item in strip.Items)
			{
				// Every item that is shown is placed on the main row and none goes to the
				// overflow.
				Assert.True(!item.Available || item.Placement == ToolStripItemPlacement.Main, item.Name);
			}
		}
	}

	[Fact]
	public void NavigationToolStripMovesTheRecord()
	{
		using (ZipForm<IOTNavigationToolStrip> form = new ZipForm<IOTNavigationToolStrip>(components => new IOTNavigationToolStrip()))
		{
			Click(form.Bar.btnNext);
			Assert.Equal(1, form.Records.Position);
			Assert.Equal("Chicago", form.CityBox.Text);
		}
	}
}

/*
 * Tests IOTDataGrid and its column styles on a business form that holds a four-row People table.
 * The tests cover type-ahead search on the sorted column and its reset timer, the Delete key,
 * single-row selection, row colours, range colouring, phone formatting, a combo column, and a
 * total box that follows a column. Painting is checked by drawing the grid to a bitmap and
 * comparing the pixels of cells, and input is driven by sending window messages.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BridaRel;
using OakLeaf.MM.Main.Windows.Forms;
using Xunit;

public class GridTests : IDisposable
{
	private readonly mmBusinessForm form = new mmBusinessForm { Width = 700, Height = 400 };
	private readonly DataTable table = new DataTable("People");
	private readonly IOTDataGrid grid = new IOTDataGrid { Width = 600, Height = 300, SelectCurrentRowOnly = false };

	public GridTests()
	{
		table.Columns.Add("Name");
		table.Columns.Add("Age", typeof(int));
		table.Columns.Add("Phone");
		table.Rows.Add("Alice", 30, "5551234567");
		// Bob's age of 150 falls outside the 0 to 100 range used below, his phone has 11 digits,
		// and Carol's phone is too short to format.
		table.Rows.Add("Bob", 150, "55598765431");
		table.Rows.Add("Boris", 42, "5550000000");
		table.Rows.Add("Carol", 25, "123");
		form.Controls.Add(grid);
	}

	public void Dispose()
	{
		form.Dispose();
	}

	private void Show(params DataGridColumnStyle[] columns)
	{
		// The style applies only because its MappingName matches the table's name.
		DataGridTableStyle style = new DataGridTableStyle { MappingName = "People" };
		style.GridColumnStyles.AddRange(columns);
		grid.TableStyles.Add(style);
		grid.DataSource = table;
		form.Show();
		Application.DoEvents();
	}

	private void Type(Keys key)
	{
		// 0x100 is WM_KEYDOWN, with the key code in wParam.
		Message message = Message.Create(grid.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
		// As the message loop does: a key the grid does not take before dispatch goes to its window.
		if (!grid.PreProcessMessage(ref message))
		{
			Window.Send(grid, 0x100, (int)key);
		}
	}

	/// <summary>Presses and releases the left button on the cell, as a mouse click does.</summary>
	private void Click(int row, int column)
	{
		Rectangle cell = grid.GetCellBounds(row, column);
		// 0x201 and 0x202 are left button down and up, with 1 (left button held) in wParam on the
		// press. lParam packs y into the high word and x into the low word, 3 pixels inside the
		// cell.
		Window.Send(grid, 0x201, 1, (cell.Top + 3) << 16 | (cell.Left + 3));
		Window.Send(grid, 0x202, 0, (cell.Top + 3) << 16 | (cell.Left + 3));
	}

	private Bitmap Cell(int row, int column)
	{
		Bitmap all = new Bitmap(grid.Width, grid.Height);
		grid.DrawToBitmap(all, new Rectangle(0, 0, grid.Width, grid.Height));
		// Cuts the cell's rectangle out of a drawing of the whole grid.
		return all.Clone(grid.GetCellBounds(row, column), all.PixelFormat);
	}

	private static bool SamePixels(Bitmap a, Bitmap b)
	{
		for (int x = 0; x < a.Width; x++)
		{
			for (int y = 0; y < a.Height; y++)
			{
				if (a.GetPixel(x, y) != b.GetPixel(x, y))
				{
					return false;
				}
			}
		}
		return a.Size == b.Size;
	}

	private static bool HasColor(Bitmap bitmap, Color color)
	{
		for (int x = 0; x < bitmap.Width; x++)
		{
			for (int y = 0; y < bitmap.Height; y++)
			{
				// Colours are compared by ARGB because Color equality also compares names, and
				// GetPixel returns colours without a name.
				if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
				{
					return true;
				}
			}
		}
		return false;
	}

	[Fact]
	public void TypingSearchesTheSortedColumn()
	{
		Show(new DataGridTextBoxColumn { MappingName = "Name" }, new DataGridTextBoxColumn { MappingName = "Age" });
		DataView view = (DataView)grid.GetCurrencyManager().List;
		view.Sort = "Name";
		// With the view sorted by Name, B, O and R build up "Bor", which finds Boris rather than
		// Bob.
		Type(Keys.B);
		Type(Keys.O);
		Type(Keys.R);
		Assert.Equal("Boris", view[grid.CurrentRowIndex]["Name"]);

		grid.ResetSearchText();
		view.Sort = "Age";
		Type(Keys.D3);
		Type(Keys.D0);
		// Sorted by Age, typing "30" finds Alice.
		Assert.Equal("Alice", view[grid.CurrentRowIndex]["Name"]);

		grid.ResetSearchText();
		view.Sort = "Name, Age";
		// With two sort columns the search uses the first, Name, so "C" finds Carol.
		Type(Keys.C);
		Assert.Equal("Carol", view[grid.CurrentRowIndex]["Name"]);
	}

	[Fact]
	public void TheSearchTextResetsAfterAPause()
	{
		Show(new DataGridTextBoxColumn { MappingName = "Name" });
		((DataView)grid.GetCurrencyManager().List).Sort = "Name";
		// 50 is far shorter than the 300 pause that follows, so the timer runs out before C is
		// typed.
		grid.SearchTextResetTime = 50;
		Type(Keys.B);
		System.Threading.Thread.Sleep(300);
		// The message loop runs during the pause.
		Application.DoEvents();
		Type(Keys.C);
		// Had the text not been reset, the search would be "BC". Sorted by name the rows are
		// Alice, Bob, Boris, Carol, so index 3 shows that "C" was searched alone.
		Assert.Equal(3, grid.CurrentRowIndex);
	}

	[Fact]
	public void DeleteKeyIsSwallowedWhileDeleteIsNotAllowed()
	{
		Show(new DataGridTextBoxColumn { MappingName = "Name" });
		grid.Select(1);
		Type(Keys.Delete);
		// The Delete key press is swallowed, so all four rows remain.
		Assert.Equal(4, table.Rows.Count);
	}

	[Fact]
	public void OnlyTheCurrentRowStaysSelected()
	{
		// As the grid is made: a row change selects the row, which ends the cell's edit.
		grid.SelectCurrentRowOnly = true;
		Show(new DataGridTextBoxColumn { MappingName = "Name" });
		grid.SelectRow(0);
		grid.SelectRow(2);
		grid.CurrentRowIndex = 1;
		// Moving the current row to 1 drops the earlier selections of rows 0 and 2.
		Assert.Equal(new[] { 1 }, grid.SelectedRows);
	}

	[Fact]
	public void ColouredRowsFollowTheirDelegates()
	{
		// The delegate gets the row index: row 1 paints blue and every other row yellow.
		Show(new DataGridColoredRowColumn(row => row == 1 ? Color.Blue : Color.Yellow) { MappingName = "Name" });
		Assert.True(HasColor(Cell(1, 0), Color.Blue));
		Assert.False(HasColor(Cell(2, 0), Color.Blue));
		Assert.True(HasColor(Cell(2, 0), Color.Yellow));
	}

	[Fact]
	public void OutOfRangeNumbersPaintInTheInvalidColour()
	{
		Show(new IOTDataGridCustomColorColumn { MappingName = "Age", MinValue = 0, MaxValue = 100 });
		// Bob's 150, in row 1, paints red, and Alice's 30 does not.
		Assert.True(HasColor(Cell(1, 0), Color.Red));
		Assert.False(HasColor(Cell(0, 0), Color.Red));
	}

	[Fact]
	public void PhoneNumbersPaintFormattedFromTheFirstRow()
	{
		// The Expected column holds the text the phone column should paint. Both columns are 150
		// wide, so equal pixels mean equal formatting: ten digits gain brackets and a spaced dash,
		// the eleventh digit becomes "ext 1", and "123" is painted as it is.
		table.Columns.Add("Expected");
		table.Rows[0]["Expected"] = "(555) 123 - 4567";
		table.Rows[1]["Expected"] = "(555) 987 - 6543 ext 1";
		table.Rows[3]["Expected"] = "123";
		Show(new IOTDataGridPhoneNumberColumn { MappingName = "Phone", Width = 150 }, new DataGridTextBoxColumn { MappingName = "Expected", Width = 150 });
		Assert.True(SamePixels(Cell(0, 0), Cell(0, 1)));
		Assert.True(SamePixels(Cell(1, 0), Cell(1, 1)));
		Assert.True(SamePixels(Cell(3, 0), Cell(3, 1)));
		// This comparison of two different numbers must fail, which shows that SamePixels can tell
		// cells apart.
		Assert.False(SamePixels(Cell(0, 0), Cell(1, 1)));
	}

	[Fact]
	public void ComboColumnPaintsTheDisplayTextAndCommitsTheChosenValue()
	{
		TestDatabase.Create("10001", "New York", "NY", "60601", "Chicago", "IL");
		AllZips zips = new AllZips();
		zips.GetAllZips();
		form.RegisterBusinessObject(zips);
		table.Columns.Add("Zip");
		table.Rows[0]["Zip"] = "60601";
		table.Rows[1]["Zip"] = "Chicago";
		// Row 0's 60601 paints as the city Chicago. Row 1 holds the text "Chicago", which no Zip
		// matches, so it paints as itself and matches row 0. Row 2's 10001 paints New York.
		table.Rows[2]["Zip"] = "10001";
		// As the grid is made: a row change selects the row, which ends the cell's edit.
		grid.SelectCurrentRowOnly = true;
		Show(new IOTDataGridComboBoxColumn(zips.GetCurrentDataSet().Tables["AllZips"], grid, "AllZips", "City", "Zip", null, null) { MappingName = "Zip" });
		Assert.True(SamePixels(Cell(0, 0), Cell(1, 0)));
		Assert.False(SamePixels(Cell(0, 0), Cell(2, 0)));

		Click(2, 0);
		IOTComboBox combo = grid.Controls.OfType<IOTComboBox>().Single();
		Assert.True(combo.Visible);
		Assert.Equal("New York", combo.Text);
		combo.SelectedValue = "60601";
		// Moving on commits the choice; cells whose values the list lacks are left as they are.
		Type(Keys.Down);
		Type(Keys.Up);
		Type(Keys.Up);
		grid.EndEdit();
		Assert.Equal("60601", table.Rows[2]["Zip"]);
		Assert.Equal(DBNull.Value, table.Rows[3]["Zip"]);
		Assert.Equal("Chicago", table.Rows[1]["Zip"]);
	}

	[Fact]
	public void TotalBoxFollowsItsColumnOnBothGridKinds()
	{
		DataGridTextBoxColumn name = new DataGridTextBoxColumn { MappingName = "Name" };
		DataGridTextBoxColumn age = new DataGridTextBoxColumn { MappingName = "Age" };
		Show(name, age);
		IOTGridTotalTextbox box = new IOTGridTotalTextbox { Top = 310 };
		form.Controls.Add(box);
		box.Column = age;
		int left = box.Left;
		// Widening the Name column by 40 moves the box, which sits over Age, 40 to the right.
		name.Width += 40;
		Assert.Equal(left + 40, box.Left);
		// Column accepts column objects, not a column name.
		Assert.Throws<ArgumentException>(() => box.Column = "Age");

		DataGridView view = new DataGridView { Width = 600, Height = 300, DataSource = table };
		form.Controls.Add(view);
		Application.DoEvents();
		// A DataGridView column is accepted as well, and the box follows its width changes in the
		// same way.
		box.Column = view.Columns[1];
		left = box.Left;
		view.Columns[0].Width += 40;
		Assert.Equal(left + 40, box.Left);
	}
}

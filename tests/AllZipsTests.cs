/*
 * Tests AllZips against a newly created database seeded with zip, city and state triples. The
 * tests cover listing, lookup by zip, inserting, deleting and cancelling through SaveDataSet, and
 * a save the database refuses.
 */
using System.Data;
using BridaRel;
using Xunit;

public class AllZipsTests
{
	public AllZipsTests()
	{
		// Zip 10001 appears twice, so looking it up must return both cities in order.
		TestDatabase.Create("10001", "New York", "NY", "10001", "Manhattan", "NY", "60601", "Chicago", "IL");
	}

	[Fact]
	public void ListsZipsAndLooksUpCitiesByZip()
	{
		AllZips zips = new AllZips();
		Assert.Equal(3, zips.GetAllZips().Tables["AllZips"].Rows.Count);

		string[,] cities = zips.GetCitiesByZip("10001");
		Assert.Equal(new string[,] { { "New York", "NY" }, { "Manhattan", "NY" } }, cities);
		Assert.Equal(0, zips.GetCitiesByZip("99999").GetLength(0));
	}

	[Fact]
	public void NewRowDeleteAndCancelReachTheDatabase()
	{
		AllZips zips = new AllZips();
		DataTable table = zips.GetAllZips().Tables["AllZips"];
		// Three rows were loaded, so the new row is at index 3.
		DataRow added = zips.NewRow(null).Tables["AllZips"].Rows[3];
		added["Zip"] = "94105";
		added["City"] = "San Francisco";
		Assert.Equal(OakLeaf.MM.Main.Business.mmSaveDataResult.SaveSucceeded, zips.SaveDataSet());
		// After the save, the new row's zipPK holds a value that finds it in the database.
		Assert.Equal("San Francisco", TestDatabase.Scalar("SELECT City FROM AllZips WHERE zipPK = @zip", added["zipPK"]));

		// Deleting the first row in the view removes New York, which leaves 4 - 1 = 3 rows.
		zips.Delete(table.DefaultView[0]);
		zips.SaveDataSet();
		Assert.Equal(3L, TestDatabase.Scalar("SELECT COUNT(*) FROM AllZips"));
		Assert.Null(TestDatabase.Scalar("SELECT City FROM AllZips WHERE City = 'New York'"));

		table.Rows[0]["City"] = "Changed";
		// Cancel discards the unsaved "Changed" edit, so the following save writes nothing and the
		// row reads Manhattan again.
		zips.Cancel();
		zips.SaveDataSet();
		Assert.Equal("Manhattan", TestDatabase.Scalar("SELECT City FROM AllZips WHERE zipPK = 2"));
		Assert.Equal("Manhattan", table.Rows[0]["City"]);
	}

	[Fact]
	public void SaveReportsFailureWhenTheDatabaseRefuses()
	{
		AllZips zips = new AllZips();
		// Keys run 1 to 3 (Manhattan, the second row, is 2 above), so key 3 collides and the
		// update fails, leaving New York in the database.
		zips.GetAllZips().Tables["AllZips"].Rows[0]["zipPK"] = 3;
		Assert.Equal(OakLeaf.MM.Main.Business.mmSaveDataResult.SaveFailed, zips.SaveDataSet());
		Assert.Equal(1L, TestDatabase.Scalar("SELECT COUNT(*) FROM AllZips WHERE City = 'New York'"));
	}
}

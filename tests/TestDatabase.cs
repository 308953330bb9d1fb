/*
 * Drops and rebuilds the AllZips table from AllZips.sql in the database named by the configured
 * connection string, then seeds it from flat zip/city/state triples. Scalar reads back a single
 * value. Each public call opens its own connection.
 */
using System.Configuration;
using System.IO;
using Mono.Data.Sqlite;
using OakLeaf.MM.Main.Business;

/// <summary>
/// Creates the tests' SQLite database, named by the tests' config file, from the shipped schema.
/// </summary>
static class TestDatabase
{
	public static void Create(params string[] zipCityState)
	{
		using (SqliteConnection connection = Open())
		{
			Execute(connection, "DROP TABLE IF EXISTS AllZips");
			// Running the script after the drop means each Create starts from an empty table.
			Execute(connection, File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "AllZips.sql")));
			// Arguments are read three at a time, so six strings make two rows.
			for (int i = 0; i < zipCityState.Length; i += 3)
			{
				Execute(connection, "INSERT INTO AllZips (Zip, City, StateCode) VALUES (@zip, @city, @state)",
					zipCityState[i], zipCityState[i + 1], zipCityState[i + 2]);
			}
		}
	}

	public static object Scalar(string sql, params object[] values)
	{
		using (SqliteConnection connection = Open())
		{
			return Command(connection, sql, values).ExecuteScalar();
		}
	}

	private static SqliteConnection Open()
	{
		SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings[mmBaseBusinessObject.ConnectionName].ConnectionString);
		connection.Open();
		return connection;
	}

	private static void Execute(SqliteConnection connection, string sql, params object[] values)
	{
		Command(connection, sql, values).ExecuteNonQuery();
	}

	private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
	{
		SqliteCommand command = new SqliteCommand(sql, connection);
		// Values bind to these names by position, so callers pass at most three values in @zip,
		// @city, @state order.
		string[] names = { "@zip", "@city", "@state" };
		for (int i = 0; i < values.Length; i++)
		{
			command.Parameters.Add(new SqliteParameter(names[i], values[i]));
		}
		return command;
	}
}

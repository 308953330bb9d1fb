using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace Example
{
	static class Program
	{
		/// <summary>
		/// Creates the database named in the config file from the shipped schema where it lacks the
		/// table, then opens the form.
		/// </summary>
		[STAThread]
		static void Main()
		{
			using (SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["Database"].ConnectionString))
			{
				connection.Open();
				string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AllZips.sql"));
				new SqliteCommand(schema, connection).ExecuteNonQuery();
			}
			Application.Run(new ZipsForm());
		}
	}
}

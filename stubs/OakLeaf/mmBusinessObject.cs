// Stand-in for the outside business framework's business objects (OakLeaf.MM.Main.Business).
// Runs its SQL on SQLite through Mono.Data.Sqlite; the connection string is the entry named
// "Database" in the calling program's config file (connectionStrings).
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Reflection;
using Mono.Data.Sqlite;
using OakLeaf.MM.Main.Data;

namespace OakLeaf.MM.Main.Business
{
	public class mmBaseBusinessObject
	{
		public const string ConnectionName = "Database";

		private mmDataSet currentDataSet;

		public event mmBusinessStateChangeDelegate StateChange;

		public string TableName { get; set; }

		public string PrimaryKey { get; set; }

		/// <summary>The table that GetDataSet fills: TableName.</summary>
		public string CurrentTableName
		{
			get { return TableName; }
		}

		public mmDataSet GetCurrentDataSet()
		{
			return currentDataSet;
		}

		public IDbDataParameter CreateParameter(string name, object value)
		{
			return new SqliteParameter(name, value);
		}

		/// <summary>
		/// Runs the query into a data set whose table is named TableName, which becomes the current
		/// data set.
		/// </summary>
		public mmDataSet GetDataSet(string sql, params IDbDataParameter[] parameters)
		{
			mmDataSet ds = new mmDataSet();
			using (SqliteConnection connection = OpenConnection())
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
				foreach (IDbDataParameter parameter in parameters)
				{
					command.Parameters.Add(parameter);
				}
				new SqliteDataAdapter(command).Fill(ds, TableName);
			}
			currentDataSet = ds;
			OnStateChange(mmBusinessState.QuerySucceeded);
			return ds;
		}

		/// <summary>
		/// Adds a row to the current table, filled from the public properties of defaults whose
		/// names are columns; null when there is no current table.
		/// </summary>
		public DataSet NewRow(object defaults)
		{
			DataTable table = CurrentTable;
			if (table == null)
			{
				return null;
			}
			DataRow row = table.NewRow();
			if (defaults != null)
			{
				foreach (PropertyInfo property in defaults.GetType().GetProperties())
				{
					if (table.Columns.Contains(property.Name))
					{
						row[property.Name] = property.GetValue(defaults, null) ?? DBNull.Value;
					}
				}
			}
			table.Rows.Add(row);
			OnStateChange(mmBusinessState.NewRowAdded);
			return currentDataSet;
		}

		public bool Delete(DataRowView row)
		{
			row.Row.Delete();
			return true;
		}

		/// <summary>Rejects the pending changes of the current data set.</summary>
		public void Cancel()
		{
			if (currentDataSet != null)
			{
				currentDataSet.RejectChanges();
			}
		}

		/// <summary>
		/// Writes the inserts, updates and deletes of the current table back by PrimaryKey, in one
		/// transaction.
		/// </summary>
		public mmSaveDataResult SaveDataSet()
		{
			DataTable table = CurrentTable;
			if (table == null)
			{
				return mmSaveDataResult.SaveFailed;
			}
			DataRow[] changed = table.Select(null, null, DataViewRowState.ModifiedCurrent | DataViewRowState.Added | DataViewRowState.Deleted);
			try
			{
				using (SqliteConnection connection = OpenConnection())
				using (SqliteTransaction transaction = connection.BeginTransaction())
				{
					foreach (DataRow row in changed)
					{
						SaveRow(connection, table, row);
					}
					transaction.Commit();
				}
			}
			catch (DbException)
			{
				return mmSaveDataResult.SaveFailed;
			}
			// Row by row, so the binding position stays on the saved record.
			foreach (DataRow row in changed)
			{
				row.AcceptChanges();
			}
			return mmSaveDataResult.SaveSucceeded;
		}

		private void SaveRow(SqliteConnection connection, DataTable table, DataRow row)
		{
			SqliteCommand command = connection.CreateCommand();
			string names = "", values = "";
			if (row.RowState == DataRowState.Added)
			{
				foreach (DataColumn column in table.Columns)
				{
					// A new row without a key gets the one SQLite assigns.
					if (column.ColumnName == PrimaryKey && row.IsNull(column))
					{
						continue;
					}
					names += (names.Length > 0 ? ", [" : "[") + column.ColumnName + "]";
					values += (values.Length > 0 ? ", " : "") + AddParameter(command, row[column]);
				}
				command.CommandText = "INSERT INTO [" + TableName + "] (" + names + ") VALUES (" + values + ")";
				command.ExecuteNonQuery();
				if (row.IsNull(PrimaryKey))
				{
					command = new SqliteCommand("SELECT last_insert_rowid()", connection);
					row[PrimaryKey] = command.ExecuteScalar();
				}
			}
			else if (row.RowState == DataRowState.Modified)
			{
				foreach (DataColumn column in table.Columns)
				{
					names += (names.Length > 0 ? ", [" : "[") + column.ColumnName + "] = " + AddParameter(command, row[column]);
				}
				command.CommandText = "UPDATE [" + TableName + "] SET " + names + " WHERE [" + PrimaryKey + "] = "
					+ AddParameter(command, row[PrimaryKey, DataRowVersion.Original]);
				command.ExecuteNonQuery();
			}
			else if (row.RowState == DataRowState.Deleted)
			{
				command.CommandText = "DELETE FROM [" + TableName + "] WHERE [" + PrimaryKey + "] = "
					+ AddParameter(command, row[PrimaryKey, DataRowVersion.Original]);
				command.ExecuteNonQuery();
			}
		}

		private static string AddParameter(SqliteCommand command, object value)
		{
			string name = "@p" + command.Parameters.Count;
			command.Parameters.Add(new SqliteParameter(name, value));
			return name;
		}

		private DataTable CurrentTable
		{
			get { return currentDataSet == null ? null : currentDataSet.Tables[CurrentTableName]; }
		}

		private static SqliteConnection OpenConnection()
		{
			ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[ConnectionName];
			if (settings == null)
			{
				throw new ConfigurationErrorsException("The config file has no connection string named " + ConnectionName + ".");
			}
			SqliteConnection connection = new SqliteConnection(settings.ConnectionString);
			connection.Open();
			return connection;
		}

		protected virtual void OnStateChange(mmBusinessState state)
		{
			if (StateChange != null)
			{
				StateChange(this, new mmBusinessStateChangeEventArgs(state));
			}
		}
	}

	public class mmBusinessObject : mmBaseBusinessObject
	{
	}
}

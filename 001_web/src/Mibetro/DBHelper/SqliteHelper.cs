/*
 * Runs parameterised SQL against the SQLite file named by connectionString, opening a new
 * connection for each call in Command. Each public method arranges its own closing: GetSingle and
 * ExecuteSql dispose the command and connection before returning, ExecuteReader leaves closing to
 * the caller's reader through CloseConnection, and Query1 copies every row into a DataTable before
 * disposing that reader.
 */
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace Mibetro.DBHelper
{
	/// <summary>
	/// The menu database: menu.db beside the program, unless connectionString is pointed elsewhere.
	/// </summary>
	public static class SqliteHelper
	{
		/// <summary>
		/// Read again by each Command call, so a change here takes effect from the next query.
		/// </summary>
		public static string connectionString = "Data Source=" + Path.Combine(Application.StartupPath, "menu.db");

		public static DataTable Query1(string sql, params SQLiteParameter[] parameters)
		{
			using (SQLiteDataReader reader = ExecuteReader(sql, parameters))
			{
				DataTable dataTable = new DataTable();
				dataTable.Load(reader);
				return dataTable;
			}
		}

		/// <summary>
		/// Closing the reader closes its connection.
		/// </summary>
		public static SQLiteDataReader ExecuteReader(string sql, params SQLiteParameter[] parameters)
		{
			return Command(sql, parameters).ExecuteReader(CommandBehavior.CloseConnection);
		}

		public static object GetSingle(string sql, params SQLiteParameter[] parameters)
		{
			using (SQLiteCommand command = Command(sql, parameters))
			using (command.Connection)
			{
				return command.ExecuteScalar();
			}
		}

		public static int ExecuteSql(string sql, params SQLiteParameter[] parameters)
		{
			using (SQLiteCommand command = Command(sql, parameters))
			using (command.Connection)
			{
				return command.ExecuteNonQuery();
			}
		}

		private static SQLiteCommand Command(string sql, SQLiteParameter[] parameters)
		{
			SQLiteConnection connection = new SQLiteConnection(connectionString);
			connection.Open();
			SQLiteCommand command = new SQLiteCommand(sql, connection);
			command.Parameters.AddRange(parameters);
			return command;
		}
	}
}

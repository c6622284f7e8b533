// Stand-in for Mono.Data.Sqlite (Mono's SQLite provider, not served by any registry): the
// classes and members our code calls, handing on to Microsoft.Data.Sqlite. As Mono's, a
// parameter whose value is null is stored as SQL NULL.
using System;
using System.Data;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
	public sealed class SqliteConnection : IDisposable
	{
		internal readonly Ms.SqliteConnection m_connection;

		/// Mono's keys: "Data Source=PATH" or "URI=file:PATH"; "Version" is dropped.
		public SqliteConnection(string connectionString)
		{
			Ms.SqliteConnectionStringBuilder b = new Ms.SqliteConnectionStringBuilder();
			foreach (string part in connectionString.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq < 0) continue;
				string key = part.Substring(0, eq).Trim(), value = part.Substring(eq + 1).Trim();
				if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase) || key.Equals("DataSource", StringComparison.OrdinalIgnoreCase)) b.DataSource = value;
				else if (key.Equals("URI", StringComparison.OrdinalIgnoreCase)) b.DataSource = value.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? value.Substring(5) : value;
			}
			m_connection = new Ms.SqliteConnection(b.ToString());
		}

		public ConnectionState State { get { return m_connection.State; } }
		public void Open() { m_connection.Open(); }
		public void Close() { m_connection.Close(); }
		public void Dispose() { m_connection.Dispose(); }
		public SqliteCommand CreateCommand() { return new SqliteCommand(this); }
	}

	public sealed class SqliteCommand : IDisposable
	{
		readonly Ms.SqliteCommand m_command = new Ms.SqliteCommand();
		readonly SqliteParameterCollection m_parameters;
		SqliteConnection m_connection;

		public SqliteCommand() { m_parameters = new SqliteParameterCollection(m_command.Parameters); }
		public SqliteCommand(SqliteConnection connection) : this() { Connection = connection; }
		public SqliteCommand(string commandText, SqliteConnection connection) : this(connection) { CommandText = commandText; }

		public string CommandText { get { return m_command.CommandText; } set { m_command.CommandText = value; } }
		public SqliteConnection Connection
		{
			get { return m_connection; }
			set { m_connection = value; m_command.Connection = value == null ? null : value.m_connection; }
		}
		public SqliteParameterCollection Parameters { get { return m_parameters; } }

		public int ExecuteNonQuery() { m_parameters.Bind(); return m_command.ExecuteNonQuery(); }
		public object ExecuteScalar() { m_parameters.Bind(); return m_command.ExecuteScalar(); }
		public SqliteDataReader ExecuteReader() { m_parameters.Bind(); return new SqliteDataReader(m_command.ExecuteReader()); }
		public void Dispose() { m_command.Dispose(); }
	}

	public sealed class SqliteParameter
	{
		internal readonly Ms.SqliteParameter m_parameter;
		internal SqliteParameter(Ms.SqliteParameter p) { m_parameter = p; }
		public string ParameterName { get { return m_parameter.ParameterName; } }
		public DbType DbType { get { return m_parameter.DbType; } set { m_parameter.DbType = value; } }
		public object Value { get { return m_parameter.Value == DBNull.Value ? null : m_parameter.Value; } set { m_parameter.Value = value ?? DBNull.Value; } }
	}

	public sealed class SqliteParameterCollection
	{
		readonly Ms.SqliteParameterCollection m_parameters;
		internal SqliteParameterCollection(Ms.SqliteParameterCollection p) { m_parameters = p; }

		public int Count { get { return m_parameters.Count; } }
		public SqliteParameter AddWithValue(string parameterName, object value)
		{
			return new SqliteParameter(m_parameters.AddWithValue(parameterName, value ?? DBNull.Value));
		}
		public SqliteParameter Add(string parameterName, DbType dbType, int size)
		{
			Ms.SqliteParameter p = new Ms.SqliteParameter(parameterName, DBNull.Value) { DbType = dbType, Size = size };
			m_parameters.Add(p);
			return new SqliteParameter(p);
		}
		public void Clear() { m_parameters.Clear(); }

		/// A parameter left without a value is bound as NULL.
		internal void Bind()
		{
			foreach (Ms.SqliteParameter p in m_parameters) if (p.Value == null) p.Value = DBNull.Value;
		}
	}

	public sealed class SqliteDataReader : IDisposable
	{
		readonly Ms.SqliteDataReader m_reader;
		internal SqliteDataReader(Ms.SqliteDataReader reader) { m_reader = reader; }

		public bool Read() { return m_reader.Read(); }
		public int FieldCount { get { return m_reader.FieldCount; } }
		public int VisibleFieldCount { get { return m_reader.VisibleFieldCount; } }
		public bool HasRows { get { return m_reader.HasRows; } }
		public object GetValue(int i) { return m_reader.GetValue(i); }
		public string GetName(int i) { return m_reader.GetName(i); }
		public int GetInt32(int i) { return m_reader.GetInt32(i); }
		public long GetInt64(int i) { return m_reader.GetInt64(i); }
		public string GetString(int i) { return m_reader.GetString(i); }
		public bool IsDBNull(int i) { return m_reader.IsDBNull(i); }
		public object this[int i] { get { return m_reader[i]; } }
		public object this[string name] { get { return m_reader[name]; } }
		public void Close() { m_reader.Close(); }
		public void Dispose() { m_reader.Dispose(); }
	}
}

// Stand-in for System.Data.OleDb and the Microsoft Access (Jet) provider, which Mono does not have:
// only the members that the Lorvanex.Objects data classes call. Compiled into Lorvanex.Objects and
// internal, so it takes the place of System.Data's OleDb types there alone. It hands every call on
// to Mono.Data.Sqlite, translating the Access SQL that the data classes write ("Top n", "LCase(").
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public void Dispose() { Inner.Dispose(); }

        public OleDbCommand CreateCommand() { return new OleDbCommand(Inner.CreateCommand()); }
    }

    internal class OleDbCommand : IDisposable
    {
        static readonly Regex top = new Regex(@"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
        static readonly Regex lcase = new Regex(@"\blcase\(", RegexOptions.IgnoreCase);
        readonly SqliteCommand inner;
        string text;

        internal OleDbCommand(SqliteCommand command)
        {
            inner = command;
            Parameters = new OleDbParameterCollection(command.Parameters);
        }

        public OleDbParameterCollection Parameters { get; private set; }

        /// <summary>The command's text as written for Access; SQLite is given its translation.</summary>
        public string CommandText
        {
            get { return text; }
            set
            {
                text = value;
                // The text is rewritten here, unlike System.Data.OleDb, which passes it unchanged:
                // only a leading "select top n" becomes a trailing limit.
                string sql = lcase.Replace(value, "lower(");
                Match m = top.Match(sql);
                if (m.Success)
                {
                    sql = "Select " + sql.Substring(m.Length) + " limit " + m.Groups[1].Value;
                }
                inner.CommandText = sql;
            }
        }

        public object ExecuteScalar() { return inner.ExecuteScalar(); }

        public IDataReader ExecuteReader() { return inner.ExecuteReader(); }

        public IDataReader ExecuteReader(CommandBehavior behavior) { return inner.ExecuteReader(behavior); }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }

        public void Dispose() { inner.Dispose(); }
    }

    internal class OleDbParameterCollection
    {
        readonly SqliteParameterCollection inner;

        internal OleDbParameterCollection(SqliteParameterCollection parameters) { inner = parameters; }

        public void Clear() { inner.Clear(); }

        /// <summary>OLE DB binds "?" by position, so the name is not handed on.</summary>
        public void AddWithValue(string name, object value)
        {
            inner.Add(new SqliteParameter { Value = value });
        }
    }
}

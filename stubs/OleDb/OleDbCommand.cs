// Stand-in for the Jet/ACE OLE DB provider's Excel driver, backed by ClosedXML: the command and its reader.
namespace System.Data.OleDb
{
    internal sealed class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public int CommandTimeout { get; set; } = 30;

        public OleDbDataReader ExecuteReader()
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
            return new OleDbDataReader(ExcelSheetReader.Query(Connection.Path, Connection.Header, CommandText));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Forward-only rows of a query: text values, DBNull for empty cells.</summary>
    internal sealed class OleDbDataReader : IDisposable
    {
        private readonly ExcelSheetReader.Result result;
        private int index = -1;

        internal OleDbDataReader(ExcelSheetReader.Result result)
        {
            this.result = result;
        }

        public int FieldCount => result.Columns.Length;
        public bool HasRows => result.Rows.Count > 0;
        public bool IsClosed { get; private set; }

        public bool Read()
        {
            if (IsClosed)
                throw new InvalidOperationException("Invalid attempt to call Read when reader is closed.");
            return ++index < result.Rows.Count;
        }

        /// <summary>
        /// GetValue, the indexers and IsDBNull still return values after Close, since only Read
        /// checks IsClosed; the real OleDbDataReader throws InvalidOperationException once closed.
        /// </summary>
        public object GetValue(int ordinal)
        {
            if (index < 0 || index >= result.Rows.Count)
                throw new InvalidOperationException("No data exists for the row/column.");
            return result.Rows[index][ordinal];
        }

        public string GetName(int ordinal) => result.Columns[ordinal];
        public bool IsDBNull(int ordinal) => GetValue(ordinal) == DBNull.Value;
        public object this[int ordinal] => GetValue(ordinal);
        public object this[string name] => GetValue(Array.FindIndex(result.Columns, c => c.Equals(name, StringComparison.OrdinalIgnoreCase)));

        public void Close()
        {
            IsClosed = true;
        }

        public void Dispose()
        {
            Close();
        }
    }
}

// Stand-in for the Jet/ACE OLE DB provider's Excel driver, backed by ClosedXML: the connection.
namespace System.Data.OleDb
{
    internal static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    /// <summary>A connection to one .xlsx workbook (see ExcelSheetReader for what is read and how).</summary>
    internal sealed class OleDbConnection : IDisposable
    {
        internal string Path;
        internal bool Header;

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public ConnectionState State { get; private set; }

        public void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            Path = ExcelSheetReader.Open(ConnectionString, out Header);
            State = ConnectionState.Open;
        }

        public void Close()
        {
            State = ConnectionState.Closed;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>Only OleDbSchemaGuid.Tables: one row per sheet, TABLE_NAME "Sheet1$".</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open)
                throw new InvalidOperationException("GetOleDbSchemaTable requires an open and available Connection. The connection's current state is closed.");
            if (schema != OleDbSchemaGuid.Tables)
                throw new NotSupportedException("Only the Tables schema is supported here.");
            return ExcelSheetReader.Tables(Path, restrictions);
        }
    }
}

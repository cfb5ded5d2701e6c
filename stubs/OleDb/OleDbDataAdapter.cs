// Stand-in for the Jet/ACE OLE DB provider's Excel driver, backed by ClosedXML: the data adapter.
namespace System.Data.OleDb
{
    internal sealed class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
            : this(new OleDbCommand(selectCommandText, new OleDbConnection(selectConnectionString)))
        {
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }

        public OleDbCommand SelectCommand { get; set; }

        /// <summary>Adds the query's columns (text) that the table lacks and its rows; opens and closes the connection when it was closed.</summary>
        public int Fill(DataTable dataTable)
        {
            OleDbConnection connection = SelectCommand.Connection;
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                ExcelSheetReader.Result result = ExcelSheetReader.Query(connection.Path, connection.Header, SelectCommand.CommandText);
                var ordinals = new int[result.Columns.Length];
                for (int i = 0; i < result.Columns.Length; i++)
                {
                    // New columns are always string here; the real adapter types them from the
                    // provider.
                    DataColumn column = dataTable.Columns[result.Columns[i]] ?? dataTable.Columns.Add(result.Columns[i], typeof(string));
                    ordinals[i] = column.Ordinal;
                }
                dataTable.BeginLoadData();
                foreach (object[] values in result.Rows)
                {
                    DataRow row = dataTable.NewRow();
                    for (int i = 0; i < values.Length; i++)
                        row[ordinals[i]] = values[i];
                    // Always appends; the real adapter updates rows whose primary key matches.
                    dataTable.Rows.Add(row);
                }
                dataTable.EndLoadData();
                // Commits all pending changes in the table, not only the loaded rows as the real
                // adapter does.
                dataTable.AcceptChanges();
                return result.Rows.Count;
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        /// <summary>Fills the table "Table" of the data set.</summary>
        public int Fill(DataSet dataSet)
        {
            return Fill(dataSet, "Table");
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables[srcTable] ?? dataSet.Tables.Add(srcTable);
            return Fill(table);
        }

        public void Dispose()
        {
        }
    }
}

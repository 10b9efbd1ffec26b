using System;
using System.Data;
using System.Data.SqlClient;

namespace Design
{
    /// <summary>
    /// One connection and one command for a single DataAccess call. Callers add their parameters
    /// to DataCommand before the call; Dispose closes the connection and any open reader with it.
    /// </summary>
    public class DbManager : IDisposable
    {
        private readonly SqlConnection connection;

        public SqlCommand DataCommand { get; }

        public DbManager(string conStr)
        {
            connection = new SqlConnection(conStr);
            DataCommand = connection.CreateCommand();
        }

        private void Open()
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
        }

        public SqlDataReader GetDataReader(string strCommand)
        {
            DataCommand.CommandText = strCommand;
            Open();
            return DataCommand.ExecuteReader();
        }

        public DataTable GetDataTable(string strCommand)
        {
            DataCommand.CommandText = strCommand;
            DataTable dt = new DataTable();
            using (SqlDataAdapter da = new SqlDataAdapter(DataCommand))
                da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// After an Insert the new row's ID, otherwise the rows affected over the whole batch.
        /// </summary>
        public int RunCommand(string strCommand)
        {
            Open();
            if (strCommand.TrimStart().StartsWith("insert", StringComparison.OrdinalIgnoreCase))
            {
                DataCommand.CommandText = strCommand + "; SELECT SCOPE_IDENTITY()";
                return Utility.ToInt32(DataCommand.ExecuteScalar());
            }
            DataCommand.CommandText = strCommand;
            return DataCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the named stored procedure with the given parameters and returns the first cell.
        /// </summary>
        public object GetDataCell(string procedure, SqlParameter[] parameters)
        {
            DataCommand.CommandText = procedure;
            DataCommand.CommandType = CommandType.StoredProcedure;
            DataCommand.Parameters.AddRange(parameters);
            Open();
            return DataCommand.ExecuteScalar();
        }

        public void Dispose()
        {
            DataCommand.Dispose();
            connection.Dispose();
        }
    }
}

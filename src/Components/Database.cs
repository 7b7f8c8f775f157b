/*
 * Runs SQL text against the database whose connection string comes from Publics, opening a new
 * connection on each call. The reader methods pass ownership of the connection to the returned
 * reader through CommandBehavior.CloseConnection, so the connection stays open until the caller
 * closes that reader. The DataView and DataSet methods fill memory through an adapter and return
 * data that no longer needs the connection. The update methods run a non-query.
 */
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace DranoVio.Components
{
	/// <summary>
	/// Database类提供了从数据源读取数据的方法
	/// </summary>
	public class Database
	{
		
		Publics pub=new Publics();
		
		public Database()
		{

		}

        /// <summary>
        /// Returns true when the query yields at least one row; only the first row is read, and its
        /// column values are ignored.
        /// </summary>
        public bool ReaderFlag(string cmdText)
        {
            SqlConnection conn = new SqlConnection(pub.ConnectionString.ToString());
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            conn.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            bool Flag;
            if (dr.Read())
            {
                Flag = true;
            }
            else
            {
                Flag = false;
            }
            cmd.Dispose();
            conn.Close();
            return Flag;

        }

		/// <summary>
		/// 返回单行一列有返回值的SQL查询，如果没有，返回NULL
		/// </summary>
		/// 
	    public SqlDataReader ReaderRow(string cmdText)
	    {
            SqlConnection conn = new SqlConnection(pub.ConnectionString.ToString());
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            conn.Open();
            // With CloseConnection, closing the returned reader also closes the connection; the
            // reader is already on its first row, so callers read fields directly without calling
            // Read.
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            if (dr.Read())
            {
                cmd.Dispose();
                return dr;
            }
            else
            {
                cmd.Dispose();
                // For an empty result this close also closes the connection, and the caller gets
                // null instead of a reader.
                dr.Close();
                return null;
            }
	    }
		
		/// <summary>
		/// 返回多行一列有返回值的SQL查询，如果没有，返回NULL
		/// </summary>
		public SqlDataReader ReaderRows(string cmdText)
		{
            SqlConnection conn = new SqlConnection(pub.ConnectionString.ToString());
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            conn.Open();
            // Unlike ReaderRow, the reader is not advanced and is returned even when empty, so the
            // caller must call Read before each row and close the reader to free the connection.
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
		}


        /// <summary>
        /// 返回一个DATAVIEW数据集
		/// </summary>
		public DataView ReaderDataView(string cmdText)
		{
            SqlConnection conn = new SqlConnection(pub.ConnectionString.ToString());
            SqlDataAdapter da = new SqlDataAdapter(cmdText, conn);
            DataSet ds = new DataSet();
            // Fill opens the closed connection for the query and closes it again; because the
            // DataSet is new, the first result set lands in Tables[0].
            da.Fill(ds, "dataView");
            da.Dispose();
            conn.Close();
            return ds.Tables[0].DefaultView;
		}

        /// <summary>
        /// 返回一个DATASET数据集
        /// </summary>
        public DataSet ReaderDataSet(string cmdText)
        {
            SqlConnection conn = new SqlConnection(pub.ConnectionString.ToString());
            SqlDataAdapter da = new SqlDataAdapter(cmdText, conn);
            DataSet ds = new DataSet();
            // Each result set becomes its own table, the first named "dataSet" and later ones
            // numbered after it.
            da.Fill(ds, "dataSet");
            da.Dispose();
            conn.Close();
            return ds;
        }

        /// <summary>
        /// Runs a command on its open connection as a reader that closes the connection when the
        /// reader is closed; if the command fails, the connection is closed before the error goes on.
        /// </summary>
        public static SqlDataReader CommandReader(SqlCommand cmd)
        {
            try
            {
                // The connection must already be open; throw without an operand keeps the original
                // stack trace.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                cmd.Connection.Close();
                throw;
            }
        }

        public void UpdateData(string cmdText)
        {
            SqlConnection conn = new SqlConnection(pub.ConnectionString.ToString());
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            conn.Open();
            // The affected row count is discarded, and any failure from opening or running the
            // command propagates to the caller.
            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// Returns "1" after the command runs and "0" for any exception from opening or running it;
        /// the affected row count is not checked, so a statement matching no rows still gives "1".
        /// </summary>
        public string UpdateDataResult(string cmdText)
        {
            SqlConnection conn = new SqlConnection(pub.ConnectionString.ToString());
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            try
            {
                conn.Open();
                cmd.ExecuteNonQuery();
                conn.Close();
                return "1";
            }
            catch
            {
                return "0";
            }

        }



	}
}

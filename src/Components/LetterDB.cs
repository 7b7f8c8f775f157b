/*
 * Wraps five stored procedures that add, list, read, update and delete a person's letters, each
 * call scoped by a Perid and Username pair. Every method builds its own SqlConnection from the
 * connection string held by Publics, so no connection is shared between calls. Add, Update and
 * Delete catch any failure and report it as the string "0". List returns a DataView filled in
 * memory. The two Read methods hand an open SqlDataReader back to the caller, who must close it to
 * release the connection.
 */
using System.Data;
using System.Data.SqlClient;

namespace DranoVio.Components
{
    public class LetterDB
    {
        /// <summary>
        /// Supplies the connection string that each method reads when it opens its own connection.
        /// </summary>
        Publics ob = new Publics();
        public LetterDB()
        {
        }

        public string Person_Letter_Add(string Perid, string Username, string LetterName, string LetterDesc)
        {
            SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString());
            SqlCommand myCmd = new SqlCommand("bsp_Person_Letter_Add", myConn);
            myCmd.CommandType = CommandType.StoredProcedure;
            myCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCmd.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCmd.Parameters.Add(new SqlParameter("@LetterName", SqlDbType.VarChar, 100));
            myCmd.Parameters.Add(new SqlParameter("@LetterDesc", SqlDbType.VarChar, 4000));
            // Marked Output so the procedure can write the new id back; it is given no input
            // value.
            myCmd.Parameters["@Mid"].Direction = ParameterDirection.Output;
            myCmd.Parameters["@Perid"].Value = Perid;
            myCmd.Parameters["@Username"].Value = Username;
            myCmd.Parameters["@LetterName"].Value = LetterName;
            myCmd.Parameters["@LetterDesc"].Value = LetterDesc;

            try
            {
                myConn.Open();
                myCmd.ExecuteNonQuery();
                // Output parameter values are available once ExecuteNonQuery returns, so closing
                // the connection first does not lose @Mid.
                myConn.Close();
                //code for getting values return value
                string msg = myCmd.Parameters["@Mid"].Value.ToString();
                return msg;
            }
            catch
            {
                // Close is safe here even when Open did not succeed.
                myConn.Close();
                return "0";
            }                        

        }

        /// <summary>
        /// Fills a DataSet table named "Letter" and returns its DefaultView. Fill opens and closes
        /// the connection itself when it starts closed, so the view stays usable afterwards. Errors
        /// are not caught and reach the caller.
        /// </summary>
        public DataView Person_Letter_List(string Perid, string Username)
        {
            SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString());
            SqlDataAdapter myCmd = new SqlDataAdapter("bsp_Person_Letter_List", myConn);
            myCmd.SelectCommand.CommandType = CommandType.StoredProcedure;
            myCmd.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCmd.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCmd.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCmd.SelectCommand.Parameters["@Username"].Value = Username;

            DataSet myData = new DataSet();
            myCmd.Fill(myData, "Letter");
            myCmd.Dispose();
            myConn.Close();
            return myData.Tables[0].DefaultView;            
        }

        /// <summary>
        /// Runs the same list procedure as Person_Letter_List but streams the rows.
        /// CommandBehavior.CloseConnection ties the connection to the reader, so the caller owns
        /// the reader and must Close it or the connection stays open. Exceptions from Open or
        /// ExecuteReader are not caught.
        /// </summary>
        public SqlDataReader Person_Letter_ReadList(string Perid, string Username)
        {
            SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString());
            SqlCommand myCmd = new SqlCommand("bsp_Person_Letter_List", myConn);
            myCmd.CommandType = CommandType.StoredProcedure;
            myCmd.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 100));
            myCmd.Parameters["@Perid"].Value = Perid;
            myCmd.Parameters["@Username"].Value = Username;

            myConn.Open();
            SqlDataReader myReader = myCmd.ExecuteReader(CommandBehavior.CloseConnection);
            return myReader;
        }

        /// <summary>
        /// Returns "1" whenever ExecuteNonQuery completes, even if no row matched Mid for this
        /// person. Returns "0" on any exception, including a non-numeric Perid or Mid.
        /// </summary>
        public string Person_Letter_Delete(string Perid, string Username, string Mid)
        {
            SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString());
            SqlCommand myCmd = new SqlCommand("bsp_Person_Letter_Delete", myConn);
            myCmd.CommandType = CommandType.StoredProcedure;
            myCmd.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCmd.Parameters["@Perid"].Value = Perid;
            myCmd.Parameters["@Username"].Value = Username;
            myCmd.Parameters["@Mid"].Value = Mid;

            try
            {
                myConn.Open();
                myCmd.ExecuteNonQuery();
                myConn.Close();
                return "1";
            }
            catch
            {
                myConn.Close();
                return "0";
            }            
        }

        /// <summary>
        /// Returns an open reader on the letter selected by Perid, Username and Mid. The caller
        /// calls Read to test whether a row exists and then Close, which also closes the
        /// connection.
        /// </summary>
        public SqlDataReader Person_Letter_Read(string Perid, string Username, string Mid)
        {
            SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString());
            SqlCommand myCmd = new SqlCommand("bsp_Person_Letter_Read", myConn);
            myCmd.CommandType = CommandType.StoredProcedure;
            myCmd.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 100));
            myCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCmd.Parameters["@Perid"].Value = Perid;
            myCmd.Parameters["@Username"].Value = Username;
            myCmd.Parameters["@Mid"].Value = Mid;

            myConn.Open();
            SqlDataReader myReader = myCmd.ExecuteReader(CommandBehavior.CloseConnection);
            return myReader;
        }

        public string Person_Letter_Update(string Perid, string Username, string Mid, string LetterName, string LetterDesc)
        {
            SqlConnection myConn = new SqlConnection(ob.ConnectionString.ToString());
            SqlCommand myCmd = new SqlCommand("bsp_Person_Letter_Update", myConn);
            myCmd.CommandType = CommandType.StoredProcedure;
            myCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCmd.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCmd.Parameters.Add(new SqlParameter("@LetterName", SqlDbType.VarChar, 100));
            myCmd.Parameters.Add(new SqlParameter("@LetterDesc", SqlDbType.VarChar, 4000));
            myCmd.Parameters["@Mid"].Value = Mid;
            myCmd.Parameters["@Perid"].Value = Perid;
            myCmd.Parameters["@Username"].Value = Username;
            myCmd.Parameters["@LetterName"].Value = LetterName;
            myCmd.Parameters["@LetterDesc"].Value = LetterDesc;

            try
            {
                myConn.Open();
                myCmd.ExecuteNonQuery();
                myConn.Close();

                return "1";
            }
            catch
            {
                myConn.Close();
                return "0";
            }
        }
    }
}

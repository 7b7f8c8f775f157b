/*
 * Wraps SQL Server stored procedures that add, list, read, update and delete rows for IT skills,
 * items and certificates, and that add addon text, each tied to a Perid and Resid pair. No method
 * shares state with another. Each one builds its own connection from V_comfun.ConnectionString and
 * its own command, and binds every parameter by name from plain string arguments. Add methods hand
 * back the @Mid output value, and Read, Update and Delete take @Mid as input. The methods report
 * results in three ways: Add, Update and Delete return status strings, List returns a detached
 * DataView, and Read returns a live SqlDataReader.
 */
using System.Web;
using System.Data;
using System.Data.SqlClient;
using Discuz.Common;
using System.Web.UI;

namespace DranoVio.Components
{
    public partial class ResumeDB : Page
    {
        /// <summary>
        /// Reports only whether the procedure ran without throwing: "1" when ExecuteNonQuery
        /// returns, and "0" on any exception. The affected-row count is ignored, so a Mid that
        /// matches no row still yields "1".
        /// </summary>
        public string Person_ItSkill_Delete(string Perid, string Resid, string Mid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_ItSkill_Delete", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            // Ids are declared as SQL int, but the arguments are strings, so SqlClient converts
            // them when the command runs. For example, "42" is sent as 42, while "abc" throws a
            // FormatException inside the try and the method returns "0".
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

            // A null argument leaves the parameter without a value, which SQL Server treats as not
            // supplied. If the procedure has no default for it, execution fails and "0" comes
            // back.
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;
            
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                // Close is reached here only on success; if ExecuteNonQuery throws, the catch
                // closes the connection before returning.
                myConnection.Close();
                return "1";
            }
            catch
            {
                // The bare catch swallows every exception type, so the caller never sees the cause
                // of a failure. Timeouts, conversion errors and procedure errors all collapse into
                // "0".
                myConnection.Close();
                return "0";
            }
        }

        /// <summary>
        /// Looks up one IT skill row by the same three keys that Delete uses and returns a
        /// forward-only reader over the procedure's result. The caller walks it with Read() and
        /// takes columns by name or ordinal.
        /// </summary>
        public SqlDataReader Person_ItSkill_Read(string Perid, string Resid, string Mid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_ItSkill_Read", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;

            // Open sits outside any try block and ExecuteReader rethrows, so a failed connection or
            // procedure error reaches the caller as an exception, unlike the Add, Update and
            // Delete methods, which turn every failure into "0".
            myConnection.Open();
            // CommandBehavior.CloseConnection ties the connection's life to the reader, so the
            // caller must close or dispose the returned reader; that is the only point at which
            // this connection is released, since the method closes it only when execution fails.
            SqlDataReader myReader = Database.CommandReader(myCommand);

            return myReader;
        }
        
        
        public string Person_ItSkill_Update(string Perid, string Username, string Resid, string Mid, string SkillType, string SkillName, string UseMonth, string Mastery, string State)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_ItSkill_Update", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            // With CommandType.StoredProcedure, SqlClient matches parameters by name rather than
            // position. That is why declaring @Mid first here has no effect on how values reach
            // the procedure.
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            // For an input parameter, SqlClient trims a string to the declared Size. A
            // 40-character Username therefore reaches the procedure as its first 30 characters,
            // and no error is raised.
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@SkillType", SqlDbType.Int, 4));
            // SkillName is declared as int, so the caller must pass a numeric code string such as
            // "12". Free text fails conversion and the method returns "0".
            myCommand.Parameters.Add(new SqlParameter("@SkillName", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@UseMonth", SqlDbType.Int, 4));
            // NChar of size 1 keeps one character, so passing "AB" for Mastery sends "A"; @State
            // behaves the same way.
            myCommand.Parameters.Add(new SqlParameter("@Mastery", SqlDbType.NChar, 1));
            myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.NChar, 1));

            myCommand.Parameters["@Mid"].Value = Mid;
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@SkillType"].Value = SkillType;
            myCommand.Parameters["@SkillName"].Value = SkillName;
            myCommand.Parameters["@UseMonth"].Value = UseMonth;
            myCommand.Parameters["@Mastery"].Value = Mastery;
            myCommand.Parameters["@State"].Value = State;

            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                return "1";
            }
            catch
            {
                myConnection.Close();
                return "0";
            }

        }

        /////////////////////////////////////////////////////
        // Person_Item ÁęĘ°ÉšĽĽšłęśįí
        /////////////////////////////////////////////////////

        public string Person_Item_Add(string Perid, string Username, string Resid, string BeginYear, string BeginMonth, string EndYear, string EndMonth, string ItemName, string Software, string Hardware, string ToolName, string ItemDesc, string BurdenDesc, string Lang, string State)
        {
            
            // Inserts an item row and returns the @Mid output as a string, or "0" when anything
            // throws. Because "0" is the failure value, an output of 0 would be indistinguishable
            // from a failure to the caller.
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Item_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            // @Mid is registered here without a value; its direction is set to Output further down
            // so that the procedure can fill it.
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            // SmallInt holds -32768 to 32767 and TinyInt holds 0 to 255. A month string of "12"
            // converts, but "256" overflows during execution, is caught, and returns "0"; a year
            // of "40000" fails the same way.
            myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
            myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
            myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
            myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
            myCommand.Parameters.Add(new SqlParameter("@ItemName", SqlDbType.NVarChar, 100));
            myCommand.Parameters.Add(new SqlParameter("@Software", SqlDbType.NVarChar, 200));
            myCommand.Parameters.Add(new SqlParameter("@Hardware", SqlDbType.NVarChar, 200));
            myCommand.Parameters.Add(new SqlParameter("@ToolName", SqlDbType.NVarChar, 200));
            // Long text is trimmed to the declared sizes rather than rejected. For example, a
            // 1,200-character ItemDesc arrives as 1,000 characters, and BurdenDesc is trimmed to
            // 600.
            myCommand.Parameters.Add(new SqlParameter("@ItemDesc", SqlDbType.NVarChar, 1000));
            myCommand.Parameters.Add(new SqlParameter("@BurdenDesc", SqlDbType.NVarChar, 600));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.NChar, 1));
            myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.NChar, 1));

            // Marking @Mid as Output makes SqlClient copy the value the procedure assigns back
            // into Parameters["@Mid"].Value after execution. Left as input, @Mid would be sent
            // without a value instead.
            myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;

           
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@BeginYear"].Value = BeginYear;
            myCommand.Parameters["@BeginMonth"].Value = BeginMonth;
            myCommand.Parameters["@EndYear"].Value = EndYear;
            myCommand.Parameters["@EndMonth"].Value = EndMonth;
            myCommand.Parameters["@ItemName"].Value = ItemName;
            myCommand.Parameters["@Software"].Value = Software;
            myCommand.Parameters["@Hardware"].Value = Hardware;
            myCommand.Parameters["@ToolName"].Value = ToolName;
            myCommand.Parameters["@ItemDesc"].Value = ItemDesc;
            myCommand.Parameters["@BurdenDesc"].Value = BurdenDesc;
            myCommand.Parameters["@Lang"].Value = Lang;
            myCommand.Parameters["@State"].Value = State;

            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                // Output values are written to the parameter once ExecuteNonQuery returns, and
                // they stay there after the connection closes. That is why reading @Mid after
                // Close still works.
                myConnection.Close();
                
                string bspjackp;
                // The id is read before returning, and it is still inside the try, so a failure
                // while reading it also falls through to "0".
                bspjackp = myCommand.Parameters["@Mid"].Value.ToString();
                return bspjackp;
            }
            catch
            {
                myConnection.Close();
                return "0";
            }
            
        }

        /// <summary>
        /// Returns the item rows for one Perid, Resid and Lang as a DataView detached from the
        /// database. There is no try block, so connection or procedure errors propagate to the
        /// caller instead of becoming "0".
        /// </summary>
        public DataView Person_Item_List(string Perid, string Resid, string Lang)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Item_List", myConnection);
            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.NChar, 1));

            myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;

            DataSet ds = new DataSet();
            // Fill opens the closed connection itself and closes it when finished. It names the
            // first result table "Item", and any further result sets would become "Item1" and so
            // on, so Tables[0] is the first set.
            myCommand.Fill(ds, "Item");
            myCommand.Dispose();
            myConnection.Close();

            // DefaultView starts unsorted and unfiltered, so callers can set Sort or RowFilter on
            // it. A result set with no rows gives an empty view rather than null.
            return ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// Deletes one item row chosen by Perid, Resid and Mid. It follows the same "1" or "0"
        /// contract as the IT skill delete, including "1" when no row matched.
        /// </summary>
        public string Person_Item_Delete(string Perid, string Resid, string Mid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Item_Delete", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;
            
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                return "1";
            }
            catch
            {
                myConnection.Close();
                return "0";
            }
        }

        /// <summary>
        /// Runs the item read procedure with the same three keys. The returned reader has the same
        /// closing duty as the one from Person_ItSkill_Read.
        /// </summary>
        public SqlDataReader Person_Item_Read(string Perid, string Resid, string Mid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Item_Read", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;

            myConnection.Open();
            SqlDataReader myReader = Database.CommandReader(myCommand);

            return myReader;
        }

        /// <summary>
        /// Takes the same fields as Person_Item_Add except Lang, and uses Mid as an input that
        /// selects the row to change. It returns "1" once the procedure runs and "0" on any
        /// exception.
        /// </summary>
        public string Person_Item_Update(string Perid, string Username, string Resid, string Mid, string BeginYear, string BeginMonth, string EndYear, string EndMonth, string ItemName, string Software, string Hardware, string ToolName, string ItemDesc, string BurdenDesc, string State)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Item_Update", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            // Here @Mid keeps the default Input direction and receives the caller's value, unlike
            // in the add method where the procedure supplies it.
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            // The year and month ranges match the add method, so an out-of-range value such as a
            // month of "300" makes this update return "0".
            myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
            myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
            myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
            myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
            myCommand.Parameters.Add(new SqlParameter("@ItemName", SqlDbType.NVarChar, 100));
            myCommand.Parameters.Add(new SqlParameter("@Software", SqlDbType.NVarChar, 200));
            myCommand.Parameters.Add(new SqlParameter("@Hardware", SqlDbType.NVarChar, 200));
            myCommand.Parameters.Add(new SqlParameter("@ToolName", SqlDbType.NVarChar, 200));
            myCommand.Parameters.Add(new SqlParameter("@ItemDesc", SqlDbType.NVarChar, 1000));
            myCommand.Parameters.Add(new SqlParameter("@BurdenDesc", SqlDbType.NVarChar, 600));
            myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.NChar, 1));

            myCommand.Parameters["@Mid"].Value = Mid;
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@BeginYear"].Value = BeginYear;
            myCommand.Parameters["@BeginMonth"].Value = BeginMonth;
            myCommand.Parameters["@EndYear"].Value = EndYear;
            myCommand.Parameters["@EndMonth"].Value = EndMonth;
            myCommand.Parameters["@ItemName"].Value = ItemName;
            myCommand.Parameters["@Software"].Value = Software;
            myCommand.Parameters["@Hardware"].Value = Hardware;
            myCommand.Parameters["@ToolName"].Value = ToolName;
            myCommand.Parameters["@ItemDesc"].Value = ItemDesc;
            myCommand.Parameters["@BurdenDesc"].Value = BurdenDesc;
            myCommand.Parameters["@State"].Value = State;

            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                return "1";
            }
            catch
            {
                myConnection.Close();
                return "0";
            }

        }

        ///////////////////////////////////////////////////////
        //  Person_Certificate ńĆŤ°ÉšĽĽÁęĘ°
        ///////////////////////////////////////////////////////

        public string Person_Certificate_Add(string Perid, string Username, string Resid, string ObtainYear, string ObtainMonth, string CertType, string CertSub, string CertName, string Grade, string Lang, string State)
        {

            // Inserts a certificate row and returns the @Mid output as text, or "0" after any
            // exception, which mirrors the item add.
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Certificate_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            // ObtainYear must fit SmallInt and ObtainMonth must fit TinyInt (0 to 255). Values
            // outside those ranges fail conversion and return "0".
            myCommand.Parameters.Add(new SqlParameter("@ObtainYear", SqlDbType.SmallInt, 2));
            myCommand.Parameters.Add(new SqlParameter("@ObtainMonth", SqlDbType.TinyInt, 1));
            // CertType and CertSub are int codes, so they need numeric strings. Non-numeric input
            // ends in the catch.
            myCommand.Parameters.Add(new SqlParameter("@CertType", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@CertSub", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@CertName", SqlDbType.NVarChar, 100));
            // CertName and Grade are each trimmed to 100 characters before they are sent.
            myCommand.Parameters.Add(new SqlParameter("@Grade", SqlDbType.NVarChar, 100));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.NChar, 1));
            myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.NChar, 1));

            // This has the same output wiring as the item add: the procedure's assignment to @Mid
            // becomes the method's return value.
            myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;


            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@ObtainYear"].Value = ObtainYear;
            myCommand.Parameters["@ObtainMonth"].Value = ObtainMonth;
            myCommand.Parameters["@CertType"].Value = CertType;
            myCommand.Parameters["@CertSub"].Value = CertSub;
            myCommand.Parameters["@CertName"].Value = CertName;
            myCommand.Parameters["@Grade"].Value = Grade;
            myCommand.Parameters["@Lang"].Value = Lang;
            myCommand.Parameters["@State"].Value = State;

            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();

                string bspjackp;
                // @Mid is read back after execution finishes, because output values are only
                // populated once ExecuteNonQuery has returned.
                bspjackp = myCommand.Parameters["@Mid"].Value.ToString();
                return bspjackp;
            }
            catch
            {
                myConnection.Close();
                return "0";
            }

        }

        /// <summary>
        /// Deletes one certificate row by Perid, Resid and Mid. It returns "1" whenever the
        /// procedure completes, whatever the row count.
        /// </summary>
        public string Person_Certificate_Delete(string Perid, string Resid, string Mid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Certificate_Delete", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;

            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                return "1";
            }
            catch
            {
                myConnection.Close();
                return "0";
            }
        }

        /// <summary>
        /// Lists certificates for one Perid, Resid and Lang as a detached DataView. Errors
        /// propagate because no try block surrounds Fill.
        /// </summary>
        public DataView Person_Certificate_List(string Perid, string Resid, string Lang)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Certificate_List", myConnection);
            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.NChar, 1));

            myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;

            DataSet ds = new DataSet();
            // The first result set is loaded into a table named "Cert", which Tables[0] then
            // returns.
            myCommand.Fill(ds, "Cert");
            myCommand.Dispose();
            myConnection.Close();

            return ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// Opens a reader over the certificate read procedure for one Mid. The caller owns closing
        /// it, as with the other read methods.
        /// </summary>
        public SqlDataReader Person_Certificate_Read(string Perid, string Resid, string Mid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Certificate_Read", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;

            myConnection.Open();
            SqlDataReader myReader = Database.CommandReader(myCommand);

            return myReader;
        }

        /// <summary>
        /// Changes a certificate row identified by Mid. Lang is absent here too, so only the fields
        /// listed are sent.
        /// </summary>
        public string Person_Certificate_Update(string Perid, string Username, string Resid, string Mid, string ObtainYear, string ObtainMonth, string CertType, string CertSub, string CertName, string Grade, string State)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Certificate_Update", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@ObtainYear", SqlDbType.SmallInt, 2));
            myCommand.Parameters.Add(new SqlParameter("@ObtainMonth", SqlDbType.TinyInt, 1));
            myCommand.Parameters.Add(new SqlParameter("@CertType", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@CertSub", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@CertName", SqlDbType.NVarChar, 100));
            myCommand.Parameters.Add(new SqlParameter("@Grade", SqlDbType.NVarChar, 100));
            myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.NChar, 1));

            // Values are assigned by parameter name, so the order of these assignments does not
            // need to match the declaration order above.
            myCommand.Parameters["@Mid"].Value = Mid;
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@ObtainYear"].Value = ObtainYear;
            myCommand.Parameters["@ObtainMonth"].Value = ObtainMonth;
            myCommand.Parameters["@CertType"].Value = CertType;
            myCommand.Parameters["@CertSub"].Value = CertSub;
            myCommand.Parameters["@CertName"].Value = CertName;
            myCommand.Parameters["@Grade"].Value = Grade;
            myCommand.Parameters["@State"].Value = State;
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                return "1";
            }
            catch
            {
                myConnection.Close();
                return "0";
            }

        }

        /////////////////////////////////////////////////////////
        // Person_Addons Áęĺä
        /////////////////////////////////////////////////////////

        public string Person_Addons_Add(string Perid, string Username, string Resid, string Topic, string AddonsDesc, string Lang, string State)
        {

            // Adds an addon row and returns the @Mid output, or "0" after any exception, following
            // the same pattern as the other add methods.
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Person_Addons_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            // Topic is a single NChar character, so a longer argument such as "AB" reaches the
            // procedure as "A".
            myCommand.Parameters.Add(new SqlParameter("@Topic", SqlDbType.NChar, 1));
            // AddonsDesc allows up to 3,000 characters. A 3,500-character text is trimmed to its
            // first 3,000 without an error.
            myCommand.Parameters.Add(new SqlParameter("@AddonsDesc", SqlDbType.NVarChar, 3000));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.NChar, 1));
            myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.NChar, 1));

            // Without the Output direction, Parameters["@Mid"].Value would still be unset after
            // execution, and reading it would not yield a new id.
            myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;


            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Topic"].Value = Topic;
            myCommand.Parameters["@AddonsDesc"].Value = AddonsDesc;
            myCommand.Parameters["@Lang"].Value = Lang;
            myCommand.Parameters["@State"].Value = State;

            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();

                string bspjackp;
                // Converts the procedure-assigned id to a string for the caller. The connection is
                // already closed at this point, which does not affect output values.
                bspjackp = myCommand.Parameters["@Mid"].Value.ToString();
                return bspjackp;
            }
            catch
            {
                myConnection.Close();
                // Any exception from Open, conversion or execution ends here, and the connection
                // is closed before "0" is returned.
                return "0";
            }

        }
    }
}

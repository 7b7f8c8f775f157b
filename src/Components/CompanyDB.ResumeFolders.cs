/*
 * Runs SQL Server stored procedures that add, list, read, update and delete resume records for a
 * company user, grouped by the procedure-name prefixes ResumeFavorite, ResumeDatabase,
 * ResumeDownload, ResumeInterview and ResumeRecycle. Every method builds its own SqlConnection
 * from V_comfun.ConnectionString, so calls share no connection or state and can run in any order.
 * Write methods call ExecuteNonQuery. List methods fill a DataSet and return a view of its first
 * table. Read methods return an open SqlDataReader that holds its connection until the caller
 * closes it. Ids arrive as strings, and ADO.NET converts them to the declared SQL types only when
 * the command runs.
 */
namespace DranoVio.Components {
  using System.Data;
  using System.Data.SqlClient;
  using System.Web.UI;

  public partial class CompanyDB : Page {

    //简历收藏夹
    public void Company_ResumeFavorite_Delete(string Comid,string Username,int Mid) {
      // Removes the row Mid through the delete procedure, also sending Comid and Username. Comid
      // is a string bound to an Int parameter, so a value such as "12a" is accepted here and fails
      // only at ExecuteNonQuery.
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeFavorite_Delete",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      // VarChar with size 30: a longer user name is cut to its first 30 characters when sent, not
      // rejected.
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;

      // Close runs twice on success, and the second call on a closed connection does nothing. If
      // Open or ExecuteNonQuery throws, the finally block still closes the connection, and the
      // exception then reaches the caller.
      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    /// <summary>
    /// Unlike the delete method, Mid arrives here as a string and is converted to Int only when
    /// ExecuteReader runs.
    /// </summary>
    public SqlDataReader Company_ResumeFavorite_Read(string Mid,string Comid,string Username) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeFavorite_Read",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlconnect.Open();
      // CloseConnection ties the connection's lifetime to the reader, because the connection is
      // needed after this method returns. The caller must close or dispose the returned reader,
      // and doing so closes the connection as well.
      SqlDataReader dr = sqlcommand.ExecuteReader(CommandBehavior.CloseConnection);
      return dr;
    }

    //简历夹
    public void Company_ResumeDatabase_Add(string Comid, string Username,string Perid, string Resid, string Classid, string FilterSign) {
      // Sends six values. Comid, Perid, Resid and Classid become Int, and FilterSign becomes
      // TinyInt, which holds 0 to 255, so "1" is sent as 1 while "300" fails when the command
      // executes.
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeDatabase_Add",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Classid", SqlDbType.Int, 4));
      // TinyInt with size 1. The size has no effect on fixed-length types; the range limit comes
      // from the type.
      sqlcommand.Parameters.Add(new SqlParameter("@FilterSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlcommand.Parameters["@Perid"].Value = Perid;
      sqlcommand.Parameters["@Resid"].Value = Resid;
      sqlcommand.Parameters["@Classid"].Value = Classid;
      sqlcommand.Parameters["@FilterSign"].Value = FilterSign;

      // Same open, execute and close pattern as the delete methods: failures propagate after the
      // connection is closed.
      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    /// <summary>
    /// Returns a reader for a single entry chosen by Mid. The caller owns the reader and must close
    /// it to release the connection.
    /// </summary>
    public SqlDataReader Company_ResumeDatabase_Read(string Mid, string Comid, string Username) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeDatabase_Read",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlconnect.Open();
      SqlDataReader dr = sqlcommand.ExecuteReader(CommandBehavior.CloseConnection);
      return dr;
    }

    /// <summary>
    /// Returns the rows for this company user and Classid as a DataView. No Open call is needed
    /// because Fill opens a closed connection itself and closes it again afterwards.
    /// </summary>
    public DataView Company_ResumeDatabase_List(string Comid, string Username,string Classid) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlDataAdapter sqlda = new SqlDataAdapter("bsp_Company_ResumeDatabase_List",sqlconnect);
      sqlda.SelectCommand.CommandType=CommandType.StoredProcedure;
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Classid", SqlDbType.Int, 4));
      sqlda.SelectCommand.Parameters["@Comid"].Value = Comid;
      sqlda.SelectCommand.Parameters["@Username"].Value = Username;
      sqlda.SelectCommand.Parameters["@Classid"].Value = Classid;
      DataSet ds = new DataSet();
      // The first result set goes into a table named "Favorite". Any further result sets would be
      // added as "Favorite1" and so on, and only Tables[0] is returned. A procedure that returns
      // no rows still yields an empty table and an empty view.
      sqlda.Fill(ds,"Favorite");
      sqlda.Dispose();
      // Fill has already closed the connection, so this Close has no further effect. The returned
      // view is backed by an in-memory DataTable and stays usable with the connection closed.
      sqlconnect.Close();
      return ds.Tables[0].DefaultView;
    }

    /// <summary>
    /// Deletes row Mid. Here Mid is a typed int, so only Comid needs conversion at execution.
    /// </summary>
    public void Company_ResumeDatabase_Delete(string Comid, string Username,int Mid) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeDatabase_Delete",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;

      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    /// <summary>
    /// Writes a new FilterSign for row Mid through its own procedure, so the flag set by
    /// Company_ResumeDatabase_Add can later be changed without re-adding the row.
    /// </summary>
    public void Company_ResumeDatabase_Filter(string Comid, string Username,int Mid,string FilterSign) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeDatabase_Filter",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      // The new flag travels as TinyInt, so values outside 0 to 255 or non-numeric strings fail at
      // ExecuteNonQuery.
      sqlcommand.Parameters.Add(new SqlParameter("@FilterSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlcommand.Parameters["@FilterSign"].Value = FilterSign;

      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    //简历下载
    public void Company_ResumeDownload_Add(string Comid, string Username,string Perid, string Resid, string Clicks) {
      // Records a download with Perid, Resid and a Clicks count, all converted to Int when the
      // command runs.
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeDownload_Add",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Clicks", SqlDbType.Int, 4));
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlcommand.Parameters["@Perid"].Value = Perid;
      sqlcommand.Parameters["@Resid"].Value = Resid;
      sqlcommand.Parameters["@Clicks"].Value = Clicks;

      // The empty catch swallows every exception, including a failed Open or a conversion error,
      // so the method always returns normally and the caller cannot tell whether the row was
      // written.
      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      catch {}
    }

    /// <summary>
    /// Same adapter pattern as the other list methods, filtered only by Comid and Username. The
    /// first result set lands in a table named "Download" and its default view is returned.
    /// </summary>
    public DataView Company_ResumeDownload_List(string Comid, string Username) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlDataAdapter sqlda = new SqlDataAdapter("bsp_Company_ResumeDownload_List",sqlconnect);
      sqlda.SelectCommand.CommandType=CommandType.StoredProcedure;
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlda.SelectCommand.Parameters["@Comid"].Value = Comid;
      sqlda.SelectCommand.Parameters["@Username"].Value = Username;
      DataSet ds = new DataSet();
      // Fill manages the connection, and an empty result gives an empty view rather than null.
      sqlda.Fill(ds,"Download");
      sqlda.Dispose();
      sqlconnect.Close();
      return ds.Tables[0].DefaultView;
    }

    /// <summary>
    /// Reader over one download entry, Mid. The connection stays open until the caller closes the
    /// reader.
    /// </summary>
    public SqlDataReader Company_ResumeDownload_Read(string Mid, string Comid, string Username) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeDownload_Read",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlconnect.Open();
      SqlDataReader dr = sqlcommand.ExecuteReader(CommandBehavior.CloseConnection);
      return dr;
    }

    /// <summary>
    /// Deletes download row Mid. Exceptions propagate after the finally block closes the
    /// connection.
    /// </summary>
    public void Company_ResumeDownload_Delete(string Comid, string Username,int Mid) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeDownload_Delete",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;

      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    //简历面试
    public void Company_ResumeInterview_Add(string Comid, string Username,string Perid,string Resid,string Jobid,string InterviewDate,string ChatSign,string ResultSign) {
      // Stores an interview with eight values: Jobid links the entry to a job, and ChatSign and
      // ResultSign hold its starting state as TinyInt values.
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeInterview_Add",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
      // InterviewDate is sent as VarChar of up to 20 characters, not as a date type, so this layer
      // does not check that it parses as a date, and longer text is cut to 20 characters.
      sqlcommand.Parameters.Add(new SqlParameter("@InterviewDate", SqlDbType.VarChar, 20));
      sqlcommand.Parameters.Add(new SqlParameter("@ChatSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters.Add(new SqlParameter("@ResultSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlcommand.Parameters["@Perid"].Value = Perid;
      sqlcommand.Parameters["@Resid"].Value = Resid;
      sqlcommand.Parameters["@Jobid"].Value = Jobid;
      sqlcommand.Parameters["@InterviewDate"].Value = InterviewDate;
      sqlcommand.Parameters["@ChatSign"].Value = ChatSign;
      sqlcommand.Parameters["@ResultSign"].Value = ResultSign;

      // Errors from Open or the procedure reach the caller after the connection is closed.
      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    /// <summary>
    /// Interview entries for Comid and Username, filled into a table named "Interview" and returned
    /// as its default view.
    /// </summary>
    public DataView Company_ResumeInterview_List(string Comid, string Username) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlDataAdapter sqlda = new SqlDataAdapter("bsp_Company_ResumeInterview_List",sqlconnect);
      sqlda.SelectCommand.CommandType=CommandType.StoredProcedure;
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlda.SelectCommand.Parameters["@Comid"].Value = Comid;
      sqlda.SelectCommand.Parameters["@Username"].Value = Username;
      DataSet ds = new DataSet();
      // Only the first result set is exposed through Tables[0].
      sqlda.Fill(ds,"Interview");
      sqlda.Dispose();
      sqlconnect.Close();
      return ds.Tables[0].DefaultView;
    }

    /// <summary>
    /// Reader for interview Mid. The caller must close it, and closing it closes the connection
    /// through CloseConnection.
    /// </summary>
    public SqlDataReader Company_ResumeInterview_Read(string Mid, string Comid, string Username) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeInterview_Read",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlconnect.Open();
      SqlDataReader dr = sqlcommand.ExecuteReader(CommandBehavior.CloseConnection);
      return dr;
    }
    
    /// <summary>
    /// Deletes interview row Mid with the same try/finally pattern as the other deletes.
    /// </summary>
    public void Company_ResumeInterview_Delete(string Comid, string Username,int Mid) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeInterview_Delete",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;

      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    /// <summary>
    /// Updates only ChatSign on interview Mid, separate from the value given at creation by
    /// Company_ResumeInterview_Add.
    /// </summary>
    public void Company_ResumeInterview_Already(string Comid, string Username,int Mid,string ChatSign) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeInterview_Already",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      // ChatSign must be a numeric string within 0 to 255, or ExecuteNonQuery throws when the
      // value is converted.
      sqlcommand.Parameters.Add(new SqlParameter("@ChatSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlcommand.Parameters["@ChatSign"].Value = ChatSign;

      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }
    
    /// <summary>
    /// Updates only ResultSign on interview Mid, the second state value set at creation, and leaves
    /// ChatSign to Company_ResumeInterview_Already.
    /// </summary>
    public void Company_ResumeInterview_Result(string Comid, string Username,int Mid,string ResultSign) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeInterview_Result",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      // Same TinyInt rule as ChatSign: for example "2" is sent as 2, and "-1" fails.
      sqlcommand.Parameters.Add(new SqlParameter("@ResultSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlcommand.Parameters["@ResultSign"].Value = ResultSign;

      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    //简历回收站
    public void Company_ResumeRecycle_Add(string Comid, string Username,string Jobid,string Perid,string Resid,string LetterDesc,string VisitSign,string ApplyClick,string ResumeLanguage,string FilterSign,string Classid,string ItemSource,string UpdateDate) {
      // Inserts a recycle entry with thirteen values, including the Classid and FilterSign fields
      // that Company_ResumeDatabase_Add also takes. Every argument is a string converted to its
      // SQL type at execution, so any one bad value fails the whole insert.
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeRecycle_Add",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar,30));
      sqlcommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
      // LetterDesc is capped at 4000 characters, and longer text is truncated when sent rather
      // than raising an error.
      sqlcommand.Parameters.Add(new SqlParameter("@LetterDesc", SqlDbType.VarChar, 4000));
      sqlcommand.Parameters.Add(new SqlParameter("@VisitSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters.Add(new SqlParameter("@ApplyClick", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@ResumeLanguage", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters.Add(new SqlParameter("@FilterSign", SqlDbType.TinyInt, 1));
      sqlcommand.Parameters.Add(new SqlParameter("@Classid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@ItemSource", SqlDbType.TinyInt, 1));
      // UpdateDate is bound as SmallDateTime, so the string must parse as a date when the command
      // runs. SmallDateTime also rounds to the minute and has a narrower range than DateTime.
      sqlcommand.Parameters.Add(new SqlParameter("@UpdateDate", SqlDbType.SmallDateTime, 4));
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlcommand.Parameters["@Jobid"].Value = Jobid;
      sqlcommand.Parameters["@Perid"].Value = Perid;
      sqlcommand.Parameters["@Resid"].Value = Resid;
      sqlcommand.Parameters["@LetterDesc"].Value = LetterDesc;
      sqlcommand.Parameters["@VisitSign"].Value = VisitSign;
      sqlcommand.Parameters["@ApplyClick"].Value = ApplyClick;
      sqlcommand.Parameters["@ResumeLanguage"].Value = ResumeLanguage;
      sqlcommand.Parameters["@FilterSign"].Value = FilterSign;
      sqlcommand.Parameters["@Classid"].Value = Classid;
      sqlcommand.Parameters["@ItemSource"].Value = ItemSource;
      sqlcommand.Parameters["@UpdateDate"].Value = UpdateDate;

      // On failure the connection is closed in finally and the exception propagates, so the caller
      // knows the insert did not happen.
      try {
        sqlconnect.Open();
        sqlcommand.ExecuteNonQuery();
        sqlconnect.Close();
      }
      finally {
        sqlconnect.Close();
      }
    }

    /// <summary>
    /// Lists recycle entries for the user, narrowed by ItemSource, which is sent as a TinyInt and
    /// so must be a numeric string from 0 to 255.
    /// </summary>
    public DataView Company_ResumeRecycle_List(string Comid, string Username,string ItemSource) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlDataAdapter sqlda = new SqlDataAdapter("bsp_Company_ResumeRecycle_List",sqlconnect);
      sqlda.SelectCommand.CommandType=CommandType.StoredProcedure;
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlda.SelectCommand.Parameters.Add(new SqlParameter("@ItemSource", SqlDbType.TinyInt, 1));
      sqlda.SelectCommand.Parameters["@Comid"].Value = Comid;
      sqlda.SelectCommand.Parameters["@Username"].Value = Username;
      sqlda.SelectCommand.Parameters["@ItemSource"].Value = ItemSource;
      DataSet ds = new DataSet();
      // Rows land in a table named "Recycle", and the view over the first table is returned after
      // the adapter has closed the connection.
      sqlda.Fill(ds,"Recycle");
      sqlda.Dispose();
      sqlconnect.Close();
      return ds.Tables[0].DefaultView;
    }

    /// <summary>
    /// Reader for recycle entry Mid. As with the other read methods, the returned reader owns the
    /// open connection until the caller closes it.
    /// </summary>
    public SqlDataReader Company_ResumeRecycle_Read(string Mid, string Comid, string Username) {
      SqlConnection sqlconnect = new SqlConnection(V_comfun.ConnectionString.ToString());
      SqlCommand sqlcommand = new SqlCommand("bsp_Company_ResumeRecycle_Read",sqlconnect);
      sqlcommand.CommandType=CommandType.StoredProcedure;
      sqlcommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
      sqlcommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
      sqlcommand.Parameters["@Mid"].Value = Mid;
      sqlcommand.Parameters["@Comid"].Value = Comid;
      sqlcommand.Parameters["@Username"].Value = Username;
      sqlconnect.Open();
      SqlDataReader dr = sqlcommand.ExecuteReader(CommandBehavior.CloseConnection);
      return dr;
    }
  }
}

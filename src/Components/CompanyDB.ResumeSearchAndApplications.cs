/*
 * Wraps SQL Server stored procedures behind public methods of the CompanyDB page class, covering
 * résumé searches, saved search criteria, interview invitation letters and favorite résumés. Each
 * method opens its own SqlConnection from V_comfun.ConnectionString, binds string arguments to
 * typed procedure parameters, and runs the procedure in one of three ways. List and search calls
 * fill a DataSet and return a DataView over its first table. Add and update calls return a string
 * status or id, with "0" on failure. Read calls return an open SqlDataReader that the caller must
 * close. No state is kept between calls, so the methods can be called in any order.
 */
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace DranoVio.Components
{
	public partial class CompanyDB : System.Web.UI.Page
	{
		/// <summary>
		/// 查询匹配工种简化简历
		/// </summary>
		public DataView Search_Resume_JobType (string Comid,string JobType,string Subid)
		{
			// A new connection is built on every call and never shared with other methods, so
			// nothing here depends on an earlier call having opened anything.
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// The first argument is the stored procedure name, not SQL text, so it must match the
			// procedure name in the database exactly.
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Search_Resume_JobType",mySqlConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			// With CommandType.StoredProcedure the parameters are sent by name, so the order of
			// the Add calls does not matter but each name must match the procedure's declared
			// parameter.
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			// The string is only converted to int when the command runs, so a Comid such as "abc"
			// throws from Fill below, and no catch in this method stops that exception from
			// reaching the caller.
			myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
			// Because the parameter Size is 60, a longer JobType string is truncated to its first
			// 60 characters before it is sent.
			myCommand.SelectCommand.Parameters["@JobType"].Value = JobType;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet myDataSet = new DataSet();
			// Fill opens the closed connection itself and closes it again when it finishes, so no
			// explicit Open call is needed here.
			myCommand.Fill(myDataSet,"ResumeList");
			myCommand.Dispose();
			mySqlConnection.Close();
			// Only the first result set is exposed; the table name "ResumeList" given to Fill is
			// not used for the lookup. DefaultView lets the caller set Sort or RowFilter without
			// querying again.
			return(myDataSet.Tables[0].DefaultView);
		}	
		
		/// <summary>
		/// 查询匹配行业简化简历
		/// </summary>
		public DataView Search_Resume_Trade (string Comid,string Trade,string Subid)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Same pattern as the job-type search, with the match value sent as @Trade text.
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Search_Resume_Trade",mySqlConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			// Trade is VarChar here, unlike the saved-search methods below, where @Trade is
			// declared Int and must be numeric text.
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.VarChar, 60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
			myCommand.SelectCommand.Parameters["@Trade"].Value = Trade;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet myDataSet = new DataSet();
			// The connection opens and closes inside Fill, as in the job-type search.
			myCommand.Fill(myDataSet,"ResumeList");
			myCommand.Dispose();
			mySqlConnection.Close();
			return(myDataSet.Tables[0].DefaultView);
		}
		
		
		/// <summary>
		/// 查询匹配地点简化简历
		/// </summary>
		public DataView Search_Resume_Place (string Comid,string WorkPlace,string Subid)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Same pattern as the other single-criterion searches, with the value sent as
			// @WorkPlace.
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Search_Resume_Place",mySqlConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			// Work places longer than 60 characters are truncated at this size before they reach
			// the procedure.
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
			myCommand.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet myDataSet = new DataSet();
			myCommand.Fill(myDataSet,"ResumeList");
			myCommand.Dispose();
			mySqlConnection.Close();
			return(myDataSet.Tables[0].DefaultView);
		}
		
		/// <summary>
		/// 高级搜索简化简历
		/// </summary>
		public DataView Search_Resume_Advance (string Comid,string JobType,string WishWorkPlace,string Trade,string JobProperty,string Degree,string WorkYears,string Sex,string MinAge,string MaxAge,string WorkPlace,string PublishDate,string EnResume,string Key,string Subid)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Sends every advanced criterion in a single procedure call and returns the first
			// result set as a view.
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Search_Resume_Advance",mySqlConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WishWorkPlace", SqlDbType.VarChar, 60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.VarChar, 60));
			// JobProperty, Degree, WorkYears, Sex, MinAge, MaxAge, PublishDate and EnResume are
			// all Int, so each string must parse as an integer (for example MinAge "25").
			// Otherwise Fill throws to the caller.
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Degree", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkYears", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Sex", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@MinAge", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@MaxAge", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@EnResume", SqlDbType.Int, 4));
			// The free-text Key is allowed up to 200 characters, which is wider than the
			// 60-character place and type fields.
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar, 200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
			myCommand.SelectCommand.Parameters["@JobType"].Value = JobType;
			myCommand.SelectCommand.Parameters["@WishWorkPlace"].Value = WishWorkPlace;
			myCommand.SelectCommand.Parameters["@Trade"].Value = Trade;
			myCommand.SelectCommand.Parameters["@JobProperty"].Value = JobProperty;
			myCommand.SelectCommand.Parameters["@Degree"].Value = Degree;
			myCommand.SelectCommand.Parameters["@WorkYears"].Value = WorkYears;
			myCommand.SelectCommand.Parameters["@Sex"].Value = Sex;
			myCommand.SelectCommand.Parameters["@MinAge"].Value = MinAge;
			myCommand.SelectCommand.Parameters["@MaxAge"].Value = MaxAge;
			myCommand.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			myCommand.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
			myCommand.SelectCommand.Parameters["@EnResume"].Value = EnResume;
			myCommand.SelectCommand.Parameters["@Key"].Value = Key;
			// @Subid is passed through as it is in the three single-criterion searches, so every
			// search takes the same Comid and Subid pair.
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet myDataSet = new DataSet();
			// Fill opens and closes the connection itself, as in the other searches.
			myCommand.Fill(myDataSet,"ResumeList");
			myCommand.Dispose();
			mySqlConnection.Close();
			return(myDataSet.Tables[0].DefaultView);
		}	
		
		/// <summary>
		/// 增加简历搜索条件
		/// </summary>
		public string Company_Searcher_Add(string Comid,string Username,string SearchName,string JobType,string WishWorkPlace,string Trade,string JobProperty,string Degree,string WorkYears,string Sex,string MinAge,string MaxAge,string WorkPlace,string PublishDate,string EnResume,string TxtKey,string AgentFlag,string AcceptMail,string MaxNum)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Saves a set of search criteria with the same fields as the advanced search, plus a
			// name, an agent flag, a mail address and a maximum count, and returns the new
			// record's id.
			SqlCommand myCommand = new SqlCommand("bsp_Company_Searcher_Add",mySqlConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// @Mid gets no value because it is switched to an output parameter below; the
			// procedure fills it with the id of the inserted row.
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@SearchName", SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 60));
			myCommand.Parameters.Add(new SqlParameter("@WishWorkPlace", SqlDbType.VarChar, 60));
			// Trade is Int here, so a non-numeric trade string fails at execution and the method
			// returns "0".
			myCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.Int, 4));
			// TinyInt holds 0 to 255; a value such as MaxAge "300" does not fit, the error is
			// caught below, and the method returns "0".
			myCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Degree", SqlDbType.TinyInt, 1));
			// WorkYears is SmallInt, so it must fall between -32768 and 32767.
			myCommand.Parameters.Add(new SqlParameter("@WorkYears", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@Sex", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@MinAge", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@MaxAge", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 60));
			myCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@EnResume", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@TxtKey", SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@AgentFlag", SqlDbType.TinyInt, 1));
			// AcceptMail may be up to 100 characters; longer strings are truncated to that size.
			myCommand.Parameters.Add(new SqlParameter("@AcceptMail", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@MaxNum", SqlDbType.Int, 4));
			// The direction must be set before execution, and the output value can only be read
			// after ExecuteNonQuery returns.
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@SearchName"].Value = SearchName;
			myCommand.Parameters["@JobType"].Value = JobType;
			myCommand.Parameters["@WishWorkPlace"].Value = WishWorkPlace;
			myCommand.Parameters["@Trade"].Value = Trade;
			myCommand.Parameters["@JobProperty"].Value = JobProperty;
			myCommand.Parameters["@Degree"].Value = Degree;
			myCommand.Parameters["@WorkYears"].Value = WorkYears;
			myCommand.Parameters["@Sex"].Value = Sex;
			myCommand.Parameters["@MinAge"].Value = MinAge;
			myCommand.Parameters["@MaxAge"].Value = MaxAge;
			myCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			myCommand.Parameters["@PublishDate"].Value = PublishDate;
			myCommand.Parameters["@EnResume"].Value = EnResume;
			myCommand.Parameters["@TxtKey"].Value = TxtKey;
			myCommand.Parameters["@AgentFlag"].Value = AgentFlag;
			myCommand.Parameters["@AcceptMail"].Value = AcceptMail;
			myCommand.Parameters["@MaxNum"].Value = MaxNum;
			// Any failure from the type conversions, Open or the procedure lands in the catch, so
			// callers get the same "0" whatever the cause.
			try
			{
				mySqlConnection.Open();
				myCommand.ExecuteNonQuery();
				mySqlConnection.Close();
				// Reading @Mid after execution gives the id the procedure assigned, returned as
				// text.
				return(myCommand.Parameters["@Mid"].Value.ToString());
			} 
			catch 
			{
				return("0");
			}
		}		
		
		/// <summary>
		/// 列出搜索条件列表
		/// </summary>
		public DataView Company_Searcher_List(string Comid,string Username)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Lists the saved search criteria that match this Comid and Username.
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Company_Searcher_List",mySqlConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
			myCommand.SelectCommand.Parameters["@Username"].Value = Username;
			DataSet myDataSet = new DataSet();
			// The table is named "Searcher", but only Tables[0] is returned below.
			myCommand.Fill(myDataSet,"Searcher");
			myCommand.Dispose();
			mySqlConnection.Close();
			return(myDataSet.Tables[0].DefaultView);
		}
		
		/// <summary>
		/// 读取搜索条件
		/// </summary>
		public SqlDataReader Company_Searcher_Read(string Mid,string Comid,string Username)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Loads one saved search, selected by Mid together with Comid and Username.
			SqlCommand myCommand = new SqlCommand("bsp_Company_Searcher_Read",mySqlConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			// The connection is opened outside any try, so a failure here or in ExecuteReader
			// throws to the caller.
			mySqlConnection.Open();
			// CloseConnection ties the connection's lifetime to the reader: the caller owns the
			// returned reader, and the connection stays open until the caller closes or disposes
			// it.
			SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return(myReader);
		}

		/// <summary>
		/// 更新查询条件
		/// </summary>
		public string Company_Searcher_Update(string Comid,string Username,string Mid,string SearchName,string JobType,string WishWorkPlace,string Trade,string JobProperty,string Degree,string WorkYears,string Sex,string MinAge,string MaxAge,string WorkPlace,string PublishDate,string EnResume,string TxtKey,string AgentFlag,string AcceptMail,string MaxNum)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Rewrites an existing saved search with the same fields as the add method, returning
			// "1" or "0".
			SqlCommand myCommand = new SqlCommand("bsp_Company_Searcher_Update",mySqlConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// Unlike the add method, @Mid is an input here and names the record to change,
			// together with Comid and Username.
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@SearchName", SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 60));
			myCommand.Parameters.Add(new SqlParameter("@WishWorkPlace", SqlDbType.VarChar, 60));
			// As in the add method, Trade and the TinyInt fields must be numeric and in range, or
			// the update fails and returns "0".
			myCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Degree", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@WorkYears", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@Sex", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@MinAge", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@MaxAge", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 60));
			myCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@EnResume", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@TxtKey", SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@AgentFlag", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@AcceptMail", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@MaxNum", SqlDbType.Int, 4));
			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@SearchName"].Value = SearchName;
			myCommand.Parameters["@JobType"].Value = JobType;
			myCommand.Parameters["@WishWorkPlace"].Value = WishWorkPlace;
			myCommand.Parameters["@Trade"].Value = Trade;
			myCommand.Parameters["@JobProperty"].Value = JobProperty;
			myCommand.Parameters["@Degree"].Value = Degree;
			myCommand.Parameters["@WorkYears"].Value = WorkYears;
			myCommand.Parameters["@Sex"].Value = Sex;
			myCommand.Parameters["@MinAge"].Value = MinAge;
			myCommand.Parameters["@MaxAge"].Value = MaxAge;
			myCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			myCommand.Parameters["@PublishDate"].Value = PublishDate;
			myCommand.Parameters["@EnResume"].Value = EnResume;
			myCommand.Parameters["@TxtKey"].Value = TxtKey;
			myCommand.Parameters["@AgentFlag"].Value = AgentFlag;
			myCommand.Parameters["@AcceptMail"].Value = AcceptMail;
			myCommand.Parameters["@MaxNum"].Value = MaxNum;
			// Conversion, connection and procedure errors all end in the catch and return "0".
			try
			{
				mySqlConnection.Open();
				myCommand.ExecuteNonQuery();
				mySqlConnection.Close();
				// The row count from ExecuteNonQuery is ignored, so "1" is returned even when no
				// row matched the given Mid, unless the procedure itself raises an error.
				return("1");
			} 
			catch 
			{
				return("0");
			}
		}
		
		/// <summary>
		/// 增加面试邀请书	
		/// </summary>
		public string Company_ResumeAccept_Add (string Comid,string Username,string Jobid,string Perid,string Resid,string LetterDesc,string ResumeLanguage)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Stores an interview invitation letter for a given job, person and résumé, and
			// returns the new letter's id, or "0" on any error.
			SqlCommand myCommand = new SqlCommand("bsp_Company_ResumeAccept_Add",mySqlConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			// The letter body is allowed up to 4000 characters; any longer text is truncated to
			// that size before it is sent.
			myCommand.Parameters.Add(new SqlParameter("@LetterDesc", SqlDbType.VarChar, 4000));
			// ResumeLanguage is TinyInt, so it must be numeric text from 0 to 255, or the call
			// returns "0".
			myCommand.Parameters.Add(new SqlParameter("@ResumeLanguage", SqlDbType.TinyInt, 1));
			// As in the saved-search add, @Mid comes back from the procedure with the new row's
			// id.
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Jobid"].Value = Jobid;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@LetterDesc"].Value = LetterDesc;
			myCommand.Parameters["@ResumeLanguage"].Value = ResumeLanguage;
			
			try
			{
				mySqlConnection.Open();
				myCommand.ExecuteNonQuery();
				mySqlConnection.Close();
				// The output id is read only after execution succeeds.
				return(myCommand.Parameters["@Mid"].Value.ToString());
			} 
			catch 
			{
				// Every failure, including a non-numeric Jobid, Perid or Resid, returns this same
				// "0".
				return("0");
			}

		}		
		
		/// <summary>
		/// 列出面试邀请书列表	
		/// </summary>
		public DataView Company_ResumeAccept_List(string Comid,string Username)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Lists the invitation letters that match this Comid and Username, as a view over the
			// first result set.
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Company_ResumeAccept_List",mySqlConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
			myCommand.SelectCommand.Parameters["@Username"].Value = Username;
			DataSet myDataSet = new DataSet();
			// Fill opens and closes the connection; the "Accept" table name is not used for the
			// lookup below.
			myCommand.Fill(myDataSet,"Accept");
			myCommand.Dispose();
			mySqlConnection.Close();
			return(myDataSet.Tables[0].DefaultView);
		}
		
		/// <summary>
		/// 查看面试邀请书
		/// </summary>
		public SqlDataReader Company_ResumeAccept_Read (string Mid,string Comid,string Username)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Reads a single invitation letter by Mid, scoped by Comid and Username, using the
			// same reader pattern as the saved-search read.
			SqlCommand myCommand = new SqlCommand("bsp_Company_ResumeAccept_Read",mySqlConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			// Open and ExecuteReader sit outside any try, so errors throw to the caller.
			mySqlConnection.Open();
			// The caller must close the returned reader; that is what closes this connection.
			SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return(myReader);
		}
		
		/// <summary>
		/// 删除面试邀请书	
		/// </summary>
		public void  Company_ResumeAccept_Delete (string Comid,string Username,int Mid)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Deletes one invitation letter, selected by Mid together with Comid and Username.
			SqlCommand myCommand = new SqlCommand("bsp_Company_ResumeAccept_Delete",mySqlConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			// Mid is already an int, so only Comid can fail the integer conversion at execution.
			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			// The catch is empty and the method returns void, so a failed delete is silent and the
			// caller cannot tell it apart from a successful one.
			try
			{
				mySqlConnection.Open();
				myCommand.ExecuteNonQuery();
				mySqlConnection.Close();
			} 
			catch
			{
			}
		}	
		
		/// <summary>
		/// 增加收藏简历	
		/// </summary>
		public void  Company_ResumeFavorite_Add (string Comid,string Username,string Perid,string Resid)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Records a résumé as a favorite for this company user. It returns nothing, and unlike
			// the other add methods there is no output id.
			SqlCommand myCommand = new SqlCommand("bsp_Company_ResumeFavorite_Add",mySqlConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			// Perid and Resid are both Int, so each must be numeric text.
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			// Any error, including a bad conversion or a procedure error, is swallowed, so a
			// failed add gives the caller no signal.
			try
			{
				mySqlConnection.Open();
				myCommand.ExecuteNonQuery();
				mySqlConnection.Close();
			} 
			catch
			{
			}
		}

		/// <summary>
		/// 列出收藏简历
		/// </summary>
		public DataView Company_ResumeFavorite_List(string Comid,string Username)
		{
			SqlConnection mySqlConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Lists this company user's favorite résumés, as a view over the first result set.
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Company_ResumeFavorite_List",mySqlConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
			myCommand.SelectCommand.Parameters["@Username"].Value = Username;
			DataSet myDataSet = new DataSet();
			// Fill opens and closes the connection itself; the "Favorite" table name is not used,
			// since Tables[0] is returned below.
			myCommand.Fill(myDataSet,"Favorite");
			myCommand.Dispose();
			mySqlConnection.Close();
			return(myDataSet.Tables[0].DefaultView);
		}
	}
}

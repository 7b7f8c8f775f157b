/*
 * Data-access methods on the partial ResumeDB page class, covering a person's favorites, job
 * applications, interviews, view records and video interviews, plus one browse-addons read. Every
 * method builds a new SqlConnection from V_comfun.ConnectionString and calls one named stored
 * procedure; most scope the call by Perid and Username. List methods fill a disconnected DataSet
 * and return the first table's DefaultView. Read methods return a SqlDataReader whose connection
 * is left open for the caller to close. Add and delete methods return nothing and close the
 * connection on both success and failure; all but Person_ViewList_Add then rethrow the failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
namespace DranoVio.Components
{
	/// <summary>
	/// ResumeDB 的摘要说明。
	/// </summary>
	public partial class ResumeDB : Page
	{
		/// <summary>
		/// 取得简历某阶段标记(已浏览圈有标记)
		/// </summary>
		/// <param name="Perid"></param>
		/// <param name="Resid"></param>
		/// <param name="Lang"></param>
		/// <returns></returns>
		public SqlDataReader Person_Browse_Addons_Read(string Perid,string Resid,string Lang)
		{
			// The caller must close or dispose the returned reader.
			// CommandBehavior.CloseConnection ties this connection's lifetime to the reader, and
			// no other code closes it once the reader is returned.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			// Lang is a Char parameter of size 1, so only the first character of the string is
			// sent; for example "en" reaches the procedure as "e".
			SqlCommand oCommand = new SqlCommand("bsp_Person_Browse_Addons", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.Char, 1));
			// A null argument leaves Value null, which ADO.NET treats as a parameter that was not
			// supplied rather than as SQL NULL.
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Resid"].Value = Resid;
			oCommand.Parameters["@Lang"].Value = Lang;
			conn.Open();
			// Int parameters get their string values converted only when the command runs. A
			// non-numeric Perid or Resid therefore fails here and the error reaches the caller
			// after the connection is closed.
			SqlDataReader myReader = Database.CommandReader(oCommand);
			return myReader;
		}

		/// <summary>
		/// Any failure of the insert, including a Perid, Jobid or Comid that
		/// is not numeric, closes the connection and is passed to the caller.
		/// </summary>
		public void Person_Favorite_Add(string Perid,string Username,string Jobid,string Comid)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_Favorite_Add", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			// The NVarChar size of 30 caps what is sent: a 35-character Username is cut to its
			// first 30 characters before it reaches the procedure.
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			// Numeric strings such as "12" convert to 12 when the command runs, but a value past
			// the Int32 range, such as "3000000000", fails with an overflow just as non-numeric
			// text does.
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Jobid"].Value = Jobid;
			oCommand.Parameters["@Comid"].Value = Comid;
			// Value conversion happens at ExecuteNonQuery, so bad numeric strings also fail
			// there and reach the caller through the catch below.
			try
			{
				conn.Open();
				oCommand.ExecuteNonQuery();
				// Close runs in the try on success and again in the catch on failure. Calling
				// Close on a connection that never opened does nothing, so a failed Open is
				// handled the same way.
				conn.Close();
			}
			catch{ conn.Close(); throw; }
		}

		/// <summary>
		/// The DataSet is disconnected, so the returned view stays usable after the connection is
		/// closed and needs no cleanup by the caller.
		/// </summary>
		public DataView Person_Favorite_List(string Perid,string Username)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Favorite_List", conn);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			myCommand.SelectCommand.Parameters["@Perid"].Value=Perid;			
			myCommand.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet myDataSet = new DataSet();
			// Fill opens the closed connection itself and closes it again when it is done, so the
			// later conn.Close() finds it already closed. If the procedure returns several result
			// sets, they are named Favorite, Favorite1 and so on.
			myCommand.Fill(myDataSet, "Favorite");
			myCommand.Dispose();
			conn.Close();
			// Only the first result set is returned. If the procedure returns no result set,
			// Tables is empty and this index throws.
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Perid and Username are passed along with Mid, so the procedure can match the record
		/// against its owner. Failures are passed to the caller.
		/// </summary>
		public void Person_Favorite_Delete(string Perid,string Username,string Mid)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_Favorite_Delete", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Mid"].Value = Mid;
			try
			{
				conn.Open();
				// The affected-row count is discarded, so a Mid that matches no record finishes
				// exactly like a successful delete.
				oCommand.ExecuteNonQuery();
				conn.Close();
			}
			catch{ conn.Close(); throw; }
		}
	
		/// <summary>
		/// Works like Person_Browse_Addons_Read: the connection is opened here and this method
		/// never closes it, so it stays open while the returned reader is in use and the caller
		/// must close the reader.
		/// </summary>
		public SqlDataReader Person_Favorite_Read(string Perid,string Username,string Mid)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_Favorite_Read", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4)); 
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Mid"].Value = Mid;
			conn.Open();
			SqlDataReader myReader = Database.CommandReader(oCommand);
			return myReader;
		}

		/// <summary>
		/// Uses the same fill-and-detach steps as Person_Favorite_List; the result is the view over
		/// the first table, here named ResumeList.
		/// </summary>
		public DataView Person_Resume_ApplyList(string Perid,string Username)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Resume_ApplyList", conn);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			myCommand.SelectCommand.Parameters["@Perid"].Value=Perid;			
			myCommand.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet myDataSet = new DataSet();
			myCommand.Fill(myDataSet, "ResumeList");
			myCommand.Dispose();
			conn.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// ResumeLanguage is sent as a single Char, so only its first character reaches the
		/// procedure. Any failure is passed to the caller.
		/// </summary>
		public void Person_JobApply_Add(string Perid,string Username,string Resid,string Comid,string Jobid,string ResumeLanguage)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_JobApply_Add", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@ResumeLanguage", SqlDbType.Char, 1));
			// SqlClient binds stored-procedure parameters by name, so the order of these
			// assignments and of the Add calls does not change what the procedure receives.
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Resid"].Value = Resid;
			oCommand.Parameters["@Comid"].Value = Comid;
			oCommand.Parameters["@Jobid"].Value = Jobid;
			oCommand.Parameters["@ResumeLanguage"].Value = ResumeLanguage;
			try
			{
				conn.Open();
				oCommand.ExecuteNonQuery();
				// As in the other add methods, a failure in Open or ExecuteNonQuery goes to the
				// catch, which closes the connection before rethrowing.
				conn.Close();
			}
			catch{ conn.Close(); throw; }
		}

		/// <summary>
		/// The table name Favorite only labels the filled table. Callers get the view of Tables[0]
		/// whatever it is named, and each call builds its own DataSet.
		/// </summary>
		public DataView Person_JobApply_List(string Perid,string Username)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_JobApply_List", conn);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			myCommand.SelectCommand.Parameters["@Perid"].Value=Perid;			
			myCommand.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet myDataSet = new DataSet();
			myCommand.Fill(myDataSet, "Favorite");
			myCommand.Dispose();
			conn.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Removes the application record with id Mid, scoped by Perid and Username. Errors are
		/// passed to the caller.
		/// </summary>
		public void Person_JobApply_Delete(string Perid,string Username,string Mid)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_JobApply_Delete", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Mid"].Value = Mid;
			try
			{
				conn.Open();
				// No row-count check is made, so the method cannot tell whether a record with this
				// Mid and owner existed.
				oCommand.ExecuteNonQuery();
				conn.Close();
			}
			catch{ conn.Close(); throw; }
		}
	
		/// <summary>
		/// With CommandBehavior.CloseConnection, closing or disposing the returned reader also
		/// closes conn. After a successful call, that is the only place the connection is released.
		/// </summary>
		public SqlDataReader Person_JobApply_Read(string Perid,string Username,string Mid)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_JobApply_Read", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4)); 
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Mid"].Value = Mid;
			conn.Open();
			SqlDataReader myReader = oCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myReader;
		}

		/// <summary>
		/// The interview details are sent as they are. No date parsing happens in this method, and
		/// each text value is limited only by its parameter size.
		/// </summary>
		public void Person_Interview_Add(string Perid,string Username,string Resid,string Comid,string Jobid,string InterviewDate,string ChatAddr,string ChatPhone,string ChatDesc)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_Interview_Add", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
			// InterviewDate goes as NVarChar(20) text, not as a date type; a 25-character value is
			// cut to its first 20 characters.
			oCommand.Parameters.Add(new SqlParameter("@InterviewDate", SqlDbType.NVarChar, 20));
			oCommand.Parameters.Add(new SqlParameter("@ChatAddr", SqlDbType.NVarChar, 200));
			oCommand.Parameters.Add(new SqlParameter("@ChatPhone", SqlDbType.NVarChar, 50));
			// 4000 is the largest fixed NVarChar size; longer ChatDesc text is cut to 4000
			// characters before it is sent.
			oCommand.Parameters.Add(new SqlParameter("@ChatDesc", SqlDbType.NVarChar, 4000));
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Resid"].Value = Resid;
			oCommand.Parameters["@Comid"].Value = Comid;
			oCommand.Parameters["@Jobid"].Value = Jobid;
			oCommand.Parameters["@InterviewDate"].Value = InterviewDate;
			oCommand.Parameters["@ChatAddr"].Value = ChatAddr;
			oCommand.Parameters["@ChatPhone"].Value = ChatPhone;
			oCommand.Parameters["@ChatDesc"].Value = ChatDesc;
			try
			{
				conn.Open();
				oCommand.ExecuteNonQuery();
				conn.Close();
			}
			catch{ conn.Close(); throw; }
		}

		/// <summary>
		/// Follows the same fill-and-detach pattern: the DataSet is built per call, Fill manages
		/// the connection, and the caller receives the first table's DefaultView.
		/// </summary>
		public DataView Person_Interview_List(string Perid,string Username)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Interview_List", conn);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			myCommand.SelectCommand.Parameters["@Perid"].Value=Perid;			
			myCommand.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet myDataSet = new DataSet();
			myCommand.Fill(myDataSet, "Interview");
			myCommand.Dispose();
			conn.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Deletes the interview record Mid for this person. Failures are passed to the caller.
		/// </summary>
		public void Person_Interview_Delete(string Perid,string Username,string Mid)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_Interview_Delete", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Mid"].Value = Mid;
			try
			{
				conn.Open();
				// As with the other deletes, a Mid that matches nothing raises no error here.
				oCommand.ExecuteNonQuery();
				conn.Close();
			}
			catch{ conn.Close(); throw; }
		}
	
		/// <summary>
		/// Like Person_JobApply_Read, the reader owns the connection through
		/// CommandBehavior.CloseConnection, so the caller must close it to release the connection.
		/// </summary>
		public SqlDataReader Person_Interview_Read(string Perid,string Username,string Mid)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_Interview_Read", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4)); 
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Mid"].Value = Mid;
			conn.Open();
			SqlDataReader myReader = oCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myReader;
		}

		/// <summary>
		/// Records a view entry with the same Perid and Username scoping as the other add methods,
		/// plus the resume and company ids.
		/// </summary>
		public void Person_ViewList_Add(string Perid,string Username,string Resid,string Comid)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_ViewList_Add", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Resid"].Value = Resid;
			oCommand.Parameters["@Comid"].Value = Comid;
			// Failures are not passed on here: the catch closes the connection and returns
			// normally, so a caller cannot tell whether the record was written. Every other add
			// and delete method in this class rethrows.
			try
			{
				conn.Open();
				oCommand.ExecuteNonQuery();
				conn.Close();
			}
			catch{ conn.Close(); }
		}

		/// <summary>
		/// Returns the first table's view; the table is labelled Favorite, which affects only the
		/// name of the table in the per-call DataSet.
		/// </summary>
		public DataView Person_ViewList_List(string Perid,string Username)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_ViewList_List", conn);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			myCommand.SelectCommand.Parameters["@Perid"].Value=Perid;			
			myCommand.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet myDataSet = new DataSet();
			myCommand.Fill(myDataSet, "Favorite");
			myCommand.Dispose();
			conn.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Deletes the view record Mid for this person. Errors are passed to the caller.
		/// </summary>
		public void Person_ViewList_Delete(string Perid,string Username,string Mid)
		{ 
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_ViewList_Delete", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Mid"].Value = Mid;
			try
			{
				conn.Open();
				// Only a thrown exception signals failure; the number of rows removed is not
				// checked.
				oCommand.ExecuteNonQuery();
				conn.Close();
			}
			catch{ conn.Close(); throw; }
		}


		/// <summary>
		/// Roomid is an Int parameter, so a non-numeric room value fails at execution and is then
		/// passed to the caller.
		/// </summary>
		public void Person_VideoInterview_Add(string Perid,string Username,string Resid,string Comid,string Roomid,string Jobid,string ChatDesc)
		{ 
			// Compared with Person_Interview_Add, no date, address or phone is sent; the room id
			// and ChatDesc carry the interview details.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand oCommand = new SqlCommand("bsp_Person_VideoInterview_Add", conn);
			oCommand.CommandType = CommandType.StoredProcedure;
			oCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			oCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            // Roomid is converted to Int32 when the command runs, so "7" becomes 7 while "7a"
            // fails and is rethrown by the catch below.
            oCommand.Parameters.Add(new SqlParameter("@Roomid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
			oCommand.Parameters.Add(new SqlParameter("@ChatDesc", SqlDbType.NVarChar, 4000));
			oCommand.Parameters["@Perid"].Value = Perid;
			oCommand.Parameters["@Username"].Value = Username;
			oCommand.Parameters["@Resid"].Value = Resid;
			oCommand.Parameters["@Comid"].Value = Comid;
            oCommand.Parameters["@Roomid"].Value = Roomid;
			oCommand.Parameters["@Jobid"].Value = Jobid;
			oCommand.Parameters["@ChatDesc"].Value = ChatDesc;
			try
			{
				conn.Open();
				oCommand.ExecuteNonQuery();
				conn.Close();
			}
			catch { conn.Close(); throw; }
		}

		/// <summary>
		/// Reuses the Interview table name from Person_Interview_List. Because each call creates
		/// its own DataSet, the two lists never mix.
		/// </summary>
		public DataView Person_VideoInterview_List(string Perid,string Username)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_VideoInterview_List", conn);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4)); 
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
			myCommand.SelectCommand.Parameters["@Perid"].Value=Perid;			
			myCommand.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet myDataSet = new DataSet();
			myCommand.Fill(myDataSet, "Interview");
			myCommand.Dispose();
			conn.Close();
			return myDataSet.Tables[0].DefaultView;
		}

	}
}

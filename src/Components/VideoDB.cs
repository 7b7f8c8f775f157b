/*
 * Runs the video, lecture and training stored procedures, one procedure per public method. Each
 * call builds its own SqlConnection from the connection string on the shared Publics instance. It
 * then binds its string arguments to typed procedure parameters, so a value that will not convert
 * to Int, Char or SmallDateTime fails when the command runs. Add, update and delete go through
 * SqlCommand. List and search methods fill a fresh DataSet through SqlDataAdapter and return the
 * default view of its first table, while Video_Room_Read hands back a live SqlDataReader. Apart
 * from chk, no state is kept between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace DranoVio.Components
{
	/// <summary>
	/// VideoDB 的摘要说明。
	/// </summary>
	public class VideoDB
	{
		/// <summary>
		///  视频
		/// </summary>
		private Publics chk = new Publics();
		
		public VideoDB()
		{
		}

		#region 视频课程
		/// <summary>
		/// 会议室 - 开通新会议室
		/// </summary>
		/// <param name="Comid"></param>
		/// <param name="Username"></param>
		/// <param name="Type"></param>
		/// <param name="Typeid"></param>
		/// <param name="Roomname"></param>
		/// <param name="Password"></param>
		/// <param name="Jobid"></param>
		/// <param name="BeginTime"></param>
		/// <param name="EndTime"></param>
		/// <returns></returns>
		public string Video_Room_Add(string Comid,string Username,string Type,string Typeid,string Roomname,string Password,string Jobid,string BeginTime,string EndTime)
		{
			// Opens a room and returns its id as text, taken from the @Mid output parameter once
			// the procedure has run. Any failure, whether connecting, converting an argument or
			// executing, returns the string "0" in place of an id.
			SqlConnection myConnection = new SqlConnection(chk.ConnectionString);
			SqlCommand myCommand = new SqlCommand("bsp_Video_Room_Add", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// @Mid is added first but gets no input value; the Output direction set below makes
			// the procedure fill it.
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.Char, 1));
			myCommand.Parameters.Add(new SqlParameter("@Typeid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Roomname", SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 64));
			// Both times arrive as strings and are sent as SmallDateTime, which keeps hours and
			// minutes but no seconds.
			myCommand.Parameters.Add(new SqlParameter("@BeginTime", SqlDbType.SmallDateTime, 4));
			myCommand.Parameters.Add(new SqlParameter("@EndTime", SqlDbType.SmallDateTime, 4));
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Jobid"].Value = Jobid;
			myCommand.Parameters["@Type"].Value = Type;
			myCommand.Parameters["@Typeid"].Value = Typeid;
			myCommand.Parameters["@Roomname"].Value = Roomname;
			myCommand.Parameters["@Password"].Value = Password;
			myCommand.Parameters["@BeginTime"].Value = BeginTime;
			myCommand.Parameters["@EndTime"].Value = EndTime;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// Output values are filled in once ExecuteNonQuery returns, and closing the
				// connection does not clear them. If the procedure leaves @Mid NULL, the value is
				// DBNull and ToString yields an empty string, not "0".
				return myCommand.Parameters["@Mid"].Value.ToString();
			}
			catch
			{
				// Any exception from Open, parameter conversion or the procedure ends here and
				// becomes "0".
				return  "0";
			}
		}
		/// <summary>
		/// 会议室 - 企业会议室列表
		/// </summary>
		/// <param name="Comid"></param>
		/// <param name="Username"></param>
		/// <returns></returns>
		public DataView  Video_Room_List(string Comid,string Username)
		{
			// Lists one company user's rooms. No Open call is needed: Fill opens the closed
			// connection itself and closes it again after reading.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Room_List",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Comid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			myAdapter.SelectCommand.Parameters["@Comid"].Value =Comid;
			myAdapter.SelectCommand.Parameters["@Username"].Value =Username;
			DataSet myDataSet=new DataSet();		
			// The first result set becomes a table named Room. If the procedure returns more sets
			// they become Room1, Room2 and so on, and only the first reaches the caller.
			myAdapter.Fill(myDataSet,"Room");
			// Disposing the adapter leaves the filled DataSet and its tables in place, so the
			// returned view remains usable.
			myAdapter.Dispose();
			// DefaultView is an in-memory view over the table; callers can sort or filter it
			// without another round trip.
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// 会议室 - 企业会议室 - 详细
		/// </summary>
		/// <param name="Mid"></param>
		/// <param name="Comid"></param>
		/// <param name="Username"></param>
		/// <returns></returns>
		public SqlDataReader Video_Room_Read(string Mid,string Comid,string Username)
		{
			// Returns an open reader positioned before the first row. Callers must call Read
			// before using fields and must close the reader, because
			// CommandBehavior.CloseConnection ties the connection's life to it.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlCommand myCommand=new SqlCommand("bsp_Video_Room_Read",myConnection);
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			myCommand.Parameters.Add(new SqlParameter("@Comid",SqlDbType.Int,4));
			myCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			myCommand.Parameters["@Mid"].Value=Mid;
			myCommand.Parameters["@Comid"].Value=Comid;
			myCommand.Parameters["@Username"].Value=Username;
			// There is no try here, so a failure to connect or execute reaches the caller as an
			// exception, not as a null reader.
			myConnection.Open();
			SqlDataReader myReader=myCommand.ExecuteReader(CommandBehavior.CloseConnection);	
			return myReader;
		}


		/// <summary>
		/// 会议室 - 删除
		/// </summary>
		/// <param name="Comid"></param>
		/// <param name="Username"></param>
		/// <param name="Mid"></param>
		public void Video_Room_Delete(string Comid,string Username,string Mid)
		{
			// Removes the room chosen by @Mid together with @Comid and @Username; which rows match
			// is decided inside the procedure.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlCommand myCommand=new SqlCommand("bsp_Video_Room_Delete",myConnection);
			myCommand.CommandType=CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			myCommand.Parameters.Add(new SqlParameter("@Comid",SqlDbType.Int,4));
			myCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			myCommand.Parameters["@Mid"].Value=Mid;
			myCommand.Parameters["@Comid"].Value=Comid;
			myCommand.Parameters["@Username"].Value=Username;
			// Errors are caught and dropped, and the affected-row count is not read. The method
			// returns normally whether or not anything was deleted.
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch
			{
			}

		}

		/// <summary>
		/// 会议室 - 修改会议室
		/// </summary>
		/// <param name="Comid"></param>
		/// <param name="Username"></param>
		/// <param name="Mid"></param>
		/// <param name="Roomname"></param>
		/// <param name="Password"></param>
		/// <param name="Jobid"></param>
		/// <param name="BeginTime"></param>
		/// <param name="EndTime"></param>
		public void Video_Room_Update(string Mid,string Comid,string Username,string Roomname,string Password,string Jobid,string BeginTime,string EndTime)
		{
			// Type and Typeid are set only when a room is opened; this call does not change them.
			// Unlike Delete, any error is passed on to the caller after the connection is closed.
			SqlConnection myConnection = new SqlConnection(chk.ConnectionString);
			SqlCommand myCommand = new SqlCommand("bsp_Video_Room_Update", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// Same list as Video_Room_Add minus @Type and @Typeid. Here @Mid is an input that
			// picks the room rather than an output.
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Roomname", SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 64));
			myCommand.Parameters.Add(new SqlParameter("@BeginTime", SqlDbType.SmallDateTime, 4));
			myCommand.Parameters.Add(new SqlParameter("@EndTime", SqlDbType.SmallDateTime, 4));
			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Comid"].Value = Comid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Jobid"].Value = Jobid;
			myCommand.Parameters["@Roomname"].Value = Roomname;
			myCommand.Parameters["@Password"].Value = Password;
			myCommand.Parameters["@BeginTime"].Value = BeginTime;
			myCommand.Parameters["@EndTime"].Value = EndTime;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch
			{
				// Close does nothing on a connection that never opened, so this works whichever
				// call failed. The bare throw then rethrows with the original stack trace.
				myConnection.Close();
				throw;
			}
		}


		/// <summary>
		/// 会议室 - 所有公开会议室列表及相关企业信息
		/// </summary>
		/// <param name="Subid"></param>
		/// <param name="Type"></param>
		/// <param name="Typeid"></param>
		/// <returns></returns>
		public DataView  Video_Room_All(string Subid,string Type,string Typeid)
		{
			// Fetches rooms for one subsite, type and type id using the same fill-and-view steps
			// as Video_Room_List. @Type is again a one-character value.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Room_All",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Type",SqlDbType.Char,1));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Typeid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			myAdapter.SelectCommand.Parameters["@Type"].Value =Type;
			myAdapter.SelectCommand.Parameters["@Typeid"].Value =Typeid;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Room");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// 会议室 - 最新培训视频
		/// </summary>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Room_New(string Subid)
		{
			// Only the subsite id is passed; no ordering or limit is applied here, so rows come
			// back exactly as the procedure returns them.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Room_New",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Room");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// 会议室 - 搜索
		/// </summary>
		/// <param name="PublishDate"></param>
		/// <param name="Key"></param>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Room_Search(string PublishDate,string Key,string Subid)
		{
			// Unlike Video_Room_Read, none of the fill-based methods catch errors, so a conversion
			// or database failure propagates to the caller.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Room_Search",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			// @PublishDate is typed Int, not a date. The string passed in must parse as a whole
			// number such as "30", or Fill throws; what the number selects is up to the procedure.
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			myAdapter.SelectCommand.Parameters["@PublishDate"].Value =PublishDate;
			// Key travels as a parameter value, so quotes or other characters in it reach the
			// procedure as text, not as SQL.
			myAdapter.SelectCommand.Parameters["@Key"].Value =Key;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Room");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}
		
		
		#endregion

		#region 讲座视频
		/// <summary>
		/// 讲座视频 - 最新企业讲座
		/// </summary>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Company_New(string Subid)
		{
			// Same single-parameter fill as Video_Room_New against the company lecture procedure;
			// the table is named Video instead of Room.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Company_New",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Video");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// 讲座视频 - 企业讲座 - 搜索
		/// </summary>
		/// <param name="PublishDate"></param>
		/// <param name="Key"></param>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Company_Search(string PublishDate,string Key,string Subid)
		{
			// Mirrors Video_Room_Search parameter for parameter; only the procedure and table
			// names differ.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Company_Search",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			myAdapter.SelectCommand.Parameters["@PublishDate"].Value =PublishDate;
			myAdapter.SelectCommand.Parameters["@Key"].Value =Key;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Video");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// 讲座视频 - 名人讲座 - 列表
		/// </summary>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Person_New(string Subid)
		{
			// Same single-parameter fill for the person lecture procedure.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Person_New",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Video");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// 讲座视频 - 名人讲座 - 搜索
		/// </summary>
		/// <param name="PublishDate"></param>
		/// <param name="Key"></param>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Person_Search(string PublishDate,string Key,string Subid)
		{
			// Same three-parameter search as the other search methods, sent to the person lecture
			// procedure.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Person_Search",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			myAdapter.SelectCommand.Parameters["@PublishDate"].Value =PublishDate;
			myAdapter.SelectCommand.Parameters["@Key"].Value =Key;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Video");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}

		#endregion

		#region 培训视频
		/// <summary>
		/// 培训视频 - 最新企业培训
		/// </summary>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Train_New(string Subid)
		{
			// Same single-parameter fill for the training procedure.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Train_New",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Video");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// 培训视频 - 企业培训 - 搜索
		/// </summary>
		/// <param name="PublishDate"></param>
		/// <param name="Key"></param>
		/// <param name="Subid"></param>
		/// <returns></returns>
		public DataView  Video_Train_Search(string PublishDate,string Key,string Subid)
		{
			// Same three-parameter search, sent to the training procedure, with PublishDate again
			// an integer.
			SqlConnection myConnection=new SqlConnection(chk.ConnectionString);
			SqlDataAdapter myAdapter=new SqlDataAdapter("bsp_Video_Train_Search",myConnection);
			myAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			myAdapter.SelectCommand.Parameters["@Subid"].Value =Subid;
			myAdapter.SelectCommand.Parameters["@PublishDate"].Value =PublishDate;
			myAdapter.SelectCommand.Parameters["@Key"].Value =Key;
			DataSet myDataSet=new DataSet();		
			myAdapter.Fill(myDataSet,"Video");
			myAdapter.Dispose();
			return myDataSet.Tables[0].DefaultView;
		}

		#endregion

	}
}

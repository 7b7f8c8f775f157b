/*
 * Wraps SQL Server stored procedures that read and change the parts of a person's resume: add-on
 * entries, filter records keyed by person, the certified and classic resume details, and the
 * education, work, training, IT skill, works, certificate and add-on sections shown when a resume
 * is browsed. Every method builds its own SqlConnection from V_comfun.ConnectionString, binds its
 * string arguments to typed parameters by name, and runs one procedure, so no state is shared
 * between calls and they can be made in any order. Most queries come in pairs over the same
 * procedure: one fills a DataSet and returns the first table's DefaultView, and the other returns
 * a live SqlDataReader that closes its connection when the reader is closed. The update and delete
 * methods report success as the text "1" and any exception as "0".
 */
using System.Web;
using System.Data;
using Discuz.Config;
using Discuz.Common;
using Discuz.Forum;
using Discuz.Entity;
using DranoVio.Components;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace DranoVio.Components
{
    public partial class ResumeDB : System.Web.UI.Page
    {
		#region 调用附加信息列表 --  DataView Person_Addons_List()
		/// <summary> 
		/// 调用附加信息列表
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns>DataView</returns>
		/// <example> 
		/// <code>调用实例：
		/// ResumeDB sysResume = new ResumeDB();
        /// DataView dv = sysResume.Person_Addons_List(Perid,Resid,Lang);
		/// DataList1.DataSource = dv;
		/// DataList1.DataKeyField = &quot;Mid&quot;;
		/// DataList1.DataBind();
		/// </code></example>
		public DataView Person_Addons_List(string Perid,string Resid,string Lang)
		{
		    // The connection is built for each call and is not opened here; SqlDataAdapter.Fill
		    // opens it, runs the query, and closes it again because it found it closed.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Addons_List", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			// The string arguments are converted to int and tinyint only when Fill runs. Text such
			// as "12a" or an empty string makes Fill throw, and this method lets that exception
			// reach the caller. Lang must be a whole number from 0 to 255 to fit @Lang, so "256"
			// fails the same way.
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;

		    DataSet ds = new DataSet();
		    // Fill names the first result table "Addons". Only that table is returned below; any
		    // further result sets the procedure returns are loaded but not used.
		    myCommand.Fill(ds, "Addons");
		    // Disposing the adapter and closing the connection does not affect the returned view,
		    // which reads from the in-memory DataSet.
		    myCommand.Dispose();
		    myConnection.Close();
		    // Tables[0] requires the procedure to return at least one result set, or the indexer
		    // throws. A result set with no rows gives a view with zero rows, which binds as an
		    // empty list.
		    return ds.Tables[0].DefaultView;
		}
		#endregion

		#region 调用附加信息 -- SqlDataReader Person_Addons_Read()
		/// <summary>
		/// 读取附加信息
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Mid">项目流水号</param>
		/// <returns>SqlDataReader</returns>
		public SqlDataReader Person_Addons_Read(string Perid,string Resid,string Mid)
		{
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    // Unlike Person_Addons_List, this returns rows through a forward-only reader, so the
		    // connection must stay open after the method returns.
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Addons_Read", myConnection);
		
		    myCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			// As in the list method, the three values are converted to int only at execution, so
			// non-numeric text makes ExecuteReader throw to the caller.
			myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;

		    // The connection is opened by hand because ExecuteReader, unlike Fill, needs an open
		    // connection.
		    myConnection.Open();
            // CloseConnection ties the connection to the reader. The caller owns the reader and
            // must Close or Dispose it after reading, which also closes the connection; until then
            // the connection stays out of the pool.
            SqlDataReader  ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		    return ds;
		}
		#endregion
        
		#region 添加附加服务 string Person_Addons_Update()
		/// <summary> 
		/// 添加附加服务
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Username">人才昵称</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Mid">项目流水号</param>
		/// <param name="Topic">项目简述</param>
		/// <param name="AddonsDesc">项目描述</param>
		/// <param name="State">状态</param>
		/// <returns>执行成功返回1，失败返回0</returns>
		public string Person_Addons_Update(string Perid, string Username, string Resid, string Mid, string Topic, string AddonsDesc, string State)
		{
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Addons_Update", myConnection);
		    myCommand.CommandType = CommandType.StoredProcedure;

            // @Mid selects the add-on entry to write. Parameters of a stored procedure call are
            // matched by name, so the order they are added in need not follow the procedure's own
            // parameter order.
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            // The Size on a VarChar parameter caps what is sent: a 40-character Username goes out
            // as its first 30 characters, and AddonsDesc is likewise cut to 3000.
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            // @Topic is typed TinyInt, so Topic must be text of a whole number from 0 to 255;
            // "300" or a word fails conversion and the method returns "0".
            myCommand.Parameters.Add(new SqlParameter("@Topic", SqlDbType.TinyInt, 1));
            myCommand.Parameters.Add(new SqlParameter("@AddonsDesc", SqlDbType.VarChar, 3000));
            myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.TinyInt, 1));
            myCommand.Parameters["@Mid"].Value = Mid;
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Topic"].Value = Topic;
            myCommand.Parameters["@AddonsDesc"].Value = AddonsDesc;
            myCommand.Parameters["@State"].Value = State;

			// Any exception from opening the connection, converting a parameter, or running the
			// procedure is caught here and turned into "0", so callers get no error detail.
			try
			{
				myConnection.Open();
				// The affected-row count from ExecuteNonQuery is discarded, so a call that changes
				// no rows still returns "1".
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			
				return "1";
			}
			catch
			{
				return ("0");
			}
		}
		#endregion

		#region 删除附加服务 -- Person_Addons_Delete()
		/// <summary>
		/// 删除个人附加服务
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Mid">项目流水号</param>
		/// <returns>执行成功返回1，失败返回0</returns>
		public string Person_Addons_Delete(string Perid, string Resid, string Mid)
		{
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Addons_Delete", myConnection);
		    myCommand.CommandType = CommandType.StoredProcedure;

            // Perid, Resid and Mid are all bound as int, so each must be integer text; otherwise
            // the conversion fails inside the try block and the method returns "0".
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Mid"].Value = Mid;

			try
			{
				myConnection.Open();
				// As with the update, the row count is not checked, so a delete that affects no
				// rows still returns "1".
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			
				return("1");
			}
			catch
			{
				return ("0");
			}
		}
		#endregion

		#region 到岗天数添加 -- Person_Filter_Add
		/// <summary>
		/// 到岗天数添加
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Username">人才昵称</param>
		/// <param name="Comid">时间数</param>
		/// <returns>string</returns>
		public string Person_Filter_Add(string Perid, string Username,string Comid)
		{
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Filter_Add", myConnection);
		    myCommand.CommandType = CommandType.StoredProcedure;

            // @Mid is declared as an output parameter and given no input value. Whatever the
            // procedure assigns to it is placed in the parameter's Value once ExecuteNonQuery
            // returns.
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            // Comid is bound as an int input, so it must be integer text, and Username is capped
            // at 30 characters as in the other methods.
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Comid"].Value = Comid;

			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			
				// The returned text is @Comid's Value after execution. Since @Comid is an input
				// parameter, this is the Comid argument as it was passed: a call with "7" that
				// succeeds returns "7".
				return(myCommand.Parameters["@Comid"].Value.ToString());
			}
			catch
			{
				// A failure of any kind, including non-numeric Perid or Comid, returns "0".
				return ("0");
			}
		}
		#endregion

		#region 浏览到岗天数 -- DataView Person_Filter_List()
		/// <summary>
		/// 到岗天数浏览
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Username">人才昵称</param>
		/// <returns>DataView</returns>
		public DataView Person_Filter_List(string Perid, string Username)
		{
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    // Person_Filter_List loads every row the procedure returns for one person into memory;
		    // it takes no resume ID or language.
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Filter_List", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            // Username is capped at 30 characters here too, so a longer name is sent only in part.
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Username"].Value = Username;

		    DataSet ds = new DataSet();
		    // The first result table is named "Filter". The procedure must return a result set for
		    // Tables[0] to exist, and bad integer text in Perid makes Fill throw to the caller.
		    myCommand.Fill(ds, "Filter");
		    myCommand.Dispose();
		    myConnection.Close();
		    return ds.Tables[0].DefaultView;
		}
        #endregion

		#region 调用认证简历 -- DataView Person_Browse_CResumeDetail()
		/// <summary> 
		/// 调用认证简历
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <returns>DataView</returns>
		public DataView Person_Browse_CResumeDetail(string Perid,string Resid)
		{
		    // Loads the certified-resume detail rows for one person and resume into memory. Unlike
		    // the section methods further down, it sends no language value.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_CResumeDetail", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;

		    DataSet ds = new DataSet();
		    // The table is named "Resume"; only the first result set is returned.
		    myCommand.Fill(ds, "Resume");
		    myCommand.Dispose();
		    myConnection.Close();
		    return ds.Tables[0].DefaultView;
		}
		#endregion

		#region 调用认证简历 -- SqlDataReader Person_Browse_CResumeDetail_Read()
		/// <summary> 
		/// 调用认证简历
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <returns>SqlDataReader </returns>
		public SqlDataReader Person_Browse_CResumeDetail_Read(string Perid,string Resid)
		{
		    // Runs the same procedure as Person_Browse_CResumeDetail but streams the rows. The
		    // DataView form keeps its rows after the connection closes, while this form keeps the
		    // connection open until the reader is closed.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_CResumeDetail", myConnection);
		
		    myCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;

		    myConnection.Open();
            // The caller must Close or Dispose the returned reader, which also closes the
            // connection through CloseConnection.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		    return ds;
		}
		#endregion
        
		#region 调用经典简历 -- DataView Person_Browse_EResumeDetail()
		/// <summary> 
		/// 调用经典简历
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <returns>DataView</returns>
		public DataView Person_Browse_EResumeDetail(string Perid,string Resid)
		{
		    // Same pattern as the certified detail, but against the classic-resume procedure; the
		    // result table is also named "Resume".
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_EResumeDetail", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;

		    DataSet ds = new DataSet();
		    myCommand.Fill(ds, "Resume");
		    myCommand.Dispose();
		    myConnection.Close();
		    // An empty result set gives a view with zero rows; no result set at all makes
		    // Tables[0] throw.
		    return ds.Tables[0].DefaultView;
		}
		#endregion

		#region 调用经典简历 -- SqlDataReader Person_Browse_EResumeDetail_Read()
		/// <summary> 
		/// 调用经典简历
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <returns>SqlDataReader </returns>
		public SqlDataReader Person_Browse_EResumeDetail_Read(string Perid,string Resid)
		{
		    // Streaming form of Person_Browse_EResumeDetail over the same procedure; both share
		    // the need for integer text in Perid and Resid.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_EResumeDetail", myConnection);
		
		    myCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;

		    myConnection.Open();
            // Closing the returned reader is the only step that closes this connection.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		    return ds;
		}
		#endregion

        #region 教育背景对外文件 ---- DataView Person_Browse_Educate()
		/// <summary> 
		/// 教育背景对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns>DataView</returns>
		public DataView Person_Browse_Educate(string Perid,string Resid,string Lang)
		{
		    // Loads education rows for one person, resume and language. Lang is the language code
		    // the procedure filters by and must fit in a tinyint.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_Educate", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            // @Lang is TinyInt, so Lang must be text of a whole number from 0 to 255; "256", an
            // empty string or a word makes Fill throw to the caller.
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;

		    DataSet ds = new DataSet();
		    // The first result table is named "Educate"; the view over it is what callers bind.
		    myCommand.Fill(ds, "Educate");
		    myCommand.Dispose();
		    myConnection.Close();
		    return ds.Tables[0].DefaultView;
		}
		#endregion

		#region 教育背景对外文件*.cs ---- SqlDataReader Person_Browse_Educate_Read
		/// <summary> 
		/// 教育背景对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns>SqlDataReader </returns>
		public SqlDataReader Person_Browse_Educate_Read(string Perid,string Resid,string Lang)
		{
		    // Streaming form of Person_Browse_Educate over the same procedure, with the same
		    // parameter types and ranges.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_Educate", myConnection);
		
		    myCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Lang"].Value = Lang;
		    myConnection.Open();
            // The reader holds the connection open until the caller closes it.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		    return ds;
		}
		#endregion


        #region ------------简历_个人_个人工作项目浏览-------------
		#region 个人工作项目对外文件 -- DataView Person_Browse_Work()
		/// <summary> 
		/// 个人工作项目对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns> DataView work</returns>
		public DataView Person_Browse_Work(string Perid,string Resid,string Lang)
		{
		    // Loads work-history rows for one person, resume and language, with the same parameter
		    // rules as the education method.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_Work", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
		    DataSet ds = new DataSet();
		    // The first result table is named "Work"; Tables[0] needs the procedure to return at
		    // least one result set.
		    myCommand.Fill(ds, "Work");
		    myCommand.Dispose();
		    myConnection.Close();
		    return ds.Tables[0].DefaultView;
		}
		#endregion

		#region 个人工作项目对外文件 -- public  SqlDataReader Person_Browse_Work_Read()
		/// <summary> 
		/// 个人工作项目对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns> SqlDataReader work</returns>
		public SqlDataReader Person_Browse_Work_Read(string Perid,string Resid,string Lang)
		{
		    // Streaming form of Person_Browse_Work; the caller reads the rows once and must then
		    // close the reader.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_Work", myConnection);
		
		    myCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Lang"].Value = Lang;
		    myConnection.Open();
            // CloseConnection closes the connection when the reader is closed, not when this
            // method returns.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		    return ds;
		}
		#endregion
        #endregion

		#region ------简历_个人_培训浏览-------
        #region 培训对外文件 -- DataView Person_Browse_Train()
		/// <summary> 
		/// 培训对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns> DataView Train</returns>
		public DataView Person_Browse_Train(string Perid,string Resid,string Lang)
		{
		    // Loads training rows for one person, resume and language; Perid and Resid must be
		    // integer text and Lang a whole number from 0 to 255.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_Train", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
		    DataSet ds = new DataSet();
		    // The first result table is named "Train".
		    myCommand.Fill(ds, "Train");
		    myCommand.Dispose();
		    myConnection.Close();
		    return ds.Tables[0].DefaultView;
		}
		#endregion

		#region 培训对外文件 -- public  SqlDataReader Person_Browse_Train_Read()
		/// <summary> 
		/// 培训对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns> SqlDataReader Train</returns>
		public SqlDataReader Person_Browse_Train_Read(string Perid,string Resid,string Lang)
		{
		    // Streaming form of Person_Browse_Train over the same procedure.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_Train", myConnection);
		
		    myCommand.CommandType = CommandType.StoredProcedure;
		
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Lang"].Value = Lang;
		    myConnection.Open();
            // Once ExecuteReader succeeds the reader owns the connection, and closing it closes
            // the connection.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		    return ds;
		}
		#endregion
        #endregion

		#region ------简历_个人_IT技能浏览-------
        #region IT技能对外文件 -- DataView Person_Browse_ItSkill()
		/// <summary> 
		/// IT技能对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns> DataView ItSkill</returns>
		public DataView Person_Browse_ItSkill(string Perid,string Resid,string Lang)
		{
		    // Loads IT skill rows for one person, resume and language, following the same
		    // fill-then-return-view steps as the other section methods.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_ItSkill", myConnection);
		
		    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
		
		    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
		    DataSet ds = new DataSet();
		    // The first result table is named "ItSkill"; an empty result still yields a zero-row
		    // view.
		    myCommand.Fill(ds, "ItSkill");
		    myCommand.Dispose();
		    myConnection.Close();
		    return ds.Tables[0].DefaultView;
		}
		#endregion

		#region IT技能对外文件 -- public  SqlDataReader Person_Browse_ItSkill_Read()
		/// <summary> 
		/// IT技能对外文件
		/// </summary>
		/// <param name="Perid">人才ID</param>
		/// <param name="Resid">简历ID</param>
		/// <param name="Lang">语系</param>
		/// <returns> SqlDataReader ItSkill</returns>
		public SqlDataReader Person_Browse_ItSkill_Read(string Perid,string Resid,string Lang)
		{
		    // Streaming form of Person_Browse_ItSkill; a non-numeric argument makes ExecuteReader
		    // throw before any reader exists.
		    string connectionString;
		    connectionString = V_comfun.ConnectionString.ToString();
		    SqlConnection myConnection = new SqlConnection(connectionString);
		    SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_ItSkill", myConnection);
		
		    myCommand.CommandType = CommandType.StoredProcedure;
		
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Lang"].Value = Lang;
		    myConnection.Open();
            // The caller must Close or Dispose the reader to release the connection.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
		    return ds;
		}
		#endregion
        #endregion

        #region ------简历_个人_作品浏览-------
        #region 作品对外文件 -- public DataView Person_Browse_Item()
        /// <summary>
        /// 作品对外文件
        /// </summary>
        /// <param name="Perid">人才ID</param>
        /// <param name="Resid">简历ID</param>
        /// <param name="Lang">语系</param>
        /// <returns>DataView Item</returns>
        public DataView Person_Browse_Item(string Perid,string Resid,string Lang)
        {
            // Loads the rows for a person's works section for one resume and language, with the
            // same parameter rules as the other section methods.
            string connectionString;
            connectionString = V_comfun.ConnectionString.ToString();
            SqlConnection myConnection = new SqlConnection(connectionString);
            SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_Item", myConnection);

            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
            myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
            DataSet ds = new DataSet();
            // The first result table is named "Item".
            myCommand.Fill(ds, "Item");
            myCommand.Dispose();
            myConnection.Close();
            return ds.Tables[0].DefaultView;
        } 
        #endregion

        #region 作品对外文件 -- public SqlDataReader Person_Browse_Item_Read() 
        /// <summary>
        /// 作品对外文件
        /// </summary>
        /// <param name="Perid">人才ID</param>
        /// <param name="Resid">简历ID</param>
        /// <param name="Lang">语系</param>
        /// <returns>SqlDataReader Item</returns>
        public SqlDataReader Person_Browse_Item_Read(string Perid,string Resid,string Lang)
        {
            // Streaming form of Person_Browse_Item over the same procedure.
            string connectionString;
            connectionString = V_comfun.ConnectionString.ToString();
            SqlConnection myConnection = new SqlConnection(connectionString);
            SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_Item", myConnection);

            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Lang"].Value = Lang;
            myConnection.Open();
            // The returned reader keeps the connection open until it is closed.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return ds;
        } 
        #endregion
        #endregion

        #region ------简历_个人_证书浏览-------
        #region 证书对外文件 -- public DataView Person_Browse_Certificate()
        /// <summary>
        /// 证书对外文件
        /// </summary>
        /// <param name="Perid">人才ID</param>
        /// <param name="Resid">简历ID</param>
        /// <param name="Lang">语系</param>
        /// <returns>DataView Certificate</returns>
        public DataView Person_Browse_Certificate(string Perid,string Resid,string Lang)
        {
            // Loads certificate rows for one person, resume and language; Lang must fit in a
            // tinyint as elsewhere.
            string connectionString;
            connectionString = V_comfun.ConnectionString.ToString();
            SqlConnection myConnection = new SqlConnection(connectionString);
            SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_Certificate", myConnection);

            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
            myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
            DataSet ds = new DataSet();
            // The first result table is named "Certificate"; Tables[0] throws if the procedure
            // returns no result set.
            myCommand.Fill(ds, "Certificate");
            myCommand.Dispose();
            myConnection.Close();
            return ds.Tables[0].DefaultView;
        } 
        #endregion

        #region 证书对外文件 -- public SqlDataReader Person_Browse_Certificate_Read() 
        /// <summary>
        /// 证书对外文件
        /// </summary>
        /// <param name="Perid">人才ID</param>
        /// <param name="Resid">简历ID</param>
        /// <param name="Lang">语系</param>
        /// <returns>SqlDataReader Certificate</returns>
        public SqlDataReader Person_Browse_Certificate_Read(string Perid,string Resid,string Lang)
        {
            // Streaming form of Person_Browse_Certificate over the same procedure.
            string connectionString;
            connectionString = V_comfun.ConnectionString.ToString();
            SqlConnection myConnection = new SqlConnection(connectionString);
            SqlCommand myCommand = new SqlCommand("bsp_Person_Browse_Certificate", myConnection);

            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Lang"].Value = Lang;
            myConnection.Open();
            // Closing the reader also closes the connection through CloseConnection.
            SqlDataReader ds = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return ds;
        } 
        #endregion
        #endregion
        #region ------简历_个人_附加信息浏览-------

        #region 附加信息对外文件 -- public DataView Person_Browse_Addons()
        /// <summary>
        /// 附加信息对外文件
        /// </summary>
        /// <param name="Perid">人才ID</param>
        /// <param name="Resid">简历ID</param>
        /// <param name="Lang">语系</param>
        /// <returns>DataView Addons</returns>
        public DataView Person_Browse_Addons(string Perid,string Resid,string Lang)
        {
            // Calls a different procedure from Person_Addons_List, bsp_Person_Browse_Addons,
            // though it takes the same three arguments and also names its table "Addons"; there is
            // no streaming form of this one.
            string connectionString;
            connectionString = V_comfun.ConnectionString.ToString();
            SqlConnection myConnection = new SqlConnection(connectionString);
            SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Browse_Addons", myConnection);

            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            // @Lang is TinyInt, so Lang must be text of a whole number from 0 to 255, or Fill
            // throws to the caller.
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
            myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
            myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
            DataSet ds = new DataSet();
            // Only the first result table is returned; an empty result gives a zero-row view.
            myCommand.Fill(ds, "Addons");
            myCommand.Dispose();
            myConnection.Close();
            return ds.Tables[0].DefaultView;
        } 
        #endregion
        #endregion
    }
}

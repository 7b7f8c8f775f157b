/*
 * Data access for site settings, per-sub-site parameters, bilingual lookup lists and sub-site
 * records, all against SQL Server. Most calls go through stored procedures; two use inline
 * parameterized SQL. Every method builds its own SqlConnection from the connection string held by
 * myPublic, so the methods share no connection state and need no call order. Write methods put
 * Open and Execute inside a try, close the connection on any exception and report at most a
 * "1"/"0" or id string. Read methods do one of three things: return a reader the caller must
 * close, return a detached DataView, or copy out one name and close everything themselves.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;

using Discuz.Forum;

namespace DranoVio.Components
{
	/// <summary>
	/// Derives from Page but keeps no page state of its own, and the only web access below goes
	/// through HttpContext.Current rather than this instance. Methods are independent of one
	/// another, and each one builds and tears down its own connection.
	/// </summary>
	public class Systems : Page
	{
		/// <summary>
		/// Used by every method only as the source of the connection string, which is read again
		/// and turned into a new SqlConnection on each call.
		/// </summary>
		private Publics myPublic = new Publics();
		
		public Systems()
		{
		}
		/// <summary>
		/// Inserts the full settings row for one sub-site through bsp_System_Parameter_Add. Every
		/// value arrives as a string, and the SqlParameter declarations decide how it is converted:
		/// Subid as Int, WebState as Bit, MailRegister and CompanyContact as TinyInt, PostCode as
		/// Char(6). A value that does not convert fails at execution inside the try, so the caller
		/// gets neither an exception nor a result.
		/// </summary>
		public void System_Parameter_Add(string Subid,string WebName,string WebState,string CloseInfo,string WebDomain,string WebTitle,string CopyRight,string WebUrl,string Phone,string Email,string Msn,string Fax,string Address,string PostCode,string IcpCode,string MailFrom,string MailSmtp,string MailUsername,string MailPassword,string MailRegister,string CompanyContact,string Payid,string Paykey,string VideoRecordPath,string VideoRoomPath,string MetaKeyword,string MetaDesc)
		{
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Parameter_Add",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			// Declared types and sizes must match what the stored procedure expects. The sizes
			// also cap what is sent for input strings, so a 250-character WebName reaches the
			// procedure as its first 200 characters.
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@WebName", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@WebState", SqlDbType.Bit,1));
			DataCmd.Parameters.Add(new SqlParameter("@CloseInfo", SqlDbType.VarChar,400));
			DataCmd.Parameters.Add(new SqlParameter("@WebDomain", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@WebTitle", SqlDbType.VarChar,400));
			DataCmd.Parameters.Add(new SqlParameter("@CopyRight", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@WebUrl", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar,50));
			DataCmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Msn", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar,50));
			DataCmd.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@PostCode", SqlDbType.Char,6));
			DataCmd.Parameters.Add(new SqlParameter("@IcpCode", SqlDbType.VarChar,128));
			DataCmd.Parameters.Add(new SqlParameter("@MailFrom", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailSmtp", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailUsername", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailPassword", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailRegister", SqlDbType.TinyInt,1));
			DataCmd.Parameters.Add(new SqlParameter("@CompanyContact", SqlDbType.TinyInt,1));
			DataCmd.Parameters.Add(new SqlParameter("@Payid", SqlDbType.VarChar,128));
			DataCmd.Parameters.Add(new SqlParameter("@Paykey", SqlDbType.VarChar,128));
			DataCmd.Parameters.Add(new SqlParameter("@VideoRecordPath", SqlDbType.VarChar,150));
			DataCmd.Parameters.Add(new SqlParameter("@VideoRoomPath", SqlDbType.VarChar,150));
			DataCmd.Parameters.Add(new SqlParameter("@MetaKeyword", SqlDbType.VarChar, 4000));
			DataCmd.Parameters.Add(new SqlParameter("@MetaDesc", SqlDbType.VarChar, 4000));
			// Values are set after all parameters are declared and looked up by name, so the order
			// of these assignments does not matter. Each name must match a declared parameter
			// exactly, or the indexer throws before the try is reached.
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataCmd.Parameters["@WebName"].Value = WebName;
			DataCmd.Parameters["@WebState"].Value = WebState;
			DataCmd.Parameters["@CloseInfo"].Value = CloseInfo;
			DataCmd.Parameters["@WebDomain"].Value = WebDomain;
			DataCmd.Parameters["@WebTitle"].Value = WebTitle;
			DataCmd.Parameters["@CopyRight"].Value = CopyRight;
			DataCmd.Parameters["@WebUrl"].Value = WebUrl;
			DataCmd.Parameters["@Phone"].Value = Phone;
			DataCmd.Parameters["@Email"].Value = Email;
			DataCmd.Parameters["@Msn"].Value = Msn;
			DataCmd.Parameters["@Fax"].Value = Fax;
			DataCmd.Parameters["@Address"].Value = Address;
			DataCmd.Parameters["@PostCode"].Value = PostCode;
			DataCmd.Parameters["@IcpCode"].Value = IcpCode;
			DataCmd.Parameters["@MailFrom"].Value = MailFrom;
			DataCmd.Parameters["@MailSmtp"].Value = MailSmtp;
			DataCmd.Parameters["@MailUsername"].Value = MailUsername;
			DataCmd.Parameters["@MailPassword"].Value = MailPassword;
			DataCmd.Parameters["@MailRegister"].Value = MailRegister;
			DataCmd.Parameters["@CompanyContact"].Value = CompanyContact;
			DataCmd.Parameters["@Payid"].Value = Payid;
			DataCmd.Parameters["@Paykey"].Value = Paykey;
			DataCmd.Parameters["@VideoRecordPath"].Value = VideoRecordPath;
			DataCmd.Parameters["@VideoRoomPath"].Value = VideoRoomPath;
			DataCmd.Parameters["@MetaKeyword"].Value = MetaKeyword;
			DataCmd.Parameters["@MetaDesc"].Value = MetaDesc;
			
			// Open sits inside the try, so a failed connection, a conversion failure and an error
			// raised by the procedure all end in the catch. The method returns normally either
			// way, and the caller cannot tell a completed insert from a failed one.
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				// Close on a connection that never opened does nothing, so this one call covers
				// failures both before and after Open.
				DataConn.Close();
			}
		}
		/// <summary>
		/// Returns an unread reader that is never null. Because of CommandBehavior.CloseConnection,
		/// the caller must call Read to reach the data and must close the reader, which also closes
		/// the connection. Nothing here catches errors, so a failed Open or a non-numeric Subid
		/// throws to the caller.
		/// </summary>
		public SqlDataReader System_Parameter_Read(string Subid)
		{
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Parameter_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return MyReader;
		}
		/// <summary>
		/// Unlike System_Parameter_Read, this calls Read once already. A non-null result therefore
		/// sits on the first row, and the caller should read its columns directly; calling Read
		/// again moves to a second row, if there is one. When the procedure returns no row, the
		/// reader and with it the connection are closed and null comes back, so callers must check
		/// for null.
		/// </summary>
		public SqlDataReader System_Paramter_Header(string Subid)
		{
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Parameter_Header",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			if (MyReader.Read()) {
				// Disposing the command leaves the reader and its connection open, so the returned
				// reader stays usable for the caller.
				DataCmd.Dispose();
				return MyReader;
			} else {
				DataCmd.Dispose();
				// On the empty path this Close is what releases the connection, because the reader
				// was opened with CloseConnection.
				MyReader.Close();
				return null;
			}
		}
		/// <summary>
		/// Same contract as System_Parameter_Read: the reader is unread and never null, and the
		/// caller owns closing it.
		/// </summary>
		public SqlDataReader System_Parameter_SubHeader(string Subid)
		{
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Parameter_SubHeader",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return MyReader;
		}		
		/// <summary>
		/// Returns a detached DataView instead of a reader, so the caller has nothing to clean up.
		/// Fill opens the closed connection itself and closes it again when done, which is why
		/// there is no explicit Open here; the Close below finds the connection already closed.
		/// </summary>
		public DataView System_Parameter_Footer(string Subid)
		{
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlDataAdapter DataCmd = new SqlDataAdapter("bsp_System_Parameter_Footer",DataConn);
			DataCmd.SelectCommand.CommandType = CommandType.StoredProcedure;
			DataCmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet MyData = new DataSet();
			DataCmd.Fill(MyData, "System_Parameter");
			DataCmd.Dispose();
			DataConn.Close();
			// Tables[0] is the first table Fill created, named System_Parameter. If the procedure
			// yields several result sets, only the first one is exposed here. When no rows match,
			// the view is empty rather than null.
			return MyData.Tables[0].DefaultView;
		}
		/// <summary>
		/// Checks the request's host name before touching the database. It then returns a reader
		/// positioned on the first row, or null when no row exists, with the same ownership rules
		/// as System_Paramter_Header.
		/// </summary>
		public SqlDataReader System_Parameter_Title(string Subid)
		{
			// Server_Name is the host the request was addressed to. Lower-casing it makes the
			// comparisons below case-insensitive.
			string hostdomain = System.Web.HttpContext.Current.Request.ServerVariables["Server_Name"].ToLower().ToString();
			// Each check is a substring test with IndexOf. The request continues if the host
			// contains any one of the four listed strings, and it is stopped only when all four
			// return -1.
			if (hostdomain.IndexOf("licensed-one.example")<0 && hostdomain.IndexOf("licensed-two.example")<0 && hostdomain.IndexOf("localhost")<0 && hostdomain.IndexOf("127.0.0.1")<0)
			{
				// Writes a script that shows an alert and closes the window. Response.End then
				// ends the request by throwing, so execution never reaches the query below for a
				// host that is not listed.
				System.Web.HttpContext.Current.Response.Write("<script>alert('您的站点没有通过软件开发商授权，暂时不能访问！');window.close();</script>");
				System.Web.HttpContext.Current.Response.End();
			}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Parameter_Title",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			if(MyReader.Read()) {
				DataCmd.Dispose();
				return MyReader;
			} else {
				DataCmd.Dispose();
				MyReader.Close();
				return null;
			}
		}
		public SqlDataReader System_Parameter_Mail(string Subid)
		{
			// Uses inline parameterized SQL instead of a procedure, so this column list is what
			// callers index into. The result is positioned on the matching row, or null when Subid
			// matches nothing, as with System_Paramter_Header.
			string cmdText = "Select WebName,WebDomain,WebUrl,MailFrom,MailUsername,MailPassword,MailSmtp,MailRegister From [bst_System_Parameter] Where Subid=@Subid";
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand(cmdText,DataConn);
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			if(MyReader.Read()) {
				DataCmd.Dispose();
				return MyReader;
			} else {
				DataCmd.Dispose();
				MyReader.Close();
				return null;
			}
		}
		//更新系统参数
		public string System_Parameter_Update(string Subid,string WebName,string WebState,string CloseInfo,string WebDomain,string WebTitle,string CopyRight,string WebUrl,string Phone,string Email,string Msn,string Fax,string Address,string PostCode,string IcpCode,string MailFrom,string MailSmtp,string MailUsername,string MailPassword,string MailRegister,string CompanyContact,string Payid,string Paykey,string FmsServer,string VideoRecordPath,string VideoRoomPath,string MetaKeyword,string MetaDesc,string BbsFlag)
		{
			// Same pattern as System_Parameter_Add with two extra values, FmsServer and BbsFlag,
			// plus a status string as the result. It returns "1" when ExecuteNonQuery completes
			// and "0" when anything throws. "1" only means nothing threw: the affected-row count
			// is ignored, so an update that matches no Subid still reports "1".
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Parameter_Update",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@WebName", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@WebState", SqlDbType.Bit,1));
			DataCmd.Parameters.Add(new SqlParameter("@CloseInfo", SqlDbType.VarChar,400));
			DataCmd.Parameters.Add(new SqlParameter("@WebDomain", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@WebTitle", SqlDbType.VarChar,400));
			DataCmd.Parameters.Add(new SqlParameter("@CopyRight", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@WebUrl", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar,50));
			DataCmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Msn", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar,50));
			DataCmd.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@PostCode", SqlDbType.Char,6));
			DataCmd.Parameters.Add(new SqlParameter("@IcpCode", SqlDbType.VarChar,128));
			DataCmd.Parameters.Add(new SqlParameter("@MailFrom", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailSmtp", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailUsername", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailPassword", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@MailRegister", SqlDbType.TinyInt,1));
			DataCmd.Parameters.Add(new SqlParameter("@CompanyContact", SqlDbType.TinyInt,1));
			DataCmd.Parameters.Add(new SqlParameter("@Payid", SqlDbType.VarChar,128));
			DataCmd.Parameters.Add(new SqlParameter("@Paykey", SqlDbType.VarChar,128));
			DataCmd.Parameters.Add(new SqlParameter("@FmsServer", SqlDbType.VarChar,50));
			DataCmd.Parameters.Add(new SqlParameter("@VideoRecordPath", SqlDbType.VarChar,150));
			DataCmd.Parameters.Add(new SqlParameter("@VideoRoomPath", SqlDbType.VarChar,150));
			DataCmd.Parameters.Add(new SqlParameter("@MetaKeyword", SqlDbType.VarChar, 4000));
			DataCmd.Parameters.Add(new SqlParameter("@MetaDesc", SqlDbType.VarChar, 4000));
			// BbsFlag is sent as TinyInt, so the string must convert into 0–255, as "1" does.
			// Values such as "abc" or "300" fail at execution, and the method then returns "0".
			DataCmd.Parameters.Add(new SqlParameter("@BbsFlag", SqlDbType.TinyInt,1));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataCmd.Parameters["@WebName"].Value = WebName;
			DataCmd.Parameters["@WebState"].Value = WebState;
			DataCmd.Parameters["@CloseInfo"].Value = CloseInfo;
			DataCmd.Parameters["@WebDomain"].Value = WebDomain;
			DataCmd.Parameters["@WebTitle"].Value = WebTitle;
			DataCmd.Parameters["@CopyRight"].Value = CopyRight;
			DataCmd.Parameters["@WebUrl"].Value = WebUrl;
			DataCmd.Parameters["@Phone"].Value = Phone;
			DataCmd.Parameters["@Email"].Value = Email;
			DataCmd.Parameters["@Msn"].Value = Msn;
			DataCmd.Parameters["@Fax"].Value = Fax;
			DataCmd.Parameters["@Address"].Value = Address;
			DataCmd.Parameters["@PostCode"].Value = PostCode;
			DataCmd.Parameters["@IcpCode"].Value = IcpCode;
			DataCmd.Parameters["@MailFrom"].Value = MailFrom;
			DataCmd.Parameters["@MailSmtp"].Value = MailSmtp;
			DataCmd.Parameters["@MailUsername"].Value = MailUsername;
			DataCmd.Parameters["@MailPassword"].Value = MailPassword;
			DataCmd.Parameters["@MailRegister"].Value = MailRegister;
			DataCmd.Parameters["@CompanyContact"].Value = CompanyContact;
			DataCmd.Parameters["@Payid"].Value = Payid;
			DataCmd.Parameters["@Paykey"].Value = Paykey;
			DataCmd.Parameters["@FmsServer"].Value = FmsServer;
			DataCmd.Parameters["@VideoRecordPath"].Value = VideoRecordPath;
			DataCmd.Parameters["@VideoRoomPath"].Value = VideoRoomPath;
			DataCmd.Parameters["@MetaKeyword"].Value = MetaKeyword;
			DataCmd.Parameters["@MetaDesc"].Value = MetaDesc;
			DataCmd.Parameters["@BbsFlag"].Value = BbsFlag;
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
				return "1";
			} catch {
				DataConn.Close();
				return "0";
			}
		}
		//读取论坛标记
		public string System_Parameter_BbsFlag(string Subid)
		{
			// Returns the BbsFlag column of the sub-site's row as a string, or "" when no row
			// matches. A NULL column also comes back as "", because DBNull converts to an empty
			// string, so callers cannot tell the two cases apart.
			string cmdText = "Select BbsFlag From [bst_System_Parameter] Where Subid=@Subid";
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand(cmdText,DataConn);
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			if(MyReader.Read()) {
				DataCmd.Dispose();
				// The value is copied out before the reader is closed, because its columns cannot
				// be read once it is closed.
				string BbsFlag = MyReader["BbsFlag"].ToString();
				MyReader.Close();
				return BbsFlag;
			} else {
				DataCmd.Dispose();
				MyReader.Close();
				return "";
			}
		}
		//读取网站信息
		public SqlDataReader System_About_Read(string Subid)
		{
			// Same contract as System_Parameter_Read: the reader is unread and never null, and
			// closing it releases the connection.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_About_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			DataCmd.Parameters["@Subid"].Value = Subid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return MyReader;
		}

		//增加职业分类
		public void System_JobType_Add(string cnJobName,string enJobName,string Parentid,string Orderid)
		{
			// Inserts a job category, with Parentid placing it under another category and Orderid
			// setting its position. Both are sent as Int, so an empty or non-numeric string fails
			// inside the try and the insert is skipped without any error reaching the caller.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_JobType_Add",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@cnJobName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enJobName", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@cnJobName"].Value = cnJobName;
			DataCmd.Parameters["@enJobName"].Value = enJobName;
			DataCmd.Parameters["@Parentid"].Value = Parentid;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}
		//输出职业分类
		public string System_JobType_Read(string JobType,string JobTypeSub,string Language)
		{
			// Resolves a two-level job category pair to one display name. The procedure is asked
			// for Jid = JobTypeSub under Parentid = JobType. Language "1" selects cnJobName and
			// any other value, including "", selects enJobName. The result is "" when no row
			// matches.
			string TypeName ="";
			// The equality test runs before JobTypeSub is defaulted, so it compares the raw
			// inputs. For example, JobType "5" with JobTypeSub "5" becomes Parentid 0, Jid 5,
			// while JobType "5" with JobTypeSub "" becomes Parentid 5, Jid 0.
			if (JobType == "" || JobType == JobTypeSub) {JobType = "0";}
			if (JobTypeSub == "") {JobTypeSub = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_JobType_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Jid", SqlDbType.Int,4));
			DataCmd.Parameters["@Jid"].Value = JobTypeSub;
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			DataCmd.Parameters["@Parentid"].Value = JobType;
			DataConn.Open();
			// Opened without CloseConnection, so the reader and the connection are closed
			// separately below, with the reader closed first.
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
					TypeName = Result["cnJobName"].ToString();
				} else {
					TypeName = Result["enJobName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		//更新职业分类
		public void System_JobType_Update(string Jid,string cnJobName,string enJobName,string Parentid,string Orderid)
		{
			// Rewrites the category identified by Jid with all five values. Any failure is handled
			// by the same try/catch as in the add: the connection is closed and the method returns
			// normally.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_JobType_Update",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Jid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@cnJobName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enJobName", SqlDbType.VarChar,200));
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@Jid"].Value = Jid;
			DataCmd.Parameters["@cnJobName"].Value = cnJobName;
			DataCmd.Parameters["@enJobName"].Value = enJobName;
			DataCmd.Parameters["@Parentid"].Value = Parentid;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}
		//增加地区分类
		public void System_Place_Add(string cnPlaceName,string enPlaceName,string Parentid,string Orderid)
		{
			// Inserts a place under Parentid at position Orderid. It uses the same Int conversion
			// and the same silent handling of failures as System_JobType_Add.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Place_Add",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@cnPlaceName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enPlaceName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@cnPlaceName"].Value = cnPlaceName;
			DataCmd.Parameters["@enPlaceName"].Value = enPlaceName;
			DataCmd.Parameters["@Parentid"].Value = Parentid;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}
		//输出地区分类
		public string System_Place_Read(string Area,string City,string Language)
		{
			// Builds a place name from up to two lookups on one connection. The first looks up the
			// Area row at the top level. If City differs from Area, a second lookup finds the City
			// row under that Area and appends its name directly, with no separator.
			string TypeName ="";
			// Defaults are applied before the Area != City test. For example, Area "3" with City
			// "" gives City "0", which differs, so a second lookup runs for Pid 0 under Parentid 3
			// and appends nothing unless such a row exists. Area "" with City "" become "0" and
			// "0", so only one lookup runs.
			if (Area == "") {Area = "0";}
			if (City == "") {City = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Place_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Pid", SqlDbType.Int,4));
			DataCmd.Parameters["@Pid"].Value = Area;
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			// Parentid is fixed at 0 for this first lookup, so Area is always looked up as a
			// top-level place.
			DataCmd.Parameters["@Parentid"].Value = 0;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
					TypeName = Result["cnPlaceName"].ToString();
				} else {
					TypeName = Result["enPlaceName"].ToString();
				}
			}
			// The first reader is closed before CityCmd runs because both commands share DataConn.
			// An open reader on a connection blocks another command on it under default settings.
			Result.Close();
			DataCmd.Dispose();
			
			// Example with Language "1": Area 3 named A and City 12 named B under it give "AB",
			// while Area "3" with City "3" gives just "A".
			if (Area != City) {			
				SqlCommand CityCmd = new SqlCommand("bsp_System_Place_Read",DataConn);
				CityCmd.CommandType = CommandType.StoredProcedure;
				CityCmd.Parameters.Add(new SqlParameter("@Pid", SqlDbType.Int,4));
				CityCmd.Parameters["@Pid"].Value = City;
				CityCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
				CityCmd.Parameters["@Parentid"].Value = Area;
				Result = CityCmd.ExecuteReader();
				if (Result.Read()) {
					if (Language == "1") {
						TypeName += Result["cnPlaceName"].ToString();
					} else {
						TypeName += Result["enPlaceName"].ToString();
					}
				}
				Result.Close();
			}
			DataConn.Close();
			return TypeName;
		}
		//更新地区分类
		public void System_Place_Update(string Pid,string cnPlaceName,string enPlaceName,string Parentid,string Orderid)
		{
			// Rewrites the place identified by Pid. A failure closes the connection and is not
			// reported to the caller.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Place_Update",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Pid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@cnPlaceName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enPlaceName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@Pid"].Value = Pid;
			DataCmd.Parameters["@cnPlaceName"].Value = cnPlaceName;
			DataCmd.Parameters["@enPlaceName"].Value = enPlaceName;
			DataCmd.Parameters["@Parentid"].Value = Parentid;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}		
		//增加行业分类
		public void System_Trade_Add(string cnName,string enName,string Orderid)
		{
			// Adds a single-level trade category: there is no Parentid, only the name pair and an
			// Int order. Failures are handled silently, as in the other add methods.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Trade_Add",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@cnName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enName", SqlDbType.VarChar,150));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@cnName"].Value = cnName;
			DataCmd.Parameters["@enName"].Value = enName;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}
		//输出行业分类
		public string System_Trade_Read(string Param,string Language)
		{
			// Single-key lookup: Tid selects the row, and Language "1" picks cnName while any
			// other value picks enName. An empty Param becomes "0", and a missing row yields "".
			string TypeName ="";
			if (Param == "") {Param = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Trade_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Tid", SqlDbType.Int,4));
			DataCmd.Parameters["@Tid"].Value = Param;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		//更新行业分类
		public void System_Trade_Update(string Tid,string cnName,string enName,string Orderid)
		{
			// Rewrites the trade row identified by Tid, with the same silent handling of failures.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Trade_Update",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Tid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@cnName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enName", SqlDbType.VarChar,150));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@Tid"].Value = Tid;
			DataCmd.Parameters["@cnName"].Value = cnName;
			DataCmd.Parameters["@enName"].Value = enName;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}
		//输出学历参数
		public string System_Degree_Read(string Param,string Language)
		{
			// Same single-key pattern as System_Trade_Read, but the key is TinyInt, so Param must
			// convert into 0–255. "256" or a non-number throws from ExecuteReader straight to the
			// caller, because no try surrounds it.
			string TypeName ="";
			if (Param == "") {Param = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Degree_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.TinyInt,1));
			DataCmd.Parameters["@Mid"].Value = Param;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		//输出联系方式参数
		public string System_Contactway_Read(string Param,string Language)
		{
			// Works the same way as System_Degree_Read apart from the procedure name, including
			// the TinyInt key, the "0" default and the cnName/enName choice.
			string TypeName ="";
			if (Param == "") {Param = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Contactway_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.TinyInt,1));
			DataCmd.Parameters["@Mid"].Value = Param;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		//增加实习专业
		public void System_Specialty_Add(string cnName,string enName,string Orderid)
		{
			// Adds a specialty with a name pair and an Int order. It has no parent level and
			// handles failures silently, like System_Trade_Add.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Specialty_Add",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@cnName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@cnName"].Value = cnName;
			DataCmd.Parameters["@enName"].Value = enName;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}
		//更新实习专业
		public void System_Specialty_Update(string Mid,string cnName,string enName,string Orderid)
		{
			// Mid is the Int key of the specialty row to rewrite. The other three values replace
			// its names and position.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Specialty_Update",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@cnName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters["@Mid"].Value = Mid;
			DataCmd.Parameters["@cnName"].Value = cnName;
			DataCmd.Parameters["@enName"].Value = enName;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
			} catch {
				DataConn.Close();
			}
		}
		//输出语言参数
		public string System_Language_Read(string Param,string Language)
		{
			// Param is the TinyInt id of the language row being named, and the Language argument
			// only chooses which column supplies the name. For example, Param "2" with Language
			// "1" returns row 2's cnName.
			string TypeName ="";
			if (Param == "") {Param = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Language_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Lid", SqlDbType.TinyInt,1));
			DataCmd.Parameters["@Lid"].Value = Param;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		public string System_ItSkill_Read(string Type,string TypeSub,string Language)
		{
			// Two-level lookup with the same defaulting as System_JobType_Read: TypeSub becomes
			// @Mid and Type becomes @Parentid. Type collapses to "0" when it is empty or equal to
			// TypeSub, so ("7","7") looks up Mid 7 under Parentid 0.
			string TypeName ="";
			if (Type == "" || Type == TypeSub) {Type = "0";}
			if (TypeSub == "") {TypeSub = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_ItSkill_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			DataCmd.Parameters["@Mid"].Value = TypeSub;
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			DataCmd.Parameters["@Parentid"].Value = Type;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		public string System_Certificate_Read(string Type,string TypeSub,string Language)
		{
			// Same two-level contract and defaulting as System_ItSkill_Read, run against the
			// certificate procedure.
			string TypeName ="";
			if (Type == "" || Type == TypeSub) {Type = "0";}
			if (TypeSub == "") {TypeSub = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Certificate_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			DataCmd.Parameters["@Mid"].Value = TypeSub;
			DataCmd.Parameters.Add(new SqlParameter("@Parentid", SqlDbType.Int,4));
			DataCmd.Parameters["@Parentid"].Value = Type;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		//输出国家参数
		public string System_Nation_Read(string Param,string Language)
		{
			// TinyInt single-key lookup following System_Degree_Read: "" becomes "0", and the
			// result is "" when no row matches.
			string TypeName ="";
			if (Param == "") {Param = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Nation_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.TinyInt,1));
			DataCmd.Parameters["@Mid"].Value = Param;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		//输出民族参数
		public string System_Plurality_Read(string Param,string Language)
		{
			// Same TinyInt single-key lookup as System_Nation_Read, against the plurality
			// procedure.
			string TypeName ="";
			if (Param == "") {Param = "0";}
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Plurality_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.TinyInt,1));
			DataCmd.Parameters["@Mid"].Value = Param;
			DataConn.Open();
			SqlDataReader Result = DataCmd.ExecuteReader();
			if (Result.Read()) {
				if (Language == "1") {
						TypeName = Result["cnName"].ToString();
				} else {
						TypeName = Result["enName"].ToString();
				}
			}
			Result.Close();
			DataConn.Close();
			return TypeName;
		}
		//增加子站
		public string System_SubWeb_Add(string cnName,string enName,string Flag,string SupperName,string Password,string DomainName,string Orderid,string LogoUrl)
		{
			// Creates a sub-site and returns its new id as a string, read from the @Webid output
			// parameter after execution. "0" means something threw. The password is passed to the
			// procedure exactly as given.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_SubWeb_Add",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Webid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@cnName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Flag", SqlDbType.TinyInt,1));
			DataCmd.Parameters.Add(new SqlParameter("@SupperName", SqlDbType.VarChar,50));
			DataCmd.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar,128));
			DataCmd.Parameters.Add(new SqlParameter("@DomainName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@LogoUrl", SqlDbType.VarChar,50));

			// Direction must be Output so that ADO.NET reads @Webid back. It gets no input value,
			// and its Value only means something after ExecuteNonQuery returns.
			DataCmd.Parameters["@Webid"].Direction = ParameterDirection.Output;
			DataCmd.Parameters["@cnName"].Value = cnName;
			DataCmd.Parameters["@enName"].Value = enName;
			DataCmd.Parameters["@Flag"].Value = Flag;
			DataCmd.Parameters["@SupperName"].Value = SupperName;
			DataCmd.Parameters["@Password"].Value = Password;
			DataCmd.Parameters["@DomainName"].Value = DomainName;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			DataCmd.Parameters["@LogoUrl"].Value = LogoUrl;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
				// Reading the output after Close works because output values are filled in when
				// the command completes, not while the connection stays open.
				return DataCmd.Parameters["@Webid"].Value.ToString();
			} catch {
				DataConn.Close();
				return "0";
			}
		}
		public SqlDataReader System_Subweb_List()
		{
			// Takes no parameters and returns an unread reader over every row the procedure
			// yields. The caller owns the reader, and closing it releases the connection.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_Subweb_List",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return MyReader;
		}
		public SqlDataReader System_SubWeb_Read(string Webid)
		{
			// Returns an unread reader for one sub-site id. It is never null, even when no row
			// matches, so callers must check the result of Read.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_SubWeb_Read",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Webid", SqlDbType.Int,4));
			DataCmd.Parameters["@Webid"].Value = Webid;
			DataConn.Open();
			SqlDataReader MyReader = DataCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return MyReader;
		}
		public string System_SubWeb_Update(string Webid,string cnName,string enName,string Flag,string SupperName,string DomainName,string Orderid,string LogoUrl)
		{
			// Like System_SubWeb_Add but without Password: the stored password is not part of this
			// call, and Webid is an input here rather than an output. Returns "1" when execution
			// completes without throwing and "0" otherwise, however many rows changed.
			SqlConnection DataConn = new SqlConnection(myPublic.ConnectionString.ToString());
			SqlCommand DataCmd = new SqlCommand("bsp_System_SubWeb_Update",DataConn);
			DataCmd.CommandType = CommandType.StoredProcedure;
			DataCmd.Parameters.Add(new SqlParameter("@Webid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@cnName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@enName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Flag", SqlDbType.TinyInt,1));
			DataCmd.Parameters.Add(new SqlParameter("@SupperName", SqlDbType.VarChar,50));
			DataCmd.Parameters.Add(new SqlParameter("@DomainName", SqlDbType.VarChar,100));
			DataCmd.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			DataCmd.Parameters.Add(new SqlParameter("@LogoUrl", SqlDbType.VarChar,50));

			DataCmd.Parameters["@Webid"].Value = Webid;
			DataCmd.Parameters["@cnName"].Value = cnName;
			DataCmd.Parameters["@enName"].Value = enName;
			DataCmd.Parameters["@Flag"].Value = Flag;
			DataCmd.Parameters["@SupperName"].Value = SupperName;
			DataCmd.Parameters["@DomainName"].Value = DomainName;
			DataCmd.Parameters["@Orderid"].Value = Orderid;
			DataCmd.Parameters["@LogoUrl"].Value = LogoUrl;
			
			try {
				DataConn.Open();
				DataCmd.ExecuteNonQuery();
				DataConn.Close();
				return "1";
			} catch {
				DataConn.Close();
				return "0";
			}
		}
	}
}

/*
 * Back-office data access for the admin area, running on a Page so that file cleanup can map
 * site-relative paths through Server.MapPath. Nearly every method builds a fresh SqlConnection
 * from MyPub.ConnectionString and calls one stored procedure with typed parameters filled from
 * caller strings; SqlClient converts those strings only at execution time. List methods fill a
 * DataSet through a SqlDataAdapter and return the first table's DefaultView, while insert methods
 * return the new id from an output parameter and return "0" on any exception. The delete methods
 * first read file names through the MyData helper with inline SQL, remove uploaded files and
 * generated HTML pages from disk, and only then run the delete procedure, because the rows that
 * name those files would otherwise be gone. The three helper fields are the only state the class
 * holds, and methods that return a SqlDataReader leave its connection open until the caller closes
 * the reader.
 */
namespace DranoVio.Components
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.IO;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// 后台管理模块
	/// </summary>
	public class Offices : Page 
	{ 
		/// <summary>
		/// Source of the connection string; each stored-procedure method reads it again and opens
		/// its own connection, so no connection or transaction is shared between calls.
		/// </summary>
		private Publics MyPub = new Publics();
		/// <summary>
		/// Runs the inline SQL in the delete methods. Results of ReaderRow are null-checked and
		/// then read by column without calling Read, while results of ReaderRows are stepped with
		/// Read, and UpdateData runs a statement whose result is not used.
		/// </summary>
		private Database MyData = new Database();
		/// <summary>
		/// Used only by the person delete, to fetch the forum-sync flag for the person's sub-site.
		/// </summary>
		private Systems MySys = new Systems();

		/// <summary>
		/// 添加系统管理用户
		/// </summary>
		public string Security_Manage_Add(string Username, string Password, string Groupid, string Flag, string Setting)
		{
			// The new account id is returned as text through the @Secid output parameter. Any
			// exception from opening the connection, from converting Groupid or Flag, or from the
			// procedure itself collapses into the string "0", so a caller can only compare against
			// "0" and cannot tell which step failed.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Security_Manage_Add",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			// The size given for Int and TinyInt parameters has no effect, because fixed-size
			// types ignore Size; it matters only for the VarChar parameters, where it caps the
			// length sent.
			Myson.Parameters.Add(new SqlParameter("@Secid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 100));
			Myson.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 128));
			Myson.Parameters.Add(new SqlParameter("@Groupid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Flag", SqlDbType.TinyInt, 1));
			Myson.Parameters.Add(new SqlParameter("@Setting", SqlDbType.VarChar, 3000));
			// Setting Output is what lets the procedure hand back the id. If the procedure never
			// assigns @Secid, its Value is DBNull and ToString returns an empty string rather than
			// "0", so callers that check only for "0" would treat an empty string as success.
			Myson.Parameters["@Secid"].Direction = ParameterDirection.Output;
			Myson.Parameters["@Username"].Value = Username;
			Myson.Parameters["@Password"].Value = Password;
			// Groupid and Flag arrive as strings for Int and TinyInt parameters. Setting Value
			// does not convert them; conversion happens inside ExecuteNonQuery, so a value such as
			// "x", or a Flag of "300" (above the TinyInt range of 0 to 255), throws inside the try
			// and the method returns "0".
			Myson.Parameters["@Groupid"].Value = Groupid;
			Myson.Parameters["@Flag"].Value = Flag;
			Myson.Parameters["@Setting"].Value = Setting;
			
			try{
			Conn.Open();
			Myson.ExecuteNonQuery();
			Conn.Close();
			// Output parameter values are filled in once ExecuteNonQuery returns, so reading
			// @Secid after Conn.Close still sees the id the procedure set.
			return Myson.Parameters["@Secid"].Value.ToString ();
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// 读取系统管理用户的信息
		/// </summary>
		public SqlDataReader Security_Manage_Login(string Username)
		{
			// Returns a live reader rather than copied data, so the database connection stays open
			// for as long as the caller holds the reader. No try is present: an open failure or
			// procedure error reaches the caller as an exception.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Security_Manage_Login",Conn);
			Myson.CommandType =CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,100));
			Myson.Parameters["@Username"].Value = Username;
			Conn.Open();			
			// With CommandBehavior.CloseConnection, closing the returned reader also closes Conn.
			// That is the only way this connection is released, because the method keeps no
			// reference to it; a caller must close or dispose the reader even if it reads no rows.
			SqlDataReader MySdr=Myson.ExecuteReader(CommandBehavior.CloseConnection);
			return MySdr;
		}

		/// <summary>
		/// 修改系统管理用户登陆信息
		/// </summary>
		public void Security_Manage_LoginUpdate(string Username,string CookieValid,string LastIp)
		{
			// Records the login state for a user by name. The method returns nothing, and the
			// empty catch discards any failure, such as a non-numeric CookieValid failing its Int
			// conversion, so the caller gets no signal that the update did not happen.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Security_Manage_LoginUpdate",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,100));
			Myson.Parameters.Add(new SqlParameter("@CookieValid",SqlDbType.Int,4));
			// LastIp is limited to 20 characters by the parameter size, which is enough for dotted
			// IPv4 text but shorter than the longest IPv6 forms.
			Myson.Parameters.Add(new SqlParameter("@LastIp",SqlDbType.VarChar,20));
			Myson.Parameters["@Username"].Value = Username;
			Myson.Parameters["@CookieValid"].Value = CookieValid;
			Myson.Parameters["@LastIp"].Value = LastIp;
			
			try{
			Conn.Open();
			Myson.ExecuteNonQuery();
			Conn.Close();
			}
			catch{
			}

		}

		/// <summary>
		/// 验证系统管理用户是否有效
		/// </summary>
		public bool Security_Manage_Valid(string Username,string CookieValid)
		{
			// A user counts as valid when the procedure returns at least one row for this name and
			// cookie value; the row's contents are never read. There is no try here, so a
			// CookieValid that is not a number surfaces to the caller as an exception instead of
			// false.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Security_Manage_Valid",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,100));
			Myson.Parameters.Add(new SqlParameter("@CookieValid",SqlDbType.Int,4));
			Myson.Parameters["@Username"].Value = Username;
			Myson.Parameters["@CookieValid"].Value = CookieValid;
			Conn.Open();
			// The reader is opened without CloseConnection, so the reader and Conn are each closed
			// explicitly after the check below; both closes are needed to release the connection.
			SqlDataReader Smydr=Myson.ExecuteReader();		
			bool Mydr;
			// Only the first Read matters. One matching row or many both give true, and an empty
			// result gives false.
			if (Smydr.Read())
			{
				Mydr =true;
			}
			else
			{
				Mydr =false;
			}

			Smydr.Close();
			Conn.Close();
			return Mydr;
		}
		
		/// <summary>
		/// 修改系统管理用户
		/// </summary>
		public string Security_Manage_Update(string Secid,string Username,string Groupid,string Flag,string Setting)
		{
			// Updates name, group, flag and setting for the given Secid; the password is not among
			// the parameters and is left unchanged. The affected-row count from ExecuteNonQuery is
			// discarded, so "1" means only that no exception occurred. For example, a Secid that
			// matches no row still returns "1" unless the procedure itself raises an error.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Security_Manage_Update",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Secid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 100));
			Myson.Parameters.Add(new SqlParameter("@Groupid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Flag", SqlDbType.TinyInt, 1));
			Myson.Parameters.Add(new SqlParameter("@Setting", SqlDbType.VarChar, 3000));
			Myson.Parameters["@Secid"].Value = Secid;
			Myson.Parameters["@Username"].Value = Username;
			Myson.Parameters["@Groupid"].Value = Groupid;
			Myson.Parameters["@Flag"].Value = Flag;
			Myson.Parameters["@Setting"].Value = Setting;
			
			try{
			Conn.Open();
			Myson.ExecuteNonQuery();
			Conn.Close();
			// The string "1" signals success and "0" signals an exception, mirroring the text
			// codes returned by the insert methods.
			return "1";
			}
			catch
			{
				return "0";
			}		
		}

		/// <summary>
		/// 添加管理员日志
		/// </summary>
		public string Security_Log_Add(string Username, string Result, string ErrorPass, string OsType, string LoginIp)
		{
			// Writes one login-attempt record and returns its new id from @Mid, or "0" on any
			// exception. Result goes into a TinyInt, so it must be a numeric string from 0 to 255
			// or the call fails into the catch.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Security_Log_Add",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 100));
			Myson.Parameters.Add(new SqlParameter("@Result", SqlDbType.TinyInt,1));
			// ErrorPass gets up to 128 characters, the same width as the @Password parameter used
			// when adding an account.
			Myson.Parameters.Add(new SqlParameter("@ErrorPass", SqlDbType.VarChar,128));
			Myson.Parameters.Add(new SqlParameter("@OsType", SqlDbType.VarChar, 100));
			Myson.Parameters.Add(new SqlParameter("@LoginIp", SqlDbType.VarChar, 20));
			// As with @Secid above, an unassigned output value becomes an empty string after
			// ToString, not "0".
			Myson.Parameters["@Mid"].Direction = ParameterDirection.Output;
			Myson.Parameters["@Username"].Value = Username;
			Myson.Parameters["@Result"].Value = Result;
			Myson.Parameters["@ErrorPass"].Value = ErrorPass;
			Myson.Parameters["@OsType"].Value = OsType;
			Myson.Parameters["@LoginIp"].Value = LoginIp;
			
			try{
			Conn.Open();
			Myson.ExecuteNonQuery();
			Conn.Close();
			return Myson.Parameters["@Mid"].Value.ToString ();
			}
			catch
			{
				return "0";
			}
		}
		/// <summary>
		/// 读取管理员日志
		/// </summary>
		public DataView Security_Log_List()
		{
			// Takes no parameters and returns every row the procedure selects. Fill opens the
			// closed connection itself and closes it again afterwards, so no explicit Open or
			// Close is needed. There is no try: a database error propagates to the caller.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Security_Log_List",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			DataSet Mysd=new DataSet();
			// The table is named "Log", but the view is taken by position through Tables[0], which
			// is the first result set the procedure returns; a procedure returning several sets
			// would still give only the first.
			Myda.Fill(Mysd,"Log");
			// Disposing the adapter does not affect the returned data, because a filled DataSet
			// holds its rows in memory with no link to the connection.
			Myda.Dispose();
			// DefaultView lets a bound grid sort, filter or page the rows in memory without
			// querying again.
			return Mysd.Tables[0].DefaultView ;
		}
		
		
		/// <summary>
		/// 读取注册公司管理
		/// </summary>
		public DataView Offices_Company_All(string Subid)
		{
			// Reads the companies for one sub-site. Subid is a string passed to an Int parameter,
			// so a non-numeric value makes Fill throw, and with no try here the exception reaches
			// the caller.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Company_All",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Company");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取vip客户管理
		/// </summary>
		public DataView Offices_Company_Vip(string Subid)
		{
			// Same shape as the full company list; only the procedure differs, so any difference
			// between VIP and free listings lives in the procedures.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Company_Vip",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Company");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取免费客户管理
		/// </summary>
		public DataView Offices_Company_Free(string Subid)
		{
			// Same shape as the two lists above, calling the procedure for free company accounts.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Company_Free",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Company");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		
		/// <summary>
		/// 按条件读取公司管理
		/// </summary>
		public DataView Offices_Company_Search(string Trade,string Property,string Employee,string WorkPlace,
			string RegDate,string Key,string Subid)
		{
			// Filter values are sent as Int codes, and Key is free text up to 200 characters.
			// SqlClient binds stored-procedure parameters by name, so the order of these Add calls
			// does not need to match the procedure's declaration, but each name must match
			// exactly.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Company_Search",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Employee", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@RegDate", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar,200));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			// A non-numeric filter string such as an empty Trade fails the Int conversion inside
			// Fill; callers have to pass some numeric value even for filters they do not mean to
			// apply, and what that value means is decided in the procedure.
			Myda.SelectCommand.Parameters["@Trade"].Value = Trade;
			Myda.SelectCommand.Parameters["@Property"].Value = Property;
			Myda.SelectCommand.Parameters["@Employee"].Value = Employee;
			Myda.SelectCommand.Parameters["@WorkPlace"].Value =WorkPlace;
			Myda.SelectCommand.Parameters["@RegDate"].Value = RegDate;
			Myda.SelectCommand.Parameters["@Key"].Value = Key;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Company");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
	
		/// <summary>
		/// 删除公司客户
		/// </summary>
		public void Offices_Company_Delete(string Comid)
		{
			// Deletes one company in three steps: read the file names from its account row and
			// remove those files plus its generated page, remove the generated page of each of its
			// jobs, then run the delete procedure. The file steps must come first, because after
			// the procedure runs the rows naming these files are gone.
			int Id;
			// TryParse's result is ignored. For input such as "abc" or null, Id stays 0, so the
			// lookups below search Comid=0 and the page path becomes 0.html.
			int.TryParse(Comid,out Id);
			// Only Id's integer text is concatenated into the SQL, so the statement can carry
			// nothing but digits and an optional minus sign from the caller.
			string strSQL=("Select LogoUrl,CertUrl,VideoUrl,VideoPhotoUrl From [bst_Company_Account] Where Comid=")+Id.ToString() ;
			SqlDataReader sdr=MyData.ReaderRow(strSQL);
			string PhotoUrl,CertUrl,VideoUrl,VideoPhotoUrl;
			// A null reader means no account row was found. The file cleanup is then skipped, but
			// the job pages and the procedure below still run.
			if(sdr!=null)
			{
				PhotoUrl=sdr["LogoUrl"].ToString();
				CertUrl=sdr["CertUrl"].ToString();
				VideoUrl=sdr["VideoUrl"].ToString();
				VideoPhotoUrl=sdr["VideoPhotoUrl"].ToString();
				// Each stored file name is appended to a fixed upload folder. If the column is
				// empty, the path is the folder itself, and File.Exists returns false for
				// directories, so an empty column deletes nothing. The "../" is resolved against
				// the path of the current request, so these calls depend on being made while a
				// request is active.
				if (File.Exists (Server.MapPath ("../UploadFiles/Company/LogoFile/"+PhotoUrl)))
				File.Delete (Server.MapPath ("../UploadFiles/Company/LogoFile/"+PhotoUrl));
				if (File.Exists (Server.MapPath ("../UploadFiles/Company/CertFile/"+CertUrl)))
				File.Delete (Server.MapPath ("../UploadFiles/Company/CertFile/"+CertUrl));
				if (File.Exists (Server.MapPath ("../UploadFiles/Company/VideoFile/"+VideoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Company/VideoFile/"+VideoUrl));
				if (File.Exists (Server.MapPath ("../UploadFiles/Company/VideoPhotoFile/"+VideoPhotoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Company/VideoPhotoFile/"+VideoPhotoUrl));
				// Generated company pages are named after the id; for example, Comid 42 maps to
				// ../Html/Company/42.html.
				if(File.Exists(Server.MapPath("../Html/Company/"+Id.ToString()+".html")))
					File.Delete(Server.MapPath("../Html/Company/"+Id.ToString()+".html"));
				// The reader is closed inside the null check, which is the only branch where it
				// exists.
				sdr.Close ();
			}
			// This lookup runs whether or not the account row existed, and removes the generated
			// detail page for each job row still linked to the company.
			sdr=MyData.ReaderRows ("Select Jobid From [bst_Company_Job] Where Comid="+Id.ToString());
			while (sdr.Read ())
			{
				if(File.Exists(Server.MapPath("../Html/JobDetail/"+sdr["Jobid"].ToString()+".html")))
					File.Delete(Server.MapPath("../Html/JobDetail/"+sdr["Jobid"].ToString()+".html"));
			}
			// Closed before the delete procedure opens its own connection.
			sdr.Close ();
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_Company_Delete",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int,4));
			// The procedure receives the raw Comid string rather than Id. For "abc", the file
			// steps above worked with Id 0, but the Int conversion fails at execution and the
			// empty catch swallows it, so no row is removed and nothing is reported.
			Myson.Parameters["@Comid"].Value =Comid;
			try{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// 读取公司服务申请管理
		/// </summary>
		public DataView Offices_Company_ServiceApply(string Subid)
		{
			// Reads the service applications for a sub-site; same shape and error behaviour as the
			// company list.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Company_ServiceApply",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Company");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}

		/// <summary>
		/// 读取公司服务付款管理
		/// </summary>
		public DataView Offices_Company_ServicePay(string Subid)
		{
			// Reads the service payment records for a sub-site; a non-numeric Subid throws from
			// Fill to the caller.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Company_ServicePay",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Company");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取注册个人管理
		/// </summary>
		public DataView Offices_Person_All(string Subid)
		{
			// Reads the registered people for a sub-site, with the result table named "Person".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Person_All",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Person");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 删除个人
		/// </summary>
		public void Offices_Person_Delete(string Perid)
		{
			// Deletes one person. Their account row yields the photo and video files, the username
			// and the sub-site; the resume pages are removed and, if that sub-site syncs with the
			// forum, the forum user too, before the delete procedure runs.
			int Id;
			int.TryParse(Perid,out Id);
			// The inner join means a person with an account row but no matching basic row returns
			// no row. In that case no files, resume pages or forum user are removed, but the
			// delete procedure below still runs.
			string strSQL="Select a.Username,PhotoUrl,VideoUrl,VideoPhotoUrl,Subid From [bst_Person_Account] As a Inner Join [bst_Person_Basic] As b On a.Perid=b.Perid Where a.Perid="+Id.ToString () ;
			SqlDataReader sdr=MyData.ReaderRow(strSQL);
			string Username,PhotoUrl,VideoUrl,VideoPhotoUrl,Subid;
			if(sdr!=null)
			{
				Username=sdr["Username"].ToString();
				PhotoUrl=sdr["PhotoUrl"].ToString();
				VideoUrl=sdr["VideoUrl"].ToString();
				VideoPhotoUrl=sdr["VideoPhotoUrl"].ToString();
				Subid=sdr["Subid"].ToString();
				// Same rule as the company files: an empty column maps to the folder, File.Exists
				// is false for it, and nothing is deleted.
				if (File.Exists (Server.MapPath ("../UploadFiles/Person/PhotoFile/"+PhotoUrl)))
				File.Delete (Server.MapPath ("../UploadFiles/Person/PhotoFile/"+PhotoUrl));
				if (File.Exists (Server.MapPath ("../UploadFiles/Person/VideoFile/"+VideoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Person/VideoFile/"+VideoUrl));
				if (File.Exists (Server.MapPath ("../UploadFiles/Person/VideoPhotoFile/"+VideoPhotoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Person/VideoPhotoFile/"+VideoPhotoUrl));
				// Unlike the company delete, the generated resume pages are removed only when the
				// person row was found, because this lookup sits inside the null check.
				SqlDataReader sdr1 =MyData.ReaderRows ("Select Resid From [bst_Person_Resume] Where Perid="+Id.ToString());
				while (sdr1.Read ())
				{
					if(File.Exists(Server.MapPath("../Html/Resume/"+sdr1["Resid"].ToString()+".html")))
						File.Delete(Server.MapPath("../Html/Resume/"+sdr1["Resid"].ToString()+".html"));
				}
				sdr1.Close ();
				
				// The flag is looked up for the person's own Subid, so sub-sites can differ. Only
				// the exact string "1" triggers the forum deletion; "0", "" or any other value
				// skips it.
				string Bbsflag=MySys.System_Parameter_BbsFlag (Subid.ToString ());
				if (Bbsflag=="1")
				{
					Discuz_User MyUser =new Discuz_User() ;
					// Username comes from the joined account row read above, so the forum user
					// removed is the one matching this account's username.
					MyUser.Delete (Username);	// 同步删除论坛相应用户
				}
				// This reader stays open across the resume loop and the forum call, and is closed
				// only after both.
				sdr.Close ();
			}
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_Person_Delete",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int,4));
			Myson.Parameters["@Perid"].Value =Perid;
			try{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
				
			}
		}
		/// <summary>
		/// 读取推荐个人管理
		/// </summary>
		public DataView Offices_Person_Advance(string Subid)
		{
			// Reads the recommended-person entries for a sub-site; the delete for these entries is
			// the method below.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Person_Advance",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Person");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 删除推荐个人
		/// </summary>
		public void Offices_Person_AdvanceDelete(string Advid)
		{
			// Removes a recommended-person entry without a stored procedure: it deletes the
			// generated page, then runs an inline DELETE through MyData. For an unparsable Advid,
			// Id is 0, so the targets are 0.html and the row with Advid 0.
			int Id;
			int.TryParse(Advid,out Id);
			if(File.Exists(Server.MapPath("../Html/AdvancePerson/"+Id.ToString()+".html")))
				File.Delete(Server.MapPath("../Html/AdvancePerson/"+Id.ToString()+".html")); 
			// No try is present here, so what happens when this statement fails depends on
			// UpdateData.
			MyData.UpdateData ("Delete [bst_Person_Advance] Where Advid="+Id.ToString ());
		}
		/// <summary>
		/// 按条件读取个人管理
		/// </summary>
		public DataView Offices_Person_Search(string WorkPlace,string Sex,string Degree,string RegDate,string Key
			,string Subid)
		{
			// Person search filters are sent as Int codes, and Key as text up to 200 characters;
			// parameters are bound by name.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Person_Search",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Sex", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Degree", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@RegDate", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar,200));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			Myda.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			Myda.SelectCommand.Parameters["@Sex"].Value = Sex;
			Myda.SelectCommand.Parameters["@Degree"].Value =Degree;
			Myda.SelectCommand.Parameters["@RegDate"].Value = RegDate;
			Myda.SelectCommand.Parameters["@Key"].Value = Key;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Person");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}

		/// <summary>
		/// 读取个人简历管理
		/// </summary>
		public DataView Offices_Person_Resume(string Subid)
		{
			// Reads resume rows for a sub-site into a table named "Resume".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Person_Resume",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Resume");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 删除简历
		/// </summary>
		public void Offices_Person_ResumeDelete(string Resid)
		{
			// Here the && short-circuit means the page is deleted only when Resid parses. This
			// differs from the other deletes, which fall back to Id 0 and still touch 0.html.
			int Id;
			if(int.TryParse(Resid,out Id) && File.Exists(Server.MapPath("../Html/Resume/"+Id.ToString()+".html")))
				File.Delete(Server.MapPath("../Html/Resume/"+Id.ToString()+".html")); 
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_Person_ResumeDelete",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int,4));
			// As in the other deletes, the raw string goes to the Int parameter, and a conversion
			// failure on execute is swallowed by the empty catch.
			Myson.Parameters["@Resid"].Value =Resid;
			try{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
				
			}

		}
		/// <summary>
		/// 按条件读取个人简历管理
		/// </summary>
		public DataView Offices_Person_ResumeSearch(string JobType
			,string WishWorkPlace,string Trade,string JobProperty,string Degree,string WorkYears
			,string Sex,string MinAge,string MaxAge,string Language,string VisitState
			,string PublishDate,string Key,string Subid)
			{
				// Unlike the company search, JobType, WishWorkPlace and Trade are VarChar(60), so
				// they can carry text or lists and are interpreted by the procedure. The remaining
				// filters are Int. Binding by name is why @PublishDate and @VisitState can be
				// added in a different order from the method's arguments.
				SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
				SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Person_ResumeSearch",Conn);
				Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar,60));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@WishWorkPlace", SqlDbType.VarChar,60));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.VarChar,60));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@Degree", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@WorkYears", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@Sex", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@MinAge", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@MaxAge", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@Language", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@VisitState", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar,200));
				Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
				Myda.SelectCommand.Parameters["@JobType"].Value = JobType;
				Myda.SelectCommand.Parameters["@WishWorkPlace"].Value = WishWorkPlace;
				Myda.SelectCommand.Parameters["@Trade"].Value = Trade;
				Myda.SelectCommand.Parameters["@JobProperty"].Value =JobProperty;
				Myda.SelectCommand.Parameters["@Degree"].Value = Degree;
				Myda.SelectCommand.Parameters["@WorkYears"].Value = WorkYears;
				Myda.SelectCommand.Parameters["@Sex"].Value = Sex;
				Myda.SelectCommand.Parameters["@MinAge"].Value = MinAge;
				Myda.SelectCommand.Parameters["@MaxAge"].Value = MaxAge;
				Myda.SelectCommand.Parameters["@Language"].Value = Language;
				Myda.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
				Myda.SelectCommand.Parameters["@VisitState"].Value = VisitState;
				Myda.SelectCommand.Parameters["@Key"].Value = Key;
				Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
				DataSet Mysd=new DataSet();
				Myda.Fill(Mysd,"ResumeList");
				Myda.Dispose();
				// Fill returns the connection to the closed state it found, so this Close has
				// nothing left to close.
				Conn.Close();
				return Mysd.Tables[0].DefaultView;
			}

		/// <summary>
		/// 读取个人留言管理
		/// </summary>
		public DataView Offices_Person_Showme(string Subid)
		{
			// Reads the person message records for a sub-site into a table named "Person".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Person_Showme",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Person");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 读取校园招聘会管理
		/// </summary>
		public DataView Offices_Campus_All(string Subid)
		{
			// Reads the campus accounts for a sub-site; there is no try here, so errors reach the
			// caller.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Campus_All",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Campus");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取vip校园招聘会管理
		/// </summary>
		public DataView Offices_Campus_Vip(string Subid)
		{
			// Same shape as the campus list, calling the VIP procedure.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Campus_Vip",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Campus");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取免费校园招聘会管理
		/// </summary>
		public DataView Offices_Campus_Free(string Subid)
		{
			// Same shape as the campus list, calling the procedure for free accounts.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Campus_Free",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Campus");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 按条件读取校园招聘会管理
		/// </summary>
		public DataView Offices_Campus_Search(string Property,string WorkPlace,
			string RegDate,string Key,string Subid)
		{
			// Property, WorkPlace and RegDate are Int codes and Key is text up to 200 characters;
			// a non-numeric code makes Fill throw to the caller.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Campus_Search",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@RegDate", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar,200));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			Myda.SelectCommand.Parameters["@Property"].Value = Property;
			Myda.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			Myda.SelectCommand.Parameters["@RegDate"].Value = RegDate;
			Myda.SelectCommand.Parameters["@Key"].Value = Key;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Campus");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 删除校园客户
		/// </summary>
		public void Offices_Campus_Delete(string Camid)
		{
			// Deletes one campus account. It removes the logo, then every student photo, then
			// every information picture, and then runs the delete procedure. The student and
			// information lookups run even when no account row was found.
			int Id;
			int.TryParse(Camid,out Id);
			string strSQL="Select LogoUrl From [bst_Campus_Account] Where Camid="+Id.ToString () ;
			SqlDataReader sdr=MyData.ReaderRow(strSQL);
			string LogoUrl,PhotoUrl,PictureUrl;
			if(sdr!=null)
			{
				LogoUrl=sdr["LogoUrl"].ToString();
				// An empty LogoUrl maps to the folder itself, for which File.Exists is false, so
				// nothing is deleted.
				if (File.Exists (Server.MapPath ("../UploadFiles/Campus/LogoFile/"+LogoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Campus/LogoFile/"+LogoUrl));
				sdr.Close ();
			}
			strSQL=("Select PhotoUrl From [bst_Campus_Student] Where Camid=")+Id.ToString() ;
			// The reader variable is reused, which is safe only because the account reader was
			// closed inside the branch above.
			sdr=MyData.ReaderRows(strSQL);
			while (sdr.Read ())
			{
				PhotoUrl=sdr["PhotoUrl"].ToString();
				if (File.Exists (Server.MapPath ("../UploadFiles/Campus/StudentFile/"+PhotoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Campus/StudentFile/"+PhotoUrl));
			}
			sdr.Close ();
			// Information pictures live in their own folder, InfoFile, separate from the student
			// photos.
			strSQL=("Select PictureUrl From [bst_Campus_Information] Where Camid=")+Id.ToString() ;
			sdr=MyData.ReaderRows(strSQL);
			while (sdr.Read ())
			{
				PictureUrl=sdr["PictureUrl"].ToString();
				if (File.Exists (Server.MapPath ("../UploadFiles/Campus/InfoFile/"+PictureUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Campus/InfoFile/"+PictureUrl));
			}
			sdr.Close ();
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_Campus_Delete",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Camid", SqlDbType.Int,4));
			// The raw Camid string goes to the procedure, and its conversion failures are
			// swallowed by the empty catch.
			Myson.Parameters["@Camid"].Value =Camid;
			try{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// 读取校园大学生管理
		/// </summary>
		public DataView Offices_Campus_Student(string Subid)
		{
			// Reads the student records for a sub-site into a table named "Student".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Campus_Student",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Student");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		
		/// <summary>
		/// 读取校园资讯管理
		/// </summary>
		public DataView Offices_Campus_Info(string Subid)
		{
			// Reads campus information rows for a sub-site into a table named "Info".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Campus_Info",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Info");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}

		/// <summary>
		/// 读取培训学校管理
		/// </summary>
		public DataView Offices_Train_All(string Subid)
		{
			// Reads the training-school accounts for a sub-site; same shape as the other list
			// methods.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Train_All",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Train");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取vip培训学校管理
		/// </summary>
		public DataView Offices_Train_Vip(string Subid)
		{
			// Same shape as the training-school list, calling the VIP procedure.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Train_Vip",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Train");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取免费培训学校管理
		/// </summary>
		public DataView Offices_Train_Free(string Subid)
		{
			// Same shape as the training-school list, calling the procedure for free accounts.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Train_Free",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Train");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 按条件读取培训学校管理
		/// </summary>
		public DataView Offices_Train_Search(string Property,string WorkPlace,
			string RegDate,string Key,string Subid)
		{
			// Same parameter set and types as the campus search, against the training-school
			// procedure.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Train_Search",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@RegDate", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar,200));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			Myda.SelectCommand.Parameters["@Property"].Value = Property;
			Myda.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			Myda.SelectCommand.Parameters["@RegDate"].Value = RegDate;
			Myda.SelectCommand.Parameters["@Key"].Value = Key;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Train");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		
		/// <summary>
		/// 删除培训学校
		/// </summary>
		public void Offices_Train_Delete(string Traid)
		{
			// Deletes a training school in the same order as the campus delete: logo, then lesson
			// pictures, then teacher photos, and finally the procedure. File names must be read
			// before the procedure removes the rows.
			int Id;
			int.TryParse(Traid,out Id);
			string strSQL="Select LogoUrl From [bst_Train_Account] Where Traid="+Id.ToString () ;
			SqlDataReader sdr=MyData.ReaderRow(strSQL);
			string LogoUrl,PhotoUrl,PictureUrl;
			if(sdr!=null)
			{
				LogoUrl=sdr["LogoUrl"].ToString();
				if (File.Exists (Server.MapPath ("../UploadFiles/Train/LogoFile/"+LogoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Train/LogoFile/"+LogoUrl));
				sdr.Close ();
			}
			// Lesson pictures are read from the lesson table and removed from LessonFile; this
			// step runs even when the account row was absent.
			strSQL=("Select PictureUrl From [bst_Train_Lesson] Where Traid=")+Id.ToString() ;
			sdr=MyData.ReaderRows(strSQL);
			while (sdr.Read ())
			{
				PictureUrl=sdr["PictureUrl"].ToString();
				if (File.Exists (Server.MapPath ("../UploadFiles/Train/LessonFile/"+PictureUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Train/LessonFile/"+PictureUrl));
			}
			sdr.Close ();
			// Teacher photos are removed from TeacherFile, one per row returned.
			strSQL=("Select PhotoUrl From [bst_Train_Teacher] Where Traid=")+Id.ToString() ;
			sdr=MyData.ReaderRows(strSQL);
			while (sdr.Read ())
			{
				PhotoUrl=sdr["PhotoUrl"].ToString();
				if (File.Exists (Server.MapPath ("../UploadFiles/Train/TeacherFile/"+PhotoUrl)))
					File.Delete (Server.MapPath ("../UploadFiles/Train/TeacherFile/"+PhotoUrl));
			}
			sdr.Close ();
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_Train_Delete",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int,4));
			// The raw Traid string goes to the procedure; failures are swallowed.
			Myson.Parameters["@Traid"].Value =Traid;
			try{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// 读取培训课程管理
		/// </summary>
		public DataView Offices_Train_Lesson(string Subid)
		{
			// Reads lesson rows for a sub-site into a table named "Lesson".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Train_Lesson",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Lesson");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}

		/// <summary>
		/// 读取培训讲师管理
		/// </summary>
		public DataView Offices_Train_Teacher(string Subid)
		{
			// Reads teacher rows for a sub-site into a table named "Teacher".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Train_Teacher",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Teacher");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取培训课程资料下载
		/// </summary>
		public DataView Offices_Train_Download(string Subid)
		{
			// Reads the download rows for a sub-site into a table named "Download".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Train_Download",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Download");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取视频招聘管理
		/// </summary>
		public DataView Offices_Job_All(string Subid)
		{
			// Reads the job rows for a sub-site into a table named "Job".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Job_All",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Job");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 按条件读取视频招聘管理
		/// </summary>
		public DataView Offices_Job_Search(string JobType,string WorkPlace,string Trade
			,string JobProperty,string PublishDate
			,string Key,string Subid)
		{
			// In this search Trade is an Int, whereas the resume search sends Trade as
			// VarChar(60). A caller reusing one filter value for both searches must therefore pass
			// a numeric string here.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Job_Search",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar,60));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar,60));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar,200));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@JobType"].Value = JobType;
			Myda.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			Myda.SelectCommand.Parameters["@Trade"].Value = Trade;
			Myda.SelectCommand.Parameters["@JobProperty"].Value =JobProperty;
			Myda.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
			Myda.SelectCommand.Parameters["@Key"].Value = Key;
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"JobList");
			Myda.Dispose();
			// As in the resume search, Fill has already returned the connection to closed.
			Conn.Close();
			return Mysd.Tables[0].DefaultView;
		}

		/// <summary>
		/// 自动搜索招聘职位
		/// </summary>
		public DataView Offices_Job_Auto(string Provinceid,string Title,string Tradeid,string Placeid,string JobType,string JobPayType,string Degreeid,string Sex,string AddDate,string Keyword,string Subid)
		{
			// Every parameter here, including Subid, is VarChar(200), so SqlClient performs no
			// numeric conversion and how each value is parsed is left to the procedure. Add
			// returns the parameter it added, which is why Value can be set in the same statement.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Job_Auto",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Provinceid", SqlDbType.VarChar,200)).Value = Provinceid;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Title", SqlDbType.VarChar,200)).Value = Title;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Tradeid", SqlDbType.VarChar,200)).Value = Tradeid;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Placeid", SqlDbType.VarChar,200)).Value = Placeid;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar,200)).Value = JobType;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@JobPayType", SqlDbType.VarChar,200)).Value = JobPayType;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Degreeid", SqlDbType.VarChar,200)).Value = Degreeid;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Sex", SqlDbType.VarChar,200)).Value = Sex;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@AddDate", SqlDbType.VarChar,200)).Value = AddDate;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Keyword", SqlDbType.VarChar,200)).Value = Keyword;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.VarChar,200)).Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"JobList");
			Myda.Dispose();
			Conn.Close();
			return Mysd.Tables[0].DefaultView;
		}

		/// <summary>
		/// 删除招聘职位
		/// </summary>
		public void Offices_Job_Delete(string Jobid)
		{
			int Id;
			int.TryParse(Jobid,out Id);
			// Looks up the video room linked to this job. If there is one, its folder is removed
			// before the job page and the database row.
			SqlDataReader sdr=MyData.ReaderRow("Select Mid From [bst_Video_Room] Where Jobid="+Id.ToString ());
			string Mid,File_Path;
			if(sdr!=null)
			{
				Mid=sdr["Mid"].ToString();
				File_Path="";
				// The room root path is always read from the parameter row with Subid 0, whatever
				// sub-site the job belongs to.
				string strSQL="Select VideoRoomPath From [bst_System_Parameter] Where Subid=0";
				SqlDataReader sdr1=MyData.ReaderRow(strSQL);
				if(sdr1!=null)
				{
					// Plain concatenation with no separator: a VideoRoomPath of "D:\Rooms\" and a
					// Mid of "15" give "D:\Rooms\15", so the stored path must end with a
					// backslash. If no parameter row exists, File_Path stays empty.
					File_Path =sdr1["VideoRoomPath"].ToString ()+Mid.ToString ();
					sdr1.Close ();
				}
				// main.asc is deleted first because Directory.Delete without the recursive flag
				// removes only an empty directory. Any other file left in the room folder makes it
				// throw an IOException, and that call has no try around it.
				if(File.Exists (File_Path+"\\main.asc"))
					File.Delete (File_Path+"\\main.asc");
				if(Directory.Exists (File_Path))
					Directory.Delete (File_Path);
				sdr.Close ();
			}
			// The job's generated page is removed whether or not a video room existed; for
			// example, Jobid 7 maps to ../Html/JobDetail/7.html.
			if(File.Exists(Server.MapPath("../Html/JobDetail/"+Id.ToString()+".html")))
				File.Delete(Server.MapPath("../Html/JobDetail/"+Id.ToString()+".html"));
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_Job_Delete",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int,4));
			// The raw Jobid string is passed, and any conversion or procedure failure is swallowed
			// by the empty catch.
			Myson.Parameters["@Jobid"].Value =Jobid;
			try{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
				
			}
		}
		/// <summary>
		/// 读取兼职职位管理
		/// </summary>
		public DataView Offices_Plurality_JobAll(string Subid)
		{
			// Reads part-time job rows for a sub-site into a table named "Plurality".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Plurality_JobAll",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Plurality");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取兼职个人管理
		/// </summary>
		public DataView Offices_Plurality_PersonAll(string Subid)
		{
			// Reads part-time person rows for a sub-site; same shape as above.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_Plurality_PersonAll",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Plurality");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 读取友情链接
		/// </summary>
		public DataView Offices_FriendLink_All(string Subid,string Classid)
		{
			// Classid is a TinyInt, so values must be numeric strings from 0 to 255, or Fill
			// throws to the caller.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Offices_FriendLink_All",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Classid", SqlDbType.TinyInt,1));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			Myda.SelectCommand.Parameters["@Classid"].Value = Classid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Link");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 添加友情链接
		/// </summary>
		public void Offices_FriendLink_Add(string Subid, string LinkName,string WebUrl,
											string Classid,string LogoFile,string Style,string Flag,string OrderNum)
		{
			// Inserts a link and returns nothing. Unlike the other add methods, there is no output
			// id and no status string, so a failed insert is invisible to the caller.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_FriendLink_Add",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@LinkName", SqlDbType.VarChar,150));
			Myson.Parameters.Add(new SqlParameter("@WebUrl", SqlDbType.VarChar,150));
			Myson.Parameters.Add(new SqlParameter("@Classid", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@LogoFile", SqlDbType.VarChar,50));
			// Style, Flag and Classid share the TinyInt range of 0 to 255, and OrderNum is a full
			// Int.
			Myson.Parameters.Add(new SqlParameter("@Style", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@Flag", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@OrderNum", SqlDbType.Int,4));
			Myson.Parameters["@Subid"].Value = Subid;
			Myson.Parameters["@LinkName"].Value = LinkName;
			Myson.Parameters["@WebUrl"].Value = WebUrl;
			Myson.Parameters["@Classid"].Value = Classid;
			Myson.Parameters["@LogoFile"].Value = LogoFile;
			Myson.Parameters["@Style"].Value =Style;
			Myson.Parameters["@Flag"].Value = Flag;
			Myson.Parameters["@OrderNum"].Value = OrderNum;
			try
			{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
			}
		}
		/// <summary>
		/// 读取友情链接信息
		/// </summary>
		public SqlDataReader Offices_FriendLink_Read(string Mid)
		{
			// Like the admin login read, this returns an open reader bound with CloseConnection,
			// so the caller must close it to free the connection.
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_FriendLink_Read",Conn);
			Myson.CommandType =CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			Myson.Parameters["@Mid"].Value = Mid;
			Conn.Open();			
			SqlDataReader MySdr=Myson.ExecuteReader(CommandBehavior.CloseConnection);
			return MySdr;
		}
		/// <summary>
		/// 更新友情链接
		/// </summary>
		public void Offices_FriendLink_Update(string Mid,string LinkName,string WebUrl,
			string LogoFile,string Style,string Flag,string OrderNum)
		{
			// Updates a link by Mid. Subid and Classid are not parameters here, so a link cannot
			// be moved to another sub-site or class through this method.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_FriendLink_Update",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@LinkName", SqlDbType.VarChar,150));
			Myson.Parameters.Add(new SqlParameter("@WebUrl", SqlDbType.VarChar,150));
			Myson.Parameters.Add(new SqlParameter("@LogoFile", SqlDbType.VarChar,50));
			Myson.Parameters.Add(new SqlParameter("@Style", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@Flag", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@OrderNum", SqlDbType.Int,4));
			Myson.Parameters["@Mid"].Value = Mid;
			Myson.Parameters["@LinkName"].Value = LinkName;
			Myson.Parameters["@WebUrl"].Value = WebUrl;
			Myson.Parameters["@LogoFile"].Value =LogoFile;
			Myson.Parameters["@Style"].Value = Style;
			Myson.Parameters["@Flag"].Value = Flag;
			Myson.Parameters["@OrderNum"].Value = OrderNum;
			try
			{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
			}
			catch
			{
			}
		}
		/// <summary>
		/// 添加反馈信息
		/// </summary>
		public string Other_Feedback_Add(string Realname,string Phone,string Email,string QQ,
										string Typeid,string Memo,string Subid)
		{
			// Stores one feedback entry and returns its id from @Mid, or "0" when anything throws,
			// for example a non-numeric Typeid or Subid.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Other_Feedback_Add",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Realname", SqlDbType.VarChar,100));
			Myson.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar,50));
			Myson.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar,100));
			Myson.Parameters.Add(new SqlParameter("@QQ", SqlDbType.VarChar,100));
			Myson.Parameters.Add(new SqlParameter("@Typeid", SqlDbType.Int,4));
			// Memo is capped at 2000 characters by the parameter size.
			Myson.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar,2000));
			Myson.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myson.Parameters["@Mid"].Direction = ParameterDirection.Output;
			Myson.Parameters["@Realname"].Value = Realname;
			Myson.Parameters["@Phone"].Value = Phone;
			Myson.Parameters["@Email"].Value =Email;
			Myson.Parameters["@QQ"].Value = QQ;
			Myson.Parameters["@Typeid"].Value = Typeid;
			Myson.Parameters["@Memo"].Value = Memo;
			Myson.Parameters["@Subid"].Value = Subid;
			try
			{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
				return Myson.Parameters["@Mid"].Value.ToString ();
			}
			catch
			{
				return "0";
			}
		}
		/// <summary>
		/// 读取反馈信息
		/// </summary>
		public DataView Other_Feedback_List(string Subid)
		{
			// Reads feedback rows for a sub-site into a table named "Feedback".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Other_Feedback_List",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Feedback");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 添加广告
		/// </summary>
		public string Other_Ads_Add(string AdName,string Pageid,string AdUrl,string AdWidth,
									string AdHeight,string AdFile,string BeginDate,string EndDate,
									string Orderid,string Subid)
		{
			// Adds an ad and returns its new id, or "0" on any failure. BeginDate and EndDate are
			// strings converted to SmallDateTime at execution; text that cannot be parsed, or
			// falls outside the SmallDateTime range, ends in the catch. Accepted values keep
			// precision only to the minute.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Other_Ads_Add",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdName", SqlDbType.VarChar,100));
			Myson.Parameters.Add(new SqlParameter("@Pageid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdUrl", SqlDbType.VarChar,200));
			// Width and height are sent as Int, so strings such as "468px" fail the conversion and
			// the method returns "0".
			Myson.Parameters.Add(new SqlParameter("@AdWidth", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdHeight", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdFile", SqlDbType.VarChar,50));
			Myson.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.SmallDateTime,4));
			Myson.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.SmallDateTime,4));
			Myson.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myson.Parameters["@Mid"].Direction = ParameterDirection.Output;
			Myson.Parameters["@AdName"].Value = AdName;
			Myson.Parameters["@Pageid"].Value = Pageid;
			Myson.Parameters["@AdUrl"].Value = AdUrl;
			Myson.Parameters["@AdWidth"].Value = AdWidth;
			Myson.Parameters["@AdHeight"].Value =AdHeight;
			Myson.Parameters["@AdFile"].Value = AdFile;
			Myson.Parameters["@BeginDate"].Value = BeginDate;
			Myson.Parameters["@EndDate"].Value = EndDate;
			Myson.Parameters["@Orderid"].Value = Orderid;
			Myson.Parameters["@Subid"].Value = Subid;
			try
			{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
				return Myson.Parameters["@Mid"].Value.ToString ();
			}
			catch
			{
				return "0";
			}
		}
		/// <summary>
		/// 读取广告
		/// </summary>
		public DataView Other_Ads_List(string Subid)
		{
			// Reads ad rows for a sub-site into a table named "Ads".
			SqlConnection Conn=new SqlConnection(MyPub.ConnectionString.ToString());
			SqlDataAdapter Myda= new SqlDataAdapter("bsp_Other_Ads_List",Conn);
			Myda.SelectCommand.CommandType = CommandType.StoredProcedure;
			Myda.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			Myda.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet Mysd=new DataSet();
			Myda.Fill(Mysd,"Ads");
			Myda.Dispose();
			return Mysd.Tables[0].DefaultView ;
		}
		/// <summary>
		/// 更新广告
		/// </summary>
		public string Other_Ads_Update(string Mid, string AdName,string Pageid,string AdUrl,string AdWidth,
										string AdHeight,string AdFile,string BeginDate,
										string EndDate,string Orderid)
		{
			// Updates an ad by Mid and returns "1" or "0" as Security_Manage_Update does. Subid is
			// not a parameter, so an ad stays on its original sub-site.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Other_Ads_Update",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdName", SqlDbType.VarChar,100));
			Myson.Parameters.Add(new SqlParameter("@Pageid", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdUrl", SqlDbType.VarChar,200));
			Myson.Parameters.Add(new SqlParameter("@AdWidth", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdHeight", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AdFile", SqlDbType.VarChar,50));
			Myson.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.SmallDateTime,4));
			Myson.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.SmallDateTime,4));
			Myson.Parameters.Add(new SqlParameter("@Orderid", SqlDbType.Int,4));
			Myson.Parameters["@Mid"].Value = Mid;
			Myson.Parameters["@AdName"].Value = AdName;
			Myson.Parameters["@Pageid"].Value = Pageid;
			Myson.Parameters["@AdUrl"].Value =AdUrl;
			Myson.Parameters["@AdWidth"].Value = AdWidth;
			Myson.Parameters["@AdHeight"].Value = AdHeight;
			Myson.Parameters["@AdFile"].Value = AdFile;
			Myson.Parameters["@BeginDate"].Value = BeginDate;
			Myson.Parameters["@EndDate"].Value = EndDate;
			Myson.Parameters["@Orderid"].Value = Orderid;
			try
			{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
				return "1";
			}
			catch
			{
				return "0";
			}
		}
	
	
		/// <summary>
		/// 添加公司
		/// </summary>
		public string Offices_Collection_CompanyAdd(string Email,string CompanyName,
			string Licence,string Trade,string Property,string Employee,string CompanyMemo,
			string Linkman,string Gender,string LinkmanJob,string Phone,string Fax,
			string PhoneKeep,string EmailKeep,string LocusArea,string LocusCity,
			string Address,string PostCode,string WebSite,string ExistDate,string ClientIp,string BeginDate,
			string EndDate,string UserSetting,string JobNum,string ResumeNum,string AutoReplySubject,
			string AutoReplyBody,string Subid)
		{
			// Creates a company account from collected data in a single procedure call and returns
			// the new Comid, or "0" if any conversion or the procedure fails. Because so many
			// typed parameters are involved, a single bad value, such as a non-numeric Trade,
			// makes the whole insert return "0" with no hint of which field caused it.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_Offices_Collection_CompanyAdd",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int,4));
			// ==========  Account Info ==========
			Myson.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar,100));
			// ==========  Basic Info ==========
			Myson.Parameters.Add(new SqlParameter("@CompanyName", SqlDbType.VarChar,200));
			Myson.Parameters.Add(new SqlParameter("@Licence", SqlDbType.VarChar,30));
			Myson.Parameters.Add(new SqlParameter("@Trade", SqlDbType.Int,4));
			// Property, Gender, PhoneKeep and EmailKeep are TinyInt, limited to 0 to 255; Employee
			// is SmallInt, so a value above 32767 fails its conversion.
			Myson.Parameters.Add(new SqlParameter("@Property", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@Employee", SqlDbType.SmallInt,2));
			Myson.Parameters.Add(new SqlParameter("@CompanyMemo", SqlDbType.VarChar,4000));
			Myson.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar,60));
			Myson.Parameters.Add(new SqlParameter("@Gender", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@LinkmanJob", SqlDbType.VarChar,60));
			Myson.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar,30));
			Myson.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar,30));
			Myson.Parameters.Add(new SqlParameter("@PhoneKeep", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@EmailKeep", SqlDbType.TinyInt,1));
			Myson.Parameters.Add(new SqlParameter("@LocusArea", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@LocusCity", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar,200));
			// PostCode is a fixed-length Char(6), and the parameter size caps the value at six
			// characters.
			Myson.Parameters.Add(new SqlParameter("@PostCode", SqlDbType.Char,6));
			Myson.Parameters.Add(new SqlParameter("@WebSite", SqlDbType.VarChar,150));
			// ExistDate is plain VarChar(10), unlike BeginDate and EndDate just below, which are
			// DateTime and are parsed by SqlClient at execution.
			Myson.Parameters.Add(new SqlParameter("@ExistDate", SqlDbType.VarChar,10));
			Myson.Parameters.Add(new SqlParameter("@ClientIp", SqlDbType.VarChar,20));
			Myson.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.DateTime,8));
			Myson.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.DateTime,8));
			// ==========  Service Info ==========
			Myson.Parameters.Add(new SqlParameter("@UserSetting", SqlDbType.VarChar,300));
			Myson.Parameters.Add(new SqlParameter("@JobNum", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@ResumeNum", SqlDbType.Int,4));
			Myson.Parameters.Add(new SqlParameter("@AutoReplySubject", SqlDbType.VarChar,200));
			Myson.Parameters.Add(new SqlParameter("@AutoReplyBody", SqlDbType.VarChar,1000));
			Myson.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));
			// As with the other inserts, an unassigned output yields an empty string after
			// ToString instead of "0".
			Myson.Parameters["@Comid"].Direction = ParameterDirection.Output;
			// ==========  Account Info ==========
			Myson.Parameters["@Email"].Value = Email;
			// ==========  Basic Info ==========
			Myson.Parameters["@CompanyName"].Value =CompanyName;
			Myson.Parameters["@Licence"].Value = Licence;
			Myson.Parameters["@Trade"].Value = Trade;
			Myson.Parameters["@Property"].Value = Property;
			Myson.Parameters["@Employee"].Value = Employee;
			Myson.Parameters["@CompanyMemo"].Value = CompanyMemo;
			Myson.Parameters["@Linkman"].Value =Linkman;
			Myson.Parameters["@Gender"].Value =Gender;
			Myson.Parameters["@LinkmanJob"].Value = LinkmanJob;
			Myson.Parameters["@Phone"].Value = Phone;
			Myson.Parameters["@Fax"].Value = Fax;
			Myson.Parameters["@PhoneKeep"].Value = PhoneKeep;
			Myson.Parameters["@EmailKeep"].Value = EmailKeep;
			Myson.Parameters["@LocusArea"].Value = LocusArea;
			Myson.Parameters["@LocusCity"].Value = LocusCity;
			Myson.Parameters["@Address"].Value = Address;
			Myson.Parameters["@PostCode"].Value = PostCode;
			Myson.Parameters["@WebSite"].Value = WebSite;
			Myson.Parameters["@ExistDate"].Value = ExistDate;
			Myson.Parameters["@ClientIp"].Value = ClientIp;
			Myson.Parameters["@BeginDate"].Value = BeginDate;
			Myson.Parameters["@EndDate"].Value = EndDate;
			// ==========  Service Info ==========
			Myson.Parameters["@UserSetting"].Value=UserSetting;
			Myson.Parameters["@JobNum"].Value=JobNum;
			Myson.Parameters["@ResumeNum"].Value=ResumeNum;
			Myson.Parameters["@AutoReplySubject"].Value=AutoReplySubject;
			Myson.Parameters["@AutoReplyBody"].Value=AutoReplyBody;
			Myson.Parameters["@Subid"].Value = Subid;
			try
			{
				Conn.Open();
				Myson.ExecuteNonQuery();
				Conn.Close();
				return Myson.Parameters["@Comid"].Value.ToString ();
			}
			catch
			{
				return "0";
			}
		}
		
		/// <summary>
		/// 二级域名权限判断
		/// </summary>
		public bool System_Subweb_Valid(string SupperName,string Webid)
		{
			// Same shape as Security_Manage_Valid: true when the procedure returns any row for
			// this name and Webid pair, false otherwise. There is no try, so a non-numeric Webid
			// reaches the caller as an exception.
			SqlConnection Conn= new SqlConnection(MyPub.ConnectionString.ToString());
			SqlCommand Myson=new SqlCommand("bsp_System_Subweb_Valid",Conn);
			Myson.CommandType=CommandType.StoredProcedure;
			Myson.Parameters.Add(new SqlParameter("@SupperName",SqlDbType.VarChar,50));
			Myson.Parameters.Add(new SqlParameter("@Webid",SqlDbType.Int,4));
			Myson.Parameters["@SupperName"].Value = SupperName;
			Myson.Parameters["@Webid"].Value = Webid;
			Conn.Open();
			SqlDataReader Smydr=Myson.ExecuteReader();		
			bool Mydr;
			if (Smydr.Read())
			{
				Mydr =true;
			}
			else
			{
				Mydr =false;
			}

			// Both the reader and the connection are closed explicitly, because ExecuteReader was
			// called without CloseConnection.
			Smydr.Close();
			Conn.Close();

		return Mydr;	
		}
	}
}

/*
 * Wraps the stored procedures for headhunt job postings, applications and commission orders, and
 * writes each job out as a static HTML page. The add and update methods open their own connection,
 * map string arguments onto typed parameters, and turn any exception into "0"; the adds return the
 * new id from an output parameter. Query methods fill a DataSet and return the first table's
 * DefaultView, while Headhunt_Job_Read hands back an open reader. Build_HtmlHeadhuntJob reads a
 * job through Headhunt_Job_Read, merges it into a template and writes
 * ../Html/HeadhuntJob/{Heaid}.html, the same file Headhunt_Job_Delete removes. Deriving from Page
 * supplies Server.MapPath, which resolves those relative paths.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DranoVio.Components
{
	/// <summary>
	///  猎头模块 - 数据处理类
	/// </summary>
	public class HeadhuntDB:Page
	{
		/// <summary>
		/// MyPublic supplies the connection string for every method; MySystem resolves site
		/// parameters and trade and place names for the HTML build.
		/// </summary>
		Publics MyPublic = new Publics();
		Systems MySystem = new Systems();

		/// <summary>
		/// 添加猎头职位信息
		/// </summary>
		/// <param name="JobName">职位名称</param>
		/// <param name="CompanyName">所属公司</param>
		/// <param name="WorkPlace">工作地区</param>
		/// <param name="Trade">所属行业</param>
		/// <param name="Mans">招聘人数</param>
		/// <param name="YearPay">年薪范围</param>
		/// <param name="JobDesc">工作描述</param>
		/// <param name="Require">任职要求</param>
		/// <param name="Linkman">联系人</param>
		/// <param name="Phone">公司电话</param>
		/// <param name="Email">邮件地址</param>
		/// <param name="OtherContact">其它联系方式</param>
		/// <param name="Subid">分站ID</param>
		/// <returns></returns>
		public string Headhunt_Job_Add(string JobName,
			string CompanyName,
			string WorkPlace,
			string Trade,
			string Mans,
			string YearPay,
			string JobDesc,
			string Require,
			string Linkman,
			string Phone,
			string Email,
			string OtherContact,
			string Subid)
		{			
			// Returns the new job id from the @Heaid output, or "0" if opening, converting or
			// executing throws. Strings bound to Int parameters such as Trade, Mans and Subid are
			// converted when the command runs, so non-numeric text also ends in "0".
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);				
			SqlCommand MyCmd = new SqlCommand("bsp_Headhunt_Job_Add",MyConn);
			MyCmd.CommandType=CommandType.StoredProcedure;

			// @Heaid gets no value because it is marked Output below; the procedure fills it.
			MyCmd.Parameters.Add(new SqlParameter("@Heaid",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@JobName",SqlDbType.NVarChar,200));
			MyCmd.Parameters.Add(new SqlParameter("@CompanyName",SqlDbType.NVarChar,200));
			MyCmd.Parameters.Add(new SqlParameter("@WorkPlace",SqlDbType.NVarChar,20));
			MyCmd.Parameters.Add(new SqlParameter("@Trade",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@Mans",SqlDbType.Int,4));
			
			MyCmd.Parameters.Add(new SqlParameter("@YearPay",SqlDbType.NVarChar,100));
			MyCmd.Parameters.Add(new SqlParameter("@JobDesc",SqlDbType.NVarChar,3000));
			MyCmd.Parameters.Add(new SqlParameter("@Require",SqlDbType.NVarChar,3000));
			MyCmd.Parameters.Add(new SqlParameter("@Linkman",SqlDbType.NVarChar,60));
			MyCmd.Parameters.Add(new SqlParameter("@Phone",SqlDbType.NVarChar,50));
			MyCmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.NVarChar,100));
			MyCmd.Parameters.Add(new SqlParameter("@OtherContact",SqlDbType.NVarChar,400));
			MyCmd.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));

			MyCmd.Parameters["@Heaid"].Direction = ParameterDirection.Output;
			MyCmd.Parameters["@JobName"].Value = JobName;
			MyCmd.Parameters["@CompanyName"].Value = CompanyName;
			MyCmd.Parameters["@WorkPlace"].Value = WorkPlace;
			MyCmd.Parameters["@Trade"].Value = Trade;
			MyCmd.Parameters["@Mans"].Value = Mans;
			MyCmd.Parameters["@YearPay"].Value = YearPay;
			MyCmd.Parameters["@JobDesc"].Value = JobDesc;
			MyCmd.Parameters["@Require"].Value = Require;
			MyCmd.Parameters["@Linkman"].Value = Linkman;
			MyCmd.Parameters["@Phone"].Value = Phone;
			MyCmd.Parameters["@Email"].Value = Email;
			MyCmd.Parameters["@OtherContact"].Value = OtherContact;
			MyCmd.Parameters["@Subid"].Value = Subid;

			try
			{
				MyConn.Open();
				MyCmd.ExecuteNonQuery();
				MyConn.Close();
			
				// The output value is read after execution, once the procedure has set it; it is
				// returned as text, e.g. 57 becomes "57".
				return MyCmd.Parameters["@Heaid"].Value.ToString();
			}
			catch
			{
				return "0";
			}						
		}
		
		/// <summary>
		/// 猎头职位 - 管理查询
		/// </summary>
		/// <param name="Subid">分站ID</param>
		/// <returns></returns>
		public DataView Headhunt_Job_List(string Subid)
		{
			// Fill opens and closes the connection itself when it starts closed, so there is no
			// explicit Open; exceptions here are not caught and reach the caller.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);
			SqlDataAdapter MyDataAdapter = new SqlDataAdapter("bsp_Headhunt_Job_List",MyConn);
			MyDataAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			MyDataAdapter.SelectCommand.Parameters["@Subid"].Value = Subid;
			
			DataSet MyDataSet = new DataSet();
			MyDataAdapter.Fill(MyDataSet,"Headhunt");
			MyDataAdapter.Dispose();

			// Only the first table is returned, even if the procedure yields more than one result
			// set.
			return MyDataSet.Tables[0].DefaultView;			
		}
		
		/// <summary>
		/// 删除猎头职位信息
		/// </summary>
		/// <param name="Heaid"></param>
		public void Headhunt_Job_Delete(string Heaid)
		{
			// The static page is removed before the row, through the same path
			// Build_HtmlHeadhuntJob writes; an exception in this file step leaves the method
			// before the database call.
			if(File.Exists(Server.MapPath("../Html/HeadhuntJob/" + Heaid + ".html")))
				File.Delete(Server.MapPath("../Html/HeadhuntJob/" + Heaid + ".html"));			

			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);				
			SqlCommand MyCmd = new SqlCommand("bsp_Headhunt_Job_Delete",MyConn);
			MyCmd.CommandType=CommandType.StoredProcedure;

			MyCmd.Parameters.Add(new SqlParameter("@Heaid",SqlDbType.Int,4));
			MyCmd.Parameters["@Heaid"].Value = Heaid;		

			// Database failures are swallowed and nothing is returned, so callers cannot tell from
			// here whether the row was deleted.
			try
			{
				MyConn.Open();
				MyCmd.ExecuteNonQuery();
				MyConn.Close();
			}
			catch
			{
			}			
		}

		/// <summary>
		/// 读取猎头职位信息
		/// </summary>
		/// <param name="Heaid">猎头职位ID</param>
		public SqlDataReader Headhunt_Job_Read(string Heaid)
		{
			// Hands back a reader whose connection stays open; CommandBehavior.CloseConnection
			// ties that connection to the reader, so the caller must Close the reader, as
			// Build_HtmlHeadhuntJob does.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);				
			SqlCommand MyCmd = new SqlCommand("bsp_Headhunt_Job_Read",MyConn);
			MyCmd.CommandType=CommandType.StoredProcedure;

			MyCmd.Parameters.Add(new SqlParameter("@Heaid",SqlDbType.Int,4));
			MyCmd.Parameters["@Heaid"].Value = Heaid;		
			
			// Unlike the write methods, failures to open or execute are not caught and propagate
			// to the caller.
			MyConn.Open();
			SqlDataReader MyData;
			MyData = MyCmd.ExecuteReader(CommandBehavior.CloseConnection);
			return MyData;					
		}	
		
		/// <summary>
		/// 更新猎头职位信息
		/// </summary>
		/// <param name="Heaid">职位ID</param>
		/// <param name="JobName">职位名称</param>
		/// <param name="CompanyName">所属公司</param>
		/// <param name="WorkPlace">工作地区</param>
		/// <param name="Trade">所属行业</param>
		/// <param name="Mans">招聘人数</param>
		/// <param name="YearPay">年薪范围</param>
		/// <param name="JobDesc">工作描述</param>
		/// <param name="Require">任职要求</param>
		/// <param name="Linkman">联系人</param>
		/// <param name="Phone">公司电话</param>
		/// <param name="Email">邮件地址</param>
		/// <param name="OtherContact">其它联系方式</param>
		/// <returns></returns>
		public string Headhunt_Job_Update(string Heaid,
			string JobName,
			string CompanyName,
			string WorkPlace,
			string Trade,
			string Mans,
			string YearPay,
			string JobDesc,
			string Require,
			string Linkman,
			string Phone,
			string Email,
			string OtherContact)
		{			
			// Returns "1" when the procedure runs without an exception and "0" otherwise; it does
			// not report whether any row matched Heaid.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);				
			SqlCommand MyCmd = new SqlCommand("bsp_Headhunt_Job_Update",MyConn);
			MyCmd.CommandType=CommandType.StoredProcedure;

			MyCmd.Parameters.Add(new SqlParameter("@Heaid",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@JobName",SqlDbType.NVarChar,200));
			MyCmd.Parameters.Add(new SqlParameter("@CompanyName",SqlDbType.NVarChar,200));
			MyCmd.Parameters.Add(new SqlParameter("@WorkPlace",SqlDbType.NVarChar,20));
			MyCmd.Parameters.Add(new SqlParameter("@Trade",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@Mans",SqlDbType.Int,4));
			
			MyCmd.Parameters.Add(new SqlParameter("@YearPay",SqlDbType.NVarChar,100));
			MyCmd.Parameters.Add(new SqlParameter("@JobDesc",SqlDbType.NVarChar,3000));
			MyCmd.Parameters.Add(new SqlParameter("@Require",SqlDbType.NVarChar,3000));
			MyCmd.Parameters.Add(new SqlParameter("@Linkman",SqlDbType.NVarChar,60));
			MyCmd.Parameters.Add(new SqlParameter("@Phone",SqlDbType.NVarChar,50));
			MyCmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.NVarChar,100));
			MyCmd.Parameters.Add(new SqlParameter("@OtherContact",SqlDbType.NVarChar,400));

			// Here @Heaid is an input that selects the row, not an output as in the add methods.
			MyCmd.Parameters["@Heaid"].Value = Heaid;
			MyCmd.Parameters["@JobName"].Value = JobName;
			MyCmd.Parameters["@CompanyName"].Value = CompanyName;
			MyCmd.Parameters["@WorkPlace"].Value = WorkPlace;
			MyCmd.Parameters["@Trade"].Value = Trade;
			MyCmd.Parameters["@Mans"].Value = Mans;
			MyCmd.Parameters["@YearPay"].Value = YearPay;
			MyCmd.Parameters["@JobDesc"].Value = JobDesc;
			MyCmd.Parameters["@Require"].Value = Require;
			MyCmd.Parameters["@Linkman"].Value = Linkman;
			MyCmd.Parameters["@Phone"].Value = Phone;
			MyCmd.Parameters["@Email"].Value = Email;
			MyCmd.Parameters["@OtherContact"].Value = OtherContact;

			try
			{
				MyConn.Open();
				MyCmd.ExecuteNonQuery();
				MyConn.Close();

				return "1";
			}
			catch
			{
				return "0";
			}						
		}

		/// <summary>
		/// 猎头职位 - 详细查询(HTML)
		/// </summary>
		/// <param name="Heaid"></param>
		public DataView Headhunt_Job_Detail(string Heaid)
		{
			// Same fill pattern as Headhunt_Job_List, keyed by Heaid instead of Subid; any error
			// reaches the caller.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);
			SqlDataAdapter MyDataAdapter = new SqlDataAdapter("bsp_Headhunt_Job_Detail",MyConn);
			MyDataAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Heaid",SqlDbType.Int,4));
			MyDataAdapter.SelectCommand.Parameters["@Heaid"].Value = Heaid;
			
			DataSet MyDataSet = new DataSet();
			MyDataAdapter.Fill(MyDataSet,"Headhunt");
			MyDataAdapter.Dispose();

			return MyDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// 猎头职位 - 最新查询
		/// </summary>
		/// <param name="Subid">分站ID</param>
		/// <returns></returns>
		public DataView Headhunt_Job_New(string Subid)
		{
			// Same fill pattern, keyed by Subid; which rows count as newest, and how many, is
			// decided inside the procedure.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);
			SqlDataAdapter MyDataAdapter = new SqlDataAdapter("bsp_Headhunt_Job_New",MyConn);
			MyDataAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			MyDataAdapter.SelectCommand.Parameters["@Subid"].Value = Subid;
			
			DataSet MyDataSet = new DataSet();
			MyDataAdapter.Fill(MyDataSet,"Headhunt");
			MyDataAdapter.Dispose();

			return MyDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// 搜索猎头职位信息
		/// </summary>
		/// <param name="Trade">行业</param>
		/// <param name="WorkPlace">地区</param>
		/// <param name="PublishDate">时间</param>
		/// <param name="Key">关键字</param>
		/// <param name="Subid">分站ID</param>
		/// <returns></returns>
		public DataView Headhunt_Job_Search(string Trade,
			string WorkPlace,
			string PublishDate,
			string Key,
			string Subid)
		{
			// Every filter except @Key is an Int parameter, so Trade, WorkPlace, PublishDate and
			// Subid must be numeric text or Fill throws; @WorkPlace is an Int here, unlike the
			// NVarChar(20) WorkPlace the add and update methods send.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);				
			SqlDataAdapter MyDataAdapter = new SqlDataAdapter("bsp_Headhunt_Job_Search",MyConn);
			MyDataAdapter.SelectCommand.CommandType=CommandType.StoredProcedure;
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Trade",SqlDbType.Int,4));
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace",SqlDbType.Int,4));
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.NVarChar,200));
			MyDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));

			MyDataAdapter.SelectCommand.Parameters["@Trade"].Value = Trade;
			MyDataAdapter.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			MyDataAdapter.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
			MyDataAdapter.SelectCommand.Parameters["@Key"].Value = Key;
			MyDataAdapter.SelectCommand.Parameters["@Subid"].Value = Subid;

			DataSet MyDataSet = new DataSet();
			MyDataAdapter.Fill(MyDataSet,"Headhunt");
			MyDataAdapter.Dispose();			
			MyConn.Close();

			return MyDataSet.Tables[0].DefaultView;					
		}
		
		/// <summary>
		/// 职位申请
		/// </summary>
		/// <param name="Heaid">猎头职位ID</param>
		/// <param name="Perid">人才ID</param>
		/// <param name="Advid">人才库ID</param>
		/// <returns></returns>
		public string Headhunt_JobApply_Add(string Heaid,
			string Perid,
			string Advid)
		{
			// Records an application linking Heaid, Perid and Advid, returning the new id from the
			// @Mid output or "0" on any exception.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);				
			SqlCommand MyCmd = new SqlCommand("bsp_Headhunt_JobApply_Add",MyConn);
			MyCmd.CommandType=CommandType.StoredProcedure;

			MyCmd.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@Heaid",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@Advid",SqlDbType.Int,4));

			MyCmd.Parameters["@Mid"].Direction = ParameterDirection.Output;
			MyCmd.Parameters["@Heaid"].Value = Heaid;
			MyCmd.Parameters["@Perid"].Value = Perid;
			MyCmd.Parameters["@Advid"].Value = Advid;

			try
			{
				MyConn.Open();
				MyCmd.ExecuteNonQuery();
				MyConn.Close();
			
				return MyCmd.Parameters["@Mid"].Value.ToString();
			}
			catch
			{
				return "0";
			}						
		}
		
		/// <summary>
		/// 添加猎头委托订单
		/// </summary>
		/// <param name="CompanyName">所属公司</param>
		/// <param name="Trade">所属行业</param>
		/// <param name="JobName">职位名称</param>
		/// <param name="WorkPlace">工作地区</param>
		/// <param name="Mans">招聘人数</param>
		/// <param name="YearPay">年薪范围</param>
		/// <param name="JobDesc">工作描述</param>
		/// <param name="Require">任职要求</param>
		/// <param name="Linkman">联系人</param>
		/// <param name="Phone">电话</param>
		/// <param name="Email">电邮</param>
		/// <param name="Fax">传真</param>
		/// <param name="Subid">分站ID</param>
		/// <returns></returns>
		public string Headhunt_Order_Add(string CompanyName,
			string Trade,
			string JobName,
			string WorkPlace,
			string Mans,
			string YearPay,
			string JobDesc,
			string Require,
			string Linkman,
			string Phone,
			string Email,
			string Fax,
			string Subid)
		{			
			// Mirrors Headhunt_Job_Add, but calls bsp_Headhunt_Order_Add and sends @Fax instead of
			// @OtherContact; the new id still comes back in an output named @Heaid. Its argument
			// order differs, with CompanyName and Trade first, so callers must follow it.
			SqlConnection MyConn = new SqlConnection(MyPublic.ConnectionString);				
			SqlCommand MyCmd = new SqlCommand("bsp_Headhunt_Order_Add",MyConn);
			MyCmd.CommandType=CommandType.StoredProcedure;

			MyCmd.Parameters.Add(new SqlParameter("@Heaid",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@JobName",SqlDbType.NVarChar,200));
			MyCmd.Parameters.Add(new SqlParameter("@CompanyName",SqlDbType.NVarChar,200));
			MyCmd.Parameters.Add(new SqlParameter("@WorkPlace",SqlDbType.NVarChar,20));
			MyCmd.Parameters.Add(new SqlParameter("@Trade",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@Mans",SqlDbType.Int,4));
			MyCmd.Parameters.Add(new SqlParameter("@YearPay",SqlDbType.NVarChar,100));
			MyCmd.Parameters.Add(new SqlParameter("@JobDesc",SqlDbType.NVarChar,3000));
			MyCmd.Parameters.Add(new SqlParameter("@Require",SqlDbType.NVarChar,3000));
			MyCmd.Parameters.Add(new SqlParameter("@Linkman",SqlDbType.NVarChar,60));
			MyCmd.Parameters.Add(new SqlParameter("@Phone",SqlDbType.NVarChar,50));
			MyCmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.NVarChar,100));
			MyCmd.Parameters.Add(new SqlParameter("@Fax",SqlDbType.NVarChar,50));
			MyCmd.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));

			MyCmd.Parameters["@Heaid"].Direction = ParameterDirection.Output;
			MyCmd.Parameters["@JobName"].Value = JobName;
			MyCmd.Parameters["@CompanyName"].Value = CompanyName;
			MyCmd.Parameters["@WorkPlace"].Value = WorkPlace;
			MyCmd.Parameters["@Trade"].Value = Trade;
			MyCmd.Parameters["@Mans"].Value = Mans;
			MyCmd.Parameters["@YearPay"].Value = YearPay;
			MyCmd.Parameters["@JobDesc"].Value = JobDesc;
			MyCmd.Parameters["@Require"].Value = Require;
			MyCmd.Parameters["@Linkman"].Value = Linkman;
			MyCmd.Parameters["@Phone"].Value = Phone;
			MyCmd.Parameters["@Email"].Value = Email;
			MyCmd.Parameters["@Fax"].Value = Fax;
			MyCmd.Parameters["@Subid"].Value = Subid;

			try
			{
				MyConn.Open();
				MyCmd.ExecuteNonQuery();
				MyConn.Close();
			
				return MyCmd.Parameters["@Heaid"].Value.ToString();
			}
			catch
			{
				return "0";
			}						
		}	
		
		/// <summary>
		/// 猎头职位信息 - 生成HTML
		/// </summary>
		/// <param name="Heaid">猎头ID</param>
		/// <returns></returns>
		public string Build_HtmlHeadhuntJob(string Heaid)
		{
			// StaticOK becomes "1" only after the file is written; a Heaid with no row returns "0"
			// and touches no files. Exceptions from the template read, the lookups or the file
			// write are not caught.
			string StaticOK = "0";
			string WebName="";
			string WebDomain="";
			string WebUrl="";

			string JobName;			
			string CompanyName;				
			string WorkPlace;
			string Trade;			
			string Mans;
			string YearPay;				
			string JobDesc;				
			string Require;	
			string Linkman;				
			string Phone;
			string Email;			
			string OtherContact;
			string VisitNum;
			string Subid;
			string html_Content;

			//读取猎头职位信息
			SqlDataReader MyData = Headhunt_Job_Read(Heaid);
			if (MyData.Read())
			{
				// Free-text fields are HTML-encoded as they are read; WorkPlace, Trade, Mans and
				// Subid are kept raw because they are looked up or compared below.
				JobName = HttpUtility.HtmlEncode(MyData["JobName"].ToString());
				CompanyName = HttpUtility.HtmlEncode(MyData["CompanyName"].ToString());	
				WorkPlace = MyData["WorkPlace"].ToString();
				Trade = MyData["Trade"].ToString();	
				Mans = MyData["Mans"].ToString();
				YearPay = HttpUtility.HtmlEncode(MyData["YearPay"].ToString());
				JobDesc = HttpUtility.HtmlEncode(MyData["JobDesc"].ToString());	
				Require = HttpUtility.HtmlEncode(MyData["Require"].ToString());
				Linkman = HttpUtility.HtmlEncode(MyData["Linkman"].ToString());	
				Phone = HttpUtility.HtmlEncode(MyData["Phone"].ToString());
				Email = HttpUtility.HtmlEncode(MyData["Email"].ToString());
				OtherContact = HttpUtility.HtmlEncode(MyData["OtherContact"].ToString());
				VisitNum = MyData["VisitNum"].ToString();
				Subid = MyData["Subid"].ToString();

				//读取站点信息
				SqlDataReader RsParameter = MySystem.System_Paramter_Header(Subid);
				if(RsParameter != null)
				{										
					WebName = RsParameter["WebName"].ToString();
					WebDomain = RsParameter["WebDomain"].ToString();
					WebUrl = RsParameter["WebUrl"].ToString();
				}
				RsParameter.Close();						
							
				StreamReader MyReader;
				// Subid "0" uses the template under ../Public and any other value the one under
				// ../c_Public; both are resolved relative to the current request through
				// Server.MapPath.
				string HtmlTemplate="../Public/Template/HeadhuntJob.html";
				if(Subid != "0")
				{
					HtmlTemplate="../c_Public/Template/HeadhuntJob.html";
				}
				// Encoding.Default is the server's ANSI code page; the page is written with the
				// same encoding below, so template and output agree.
				MyReader=new StreamReader(Server.MapPath(HtmlTemplate),Encoding.Default);
				html_Content = MyReader.ReadToEnd();
				MyReader.Close();

				//公共变量
				string html_Trade = MySystem.System_Trade_Read(Trade,"1");

				string html_Mans = "";
				// A Mans of "0" is shown as a fixed word in place of a count; any other value is
				// printed as stored, e.g. "3" stays "3".
				if(Mans == "0") 
					html_Mans = "若干";
				else
					html_Mans = Mans;
				
				string html_WorkPlace = "";
				
				// A non-empty WorkPlace must contain a '-': the trimmed text before and after the
				// first dash goes to System_Place_Read, e.g. "A-B" passes "A" and "B"; an empty
				// value leaves the place blank.
				if(WorkPlace.Length > 0)
				{					
					string[] WorkProvince = WorkPlace.Split('-');
					html_WorkPlace = MySystem.System_Place_Read(WorkProvince[0].Trim(),WorkProvince[1].Trim(),"1");				
				}		
				
				// 替换格式
				
				if(JobDesc.Length > 0) 
				{
					// Text is HTML-encoded first, then newlines and spaces are swapped for markup.
					// This order keeps the inserted <br> and &nbsp; from being encoded again.
					// Reversing it would show them as literal text.
					JobDesc = JobDesc.Replace("\n","<br>");
					JobDesc = JobDesc.Replace(" ","&nbsp;");
				}
				if(Require.Length > 0)
				{
					// Same newline and space markup as JobDesc; only "\n" is replaced, so a "\r\n"
					// pair keeps its "\r" ahead of the <br>.
					Require = Require.Replace("\n","<br>");
					Require = Require.Replace(" ","&nbsp;");	
				}
				if(OtherContact.Length > 0)
				{
					OtherContact = OtherContact.Replace("\n","<br>");
					OtherContact = OtherContact.Replace(" ","&nbsp;");	
				}
								

				//替换HTML模块
				html_Content = html_Content.Replace("{html_Heaid}",Heaid);
				html_Content = html_Content.Replace("{html_JobName}",JobName);				
				html_Content = html_Content.Replace("{html_WebName}",WebName);
				html_Content = html_Content.Replace("{html_Subid}",Subid);
				html_Content = html_Content.Replace("{html_CompanyName}",CompanyName);
				html_Content = html_Content.Replace("{html_Trade}",html_Trade);
				html_Content = html_Content.Replace("{html_Mans}",html_Mans);	
				html_Content = html_Content.Replace("{html_YearPay}",YearPay);	
				html_Content = html_Content.Replace("{html_WorkPlace}",html_WorkPlace);	
				html_Content = html_Content.Replace("{html_JobDesc}",JobDesc);
				html_Content = html_Content.Replace("{html_Require}",Require);	
				html_Content = html_Content.Replace("{html_Linkman}",Linkman);
				html_Content = html_Content.Replace("{html_Email}",Email);	
				html_Content = html_Content.Replace("{html_Phone}",Phone);
				html_Content = html_Content.Replace("{html_OtherContact}",OtherContact);					

				// 静态文件路径(检查-删除-生成)
				string HtmlFilePath = Server.MapPath("../Html/HeadhuntJob/" + Heaid + ".html");
				if(File.Exists(HtmlFilePath))
					File.Delete(HtmlFilePath);
							
				StreamWriter MyWriter=new StreamWriter(HtmlFilePath,false,Encoding.Default,1024);				
				MyWriter.WriteLine(html_Content);						
				MyWriter.Close();
				
				//生成标示
				StaticOK = "1";
			}
			// Closing the reader also closes its connection, because Headhunt_Job_Read opened it
			// with CloseConnection; this runs whether or not a row was found.
			MyData.Close();

			return StaticOK;
		}	
	}
}

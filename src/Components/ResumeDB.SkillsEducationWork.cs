/*
 * Wraps the SQL Server stored procedures that store and fetch a person's resume extras: the
 * English appraisal and job goal, skill text in two variants, and education and work history
 * entries. Every method builds its own connection from V_comfun.ConnectionString and a command for
 * one procedure, binds the caller's strings to typed parameters by name, and runs it; no state is
 * shared between calls. Update and delete methods return "1" or "0", add methods return the new
 * entry id read from the @Mid output or "0", list methods return a DataView over a filled DataSet,
 * and read methods hand back an open SqlDataReader that the caller must close. Perid and Resid go
 * to every procedure, and the per-entry read, update and delete calls also pass Mid.
 */
using Discuz.Common;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;

namespace DranoVio.Components
{
	public partial class ResumeDB:System.Web.UI.Page
	{
		/// <summary>
		/// 修改用户综合评价
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="Appraise">综合评价</param>
		/// <param name="WorkObject">求职目标</param>
		public string Person_Resume_UpdateEnAppraise (string Perid,string Resid,string Appraise,string WorkObject)
		{
			// A fresh connection object is created on every call, so calls share no connection or
			// transaction, and two updates made one after another are not atomic together.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			// The command text is a procedure name rather than SQL; the parameters below only
			// reach that procedure's arguments because CommandType is set to StoredProcedure on
			// the next line.
			SqlCommand myCommand = new SqlCommand("bsp_Person_Resume_UpdateEnAppraise",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// Perid and Resid arrive as strings and are converted to int only when the command
			// runs, so "12" binds as 12, while "abc" or "" makes execution throw inside the try
			// below and the method returns "0".
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			// Appraise and WorkObject are bound with a size of 1000, so a longer string is sent
			// cut to 1000 characters rather than rejected.
			myCommand.Parameters.Add(new SqlParameter("@Appraise", SqlDbType.VarChar, 1000));
			myCommand.Parameters.Add(new SqlParameter("@WorkObject", SqlDbType.VarChar, 1000));
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@Appraise"].Value = Appraise;
			myCommand.Parameters["@WorkObject"].Value = WorkObject;
			// The try covers opening and execution, so an unreachable server, a missing procedure,
			// a failed type conversion or an error raised inside the procedure all collapse into
			// "0" with no detail kept.
			try	
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// "1" only means no exception was thrown; the affected-row count from
				// ExecuteNonQuery is discarded, so a call whose ids match no row still returns
				// "1".
				return "1";
			}
			catch
			{
				// Close on a connection that never opened does not throw, so this line also works
				// when Open itself was the step that failed.
				myConnection.Close();
				return "0";
			}
		}
		
		/// <summary>
		/// 简历技能
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Username">用户名</param>
		/// <param name="Resid">简历编号</param>
		/// <returns>简历对象</returns>
		public SqlDataReader Person_Resume_ReadSkill(string Perid,string Username,string Resid)
		{
			// Unlike the update methods, this method has no try and returns a live reader instead
			// of a marker string.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Resume_ReadSkill",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			// Username is bound as VarChar with a size of 30, so a longer name is sent cut to 30
			// characters.
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			// The connection must already be open when the reader is created, since a SqlCommand
			// cannot execute on a closed connection.
			myConnection.Open();
			// The returned reader owns the open connection, and CommandBehavior.CloseConnection
			// releases it only when the caller closes the reader. Any exception from Open or
			// ExecuteReader still reaches the caller.
			SqlDataReader dr = Database.CommandReader(myCommand);
			// When the procedure returns a result set with no rows, the reader still comes back
			// and its first Read() gives false, so callers check that before touching columns.
			return dr;
		}
		
		/// <summary>
		/// 更新技能
		/// </summary>
		public string Person_Resume_UpdateSkill (string Perid,string Resid,string SkillDesc,string SkillKeep)
		{
			// Same shape and contract as Person_Resume_UpdateEnSkill below; the two differ only in
			// the procedure they call, bsp_Person_Resume_UpdateSkill here.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Resume_UpdateSkill",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			// SkillDesc is bound with a size of 3000, three times the appraisal limit, and longer
			// text is sent cut to that length.
			myCommand.Parameters.Add(new SqlParameter("@SkillDesc", SqlDbType.VarChar, 3000));
			// SkillKeep is a TinyInt, so its string must parse to a number from 0 through 255;
			// "256" or "-1" overflows during execution and the method returns "0".
			myCommand.Parameters.Add(new SqlParameter("@SkillKeep", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@SkillDesc"].Value = SkillDesc;
			myCommand.Parameters["@SkillKeep"].Value = SkillKeep;
			try	
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// As in the appraisal update, "1" reports only that no exception occurred.
				return "1";
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}
		
		/// <summary>
		/// 更新英文技能
		/// </summary>
		public string Person_Resume_UpdateEnSkill (string Perid,string Resid,string SkillDesc,string SkillKeep)
		{
			// Parameters, sizes and return values match Person_Resume_UpdateSkill exactly; only
			// the procedure name bsp_Person_Resume_UpdateEnSkill differs.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Resume_UpdateEnSkill",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@SkillDesc", SqlDbType.VarChar, 3000));
			myCommand.Parameters.Add(new SqlParameter("@SkillKeep", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@SkillDesc"].Value = SkillDesc;
			myCommand.Parameters["@SkillKeep"].Value = SkillKeep;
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
		
		#region 简历附加信息－教育经历
		/// <summary>
		/// 添加教育经历
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Username">用户名</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="BeginYear">开始年</param>
		/// <param name="BeginMonth">开始月</param>
		/// <param name="EndYear">结束年</param>
		/// <param name="EndMonth">结束月</param>
		/// <param name="SchoolName">学校名称</param>
		/// <param name="SchoolPlace">学校所在地</param>
		/// <param name="Degree">学历</param>
		/// <param name="CertNo">得到证书</param>
		/// <param name="SpecialtyType">所学专业类别</param>
		/// <param name="Specialty">所学专业</param>
		/// <param name="SpecialtyDesc">专业描述</param>
		/// <param name="Lang">语言</param>
		/// <param name="State">状态</param>
		/// <returns>mid</returns>
		public string Person_Educate_Add (string Perid,string Username,string Resid,string BeginYear,string BeginMonth,string EndYear,string EndMonth,string SchoolName,string SchoolPlace,string Degree,string CertNo,string SpecialtyType,string Specialty,string SpecialtyDesc,string Lang,string State)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Educate_Add",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// @Mid is added first with no value; because it is marked Output below, a value set by
			// the procedure can be read back once execution finishes.
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			// Years go as SmallInt and months as TinyInt: "2008" and "9" bind fine, but a month of
			// "300" overflows TinyInt and a year above 32767 overflows SmallInt, each ending in
			// "0".
			myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@SchoolName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@SchoolPlace", SqlDbType.VarChar, 100));
			// Degree is a TinyInt code, so only strings parsing to 0 through 255 get through.
			myCommand.Parameters.Add(new SqlParameter("@Degree", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@CertNo", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@SpecialtyType", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Specialty", SqlDbType.VarChar, 100));
			// SpecialtyDesc allows 600 characters, and longer text is sent cut to that size.
			myCommand.Parameters.Add(new SqlParameter("@SpecialtyDesc", SqlDbType.VarChar, 600));
			myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.TinyInt, 1));
			// Direction has to be set to Output before execution, or no value would be copied back
			// into @Mid after the procedure runs.
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@BeginYear"].Value = BeginYear;
			myCommand.Parameters["@BeginMonth"].Value = BeginMonth;
			myCommand.Parameters["@EndYear"].Value = EndYear;
			myCommand.Parameters["@EndMonth"].Value = EndMonth;
			myCommand.Parameters["@SchoolName"].Value = SchoolName;
			myCommand.Parameters["@SchoolPlace"].Value = SchoolPlace;
			myCommand.Parameters["@Degree"].Value = Degree;
			myCommand.Parameters["@CertNo"].Value = CertNo;
			myCommand.Parameters["@SpecialtyType"].Value = SpecialtyType;
			myCommand.Parameters["@Specialty"].Value = Specialty;
			myCommand.Parameters["@SpecialtyDesc"].Value = SpecialtyDesc;
			myCommand.Parameters["@Lang"].Value = Lang;
			myCommand.Parameters["@State"].Value = State;
			try	
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// Output values stay on the parameter after the connection closes, so reading @Mid
				// here works; a new entry numbered 57 comes back as "57", while any failure
				// returns "0" from the catch instead.
				string mid = myCommand.Parameters["@Mid"].Value.ToString();
				return mid;
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}
		
		/// <summary>
		/// 教育经历列表
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="Lang">语言</param>
		public DataView Person_Educate_List(string Perid,string Resid,string Lang)
		{
			// No Open appears here because Fill opens a closed connection itself and closes it
			// again when it finishes.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Educate_List" , myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
			myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
			myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
			DataSet ds = new DataSet();
			// Fill names the first result table "Educate", but the method returns Tables[0] by
			// index; no try surrounds this, so conversion or SQL errors reach the caller.
			myCommand.Fill(ds, "Educate");
			myCommand.Dispose();
			myConnection.Close();
			// DefaultView has no sort or filter set, so rows appear in the order the procedure
			// returned them, and a result set with no rows gives an empty view.
			return ds.Tables[0].DefaultView;
		}
		
		/// <summary>
		/// 教育经历读取
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="Mid">经历ID</param>
		/// <returns>教育经历一条</returns>
		public SqlDataReader Person_Educate_Read(string Perid,string Resid,string Mid)
		{
			// Same pattern as Person_Resume_ReadSkill, selecting one education entry by Mid within
			// the given Perid and Resid.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Educate_Read",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@Mid"].Value = Mid;
			myConnection.Open();
			// The returned reader is the only handle to the connection opened above, so a caller
			// that drops it without closing keeps that connection open.
			SqlDataReader dr = Database.CommandReader(myCommand);
			return dr;
		}
		
		/// <summary>
		/// 教育经历删除
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="Mid">经历ID</param>
		public string Person_Educate_Delete(string Perid,string Resid,string Mid)
		{
			// Perid and Resid are sent along with Mid, so the procedure receives the owner and
			// resume as well as the entry id.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Educate_Delete",myConnection);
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
				// Deleting an id that no longer exists still returns "1", because the row count is
				// not checked here either.
				return "1";
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}
		
		/// <summary>
		/// 教育经历更新
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Username">用户名</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="Mid">经历ID</param>
		/// <param name="BeginYear">开始年</param>
		/// <param name="BeginMonth">开始月</param>
		/// <param name="EndYear">结束年</param>
		/// <param name="EndMonth">结束月</param>
		/// <param name="SchoolName">学校名称</param>
		/// <param name="SchoolPlace">学校所在地</param>
		/// <param name="Degree">学历</param>
		/// <param name="CertNo">得到证书</param>
		/// <param name="SpecialtyType">所学专业类别</param>
		/// <param name="Specialty">所学专业</param>
		/// <param name="SpecialtyDesc">专业描述</param>
		/// <param name="State">状态</param>
		public string Person_Educate_Update (string Perid,string Username,string Resid,string Mid,string BeginYear,string BeginMonth,string EndYear,string EndMonth,string SchoolName,string SchoolPlace,string Degree,string CertNo,string SpecialtyType,string Specialty,string SpecialtyDesc,string State)
		{
			// Takes the same fields as Person_Educate_Add plus Mid as an input, and has no Lang
			// parameter, so the entry's language is not sent on update.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Educate_Update",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@SchoolName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@SchoolPlace", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@Degree", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@CertNo", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@SpecialtyType", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Specialty", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@SpecialtyDesc", SqlDbType.VarChar, 600));
			myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.TinyInt, 1));
			// Here @Mid carries the entry to change as an input value, the reverse of its role as
			// an output in Person_Educate_Add.
			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@BeginYear"].Value = BeginYear;
			myCommand.Parameters["@BeginMonth"].Value = BeginMonth;
			myCommand.Parameters["@EndYear"].Value = EndYear;
			myCommand.Parameters["@EndMonth"].Value = EndMonth;
			myCommand.Parameters["@SchoolName"].Value = SchoolName;
			myCommand.Parameters["@SchoolPlace"].Value = SchoolPlace;
			myCommand.Parameters["@Degree"].Value = Degree;
			myCommand.Parameters["@CertNo"].Value = CertNo;
			myCommand.Parameters["@SpecialtyType"].Value = SpecialtyType;
			myCommand.Parameters["@Specialty"].Value = Specialty;
			myCommand.Parameters["@SpecialtyDesc"].Value = SpecialtyDesc;
			myCommand.Parameters["@State"].Value = State;
			try	
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// "1" means only that the procedure ran without error; a Mid matching no row still
				// returns "1".
				return "1";
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}
		#endregion

		#region 简历附加信息－工作经历
		/// <summary>
		/// 添加工作经历
		/// </summary>
		/// <returns>mid</returns>
		public string Person_Work_Add (string Perid,string Username,string Resid,string BeginYear,string BeginMonth,string EndYear,string EndMonth,string CompanyName,string CompanyTrade,string CompanyProperty,string CompanyEmployee,string WorkPlace,string Department,string JobName,string JobDesc,string LeaveReason,string Lang)
		{
			// Mirrors Person_Educate_Add for work entries: @Mid is again an output id, and there
			// is no State parameter in this list.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Work_Add",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@CompanyName", SqlDbType.VarChar, 100));
			// CompanyTrade is an Int, CompanyProperty a TinyInt and CompanyEmployee a SmallInt, so
			// each string must parse within its own range, for example up to 255 for
			// CompanyProperty and up to 32767 for CompanyEmployee.
			myCommand.Parameters.Add(new SqlParameter("@CompanyTrade", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@CompanyProperty", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@CompanyEmployee", SqlDbType.SmallInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@Department", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.VarChar, 100));
			// JobDesc allows 1000 characters while LeaveReason allows 100; longer values are sent
			// cut to those sizes.
			myCommand.Parameters.Add(new SqlParameter("@JobDesc", SqlDbType.VarChar, 1000));
			myCommand.Parameters.Add(new SqlParameter("@LeaveReason", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@BeginYear"].Value = BeginYear;
			myCommand.Parameters["@BeginMonth"].Value = BeginMonth;
			myCommand.Parameters["@EndYear"].Value = EndYear;
			myCommand.Parameters["@EndMonth"].Value = EndMonth;
			myCommand.Parameters["@CompanyName"].Value = CompanyName;
			myCommand.Parameters["@CompanyTrade"].Value = CompanyTrade;
			myCommand.Parameters["@CompanyProperty"].Value = CompanyProperty;
			myCommand.Parameters["@CompanyEmployee"].Value = CompanyEmployee;
			myCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			myCommand.Parameters["@Department"].Value = Department;
			myCommand.Parameters["@JobName"].Value = JobName;
			myCommand.Parameters["@JobDesc"].Value = JobDesc;
			myCommand.Parameters["@LeaveReason"].Value = LeaveReason;
			myCommand.Parameters["@Lang"].Value = Lang;
			try	
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// As with education entries, the id set by the procedure is returned as a string,
				// and any exception leads to "0" instead.
				string mid = myCommand.Parameters["@Mid"].Value.ToString();
				return mid;
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}
		
		/// <summary>
		/// 工作详细经历列表
		/// </summary>
		/// <param name="Perid">会员Perid</param>
		/// <param name="Resid">简历Resid</param>
		/// <param name="Lang">语言</param>
		public DataView Person_Work_List(string Perid,string Resid,string Lang)
		{
			// Same flow as Person_Educate_List, with Fill opening and closing the connection and
			// errors reaching the caller.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Work_List" , myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
			myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
			myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;
			DataSet ds = new DataSet();
			// The table is named "Work", but the caller receives the view of Tables[0], the first
			// result set the procedure returned.
			myCommand.Fill(ds, "Work");
			myCommand.Dispose();
			myConnection.Close();
			return ds.Tables[0].DefaultView;
		}
		
		/// <summary>
		/// 删除
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="Mid">工作(个人)小标题</param>
		public string Person_Work_Delete(string Perid,string Resid,string Mid)
		{
			// Same contract as Person_Educate_Delete: "1" when no exception occurs, "0" otherwise,
			// whatever the row count.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Work_Delete",myConnection);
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
		/// 工作经历读取
		/// </summary>
		/// <param name="Perid">会员编号</param>
		/// <param name="Resid">简历编号</param>
		/// <param name="Mid">工作(个人)小标题</param>
		/// <returns>工作经历一条</returns>
		public SqlDataReader Person_Work_Read(string Perid,string Resid,string Mid)
		{
			// Selects one work entry by Mid within the given Perid and Resid and returns it as an
			// open reader.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Work_Read",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@Mid"].Value = Mid;
			myConnection.Open();
			// As with the other readers, closing the returned reader also closes the connection.
			// Open and ExecuteReader errors reach the caller.
			SqlDataReader dr = Database.CommandReader(myCommand);
			// The reader starts before the first row, so callers call Read() once to reach the
			// entry and then close the reader to release the connection.
			return dr;
		}
		#endregion
	}
}

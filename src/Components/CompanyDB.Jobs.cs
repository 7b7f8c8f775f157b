/*
 * Wraps the stored procedures that add, read, list, update and delete a company's job postings,
 * plus one that updates the company's contact details. Each method builds its own SqlConnection
 * from V_comfun.ConnectionString, sets up a stored-procedure command with typed parameters, and
 * runs it; the methods share no state beyond that connection string, so they can be called in any
 * order. Every call passes Comid and Username with the job data. The write methods catch every
 * exception: Add and Update signal failure by returning "0", and the void methods give the caller
 * no signal at all. Read hands back a live reader, while List returns a view over data already in
 * memory.
 */
using System;
using System.Data.SqlClient;

namespace DranoVio.Components
{
    public partial class CompanyDB : System.Web.UI.Page
    {
        #region 职位信息
        //添加职位
        public string Company_Job_Add(string Comid, string Username, string JobName, string JobProperty, string JobNo, string Department, string Mans, string ValidityDays, string JobType, string WorkPlace, string JobDesc, string MonthPay, string Astalk, string OtherPay, string ResumeLang, string Degree, string WorkYears, string Sex, string MinAge, string MaxAge, string LanguageSign, string LanguageLevel, string Linkman, string Phone, string PhoneKeep, string Fax, string Email, string EmailKeep, string TestAddress, string PostCode, string Address, string AcceptMail, string AutoReply, string JobFlag, string BestFlag)
        {
            // Most arguments arrive as strings even where the parameter is Int, SmallInt or
            // TinyInt. ADO.NET converts each value to the parameter's SqlDbType only when the
            // command executes, inside the try below. So a value such as "abc" for @Mans, or "300"
            // for the TinyInt @MinAge, fails there and makes the method return "0".
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand objCommand = new SqlCommand("bsp_Company_Job_Add", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Jobid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            // For string parameters, the size given here limits how many characters are sent. It
            // follows the procedure's parameter widths, so change both together.
            objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@JobName", System.Data.SqlDbType.NVarChar, 200));
            objCommand.Parameters.Add(new SqlParameter("@JobProperty", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@JobNo", System.Data.SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@Department", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Mans", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@ValidityDays", System.Data.SqlDbType.SmallInt, 2));
            objCommand.Parameters.Add(new SqlParameter("@JobType", System.Data.SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@WorkPlace", System.Data.SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@JobDesc", System.Data.SqlDbType.NVarChar, 6000));
            objCommand.Parameters.Add(new SqlParameter("@MonthPay", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Astalk", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@OtherPay", System.Data.SqlDbType.NVarChar, 200));
            objCommand.Parameters.Add(new SqlParameter("@ResumeLang", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Degree", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@WorkYears", System.Data.SqlDbType.SmallInt, 2));
            objCommand.Parameters.Add(new SqlParameter("@Sex", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@MinAge", System.Data.SqlDbType.TinyInt, 1));
            objCommand.Parameters.Add(new SqlParameter("@MaxAge", System.Data.SqlDbType.TinyInt, 1));
            objCommand.Parameters.Add(new SqlParameter("@LanguageSign", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@LanguageLevel", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Linkman", System.Data.SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@Phone", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@PhoneKeep", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Fax", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@Email", System.Data.SqlDbType.NVarChar, 100));
            objCommand.Parameters.Add(new SqlParameter("@EmailKeep", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@TestAddress", System.Data.SqlDbType.NVarChar, 200));
            // @PostCode is the only Char (non-Unicode, fixed-length) parameter; every other text
            // field is NVarChar or NChar.
            objCommand.Parameters.Add(new SqlParameter("@PostCode", System.Data.SqlDbType.Char, 6));
            objCommand.Parameters.Add(new SqlParameter("@Address", System.Data.SqlDbType.NVarChar, 200));
            objCommand.Parameters.Add(new SqlParameter("@AcceptMail", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@AutoReply", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@JobFlag", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@BestFlag", System.Data.SqlDbType.NChar, 1));
            // An output parameter's Value is filled only after ExecuteNonQuery returns. Reading it
            // any earlier gives nothing useful.
            objCommand.Parameters["@Jobid"].Direction = System.Data.ParameterDirection.Output;
            // If an argument is null, the parameter is left without a value. The procedure then
            // uses its own default for it, or raises an error, which the catch below turns into
            // "0".
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            objCommand.Parameters["@JobName"].Value = JobName;
            objCommand.Parameters["@JobProperty"].Value = JobProperty;
            objCommand.Parameters["@JobNo"].Value = JobNo;
            objCommand.Parameters["@Department"].Value = Department;
            objCommand.Parameters["@Mans"].Value = Mans;
            objCommand.Parameters["@ValidityDays"].Value = ValidityDays;
            objCommand.Parameters["@JobType"].Value = JobType;
            objCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            objCommand.Parameters["@JobDesc"].Value = JobDesc;
            objCommand.Parameters["@MonthPay"].Value = MonthPay;
            objCommand.Parameters["@Astalk"].Value = Astalk;
            objCommand.Parameters["@OtherPay"].Value = OtherPay;
            objCommand.Parameters["@ResumeLang"].Value = ResumeLang;
            objCommand.Parameters["@Degree"].Value = Degree;
            objCommand.Parameters["@WorkYears"].Value = WorkYears;
            objCommand.Parameters["@Sex"].Value = Sex;
            objCommand.Parameters["@MinAge"].Value = MinAge;
            objCommand.Parameters["@MaxAge"].Value = MaxAge;
            objCommand.Parameters["@LanguageSign"].Value = LanguageSign;
            objCommand.Parameters["@LanguageLevel"].Value = LanguageLevel;
            objCommand.Parameters["@Linkman"].Value = Linkman;
            objCommand.Parameters["@Phone"].Value = Phone;
            objCommand.Parameters["@PhoneKeep"].Value = PhoneKeep;
            objCommand.Parameters["@Fax"].Value = Fax;
            objCommand.Parameters["@Email"].Value = Email;
            objCommand.Parameters["@EmailKeep"].Value = EmailKeep;
            objCommand.Parameters["@TestAddress"].Value = TestAddress;
            objCommand.Parameters["@PostCode"].Value = PostCode;
            objCommand.Parameters["@Address"].Value = Address;
            objCommand.Parameters["@AcceptMail"].Value = AcceptMail;
            objCommand.Parameters["@AutoReply"].Value = AutoReply;
            objCommand.Parameters["@JobFlag"].Value = JobFlag;
            objCommand.Parameters["@BestFlag"].Value = BestFlag;
            // Only opening and executing are guarded. The parameter setup above runs before the
            // try and does not touch the database.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
                // On success this returns the id set by the procedure, for example "57". If the
                // procedure never assigns @Jobid, the value is DBNull and the result is an empty
                // string, not "0".
                return objCommand.Parameters["@Jobid"].Value.ToString();
            }
            catch
            {
                // Any failure becomes the string "0": a failed connection, a type conversion, or
                // an error raised by the procedure. The caller cannot tell these apart.
                return "0";
            }
        }

        //读取某个职位
        public SqlDataReader Company_Job_Read(string Comid, string Username, int Jobid)
        {
            // Same setup as Add, but with no try. Connection and execution errors, including Comid
            // failing to convert to Int, reach the caller.
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand objCommand = new SqlCommand("bsp_Company_Job_Read", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Jobid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            // Jobid is already an int here, while Comid is still a string converted at execution.
            // The procedure receives all three values as keys for choosing the row.
            objCommand.Parameters["@Jobid"].Value = Jobid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            objConnection.Open();
            // With CloseConnection, closing the returned reader also closes the connection opened
            // above. The caller must close or dispose the reader, or the connection stays open. An
            // id that matches nothing gives a reader with no rows, not null.
            SqlDataReader objReader = objCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            return objReader;
        }

        //职位列表
        public System.Data.DataView Company_Job_List(string Comid, string Username)
        {
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Company_Job_List", objConnection);
            objCommand.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            objCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
            objCommand.SelectCommand.Parameters["@Username"].Value = Username;
            System.Data.DataSet objDataSet = new System.Data.DataSet();
            objCommand.Fill(objDataSet, "JobList");
            // Disposing the adapter here does not affect the filled DataSet, whose rows are
            // already in memory.
            objCommand.Dispose();
            objConnection.Close();
            // The returned DefaultView has no sort or filter set, so the caller can set its Sort
            // or RowFilter. If the procedure returns no rows, this is an empty view, not null.
            return objDataSet.Tables[0].DefaultView;
        }

        //删除某个职位
        public void Company_Job_Delete(string Comid, string Username, int Jobid)
        {
            //先删除职位的HTML问题
            if (System.IO.File.Exists(Server.MapPath("../Html/JobDetail/" + Jobid + ".html")))
				{
					// Server.MapPath resolves the relative path against the current request. For
					// Jobid 42 this targets ../Html/JobDetail/42.html. The file is removed before
					// the database call, so if the procedure later fails silently, the page is
					// gone but the row remains. A File.Delete exception is outside any try and
					// reaches the caller before the database is touched.
					System.IO.File.Delete(Server.MapPath("../Html/JobDetail/" + Jobid + ".html"));
				}
            
            // Deletion uses the same three keys as Read. Which rows actually go is decided by the
            // procedure.
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand objCommand = new SqlCommand("bsp_Company_Job_Delete", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Jobid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters["@Jobid"].Value = Jobid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            // Errors from opening or executing are swallowed and the method returns normally.
            // Callers that need to confirm the delete must query the job again.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
            }
            catch { }
        }

        //更新某个职位的刷新时间
        public void Company_Job_Refresh(string Comid, string Username, int Jobid)
        {
            // Runs bsp_Company_Job_Refresh for one job with the same three keys. Nothing is
            // returned, and the affected-row count from ExecuteNonQuery is discarded, so a job id
            // that matches nothing looks the same as a success.
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand objCommand = new SqlCommand("bsp_Company_Job_Refresh", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Jobid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters["@Jobid"].Value = Jobid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            // As in Delete, any failure is swallowed here and the caller gets no signal.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
            }
            catch { }
        }

        //更新某个职位的显示状态
        public void Company_Job_UpdateJobFlag(string Comid, string Username, int Jobid, string JobFlag)
        {
            // This is the only method that changes @JobFlag after creation. Update does not pass
            // that parameter, so editing a job leaves its flag as it was.
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand objCommand = new SqlCommand("bsp_Company_Job_UpdateJobFlag", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Jobid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            // With size 1, only a single character of JobFlag is sent.
            objCommand.Parameters.Add(new SqlParameter("@JobFlag", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters["@Jobid"].Value = Jobid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            objCommand.Parameters["@JobFlag"].Value = JobFlag;
            // Failures are swallowed, so the flag may stay unchanged without the caller knowing.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
            }
            catch { }
        }
        //更新某个职位的发布时间
        public void Company_Job_UpdateCreateDate(string Comid, string Username, int Jobid)
        {
            // Takes the same three keys as Refresh and passes no date, so the new value is
            // whatever bsp_Company_Job_UpdateCreateDate itself assigns.
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand objCommand = new SqlCommand("bsp_Company_Job_UpdateCreateDate", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Jobid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters["@Jobid"].Value = Jobid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            // As with the other void methods, errors are caught and ignored.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
            }
            catch { }
        }

		//更新某个职位
		public string Company_Job_Update(string Comid, string Username, string Jobid, string JobName, string JobProperty, string JobNo, string Department, string Mans, string ValidityDays, string JobType, string WorkPlace, string JobDesc, string MonthPay, string Astalk, string OtherPay, string ResumeLang, string Degree, string WorkYears, string Sex, string MinAge, string MaxAge, string LanguageSign, string LanguageLevel, string Linkman, string Phone, string PhoneKeep, string Fax, string Email, string EmailKeep, string TestAddress, string PostCode, string Address, string AcceptMail, string AutoReply, string BestFlag)
		{
			// Sends the same fields as Add, except that @JobFlag is left out and Jobid is passed
			// in. Jobid is a string here, unlike Read and Delete. It is converted to Int only at
			// execution, so a non-numeric id ends in the catch and returns "0".
			SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand objCommand = new SqlCommand("bsp_Company_Job_Update", objConnection);
			objCommand.CommandType = System.Data.CommandType.StoredProcedure;
			// @Jobid is an input parameter here, not an output one. The job must already exist,
			// and the procedure is expected to find it by Jobid together with Comid and Username.
			objCommand.Parameters.Add(new SqlParameter("@Jobid", System.Data.SqlDbType.Int, 4));
			objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
			objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
			objCommand.Parameters.Add(new SqlParameter("@JobName", System.Data.SqlDbType.NVarChar, 200));
			objCommand.Parameters.Add(new SqlParameter("@JobProperty", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@JobNo", System.Data.SqlDbType.NVarChar, 60));
			objCommand.Parameters.Add(new SqlParameter("@Department", System.Data.SqlDbType.Int, 4));
			objCommand.Parameters.Add(new SqlParameter("@Mans", System.Data.SqlDbType.Int, 4));
			objCommand.Parameters.Add(new SqlParameter("@ValidityDays", System.Data.SqlDbType.SmallInt, 2));
			objCommand.Parameters.Add(new SqlParameter("@JobType", System.Data.SqlDbType.NVarChar, 60));
			objCommand.Parameters.Add(new SqlParameter("@WorkPlace", System.Data.SqlDbType.NVarChar, 60));
			objCommand.Parameters.Add(new SqlParameter("@JobDesc", System.Data.SqlDbType.NVarChar, 6000));
			objCommand.Parameters.Add(new SqlParameter("@MonthPay", System.Data.SqlDbType.Int, 4));
			objCommand.Parameters.Add(new SqlParameter("@Astalk", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@OtherPay", System.Data.SqlDbType.NVarChar, 200));
			objCommand.Parameters.Add(new SqlParameter("@ResumeLang", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@Degree", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@WorkYears", System.Data.SqlDbType.SmallInt, 2));
			objCommand.Parameters.Add(new SqlParameter("@Sex", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@MinAge", System.Data.SqlDbType.TinyInt, 1));
			objCommand.Parameters.Add(new SqlParameter("@MaxAge", System.Data.SqlDbType.TinyInt, 1));
			objCommand.Parameters.Add(new SqlParameter("@LanguageSign", System.Data.SqlDbType.Int, 4));
			objCommand.Parameters.Add(new SqlParameter("@LanguageLevel", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@Linkman", System.Data.SqlDbType.NVarChar, 60));
			objCommand.Parameters.Add(new SqlParameter("@Phone", System.Data.SqlDbType.NVarChar, 30));
			objCommand.Parameters.Add(new SqlParameter("@PhoneKeep", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@Fax", System.Data.SqlDbType.NVarChar, 30));
			objCommand.Parameters.Add(new SqlParameter("@Email", System.Data.SqlDbType.NVarChar, 100));
			objCommand.Parameters.Add(new SqlParameter("@EmailKeep", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@TestAddress", System.Data.SqlDbType.NVarChar, 200));
			objCommand.Parameters.Add(new SqlParameter("@PostCode", System.Data.SqlDbType.Char, 6));
			objCommand.Parameters.Add(new SqlParameter("@Address", System.Data.SqlDbType.NVarChar, 200));
			objCommand.Parameters.Add(new SqlParameter("@AcceptMail", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters.Add(new SqlParameter("@AutoReply", System.Data.SqlDbType.NChar, 1));
			// @BestFlag is passed on update, while @JobFlag is not. The flag stays under the
			// control of Company_Job_UpdateJobFlag.
			objCommand.Parameters.Add(new SqlParameter("@BestFlag", System.Data.SqlDbType.NChar, 1));
			objCommand.Parameters["@Jobid"].Value = Jobid;
			objCommand.Parameters["@Comid"].Value = Comid;
			objCommand.Parameters["@Username"].Value = Username;
			objCommand.Parameters["@JobName"].Value = JobName;
			objCommand.Parameters["@JobProperty"].Value = JobProperty;
			objCommand.Parameters["@JobNo"].Value = JobNo;
			objCommand.Parameters["@Department"].Value = Department;
			objCommand.Parameters["@Mans"].Value = Mans;
			objCommand.Parameters["@ValidityDays"].Value = ValidityDays;
			objCommand.Parameters["@JobType"].Value = JobType;
			objCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			objCommand.Parameters["@JobDesc"].Value = JobDesc;
			objCommand.Parameters["@MonthPay"].Value = MonthPay;
			objCommand.Parameters["@Astalk"].Value = Astalk;
			objCommand.Parameters["@OtherPay"].Value = OtherPay;
			objCommand.Parameters["@ResumeLang"].Value = ResumeLang;
			objCommand.Parameters["@Degree"].Value = Degree;
			objCommand.Parameters["@WorkYears"].Value = WorkYears;
			objCommand.Parameters["@Sex"].Value = Sex;
			objCommand.Parameters["@MinAge"].Value = MinAge;
			objCommand.Parameters["@MaxAge"].Value = MaxAge;
			objCommand.Parameters["@LanguageSign"].Value = LanguageSign;
			objCommand.Parameters["@LanguageLevel"].Value = LanguageLevel;
			objCommand.Parameters["@Linkman"].Value = Linkman;
			objCommand.Parameters["@Phone"].Value = Phone;
			objCommand.Parameters["@PhoneKeep"].Value = PhoneKeep;
			objCommand.Parameters["@Fax"].Value = Fax;
			objCommand.Parameters["@Email"].Value = Email;
			objCommand.Parameters["@EmailKeep"].Value = EmailKeep;
			objCommand.Parameters["@TestAddress"].Value = TestAddress;
			objCommand.Parameters["@PostCode"].Value = PostCode;
			objCommand.Parameters["@Address"].Value = Address;
			objCommand.Parameters["@AcceptMail"].Value = AcceptMail;
			objCommand.Parameters["@AutoReply"].Value = AutoReply;
			// The values are assigned in the same order as the declarations above, but each is
			// matched by name, so the order itself has no effect.
			objCommand.Parameters["@BestFlag"].Value = BestFlag;
			try
			{
				objConnection.Open();
				objCommand.ExecuteNonQuery();
				objConnection.Close();
				// "1" means only that the procedure ran without error. The count from
				// ExecuteNonQuery is ignored, so an update whose keys match no row still returns
				// "1".
				return "1";
			}
			catch
			{
				// Every exception, from opening, conversion or the procedure, returns "0", the
				// same failure string that Add uses.
				return "0";
			}
		}
		
		#endregion
		
        #region 公司信息

        //修改联系人信息
        public void Company_Job_UpdateContact(string Comid, string Username, string Linkman, string Phone, string PhoneKeep, string Fax, string Email, string EmailKeep, string TestAddress, string PostCode, string Address, string AcceptMail, string AutoReply)
        {
            // Sends the contact fields that Add and Update also carry, keyed only by Comid and
            // Username with no Jobid. Which rows change, whether the company record or its
            // existing jobs, is decided by bsp_Company_Job_UpdateContact.
            SqlConnection objConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand objCommand = new SqlCommand("bsp_Company_Job_UpdateContact", objConnection);
            objCommand.CommandType = System.Data.CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Comid", System.Data.SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@Linkman", System.Data.SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@Phone", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@PhoneKeep", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Fax", System.Data.SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@Email", System.Data.SqlDbType.NVarChar, 100));
            objCommand.Parameters.Add(new SqlParameter("@EmailKeep", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@TestAddress", System.Data.SqlDbType.NVarChar, 200));
            // @PostCode is a fixed-length Char of 6, matching its declaration in Add and Update.
            objCommand.Parameters.Add(new SqlParameter("@PostCode", System.Data.SqlDbType.Char, 6));
            objCommand.Parameters.Add(new SqlParameter("@Address", System.Data.SqlDbType.NVarChar, 200));
            objCommand.Parameters.Add(new SqlParameter("@AcceptMail", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@AutoReply", System.Data.SqlDbType.NChar, 1));
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            objCommand.Parameters["@Linkman"].Value = Linkman;
            objCommand.Parameters["@Phone"].Value = Phone;
            objCommand.Parameters["@PhoneKeep"].Value = PhoneKeep;
            objCommand.Parameters["@Fax"].Value = Fax;
            objCommand.Parameters["@Email"].Value = Email;
            objCommand.Parameters["@EmailKeep"].Value = EmailKeep;
            objCommand.Parameters["@TestAddress"].Value = TestAddress;
            objCommand.Parameters["@PostCode"].Value = PostCode;
            objCommand.Parameters["@Address"].Value = Address;
            objCommand.Parameters["@AcceptMail"].Value = AcceptMail;
            objCommand.Parameters["@AutoReply"].Value = AutoReply;
            // Like the other void methods, this swallows every error. The caller cannot tell
            // whether the contact details were saved.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
            }
            catch { }
        }
        #endregion
    }
}

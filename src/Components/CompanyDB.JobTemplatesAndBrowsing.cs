/*
 * Data-access helpers for a company's saved job templates, its account record, its job listings
 * and a résumé search, each backed by a SQL Server stored procedure of the matching bsp_ name.
 * Every method builds its own SqlConnection from V_comfun.ConnectionString, declares typed
 * parameters, copies the caller's strings into them and runs the procedure; there is no shared
 * state between calls, so they can be used in any order. Writes return a status string ("0" when
 * an exception was caught). Reads come in two shapes: DataView methods buffer the whole result in
 * a DataSet, while SqlDataReader methods return an open, forward-only reader whose connection
 * stays open after the method returns.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using Discuz.Forum;
using Discuz.Common;
using Discuz.Config;

namespace DranoVio.Components
{
    public partial class CompanyDB : System.Web.UI.Page
    {
        //添加职位模板
        public string Company_JobTemplate_Add(string Comid, string Username, string TemplateName, string JobName, string JobProperty, string JobNo, string Department, string Mans, string ValidityDays, string JobType, string WorkPlace, string JobDesc, string MonthPay, string Astalk, string OtherPay, string ResumeLang, string Degree, string WorkYears, string Sex, string MinAge, string MaxAge, string LanguageSign, string LanguageLevel, string Linkman, string Phone, string PhoneKeep, string Fax, string Email, string EmailKeep, string TestAddress, string PostCode, string Address, string AcceptMail, string AutoReply, string BestFlag)
        {
            // A fresh connection per call; it is opened only inside the try below, so a failure to
            // connect is also reported as "0".
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand Command = new SqlCommand("bsp_Company_JobTemplate_Add", Connection);
            Command.CommandType = CommandType.StoredProcedure;
            // @Tmpid carries no input; it is switched to an output parameter below so the
            // procedure can hand back the id of the new template.
            Command.Parameters.Add(new SqlParameter("@Tmpid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            Command.Parameters.Add(new SqlParameter("@TemplateName", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@JobName", SqlDbType.VarChar, 200));
            // Numeric columns are declared as TinyInt, SmallInt or Int but receive strings;
            // SqlClient converts each string when the command executes, so text that is not a
            // number in range (for example "300" for a TinyInt, whose range is 0 to 255) makes
            // ExecuteNonQuery throw and this method returns "0".
            Command.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@JobNo", SqlDbType.VarChar, 60));
            Command.Parameters.Add(new SqlParameter("@Department", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Mans", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@ValidityDays", SqlDbType.SmallInt, 2));
            Command.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 60));
            Command.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 60));
            // For variable-length types the declared Size is the length sent to the procedure, so
            // a JobDesc longer than 6000 characters is not passed in full.
            Command.Parameters.Add(new SqlParameter("@JobDesc", SqlDbType.VarChar, 6000));
            Command.Parameters.Add(new SqlParameter("@MonthPay", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Astalk", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@OtherPay", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@ResumeLang", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@Degree", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@WorkYears", SqlDbType.SmallInt, 2));
            Command.Parameters.Add(new SqlParameter("@Sex", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@MinAge", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@MaxAge", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@LanguageSign", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@LanguageLevel", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 60));
            Command.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 30));
            Command.Parameters.Add(new SqlParameter("@PhoneKeep", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar, 30));
            Command.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
            Command.Parameters.Add(new SqlParameter("@EmailKeep", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@TestAddress", SqlDbType.VarChar, 200));
            // PostCode is a fixed-length Char of 6, so shorter codes are padded to six characters
            // on the SQL side.
            Command.Parameters.Add(new SqlParameter("@PostCode", SqlDbType.Char, 6));
            Command.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@AcceptMail", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@AutoReply", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@BestFlag", SqlDbType.TinyInt, 1));

            // Setting the direction must happen before execution; left as Input, the id produced
            // by the procedure would never come back to this method.
            Command.Parameters["@Tmpid"].Direction = ParameterDirection.Output;
            // Values are assigned by parameter name, so the order here need not match the Add
            // calls above, but every name must match a parameter the procedure declares.
            Command.Parameters["@Comid"].Value = Comid;
            Command.Parameters["@Username"].Value = Username;
            Command.Parameters["@TemplateName"].Value = TemplateName;
            Command.Parameters["@JobName"].Value = JobName;
            Command.Parameters["@JobProperty"].Value = JobProperty;
            Command.Parameters["@JobNo"].Value = JobNo;
            Command.Parameters["@Department"].Value = Department;
            Command.Parameters["@Mans"].Value = Mans;
            Command.Parameters["@ValidityDays"].Value = ValidityDays;
            Command.Parameters["@JobType"].Value = JobType;
            Command.Parameters["@WorkPlace"].Value = WorkPlace;
            Command.Parameters["@JobDesc"].Value = JobDesc;
            Command.Parameters["@MonthPay"].Value = MonthPay;
            Command.Parameters["@Astalk"].Value = Astalk;
            Command.Parameters["@OtherPay"].Value = OtherPay;
            Command.Parameters["@ResumeLang"].Value = ResumeLang;
            Command.Parameters["@Degree"].Value = Degree;
            Command.Parameters["@WorkYears"].Value = WorkYears;
            Command.Parameters["@Sex"].Value = Sex;
            Command.Parameters["@MinAge"].Value = MinAge;
            Command.Parameters["@MaxAge"].Value = MaxAge;
            Command.Parameters["@LanguageSign"].Value = LanguageSign;
            Command.Parameters["@LanguageLevel"].Value = LanguageLevel;
            Command.Parameters["@Linkman"].Value = Linkman;
            Command.Parameters["@Phone"].Value = Phone;
            Command.Parameters["@PhoneKeep"].Value = PhoneKeep;
            Command.Parameters["@Fax"].Value = Fax;
            Command.Parameters["@Email"].Value = Email;
            Command.Parameters["@EmailKeep"].Value = EmailKeep;
            Command.Parameters["@TestAddress"].Value = TestAddress;
            Command.Parameters["@PostCode"].Value = PostCode;
            Command.Parameters["@Address"].Value = Address;
            Command.Parameters["@AcceptMail"].Value = AcceptMail;
            Command.Parameters["@AutoReply"].Value = AutoReply;
            Command.Parameters["@BestFlag"].Value = BestFlag;
            try
            {
                // Open, execute and close are all inside the try so that any failure, including
                // connection errors and failed type conversions, lands in the catch.
                Connection.Open();
                Command.ExecuteNonQuery();
                Connection.Close();
                // The output value stays readable after Close; it is returned as the new
                // template's id in string form, letting the caller tell success from the "0"
                // failure value as long as the procedure never issues id 0.
                return Command.Parameters["@Tmpid"].Value.ToString();
            }
            catch
            {
                // Close is safe even if Open never succeeded; the exception itself is discarded,
                // so the caller only sees "0".
                Connection.Close();
                return ("0");
            }
        }

        //当前记录详情
        public SqlDataReader Company_JobTemplate_Read(string Comid, string Username, int Tmpid)
        {
            // Returns one template, scoped by Comid and Username as well as Tmpid, so the
            // procedure can restrict the read to the owning company and user.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand Command = new SqlCommand("bsp_Company_JobTemplate_Read", Connection);
            Command.CommandType = CommandType.StoredProcedure;
            Command.Parameters.Add(new SqlParameter("@Tmpid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

            // Tmpid arrives as an int here, unlike the string ids used by the other methods, so no
            // conversion can fail for it.
            Command.Parameters["@Tmpid"].Value = Tmpid;
            Command.Parameters["@Comid"].Value = Comid;
            Command.Parameters["@Username"].Value = Username;

            // There is no try block: a connection or execution error propagates to the caller
            // instead of being turned into a status value.
            Connection.Open();
            // The connection is opened here and never closed by this method, so it lives on with
            // the returned reader; the caller should close the reader when done reading.
            SqlDataReader sdr = Database.CommandReader(Command);
            return (sdr);
        }

        //职位模板列表
        public DataView Company_JobTemplate_List(string Comid, string Username)
        {
            // Buffered form of the template list; the whole result set is loaded into memory
            // before returning, so no connection remains in use afterwards.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter Command = new SqlDataAdapter("bsp_Company_JobTemplate_List", Connection);
            Command.SelectCommand.CommandType = CommandType.StoredProcedure;
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            Command.SelectCommand.Parameters["@Comid"].Value = Comid;
            Command.SelectCommand.Parameters["@Username"].Value = Username;

            DataSet ds = new DataSet();
            // Fill opens the closed connection itself and closes it again when done; "JobList"
            // only names the DataTable, and callers reach it through Tables[0].
            Command.Fill(ds, "JobList");
            Command.Dispose();
            Connection.Close();
            // Tables[0] is the first result set the procedure returns; if it returned none, this
            // indexing throws. DefaultView lets callers sort or filter without another query.
            return ds.Tables[0].DefaultView;
        }

        //职位模板列表
        public SqlDataReader Company_JobTemplate_ListReader(string Comid, string Username)
        {
            // Streaming form of the same bsp_Company_JobTemplate_List call as
            // Company_JobTemplate_List, for callers that read rows once in order.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandType = CommandType.StoredProcedure;
            Command.CommandText = "bsp_Company_JobTemplate_List";
            Command.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

            Command.Parameters["@Comid"].Value = Comid;
            Command.Parameters["@Username"].Value = Username;

            Connection.Open();
            // CommandBehavior.CloseConnection ties the connection to the reader: closing the
            // returned reader also closes the connection, so the caller owns that cleanup.
            SqlDataReader sdr = Command.ExecuteReader(CommandBehavior.CloseConnection);
            return (sdr);
        }

        //更新职位模板
        public string Company_JobTemplate_Update(string Comid, string Username, string Tmpid, string TemplateName, string JobName, string JobProperty, string JobNo, string Department, string Mans, string ValidityDays, string JobType, string WorkPlace, string JobDesc, string MonthPay, string Astalk, string OtherPay, string ResumeLang, string Degree, string WorkYears, string Sex, string MinAge, string MaxAge, string LanguageSign, string LanguageLevel, string Linkman, string Phone, string PhoneKeep, string Fax, string Email, string EmailKeep, string TestAddress, string PostCode, string Address, string AcceptMail, string AutoReply, string BestFlag)
        {
            // Same parameter set as Company_JobTemplate_Add, except @Tmpid is an input naming the
            // template to change together with Comid and Username.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand Command = new SqlCommand("bsp_Company_JobTemplate_Update", Connection);
            Command.CommandType = CommandType.StoredProcedure;
            Command.Parameters.Add(new SqlParameter("@Tmpid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            Command.Parameters.Add(new SqlParameter("@TemplateName", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@JobName", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@JobNo", SqlDbType.VarChar, 60));
            Command.Parameters.Add(new SqlParameter("@Department", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Mans", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@ValidityDays", SqlDbType.SmallInt, 2));
            Command.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 60));
            Command.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 60));
            Command.Parameters.Add(new SqlParameter("@JobDesc", SqlDbType.VarChar, 6000));
            Command.Parameters.Add(new SqlParameter("@MonthPay", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Astalk", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@OtherPay", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@ResumeLang", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@Degree", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@WorkYears", SqlDbType.SmallInt, 2));
            Command.Parameters.Add(new SqlParameter("@Sex", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@MinAge", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@MaxAge", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@LanguageSign", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@LanguageLevel", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 60));
            Command.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 30));
            Command.Parameters.Add(new SqlParameter("@PhoneKeep", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar, 30));
            Command.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
            Command.Parameters.Add(new SqlParameter("@EmailKeep", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@TestAddress", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@PostCode", SqlDbType.Char, 6));
            Command.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));
            Command.Parameters.Add(new SqlParameter("@AcceptMail", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@AutoReply", SqlDbType.TinyInt, 1));
            Command.Parameters.Add(new SqlParameter("@BestFlag", SqlDbType.TinyInt, 1));
            // Tmpid is a string here and goes into an Int parameter, so a non-numeric id fails at
            // execution and yields "0".
            Command.Parameters["@Tmpid"].Value = Tmpid;
            Command.Parameters["@Comid"].Value = Comid;
            Command.Parameters["@Username"].Value = Username;
            Command.Parameters["@TemplateName"].Value = TemplateName;
            Command.Parameters["@JobName"].Value = JobName;
            Command.Parameters["@JobProperty"].Value = JobProperty;
            Command.Parameters["@JobNo"].Value = JobNo;
            Command.Parameters["@Department"].Value = Department;
            Command.Parameters["@Mans"].Value = Mans;
            Command.Parameters["@ValidityDays"].Value = ValidityDays;
            Command.Parameters["@JobType"].Value = JobType;
            Command.Parameters["@WorkPlace"].Value = WorkPlace;
            Command.Parameters["@JobDesc"].Value = JobDesc;
            Command.Parameters["@MonthPay"].Value = MonthPay;
            Command.Parameters["@Astalk"].Value = Astalk;
            Command.Parameters["@OtherPay"].Value = OtherPay;
            Command.Parameters["@ResumeLang"].Value = ResumeLang;
            Command.Parameters["@Degree"].Value = Degree;
            Command.Parameters["@WorkYears"].Value = WorkYears;
            Command.Parameters["@Sex"].Value = Sex;
            Command.Parameters["@MinAge"].Value = MinAge;
            Command.Parameters["@MaxAge"].Value = MaxAge;
            Command.Parameters["@LanguageSign"].Value = LanguageSign;
            Command.Parameters["@LanguageLevel"].Value = LanguageLevel;
            Command.Parameters["@Linkman"].Value = Linkman;
            Command.Parameters["@Phone"].Value = Phone;
            Command.Parameters["@PhoneKeep"].Value = PhoneKeep;
            Command.Parameters["@Fax"].Value = Fax;
            Command.Parameters["@Email"].Value = Email;
            Command.Parameters["@EmailKeep"].Value = EmailKeep;
            Command.Parameters["@TestAddress"].Value = TestAddress;
            Command.Parameters["@PostCode"].Value = PostCode;
            Command.Parameters["@Address"].Value = Address;
            Command.Parameters["@AcceptMail"].Value = AcceptMail;
            Command.Parameters["@AutoReply"].Value = AutoReply;
            Command.Parameters["@BestFlag"].Value = BestFlag;
            try
            {
                Connection.Open();
                Command.ExecuteNonQuery();
                Connection.Close();
                // "1" only means the procedure ran without an exception; it does not report how
                // many rows were changed, so an id that matches nothing still returns "1".
                return "1";
            }
            catch
            {
                // Any exception, from connecting, converting a value or inside the procedure, is
                // reduced to "0" with no further detail.
                Connection.Close();
                return ("0");
            }
        }

        //删除职位模板记录
        public void Company_JobTemplate_Delete(string Comid, string Username, int Tmpid)
        {
            // Deletes one template identified by Tmpid together with Comid and Username.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand Command = new SqlCommand("bsp_Company_JobTemplate_Delete", Connection);
            Command.CommandType = CommandType.StoredProcedure;
            Command.Parameters.Add(new SqlParameter("@Tmpid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

            Command.Parameters["@Tmpid"].Value = Tmpid;
            Command.Parameters["@Comid"].Value = Comid;
            Command.Parameters["@Username"].Value = Username;
            // The method returns nothing and the catch swallows every exception, so callers cannot
            // tell whether the delete happened.
            try
            {
                Connection.Open();
                Command.ExecuteNonQuery();
                Connection.Close();
            }
            catch
            {
                // Only closes the connection; no error is rethrown or recorded.
                Connection.Close();
            }
        }

        //当前帐号详情
        public DataView Company_Account_Detail(string Comid)
        {
            // Loads the company's account row(s) for one Comid into memory and returns them as a
            // view.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter Command = new SqlDataAdapter("bsp_Company_Account_Detail", Connection);
            Command.SelectCommand.CommandType = CommandType.StoredProcedure;
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters["@Comid"].Value = Comid;

            DataSet ds = new DataSet();
            Command.Fill(ds, "Account");
            Command.Dispose();
            Connection.Close();
            // The view covers the first result set only; an empty result gives a view with zero
            // rows rather than null.
            return ds.Tables[0].DefaultView;
        }

        //浏览企业的职位列表
        public DataView Company_Browse_JobList(string Comid)
        {
            // Public browsing list of a company's jobs, keyed only by Comid, with no user name,
            // unlike the template methods.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter Command = new SqlDataAdapter("bsp_Company_Browse_JobList", Connection);
            Command.SelectCommand.CommandType = CommandType.StoredProcedure;
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters["@Comid"].Value = Comid;

            DataSet ds = new DataSet();
            // The table is named "Account" here, but since only Tables[0] is returned, the name
            // has no effect on callers.
            Command.Fill(ds, "Account");
            Command.Dispose();
            Connection.Close();
            return ds.Tables[0].DefaultView;
        }

        //浏览企业的职位详情
        public DataView Company_Browse_JobDetail(string Comid, string Jobid)
        {
            // Buffered lookup of one job of a company; both Comid and Jobid are strings converted
            // to Int when Fill runs, so non-numeric input throws out of this method.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter Command = new SqlDataAdapter("bsp_Company_Browse_JobDetail", Connection);
            Command.SelectCommand.CommandType = CommandType.StoredProcedure;
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters["@Comid"].Value = Comid;
            Command.SelectCommand.Parameters["@Jobid"].Value = Jobid;

            DataSet ds = new DataSet();
            Command.Fill(ds, "JobDetail");
            Command.Dispose();
            Connection.Close();
            return ds.Tables[0].DefaultView;
        }

        //浏览企业的职位详情
        public SqlDataReader Company_Browse_JobDetailRead(string Comid, string Jobid)
        {
            // Same procedure and parameters as Company_Browse_JobDetail, but returns a live reader
            // instead of an in-memory view.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand Command = new SqlCommand("bsp_Company_Browse_JobDetail", Connection);
            Command.CommandType = CommandType.StoredProcedure;
            Command.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
            Command.Parameters["@Comid"].Value = Comid;
            Command.Parameters["@Jobid"].Value = Jobid;

            Connection.Open();
            // As in Company_JobTemplate_Read, the connection opened above is left open with the
            // returned reader, which the caller must close.
            SqlDataReader sdr = Database.CommandReader(Command);
            return (sdr);
        }

        //浏览企业的职位详情列表
        public DataView Company_Browse_JobDetails(string Comid)
        {
            // Calls a separate procedure, bsp_Company_Browse_JobDetails, to get the detail rows
            // for all of a company's jobs in one buffered result.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter Command = new SqlDataAdapter("bsp_Company_Browse_JobDetails", Connection);
            Command.SelectCommand.CommandType = CommandType.StoredProcedure;
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters["@Comid"].Value = Comid;

            DataSet ds = new DataSet();
            Command.Fill(ds, "JobDetails");
            Command.Dispose();
            Connection.Close();
            return ds.Tables[0].DefaultView;
        }

        //简历搜索
        public DataView Search_Resume_Quick(string Comid, string JobType, string WorkPlace, string Trade, string PublishDate, string Key, string Subid)
        {
            // Résumé search run for a company; all seven filters are passed straight to
            // bsp_Search_Resume_Quick, which decides how each one narrows the results.
            SqlConnection Connection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter Command = new SqlDataAdapter("bsp_Search_Resume_Quick", Connection);
            Command.SelectCommand.CommandType = CommandType.StoredProcedure;
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 60));
            Command.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 60));
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.VarChar, 60));
            // PublishDate is an Int, not a date type, so the caller passes a number as text and
            // the procedure interprets it.
            Command.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar, 200));
            Command.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

            Command.SelectCommand.Parameters["@Comid"].Value = Comid;
            Command.SelectCommand.Parameters["@JobType"].Value = JobType;
            Command.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            Command.SelectCommand.Parameters["@Trade"].Value = Trade;
            Command.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
            Command.SelectCommand.Parameters["@Key"].Value = Key;
            Command.SelectCommand.Parameters["@Subid"].Value = Subid;

            DataSet ds = new DataSet();
            // Fill runs the search and buffers every matching row, so the size of the result is
            // limited only by what the procedure returns.
            Command.Fill(ds, "ResumeList");
            Command.Dispose();
            Connection.Close();
            // Callers get the first result set as a view they can sort or page over in memory.
            return ds.Tables[0].DefaultView;
        }
    }
}

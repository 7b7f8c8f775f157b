/*
 * Wraps SQL Server stored procedures for one company account: deleting and clearing recycled
 * resumes, recording and listing video interview accept and invite records, and adding, reading
 * and updating membership service levels along with company service applications and payment
 * records. Every method follows the same path: it creates a connection, names a stored procedure,
 * declares typed parameters, assigns them the string arguments and then executes. ADO.NET converts
 * those strings to the declared SQL types only at execution. Write methods catch every exception
 * and either stay silent or return "0". List and Read methods let exceptions reach the caller and
 * hand back a DataView or an open SqlDataReader.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Security.Cryptography;
using Discuz.Forum;
namespace DranoVio.Components
{
    /// <summary>
    /// CompanyDB 的摘要说明
    /// </summary>
    public partial class CompanyDB:System.Web.UI.Page
    {
        //*** 删除企业已回收简历(转到简历管理中管理)
        public void Company_ResumeRecycle_Delete(string Comid, string Username, int Mid)
        {
            // Each call builds its own connection from V_comfun.ConnectionString and never shares
            // one, so calls do not depend on each other's state.
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // The procedure name is the command text because CommandType is StoredProcedure. Mid
            // arrives as an int, but Comid is a string that is converted to Int only at execution,
            // so a non-numeric Comid fails inside the try below and is silently ignored.
            SqlCommand myCommand = new SqlCommand("bsp_Company_ResumeRecycle_Delete", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters["@Mid"].Value = Mid;
            myCommand.Parameters["@Comid"].Value = Comid;
            // Username is declared VarChar 30, and ADO.NET cuts longer input values to that size
            // before sending, so a 35-character name reaches the procedure as its first 30
            // characters.
            myCommand.Parameters["@Username"].Value = Username;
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

        ///*** 清空企业已回收简历(转到简历管理中管理)
        public void Company_ResumeRecycle_Clear(string Comid, string Username, string ItemSource)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Clearing is keyed by company, user and ItemSource, with no record id, unlike the
            // single-record delete above.
            SqlCommand myCommand = new SqlCommand("bsp_Company_ResumeRecycle_Clear", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            // ItemSource is a TinyInt, so its string must parse as a whole number from 0 to 255;
            // "300" overflows the byte conversion at execution, and the exception is swallowed
            // like any other failure here.
            myCommand.Parameters.Add(new SqlParameter("@ItemSource", SqlDbType.TinyInt, 1));
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters["@ItemSource"].Value = ItemSource;
            myCommand.Parameters["@Comid"].Value = Comid;
            myCommand.Parameters["@Username"].Value = Username;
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

        //*** 接受某人的视频面试请求
        ///* 增加一条企业收到的视频面试接受记录    */
        public string Company_VideoAccept_Add(string Comid, string Username, string Jobid, string Perid, string Resid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Returns the id of the new accept record as text, or "0" when anything fails.
            SqlCommand myCommand = new SqlCommand("bsp_Company_VideoAccept_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            // @Mid gets no input value and is marked Output, so the procedure is expected to write
            // the new record's id into it. It is added first only by position; lookups below go by
            // name.
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
            myCommand.Parameters["@Comid"].Value = Comid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Jobid"].Value = Jobid;
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                // Output values are filled once ExecuteNonQuery returns, so reading after Close
                // works. A DBNull output becomes an empty string, not "0", so callers see "0" only
                // when an exception occurred.
                return myCommand.Parameters["@Mid"].Value.ToString();
            }
            catch
            {
                // Every failure, such as a bad connection string, a non-numeric Jobid, Perid or
                // Resid, or a procedure error, collapses into this one "0" result.
                return "0";
            }
        }



        //*** 显示企业收到的视频面试接受列表
        ///* 显示企业收到的视频面试接受列表        */
        public DataView Company_VideoAccept_List(string Comid, string Username)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // The adapter wraps a SqlCommand as SelectCommand, so parameters are added there
            // rather than on the adapter itself.
            SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Company_VideoAccept_List", myConnection);
            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
            myCommand.SelectCommand.Parameters["@Username"].Value = Username;
            DataSet myDataSet = new DataSet();
            // Fill opens the connection itself when it is closed and closes it again afterwards,
            // so the explicit Close below normally has nothing left to close. Fill has no try, so
            // procedure errors or bad Comid text reach the caller.
            myCommand.Fill(myDataSet, "Accept");
            myCommand.Dispose();
            myConnection.Close();
            // Tables[0] is the first result set, named "Accept". If the procedure returns no rows,
            // the view is empty rather than null.
            return myDataSet.Tables[0].DefaultView;
        }


        //*** 显示企业收到的视频面试接受的详情
        ///* 显示企业收到的视频面试接受的详情   */
        public SqlDataReader Company_VideoAccept_Read(string Mid, string Comid, string Username)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Looks up one accept record by Mid, scoped to the company and user, so a Mid
            // belonging to another company can only match if the procedure ignores those filters.
            SqlCommand myCommand = new SqlCommand("bsp_Company_VideoAccept_Read", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters["@Mid"].Value = Mid;
            myCommand.Parameters["@Comid"].Value = Comid;
            myCommand.Parameters["@Username"].Value = Username;
            myConnection.Open();
            // CloseConnection ties the connection's lifetime to the reader, so the connection
            // stays open until the caller closes or disposes the returned reader. Nothing here
            // catches exceptions, so an open or execute failure propagates.
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
        }


        //*** 发起面试通知
        ///* 增加一条企业发起的视频面试记录    */
        public void Company_VideoInterview_Add(string Comid, string Username, string Perid, string Resid,string Roomid,string Jobid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Records an interview invitation linking company, person, resume, job and a room id.
            // Roomid is sent as an Int, so it must be numeric text, and any failure is swallowed
            // because the method returns nothing.
            SqlCommand myCommand = new SqlCommand("bsp_Company_VideoInterview_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Roomid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Jobid", SqlDbType.Int, 4));
            myCommand.Parameters["@Comid"].Value = Comid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Perid"].Value = Perid;
            myCommand.Parameters["@Resid"].Value = Resid;
            myCommand.Parameters["@Roomid"].Value = Roomid;
            myCommand.Parameters["@Jobid"].Value = Jobid;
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


        //*** 显示企业发起的视频面试列表
        ///* 显示企业发起的视频面试列表   */
        public DataView Company_VideoInterview_List(string Comid, string Username)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Company_VideoInterview_List", myConnection);
            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
            myCommand.SelectCommand.Parameters["@Username"].Value = Username;
            DataSet myDataSet = new DataSet();
            // Same pattern as the accept list, but this table is named "Interview". Callers still
            // get Tables[0], which is the first result set.
            myCommand.Fill(myDataSet, "Interview");
            myCommand.Dispose();
            myConnection.Close();
            return myDataSet.Tables[0].DefaultView;
        }


        //*** 显示企业发起的视频面试详细信息
        ///* 显示企业发起的视频面试详细信息   */
        public SqlDataReader Company_VideoInterview_Read(string Mid, string Comid, string Username)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Company_VideoInterview_Read", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters["@Mid"].Value = Mid;
            myCommand.Parameters["@Comid"].Value = Comid;
            myCommand.Parameters["@Username"].Value = Username;
            myConnection.Open();
            // As with the accept detail, the caller owns the reader, and closing it is what
            // releases this connection.
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
        }


        //*** 增加一个会员级别（管理员中使用）
        ///* 增加一个会员级别                                 */
        public string Company_Service_Add(string ServiceName, string Setting, string Terms, string TermUnit, string Currencys, string JobNum, string ResumeNum, string Memo)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Called from administration code, not per company, so no Comid or Username is passed.
            // It returns the new level id as text, or "0" on failure.
            SqlCommand myCommand = new SqlCommand("bsp_Company_Service_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            // @Levelid is output-only here, and the procedure supplies the id for the new level.
            myCommand.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@ServiceName", SqlDbType.VarChar, 100));
            myCommand.Parameters.Add(new SqlParameter("@Setting", SqlDbType.VarChar, 300));
            myCommand.Parameters.Add(new SqlParameter("@Terms", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@TermUnit", SqlDbType.VarChar,20));
            // Currencys travels as a Decimal parameter, so its string must parse as a number, for
            // example "199.00"; text like "abc" throws at execution and the method returns "0".
            myCommand.Parameters.Add(new SqlParameter("@Currencys", SqlDbType.Decimal,9));
            myCommand.Parameters.Add(new SqlParameter("@JobNum", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@ResumeNum", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 400));
            myCommand.Parameters["@Levelid"].Direction = ParameterDirection.Output;
            myCommand.Parameters["@ServiceName"].Value = ServiceName;
            myCommand.Parameters["@Setting"].Value = Setting;
            myCommand.Parameters["@Terms"].Value = Terms;
            myCommand.Parameters["@TermUnit"].Value = TermUnit;
            myCommand.Parameters["@Currencys"].Value = Currencys;
            myCommand.Parameters["@JobNum"].Value = JobNum;
            myCommand.Parameters["@ResumeNum"].Value = ResumeNum;
            myCommand.Parameters["@Memo"].Value = Memo;
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                // Read from the output parameter after execution, in the same way as @Mid in the
                // accept insert.
                return myCommand.Parameters["@Levelid"].Value.ToString();
            }
            catch
            {
                return "0";
            }
        }


        //*** 读取一个会员级别（管理员中使用）
        ///* 读取一个会员级别                      */
        public SqlDataReader Company_Service_Read(string Levelid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand myCommand = new SqlCommand("bsp_Company_Service_Read", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));
            // Levelid is converted to Int at execution. Because this method has no try, a
            // non-numeric value throws to the caller before any reader is returned.
            myCommand.Parameters["@Levelid"].Value = Levelid;
            myConnection.Open();
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
        }


        //*** 修改一个会员级别（管理员中使用）
        ///* 修改一个会员级别                                 */
        public string Company_Service_Update(string Levelid,string ServiceName, string Setting, string Terms, string TermUnit, string Currencys, string JobNum, string ResumeNum, string Memo)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Takes the same fields as the add, plus an input Levelid that selects the level to
            // change.
            SqlCommand myCommand = new SqlCommand("bsp_Company_Service_Update", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@ServiceName", SqlDbType.VarChar, 100));
            myCommand.Parameters.Add(new SqlParameter("@Setting", SqlDbType.VarChar, 300));
            myCommand.Parameters.Add(new SqlParameter("@Terms", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@TermUnit", SqlDbType.VarChar, 20));
            myCommand.Parameters.Add(new SqlParameter("@Currencys", SqlDbType.Decimal ,9));
            myCommand.Parameters.Add(new SqlParameter("@JobNum", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@ResumeNum", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 400));
            myCommand.Parameters["@Levelid"].Value = Levelid;
            myCommand.Parameters["@ServiceName"].Value = ServiceName;
            myCommand.Parameters["@Setting"].Value = Setting;
            myCommand.Parameters["@Terms"].Value = Terms;
            myCommand.Parameters["@TermUnit"].Value = TermUnit;
            myCommand.Parameters["@Currencys"].Value = Currencys;
            myCommand.Parameters["@JobNum"].Value = JobNum;
            myCommand.Parameters["@ResumeNum"].Value = ResumeNum;
            myCommand.Parameters["@Memo"].Value = Memo;
            try
            {
                myConnection.Open();
                myCommand.ExecuteNonQuery();
                myConnection.Close();
                // "1" only means no exception was raised. The affected-row count from
                // ExecuteNonQuery is discarded, so an update matching no level still returns "1".
                return "1";
            }
            catch
            {
                return "0";
            }
        }


        //*** 企业申请相关的会员服务
        ///* 增加一条企业申请会员服务的记录                   */
        public void Company_ServiceApply_Add(string Comid, string Username, string Levelid)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Records a company's request for a service level. The void return gives the caller no
            // way to tell whether the insert happened.
            SqlCommand myCommand = new SqlCommand("bsp_Company_ServiceApply_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));
            myCommand.Parameters["@Comid"].Value = Comid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Levelid"].Value = Levelid;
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



        //*** 企业会员服务的在线支付
        ///* 增加一条企业会员服务在线支付的记录               */
        public void Company_ServicePay_Add(string Comid, string Username, string Levelid,string v_oid, string v_mid, string v_amount, string Memo)
        {
            SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            // Stores a payment record alongside the level it pays for. v_oid and v_mid are kept as
            // VarChar text of 100 and 128 characters, while v_amount must parse as a Decimal.
            SqlCommand myCommand = new SqlCommand("bsp_Company_ServicePay_Add", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            myCommand.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));
            myCommand.Parameters.Add(new SqlParameter("@v_oid", SqlDbType.VarChar,100));
            myCommand.Parameters.Add(new SqlParameter("@v_mid", SqlDbType.VarChar ,128));
            myCommand.Parameters.Add(new SqlParameter("@v_amount", SqlDbType.Decimal, 9));
            myCommand.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 400));
            myCommand.Parameters["@Comid"].Value = Comid;
            myCommand.Parameters["@Username"].Value = Username;
            myCommand.Parameters["@Levelid"].Value = Levelid;
            myCommand.Parameters["@v_oid"].Value = v_oid;
            myCommand.Parameters["@v_mid"].Value = v_mid;
            myCommand.Parameters["@v_amount"].Value = v_amount;
            myCommand.Parameters["@Memo"].Value = Memo;
            // As in the other write methods, any conversion or database failure is swallowed, so a
            // payment row may silently fail to be stored.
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



    }
}

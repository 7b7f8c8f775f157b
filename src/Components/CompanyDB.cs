/*
 * Wraps SQL Server stored procedures for company accounts and their departments, one method per
 * procedure. Each method builds a fresh SqlConnection from the connection string on V_comfun, sets
 * CommandType.StoredProcedure, declares typed parameters and copies its arguments into them.
 * Methods share no state across calls beyond the helper fields, so they can be called in any
 * order. Results come back in three shapes. Write methods that swallow errors return an id or a
 * "1"/"0" status string. Listing methods return a DataView over a filled DataSet. The remaining
 * read methods return a live SqlDataReader whose connection stays open until the caller closes it.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using System.Data;

namespace DranoVio.Components
{

    //公司用户类
    public partial class CompanyDB:Page
    {
        /// <summary>
        /// Supplies the ConnectionString that every method in this class uses to build its own
        /// connection.
        /// </summary>
        private Publics V_comfun = new Publics();
        private Systems V_sysfun = new Systems();
        private Database V_DB = new Database();

        //建构体
        public CompanyDB()
        {

        }

        //增加公司账户
        public int Company_Account_Add(string Username, string Password, string Email, string ClientIp, string BeginDate, string EndDate, string UserSetting, string JobNum, string ResumeNum, string AutoReplySubject, string AutoReplyBody, int Subid)
        {
            // Creates an account through bsp_Company_Account_Add and returns the new id read from
            // the @Comid output parameter. Any failure returns 0 instead of throwing, so callers
            // must treat 0 as "not created".
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Account_Add", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            
            // String sizes below cap what is sent. A VarChar value longer than its Size, such as a
            // 35-character Username against 30, is cut to 30 characters rather than rejected.
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 64));
            MyCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
            MyCommand.Parameters.Add(new SqlParameter("@ClientIp", SqlDbType.VarChar, 20));
            MyCommand.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.DateTime, 8));
            MyCommand.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.DateTime, 8));
            MyCommand.Parameters.Add(new SqlParameter("@UserSetting", SqlDbType.VarChar, 300));
            MyCommand.Parameters.Add(new SqlParameter("@JobNum", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@ResumeNum", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@AutoReplySubject", SqlDbType.VarChar, 200));
            MyCommand.Parameters.Add(new SqlParameter("@AutoReplyBody", SqlDbType.VarChar, 1000));
            MyCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

            // @Comid is declared output only, so the procedure must assign it; its value is read
            // back after ExecuteNonQuery completes.
            MyCommand.Parameters["@Comid"].Direction = ParameterDirection.Output;
            MyCommand.Parameters["@Username"].Value = Username;
            MyCommand.Parameters["@Password"].Value = Password;
            MyCommand.Parameters["@Email"].Value = Email;
            MyCommand.Parameters["@ClientIp"].Value = ClientIp;
            // BeginDate and EndDate are strings bound to DateTime parameters. They are converted
            // only when the command executes, so an unparsable date fails inside the try and the
            // method returns 0.
            MyCommand.Parameters["@BeginDate"].Value = BeginDate;
            MyCommand.Parameters["@EndDate"].Value = EndDate;
            MyCommand.Parameters["@UserSetting"].Value = UserSetting;
            MyCommand.Parameters["@JobNum"].Value = JobNum;
            MyCommand.Parameters["@ResumeNum"].Value = ResumeNum;
            MyCommand.Parameters["@AutoReplySubject"].Value = AutoReplySubject;
            MyCommand.Parameters["@AutoReplyBody"].Value = AutoReplyBody;
            MyCommand.Parameters["@Subid"].Value = Subid;
            

            try
            {
                MyConnection.Open();
                MyCommand.ExecuteNonQuery();
                MyConnection.Close();
                // If the procedure leaves @Comid NULL, Value.ToString() yields an empty string and
                // Convert.ToInt32 throws. The catch below then turns that into 0 as well.
                int V_Comid = Convert.ToInt32(MyCommand.Parameters["@Comid"].Value.ToString());
                return V_Comid;
            }
            catch
            {
                // Covers open, execute and conversion failures alike. Closing an already closed
                // connection does nothing, so this is harmless after the Close in the try block.
                MyConnection.Close();
                return 0;
            }


        }

        //公司账户登录

        public SqlDataReader Company_Account_Login(string Username, string Password)
        {
            // Runs the login procedure and hands back an open reader rather than a result. The
            // caller decides success by whether the reader has rows and must close it.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Account_Login", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 64));

            MyCommand.Parameters["@Username"].Value = Username;
            MyCommand.Parameters["@Password"].Value = Password;
            MyConnection.Open();
            SqlDataReader MyReader;
            // CommandBehavior.CloseConnection ties the connection's lifetime to the reader.
            // Closing or disposing the returned reader closes MyConnection, which is otherwise
            // unreachable from the caller.
            MyReader = MyCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return MyReader;
        }

        //登录后修正资料

        public void Company_Account_LoginUpdate(int Comid, string Username, string ClientIp)
        {
            // Calls the post-login update procedure with the account id, name and client IP. There
            // is no try block, so database errors reach the caller.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Account_LoginUpdate", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@ClientIp", SqlDbType.VarChar, 20));

            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyCommand.Parameters["@ClientIp"].Value = ClientIp;
            MyConnection.Open();
            MyCommand.ExecuteNonQuery();
            MyConnection.Close();
        }

        //读取会员中心-公司账户列表
        public DataView Company_Account_UserCenter(String Comid, String Username)
        {
            // Fills a DataSet from bsp_Company_Account_UserCenter and returns a view of the first
            // table. Comid arrives as a string and is converted to int only when Fill executes the
            // command.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter MyAdapter = new SqlDataAdapter("bsp_Company_Account_UserCenter", MyConnection);
            MyAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            MyAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyAdapter.SelectCommand.Parameters["@Comid"].Value = Comid;
            MyAdapter.SelectCommand.Parameters["@Username"].Value = Username;
            DataSet MyData = new DataSet();
            // Fill opens the connection itself when it is closed and closes it again afterwards.
            // The first result set lands in a table named "UserList".
            MyAdapter.Fill(MyData, "UserList");
            MyAdapter.Dispose();
            MyConnection.Close();
            // Tables[0] assumes the procedure returned at least one result set. With no result
            // sets this indexer throws; with zero rows it returns an empty view.
            return MyData.Tables[0].DefaultView;
        }

        //读取公司账户信息
        public DataView Company_Account_Read(String Comid, String Username)
        {
            // Same pattern as Company_Account_UserCenter but against bsp_Company_Account_Read,
            // naming the filled table "Account".
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter MyAdapter = new SqlDataAdapter("bsp_Company_Account_Read", MyConnection);
            MyAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            MyAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyAdapter.SelectCommand.Parameters["@Comid"].Value = Comid;
            MyAdapter.SelectCommand.Parameters["@Username"].Value = Username;
            DataSet MyData = new DataSet();
            MyAdapter.Fill(MyData, "Account");
            MyAdapter.Dispose();
            MyConnection.Close();
            return MyData.Tables[0].DefaultView;
        }

        //读取公司账户基本信息
        public SqlDataReader Company_Account_ReadBasic(String Comid, String Username)
        {
            // Opens the connection before passing the command to Database.CommandReader, so that
            // helper receives a ready command. Closing the reader and its connection depends on
            // what that helper returns.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Account_ReadBasic", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyConnection.Open();
            SqlDataReader MyReader = Database.CommandReader(MyCommand);
            return MyReader;
        }

        //公司账户基本信息修改
        public string Company_Account_BasicUpdate(String Comid, String Username, string CompanyName, string Licence, string Trade, string Property, string Employee, string CompanyMemo, string Linkman, string Gender, string LinkmanJob, string Phone, string Fax, string PhoneKeep, string EmailKeep, string LocusArea, string LocusCity, string Email, string Address, string PostCode, string WebSite, string ExistDate)
        {
            // Saves the company profile through bsp_Company_Account_BasicUpdate and returns "1"
            // when the procedure ran without error and "0" otherwise. "1" says nothing about how
            // many rows changed.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Account_BasicUpdate", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@CompanyName", SqlDbType.VarChar, 200));
            MyCommand.Parameters.Add(new SqlParameter("@Licence", SqlDbType.VarChar, 30));
            // Several numeric columns, such as Trade, Property, Employee, Gender, PhoneKeep,
            // EmailKeep, LocusArea and LocusCity, come in as strings. A value like "abc", or "300"
            // for the TinyInt Property (range 0 to 255), fails at execution and yields "0".
            MyCommand.Parameters.Add(new SqlParameter("@Trade", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Property", SqlDbType.TinyInt, 1));
            MyCommand.Parameters.Add(new SqlParameter("@Employee", SqlDbType.SmallInt, 2));
            MyCommand.Parameters.Add(new SqlParameter("@CompanyMemo", SqlDbType.VarChar, 4000));
            MyCommand.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 60));
            MyCommand.Parameters.Add(new SqlParameter("@Gender", SqlDbType.TinyInt, 1));
            MyCommand.Parameters.Add(new SqlParameter("@LinkmanJob", SqlDbType.VarChar, 60));
            MyCommand.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@PhoneKeep", SqlDbType.TinyInt, 1));
            MyCommand.Parameters.Add(new SqlParameter("@EmailKeep", SqlDbType.TinyInt, 1));
            MyCommand.Parameters.Add(new SqlParameter("@LocusArea", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@LocusCity", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
            MyCommand.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));
            // PostCode is a fixed six-character Char; a longer value is cut to its first six
            // characters.
            MyCommand.Parameters.Add(new SqlParameter("@PostCode", SqlDbType.Char, 6));
            MyCommand.Parameters.Add(new SqlParameter("@WebSite", SqlDbType.VarChar, 150));
            // Unlike the DateTime parameters in Company_Account_Add, ExistDate travels as text of
            // at most 10 characters. Nothing here parses it.
            MyCommand.Parameters.Add(new SqlParameter("@ExistDate", SqlDbType.VarChar, 10));

            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyCommand.Parameters["@CompanyName"].Value = CompanyName;
            MyCommand.Parameters["@Licence"].Value = Licence;
            MyCommand.Parameters["@Trade"].Value = Trade;
            MyCommand.Parameters["@Property"].Value = Property;
            MyCommand.Parameters["@Employee"].Value = Employee;
            MyCommand.Parameters["@CompanyMemo"].Value = CompanyMemo;
            MyCommand.Parameters["@Linkman"].Value = Linkman;
            MyCommand.Parameters["@Gender"].Value = Gender;
            MyCommand.Parameters["@LinkmanJob"].Value = LinkmanJob;
            MyCommand.Parameters["@Phone"].Value = Phone;
            MyCommand.Parameters["@Fax"].Value = Fax;
            MyCommand.Parameters["@PhoneKeep"].Value = PhoneKeep;
            MyCommand.Parameters["@EmailKeep"].Value = EmailKeep;
            MyCommand.Parameters["@LocusArea"].Value = LocusArea;
            MyCommand.Parameters["@LocusCity"].Value = LocusCity;
            MyCommand.Parameters["@Email"].Value = Email;
            MyCommand.Parameters["@Address"].Value = Address;
            MyCommand.Parameters["@PostCode"].Value = PostCode;
            MyCommand.Parameters["@WebSite"].Value = WebSite;
            MyCommand.Parameters["@ExistDate"].Value = ExistDate;

            // Every exception, including parameter conversion failures, is swallowed and reported
            // only as "0".
            try
            {
                MyConnection.Open();
                MyCommand.ExecuteNonQuery();
                MyConnection.Close();
                return "1";
            }
            catch
            {
                MyConnection.Close();
                return "0";
            }
        }

        //读取公司账户升级相关信息
        public SqlDataReader Company_Account_Level(String Comid)
        {
            // Returns an open reader over the upgrade-related data for one company, keyed by Comid
            // alone. The caller must close the reader to release the connection.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Account_Level", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters["@Comid"].Value = Comid;
            MyConnection.Open();
            SqlDataReader MyReader;
            MyReader = MyCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return MyReader;
        }

        //公司账户部门

        //公司账户增加部门
        public string Company_Department_Add(String Comid, string Username, string DeName, string Linkman, string Phone, string Email)
        {
            // Adds a department and returns the new @Mid as a string, or "0" on any failure. Mid
            // is an output here but an input in the other department methods.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Department_Add", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@DeName", SqlDbType.VarChar, 100));
            MyCommand.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 50));
            MyCommand.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));

            MyCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyCommand.Parameters["@DeName"].Value = DeName;
            MyCommand.Parameters["@Linkman"].Value = Linkman;
            MyCommand.Parameters["@Phone"].Value = Phone;
            MyCommand.Parameters["@Email"].Value = Email;

            try
            {
                MyConnection.Open();
                MyCommand.ExecuteNonQuery();
                MyConnection.Close();
                // A NULL @Mid comes back as an empty string, not "0", because DBNull.ToString() is
                // empty. Callers checking only for "0" would treat it as success.
                return MyCommand.Parameters["@Mid"].Value.ToString();
            }
            catch
            {
                MyConnection.Close();
                return "0";
            }
        }

        //读取公司账户部门列表
        public DataView Company_Department_List(string Comid, string Username)
        {
            // Same stored procedure as Company_Department_ListReader, but the rows are buffered
            // into a DataSet table named "Department". The connection is not held after return.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlDataAdapter MyAdapter = new SqlDataAdapter("bsp_Company_Department_List", MyConnection);
            MyAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            MyAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyAdapter.SelectCommand.Parameters["@Comid"].Value = Comid;
            MyAdapter.SelectCommand.Parameters["@Username"].Value = Username;
            DataSet MyData = new DataSet();
            MyAdapter.Fill(MyData, "Department");
            MyAdapter.Dispose();
            MyConnection.Close();
            return MyData.Tables[0].DefaultView;
            
            
        }

        //读取公司账户部门详细信息
        public SqlDataReader Company_Department_Read(string Comid, string Username, string Mid)
        {
            // Reads one department by Mid together with Comid and Username, returning an open
            // reader that closes its connection when the caller closes it.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Department_Read", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

            MyCommand.Parameters["@Mid"].Value = Mid;
            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyConnection.Open();
            SqlDataReader MyReader;
            MyReader = MyCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return MyReader;
        }

        //返回账户的公司部门
        public SqlDataReader Company_Department_ListReader(string Comid,string Username)
        {
            // Streams the same department list as Company_Department_List through a reader instead
            // of a DataView. It suits one forward pass, and the caller must close the reader.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Department_List", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyConnection.Open();
            SqlDataReader MyReader;
            MyReader = MyCommand.ExecuteReader(CommandBehavior.CloseConnection);
            return MyReader;
        }

        //返回公司部门名称
        public string Company_Department_DeName (string Mid, string Comid)
        {
            // Stays empty when no row matches, so callers get "" rather than null for an unknown
            // Mid and Comid pair.
            string result = "";
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand;
            MyCommand = new SqlCommand("bsp_Company_Department_DeName", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));

            MyCommand.Parameters["@Mid"].Value = Mid;
            MyCommand.Parameters["@Comid"].Value = Comid;

            // The connection is opened outside the try, so an open failure propagates without
            // reaching the finally block.
            MyConnection.Open();
            try
            {
                SqlDataReader MyData;
                MyData = MyCommand.ExecuteReader();

                // Only the first row's DeName is used; any further rows are ignored.
                if (MyData.Read())
                    result = MyData["DeName"].ToString();

                MyData.Close();
            }
            finally
            {
                // Runs whether or not reading throws, so the connection is released even though
                // the exception still reaches the caller.
                MyConnection.Close();
            }
            
            return result;
        }

        //公司账户部门删除

        public void Company_Department_Delete(string Comid, string Username, string Mid)
        {
            // Deletes the department matched by Mid, Comid and Username. It reports neither
            // success nor the affected row count, and errors propagate after the finally block
            // closes the connection.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Department_Delete", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

            MyCommand.Parameters["@Mid"].Value = Mid;
            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyConnection.Open();
            try
            {
                MyCommand.ExecuteNonQuery();
            }
            finally
            {
                MyConnection.Close();
            }
        }

        //修改公司账户部门资料
        public string Company_Department_Update(string Comid, string Username, string Mid, string DeName, string Linkman, string Phone, string Email)
        {
            // Mirrors Company_Department_Add, but Mid is an input identifying the department to
            // overwrite. It returns "1" or "0" with the same swallow-all error handling as
            // Company_Account_BasicUpdate.
            SqlConnection MyConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
            SqlCommand MyCommand = new SqlCommand("bsp_Company_Department_Update", MyConnection);
            MyCommand.CommandType = CommandType.StoredProcedure;
            MyCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            MyCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@DeName", SqlDbType.VarChar, 100));
            MyCommand.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 50));
            MyCommand.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 30));
            MyCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));

            MyCommand.Parameters["@Mid"].Value = Mid;
            MyCommand.Parameters["@Comid"].Value = Comid;
            MyCommand.Parameters["@Username"].Value = Username;
            MyCommand.Parameters["@DeName"].Value = DeName;
            MyCommand.Parameters["@Linkman"].Value = Linkman;
            MyCommand.Parameters["@Phone"].Value = Phone;
            MyCommand.Parameters["@Email"].Value = Email;

            // "1" means only that the procedure executed; an unmatched Mid also returns "1" unless
            // the procedure raises an error.
            try
            {
                MyConnection.Open();
                MyCommand.ExecuteNonQuery();
                MyConnection.Close();
                return "1";
            }
            catch
            {
                MyConnection.Close();
                return "0";
            }
        }
    }

}

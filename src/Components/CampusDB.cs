/*
 * Gives the campus recruiting pages their database calls for school accounts, student records,
 * information items, service levels and service applications. Each method wraps one stored
 * procedure, except the two deletes, which send plain SQL through the Database helper. Every
 * method builds its own SqlConnection from the connection string on the shared Publics instance,
 * so no connection is held between calls. Add and update methods catch every exception and answer
 * with a sentinel (0, "0" or nothing), while read methods let errors reach the caller. Reader
 * methods return an open reader that closes its connection when the caller closes it; list and
 * search methods return a DataView over a fully buffered DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

namespace DranoVio.Components
{
	/// <summary>
	/// CampusDB 的摘要说明。
	/// </summary>
	public class CampusDB : Page
	{
		/// <summary>
		/// Supplies the ConnectionString read afresh at the start of every stored-procedure method,
		/// so a change to that value takes effect on the next call without rebuilding this object.
		/// </summary>
		Publics myrefhf=new Publics();
		/// <summary>
		/// Used only by Campus_Student_Delete and Campus_Information_Delete, which run plain SQL
		/// text through its ReaderRow and UpdateData methods instead of stored procedures.
		/// </summary>
		Database dbrefhf=new Database();

		/// <summary>
		/// Does nothing. The class derives from Page so that the delete methods can turn relative
		/// upload folders into physical paths with Server.MapPath.
		/// </summary>
		public CampusDB()
		{
		}

		/// <summary>
		/// Registers a school account through bsp_Campus_Account_Add and returns the new Camid that
		/// the procedure writes to its output parameter. BeginDate and EndDate arrive as text and
		/// StudentNum as text too; they are converted to DateTime and Int only when the command
		/// executes, so unconvertible text fails inside the try like any database error. Every
		/// failure, from opening the connection to reading the output, yields 0.
		/// </summary>
		public int Campus_Account_Add(string Username,string Password,string Email,
			string ClientIp,string UserSetting,string BeginDate,string EndDate,
			string StudentNum,int Subid)
		{
			// A new connection object per call; SqlClient pooling reuses physical connections that
			// share the same connection string, so this costs little after the first call.
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Account_Add",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Password",SqlDbType.VarChar,64));
			cmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.VarChar,100));
			cmd.Parameters.Add(new SqlParameter("@ClientIp",SqlDbType.VarChar,20));
			cmd.Parameters.Add(new SqlParameter("@UserSetting",SqlDbType.VarChar,300));
			cmd.Parameters.Add(new SqlParameter("@BeginDate",SqlDbType.DateTime,8));
			cmd.Parameters.Add(new SqlParameter("@EndDate",SqlDbType.DateTime,8));
			cmd.Parameters.Add(new SqlParameter("@StudentNum",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			// Declared Output so the procedure can fill it. Its value is only meaningful after
			// ExecuteNonQuery returns, which is why it is read last.
			cmd.Parameters["@Camid"].Direction=ParameterDirection.Output;
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@Password"].Value=Password;
			cmd.Parameters["@Email"].Value=Email;
			cmd.Parameters["@ClientIp"].Value=ClientIp;
			cmd.Parameters["@UserSetting"].Value=UserSetting;
			cmd.Parameters["@BeginDate"].Value=BeginDate;
			cmd.Parameters["@EndDate"].Value=EndDate;
			cmd.Parameters["@StudentNum"].Value=StudentNum;
			cmd.Parameters["@Subid"].Value=Subid;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				// Closing before reading @Camid is fine because output values stay on the
				// parameter object after the connection closes.
				conn.Close();
				// Worked case: an output of 57 becomes "57" and then 57. If the procedure leaves
				// @Camid unset, the value is DBNull, ToString gives an empty string,
				// Convert.ToInt32 throws FormatException, and the catch returns 0.
				return Convert.ToInt32(cmd.Parameters["@Camid"].Value.ToString());
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Passes the credentials to bsp_Campus_Account_Login and hands back an open reader over
		/// whatever it selects. There is no try here, so connection or execution errors propagate
		/// to the caller. Because of CommandBehavior.CloseConnection the caller owns the connection
		/// and must close the reader to release it.
		/// </summary>
		public SqlDataReader Campus_Account_Login(string Username,string Password)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Account_Login",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Password",SqlDbType.VarChar,64));
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@Password"].Value=Password;
			conn.Open();
			SqlDataReader dr=cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Loads the account centre data for one Camid and Username pair. Fill opens and closes the
		/// connection itself when it finds it closed, so no explicit Open is needed. The method
		/// returns the default view of the first result table, which Fill names "Account". A
		/// non-numeric Camid fails at Fill with an exception that is not caught here.
		/// </summary>
		public DataView Campus_Account_UserCenter(string Camid,string Username)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Account_UserCenter",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			cmd.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Account");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Same reader pattern as the login call, for the account's basic profile; both Camid and
		/// Username go to the procedure, and the caller must close the returned reader to free its
		/// connection.
		/// </summary>
		public SqlDataReader Campus_Account_Basic(string Camid,string Username)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Account_Basic",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			conn.Open();
			SqlDataReader dr=cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Saves the editable school profile through bsp_Campus_Account_BasicUpdate. "1" only means
		/// no exception occurred: the affected-row count from ExecuteNonQuery is not examined, so
		/// the caller cannot learn from this value whether a row actually changed. Any failure,
		/// including a conversion error on a numeric field, returns "0".
		/// </summary>
		public string Campus_Account_BasicUpdate(string Camid,string Username,string SchoolName,
			string Email,string Property,string Employee,string LocusArea,string LocusCity,
			string ExistDate,string SchoolDesc,string Linkman,string Phone,string Fax,
			string Postcode,string Website,string Address)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Account_BasicUpdate",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@SchoolName",SqlDbType.VarChar,200));
			cmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.VarChar,100));
			// Property, Employee, LocusArea and LocusCity arrive as text and become Int or
			// SmallInt at execution. SmallInt holds -32768 to 32767, so an Employee value such as
			// "40000", or any non-numeric text, makes the whole update fail and return "0".
			cmd.Parameters.Add(new SqlParameter("@Property",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Employee",SqlDbType.SmallInt,2));
			cmd.Parameters.Add(new SqlParameter("@LocusArea",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@LocusCity",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@ExistDate",SqlDbType.VarChar,10));
			// SchoolDesc may hold up to 6000 characters; with Size set on a variable-length
			// parameter, longer text is cut to that size when sent.
			cmd.Parameters.Add(new SqlParameter("@SchoolDesc",SqlDbType.VarChar,6000));
			cmd.Parameters.Add(new SqlParameter("@Linkman",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@Phone",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Fax",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Postcode",SqlDbType.Char,6));
			cmd.Parameters.Add(new SqlParameter("@Website",SqlDbType.VarChar,150));
			cmd.Parameters.Add(new SqlParameter("@Address",SqlDbType.VarChar,200));
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@SchoolName"].Value=SchoolName;
			cmd.Parameters["@Email"].Value=Email;
			cmd.Parameters["@Property"].Value=Property;
			cmd.Parameters["@Employee"].Value=Employee;
			cmd.Parameters["@LocusArea"].Value=LocusArea;
			cmd.Parameters["@LocusCity"].Value=LocusCity;
			cmd.Parameters["@ExistDate"].Value=ExistDate;
			cmd.Parameters["@SchoolDesc"].Value=SchoolDesc;
			cmd.Parameters["@Linkman"].Value=Linkman;
			cmd.Parameters["@Phone"].Value=Phone;
			cmd.Parameters["@Fax"].Value=Fax;
			cmd.Parameters["@Postcode"].Value=Postcode;
			cmd.Parameters["@Website"].Value=Website;
			cmd.Parameters["@Address"].Value=Address;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
				return "1";
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Public detail of one school keyed by Camid alone, with no Username, unlike the
		/// owner-side reads above; the first result table is returned as a view named "Campus".
		/// </summary>
		public DataView Campus_Account_Detail(string Camid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Account_Detail",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Campus");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Latest school accounts for the given Subid, which is converted to Int at Fill. How many
		/// rows come back and in what order is decided inside the procedure.
		/// </summary>
		public DataView Campus_Account_New(string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Account_New",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"School");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// School search with three filters: Property and Subid are converted to Int at Fill, while
		/// Key is passed as VarChar(200) text. Errors are not caught, so a non-numeric Property or
		/// Subid reaches the caller as an exception.
		/// </summary>
		public DataView Campus_Account_Search(string Property,
			string Key,string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Account_Search",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Property",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Property"].Value=Property;
			cmd.SelectCommand.Parameters["@Key"].Value=Key;
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"School");
			cmd.Dispose();
			conn.Close();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Returns the owner's account data as a buffered view, where Campus_Account_Basic streams
		/// through a reader. Use this one when the data must be kept after the connection is gone,
		/// for example across data binding.
		/// </summary>
		public DataView Campus_Account_Read(string Camid,string Username)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Account_Read",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			cmd.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Account");
			cmd.Dispose();
			conn.Close();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Reader over the service level of one account; the caller must close it to release the
		/// connection, and errors propagate because there is no try.
		/// </summary>
		public SqlDataReader Campus_Account_Level(string Camid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Account_Level",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters["@Camid"].Value=Camid;
			conn.Open();
			SqlDataReader dr=cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Adds a student record under school Camid through bsp_Campus_Student_Add and returns the
		/// new Mid from the output parameter as text, or "0" on any failure. Every one of the 26
		/// inputs is a string. Sex, Degree, Marriage, HomeArea, HomeCity and WishPay are converted
		/// to Bit, Int or TinyInt at execution, so one bad value fails the whole insert.
		/// </summary>
		public string Campus_Student_Add(string Camid,string Username,
			string Realname,string Sex,string BirthDate,string Graduate,
			string Degree,string Specialty,string Marriage,string HomeArea,string HomeCity,string PhotoUrl,
			string WishJob,string WishWorkPlace,string WishPay,string OnJobDate,
			string GradeDesc,string WorkDesc,string SkillDesc,string CertDesc,string Memo,
			string Phone,string Email,string Mt,string Postcode,string Address)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Student_Add",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Realname",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Sex",SqlDbType.Bit,1));
			cmd.Parameters.Add(new SqlParameter("@BirthDate",SqlDbType.VarChar,10));
			cmd.Parameters.Add(new SqlParameter("@Graduate",SqlDbType.VarChar,10));
			cmd.Parameters.Add(new SqlParameter("@Degree",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Specialty",SqlDbType.VarChar,200));
			// TinyInt holds 0 to 255, so text such as "300" or "-1" fails conversion and the
			// method returns "0".
			cmd.Parameters.Add(new SqlParameter("@Marriage",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@HomeArea",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@HomeCity",SqlDbType.Int,4));
			// File name relative to UploadFiles/Campus/StudentFile. Campus_Student_Delete reads it
			// back to find the file to remove, so the stored value must stay relative to that
			// folder.
			cmd.Parameters.Add(new SqlParameter("@PhotoUrl",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@WishJob",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@WishWorkPlace",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@WishPay",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@OnJobDate",SqlDbType.VarChar,100));
			// The three description fields accept 6000 characters each and CertDesc and Memo 4000;
			// longer text is cut to those sizes when sent.
			cmd.Parameters.Add(new SqlParameter("@GradeDesc",SqlDbType.VarChar,6000));
			cmd.Parameters.Add(new SqlParameter("@WorkDesc",SqlDbType.VarChar,6000));
			cmd.Parameters.Add(new SqlParameter("@SkillDesc",SqlDbType.VarChar,6000));
			cmd.Parameters.Add(new SqlParameter("@CertDesc",SqlDbType.VarChar,4000));
			cmd.Parameters.Add(new SqlParameter("@Memo",SqlDbType.VarChar,4000));
			cmd.Parameters.Add(new SqlParameter("@Phone",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.VarChar,100));
			cmd.Parameters.Add(new SqlParameter("@Mt",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Postcode",SqlDbType.Char,6));
			cmd.Parameters.Add(new SqlParameter("@Address",SqlDbType.VarChar,200));
			cmd.Parameters["@Mid"].Direction=ParameterDirection.Output;
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@Realname"].Value=Realname;
			cmd.Parameters["@Sex"].Value=Sex;
			cmd.Parameters["@BirthDate"].Value=BirthDate;
			cmd.Parameters["@Graduate"].Value=Graduate;
			cmd.Parameters["@Degree"].Value=Degree;
			cmd.Parameters["@Specialty"].Value=Specialty;
			cmd.Parameters["@Marriage"].Value=Marriage;
			cmd.Parameters["@HomeArea"].Value=HomeArea;
			cmd.Parameters["@HomeCity"].Value=HomeCity;
			cmd.Parameters["@PhotoUrl"].Value=PhotoUrl;
			cmd.Parameters["@WishJob"].Value=WishJob;
			cmd.Parameters["@WishWorkPlace"].Value=WishWorkPlace;
			cmd.Parameters["@WishPay"].Value=WishPay;
			cmd.Parameters["@OnJobDate"].Value=OnJobDate;
			cmd.Parameters["@GradeDesc"].Value=GradeDesc;
			cmd.Parameters["@WorkDesc"].Value=WorkDesc;
			cmd.Parameters["@SkillDesc"].Value=SkillDesc;
			cmd.Parameters["@CertDesc"].Value=CertDesc;
			cmd.Parameters["@Memo"].Value=Memo;
			cmd.Parameters["@Phone"].Value=Phone;
			cmd.Parameters["@Email"].Value=Email;
			cmd.Parameters["@Mt"].Value=Mt;
			cmd.Parameters["@Postcode"].Value=Postcode;
			cmd.Parameters["@Address"].Value=Address;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
				// Unlike Campus_Account_Add, this returns the raw text of the output, so an unset
				// @Mid gives an empty string rather than "0".
				return cmd.Parameters["@Mid"].Value.ToString();
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// All students of one school owner, matched on Camid and Username, buffered into a view
		/// whose table Fill names "Student".
		/// </summary>
		public DataView Campus_Student_List(string Camid,string Username)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Student_List",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			cmd.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Student");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Reader over one student, matched on Mid together with Camid and Username; the caller
		/// closes it to release the connection.
		/// </summary>
		public SqlDataReader Campus_Student_Read(string Mid,string Camid,string Username)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Student_Read",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters["@Mid"].Value=Mid;
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			conn.Open();
			SqlDataReader dr=cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Takes the same fields as Campus_Student_Add plus the existing Mid. It returns "1" when
		/// the procedure ran without exception and "0" otherwise, without looking at how many rows
		/// changed.
		/// </summary>
		public string Campus_Student_Update(string Mid,string Camid,string Username,
			string Realname,string Sex,string BirthDate,string Graduate,
			string Degree,string Specialty,string Marriage,string HomeArea,string HomeCity,string PhotoUrl,
			string WishJob,string WishWorkPlace,string WishPay,string OnJobDate,
			string GradeDesc,string WorkDesc,string SkillDesc,string CertDesc,string Memo,
			string Phone,string Email,string Mt,string Postcode,string Address)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Student_Update",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Realname",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Sex",SqlDbType.Bit,1));
			cmd.Parameters.Add(new SqlParameter("@BirthDate",SqlDbType.VarChar,10));
			cmd.Parameters.Add(new SqlParameter("@Graduate",SqlDbType.VarChar,10));
			cmd.Parameters.Add(new SqlParameter("@Degree",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Specialty",SqlDbType.VarChar,200));
			cmd.Parameters.Add(new SqlParameter("@Marriage",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@HomeArea",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@HomeCity",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@PhotoUrl",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@WishJob",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@WishWorkPlace",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@WishPay",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@OnJobDate",SqlDbType.VarChar,100));
			cmd.Parameters.Add(new SqlParameter("@GradeDesc",SqlDbType.VarChar,6000));
			cmd.Parameters.Add(new SqlParameter("@WorkDesc",SqlDbType.VarChar,6000));
			cmd.Parameters.Add(new SqlParameter("@SkillDesc",SqlDbType.VarChar,6000));
			cmd.Parameters.Add(new SqlParameter("@CertDesc",SqlDbType.VarChar,4000));
			cmd.Parameters.Add(new SqlParameter("@Memo",SqlDbType.VarChar,4000));
			cmd.Parameters.Add(new SqlParameter("@Phone",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.VarChar,100));
			cmd.Parameters.Add(new SqlParameter("@Mt",SqlDbType.VarChar,50));
			cmd.Parameters.Add(new SqlParameter("@Postcode",SqlDbType.Char,6));
			cmd.Parameters.Add(new SqlParameter("@Address",SqlDbType.VarChar,200));
			// Here Mid is an input naming the record to change, not an output as in
			// Campus_Student_Add.
			cmd.Parameters["@Mid"].Value=Mid;
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@Realname"].Value=Realname;
			cmd.Parameters["@Sex"].Value=Sex;
			cmd.Parameters["@BirthDate"].Value=BirthDate;
			cmd.Parameters["@Graduate"].Value=Graduate;
			cmd.Parameters["@Degree"].Value=Degree;
			cmd.Parameters["@Specialty"].Value=Specialty;
			cmd.Parameters["@Marriage"].Value=Marriage;
			cmd.Parameters["@HomeArea"].Value=HomeArea;
			cmd.Parameters["@HomeCity"].Value=HomeCity;
			cmd.Parameters["@PhotoUrl"].Value=PhotoUrl;
			cmd.Parameters["@WishJob"].Value=WishJob;
			cmd.Parameters["@WishWorkPlace"].Value=WishWorkPlace;
			cmd.Parameters["@WishPay"].Value=WishPay;
			cmd.Parameters["@OnJobDate"].Value=OnJobDate;
			cmd.Parameters["@GradeDesc"].Value=GradeDesc;
			cmd.Parameters["@WorkDesc"].Value=WorkDesc;
			cmd.Parameters["@SkillDesc"].Value=SkillDesc;
			cmd.Parameters["@CertDesc"].Value=CertDesc;
			cmd.Parameters["@Memo"].Value=Memo;
			cmd.Parameters["@Phone"].Value=Phone;
			cmd.Parameters["@Email"].Value=Email;
			cmd.Parameters["@Mt"].Value=Mt;
			cmd.Parameters["@Postcode"].Value=Postcode;
			cmd.Parameters["@Address"].Value=Address;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
				return "1";
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Removes a student record and its photo file using plain SQL through the Database helper
		/// rather than a stored procedure. Both identifiers are parsed first; if either is not an
		/// integer the method returns without doing anything. Only the parsed integers are
		/// concatenated into the statements. The photo name must be read before the row is deleted,
		/// because afterwards nothing records which file belonged to the record.
		/// </summary>
		public void Campus_Student_Delete(string Camid,string Mid)
		{
			int camid,mid;
			if(!int.TryParse(Camid,out camid)||!int.TryParse(Mid,out mid))
				return;
			string sql="Select PhotoUrl From [bst_Campus_Student] Where Camid="+camid+" And Mid="+mid;
			// A null reader is taken as no matching row, and in that case neither the file nor the
			// row is touched.
			SqlDataReader dr=dbrefhf.ReaderRow(sql);
			if(dr!=null)
			{
				string picurl=dr["PhotoUrl"].ToString();
				// MapPath resolves the relative folder against the current request, so the result
				// depends on the location of the calling page. An empty PhotoUrl maps to the
				// folder itself, which File.Exists reports as false, so the folder is left in
				// place.
				if(System.IO.File.Exists(Server.MapPath("../UploadFiles/Campus/StudentFile/"+picurl)))
					System.IO.File.Delete(Server.MapPath("../UploadFiles/Campus/StudentFile/"+picurl));
				// Deletes by the same Camid and Mid that located the photo, so the WHERE clause
				// never matches a student of a different school.
				sql="Delete [bst_Campus_Student] Where Camid="+camid+" And Mid="+mid;
				dbrefhf.UpdateData(sql);
				dr.Close();
			}
		}

		/// <summary>
		/// Most recent student records for Subid, as a buffered view; Subid is converted to Int at
		/// Fill and errors are not caught.
		/// </summary>
		public DataView Campus_Student_New(string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Student_New",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Student");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Student search with six filters. Degree, PublishDate and Subid are converted to Int at
		/// Fill; JobType, WorkPlace and Key are passed as VarChar text. Any conversion or database
		/// error propagates because there is no try.
		/// </summary>
		public DataView Campus_Student_Search(string JobType,string WorkPlace,
			string Degree,string PublishDate,string Key,string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Student_Search",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@JobType",SqlDbType.VarChar,60));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace",SqlDbType.VarChar,60));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Degree",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@JobType"].Value=JobType;
			cmd.SelectCommand.Parameters["@WorkPlace"].Value=WorkPlace;
			cmd.SelectCommand.Parameters["@Degree"].Value=Degree;
			cmd.SelectCommand.Parameters["@PublishDate"].Value=PublishDate;
			cmd.SelectCommand.Parameters["@Key"].Value=Key;
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Student");
			cmd.Dispose();
			conn.Close();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Publishes an information item and returns its new Mid from the output parameter as text,
		/// or "0" on failure. Content uses NText with no size, so the full text is sent whatever
		/// its length.
		/// </summary>
		public string Campus_Information_Add(string Camid,string Username,
			string Title,string Content,string TitleColor,string PictureUrl)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Information_Add",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Title",SqlDbType.VarChar,200));
			cmd.Parameters.Add(new SqlParameter("@Content",SqlDbType.NText));
			cmd.Parameters.Add(new SqlParameter("@TitleColor",SqlDbType.Char,7));
			// File name relative to UploadFiles/Campus/InfoFile, read back by
			// Campus_Information_Delete to remove the file.
			cmd.Parameters.Add(new SqlParameter("@PictureUrl",SqlDbType.VarChar,50));
			cmd.Parameters["@Mid"].Direction=ParameterDirection.Output;
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@Title"].Value=Title;
			cmd.Parameters["@Content"].Value=Content;
			cmd.Parameters["@TitleColor"].Value=TitleColor;
			cmd.Parameters["@PictureUrl"].Value=PictureUrl;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
				return cmd.Parameters["@Mid"].Value.ToString();
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// All information items of one school owner, matched on Camid and Username, buffered into
		/// a view whose table Fill names "Info".
		/// </summary>
		public DataView Campus_Information_List(string Camid,string Username)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Information_List",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			cmd.SelectCommand.Parameters["@Username"].Value=Username;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Info");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Reader over one information item, matched on Mid, Camid and Username; the caller must
		/// close it to free the connection.
		/// </summary>
		public SqlDataReader Campus_Information_Read(string Mid,string Camid,string Username)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Information_Read",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters["@Mid"].Value=Mid;
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			conn.Open();
			SqlDataReader dr=cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Rewrites an existing item identified by Mid. It returns "1" when the procedure ran
		/// without exception and "0" otherwise, without checking the affected-row count.
		/// </summary>
		public string Campus_Information_Update(string Mid,string Camid,string Username,
			string Title,string Content,string TitleColor,string PictureUrl)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Information_Update",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Title",SqlDbType.VarChar,200));
			cmd.Parameters.Add(new SqlParameter("@Content",SqlDbType.NText));
			cmd.Parameters.Add(new SqlParameter("@TitleColor",SqlDbType.Char,7));
			cmd.Parameters.Add(new SqlParameter("@PictureUrl",SqlDbType.VarChar,50));
			cmd.Parameters["@Mid"].Value=Mid;
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@Title"].Value=Title;
			cmd.Parameters["@Content"].Value=Content;
			cmd.Parameters["@TitleColor"].Value=TitleColor;
			cmd.Parameters["@PictureUrl"].Value=PictureUrl;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
				return "1";
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Same steps as Campus_Student_Delete, applied to bst_Campus_Information and the InfoFile
		/// folder. Non-integer identifiers end the call silently. The picture name is read first,
		/// the file is removed if it exists, and then the row is deleted by the same Camid and Mid.
		/// </summary>
		public void Campus_Information_Delete(string Camid,string Mid)
		{
			int camid,mid;
			if(!int.TryParse(Camid,out camid)||!int.TryParse(Mid,out mid))
				return;
			string sql="Select PictureUrl From [bst_Campus_Information] Where Camid="+camid+" And Mid="+mid;
			SqlDataReader dr=dbrefhf.ReaderRow(sql);
			if(dr!=null)
			{
				string picurl=dr["PictureUrl"].ToString();
				// An empty PictureUrl maps to the InfoFile folder itself; File.Exists returns
				// false for a directory, so nothing is deleted from disk in that case.
				if(System.IO.File.Exists(Server.MapPath("../UploadFiles/Campus/InfoFile/"+picurl)))
					System.IO.File.Delete(Server.MapPath("../UploadFiles/Campus/InfoFile/"+picurl));
				sql="Delete [bst_Campus_Information] Where Camid="+camid+" And Mid="+mid;
				dbrefhf.UpdateData(sql);
				dr.Close();
			}
		}

		/// <summary>
		/// Newest information items for Subid, as a buffered view.
		/// </summary>
		public DataView Campus_Information_New(string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Information_New",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Info");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Parameters are added in the order Subid, PublishDate, Key, which differs from the
		/// method's argument order. SqlClient binds stored-procedure parameters by name, so this
		/// order has no effect on which value each one receives.
		/// </summary>
		public DataView Campus_Information_Search(string PublishDate,
			string Key,string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Information_Search",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			cmd.SelectCommand.Parameters["@PublishDate"].Value=PublishDate;
			cmd.SelectCommand.Parameters["@Key"].Value=Key;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Info");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Public listing of one school's students keyed by Camid alone; no Username is required.
		/// </summary>
		public DataView Campus_Browse_StudentList(string Camid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Browse_StudentList",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Student");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Public detail of one student, identified by Camid and Mid together. A non-numeric value
		/// in either fails at Fill and is not caught.
		/// </summary>
		public DataView Campus_Browse_StudentDetail(string Camid,string Mid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Browse_StudentDetail",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			cmd.SelectCommand.Parameters["@Mid"].Value=Mid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Student");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Public listing of one school's information items keyed by Camid alone.
		/// </summary>
		public DataView Campus_Browse_InfoList(string Camid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Browse_InfoList",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Info");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Public detail of one information item by Camid and Mid, returned as a view whose table
		/// Fill names "Info".
		/// </summary>
		public DataView Campus_Browse_InfoDetail(string Camid,string Mid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Campus_Browse_InfoDetail",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Mid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Camid"].Value=Camid;
			cmd.SelectCommand.Parameters["@Mid"].Value=Mid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"Info");
			cmd.Dispose();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Newest campus job postings for Subid; the buffered result table is named "JobList".
		/// </summary>
		public DataView Search_Job_CampusNew(string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Search_Job_CampusNew",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"JobList");
			cmd.Dispose();
			conn.Close();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Campus job search. Trade, PublishDate and Subid are Int filters converted from text at
		/// Fill, while JobType, WorkPlace and Key are passed as VarChar text.
		/// </summary>
		public DataView Search_Job_CampusSearch(string JobType,string WorkPlace,string Trade,
			string PublishDate,string Key,string Subid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlDataAdapter cmd=new SqlDataAdapter("bsp_Search_Job_CampusSearch",conn);
			cmd.SelectCommand.CommandType=CommandType.StoredProcedure;
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@JobType",SqlDbType.VarChar,60));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace",SqlDbType.VarChar,60));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Trade",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Key",SqlDbType.VarChar,200));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@JobType"].Value=JobType;
			cmd.SelectCommand.Parameters["@WorkPlace"].Value=WorkPlace;
			cmd.SelectCommand.Parameters["@Trade"].Value=Trade;
			cmd.SelectCommand.Parameters["@PublishDate"].Value=PublishDate;
			cmd.SelectCommand.Parameters["@Key"].Value=Key;
			cmd.SelectCommand.Parameters["@Subid"].Value=Subid;
			DataSet dst=new DataSet();
			cmd.Fill(dst,"JobList");
			cmd.Dispose();
			conn.Close();
			return dst.Tables[0].DefaultView;
		}

		/// <summary>
		/// Creates a service level and returns its Levelid from the output parameter as text, or
		/// "0" on failure. Terms and StudentNum become Int and Currencys becomes Decimal at
		/// execution, so a non-numeric value such as "abc" in any of them makes the call return
		/// "0".
		/// </summary>
		public string Campus_Service_Add(string ServiceName,string Setting,
			string Terms,string TermUnit,string Currencys,string StudentNum,
			string Memo)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Service_Add",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Levelid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@ServiceName",SqlDbType.VarChar,100));
			cmd.Parameters.Add(new SqlParameter("@Setting",SqlDbType.VarChar,300));
			cmd.Parameters.Add(new SqlParameter("@Terms",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@TermUnit",SqlDbType.VarChar,20));
			cmd.Parameters.Add(new SqlParameter("@Currencys",SqlDbType.Decimal,9));
			cmd.Parameters.Add(new SqlParameter("@StudentNum",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Memo",SqlDbType.VarChar,400));
			// Output only; the procedure assigns the identifier, and it is read after
			// ExecuteNonQuery.
			cmd.Parameters["@Levelid"].Direction=ParameterDirection.Output;
			cmd.Parameters["@ServiceName"].Value=ServiceName;
			cmd.Parameters["@Setting"].Value=Setting;
			cmd.Parameters["@Terms"].Value=Terms;
			cmd.Parameters["@TermUnit"].Value=TermUnit;
			cmd.Parameters["@Currencys"].Value=Currencys;
			cmd.Parameters["@StudentNum"].Value=StudentNum;
			cmd.Parameters["@Memo"].Value=Memo;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
				return cmd.Parameters["@Levelid"].Value.ToString();
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Reader over one service level by Levelid; the caller must close it to release the
		/// connection.
		/// </summary>
		public SqlDataReader Campus_Service_Read(string Levelid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Service_Read",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Levelid",SqlDbType.Int,4));
			cmd.Parameters["@Levelid"].Value=Levelid;
			conn.Open();
			SqlDataReader dr=cmd.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Rewrites the service level named by Levelid with the same fields as Campus_Service_Add.
		/// It returns "1" when no exception occurred and "0" otherwise.
		/// </summary>
		public string Campus_Service_Update(string Levelid,string ServiceName,string Setting,
			string Terms,string TermUnit,string Currencys,string StudentNum,
			string Memo)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_Service_Update",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Levelid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@ServiceName",SqlDbType.VarChar,100));
			cmd.Parameters.Add(new SqlParameter("@Setting",SqlDbType.VarChar,300));
			cmd.Parameters.Add(new SqlParameter("@Terms",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@TermUnit",SqlDbType.VarChar,20));
			cmd.Parameters.Add(new SqlParameter("@Currencys",SqlDbType.Decimal,9));
			cmd.Parameters.Add(new SqlParameter("@StudentNum",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Memo",SqlDbType.VarChar,400));
			cmd.Parameters["@Levelid"].Value=Levelid;
			cmd.Parameters["@ServiceName"].Value=ServiceName;
			cmd.Parameters["@Setting"].Value=Setting;
			cmd.Parameters["@Terms"].Value=Terms;
			cmd.Parameters["@TermUnit"].Value=TermUnit;
			cmd.Parameters["@Currencys"].Value=Currencys;
			cmd.Parameters["@StudentNum"].Value=StudentNum;
			cmd.Parameters["@Memo"].Value=Memo;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
				return "1";
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Records an application by account Camid for service level Levelid. It returns nothing
		/// and swallows every exception, so the caller gets no signal that the application was
		/// stored or that it failed.
		/// </summary>
		public void Campus_ServiceApply_Add(string Camid,string Username,string Levelid)
		{
			SqlConnection conn=new SqlConnection(myrefhf.ConnectionString.ToString());
			SqlCommand cmd=new SqlCommand("bsp_Campus_ServiceApply_Add",conn);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@Camid",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Levelid",SqlDbType.Int,4));
			cmd.Parameters["@Camid"].Value=Camid;
			cmd.Parameters["@Username"].Value=Username;
			cmd.Parameters["@Levelid"].Value=Levelid;
			try
			{
				conn.Open();
				cmd.ExecuteNonQuery();
				conn.Close();
			}
			catch
			{
			}
		}
	}
}

/*
 * Runs SQL Server stored procedures for person accounts, profiles, saved job searches, résumés and
 * listing searches, and renders one résumé into a static HTML file from a template. Each
 * stored-procedure method builds its own SqlConnection from Pub.ConnectionString, binds the
 * caller's strings to typed parameters and hands back one of three shapes: an open SqlDataReader
 * the caller must close, a DataView over the first filled table, or a status string. The update
 * methods answer "1" or "0", and the two Add methods answer the new row id taken from an output
 * parameter, which callers then pass to the matching Update, Read or Detail method.
 * Build_HtmlAdvacnePerson comes last in that chain: it reads a résumé through
 * Person_Advance_DetailRead, turns stored codes into display text through Sys and Pub, fills the
 * template and writes the page to disk.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Discuz.Common;


namespace DranoVio.Components
{
	/// <summary>
	/// Derives from System.Web.UI.Page so that Build_HtmlAdvacnePerson can use Server.MapPath to
	/// resolve template and output paths against the web application. The other members never touch
	/// page state, and each call opens and closes its own connection, so an instance holds no
	/// database state between calls apart from the three helper objects below.
	/// </summary>
	public class PersonDB:System.Web.UI.Page
	{
		/// <summary>
		/// Source of the connection string for every stored-procedure call. Build_HtmlAdvacnePerson
		/// also uses it to format sex, marriage, work years, pay type and currency for display.
		/// </summary>
		Publics 		Pub 	= new Publics();
		/// <summary>
		/// Used only by Person_Showme_Name, which runs a text query through it instead of a stored
		/// procedure.
		/// </summary>
		Database 		data 	= new Database();
		/// <summary>
		/// Used only inside Build_HtmlAdvacnePerson, for the channel header row and for turning
		/// trade, job type, place and degree codes into display text.
		/// </summary>
		Systems			Sys		= new Systems();


		public PersonDB()
		{
		}

		/// <summary>
		/// Passes the username and password to the login procedure as given and returns the reader
		/// before any row is read. The caller calls Read to see whether a row came back and must
		/// close the reader, because that is what releases the connection.
		/// </summary>
		public SqlDataReader Person_Account_Login(string Username,string Password)
		{
			// A new connection per call. Nothing here closes it; ownership moves to the returned
			// reader.
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			
			SqlCommand myCommand = new SqlCommand("bsp_Person_Account_Login",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar,30));
			myCommand.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar,64));
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Password"].Value = Password;			

			myConnection.Open();
			// CloseConnection ties the connection's lifetime to the reader, so closing the reader
			// also closes the connection. If ExecuteReader throws, the exception goes to the
			// caller.
			SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myReader;
		}

		/// <summary>
		/// Runs the login-update procedure with the member id, name and client address and returns
		/// nothing. Exceptions from Open or ExecuteNonQuery reach the caller, and on that path
		/// Close is not reached.
		/// </summary>
		public void Person_Account_LoginUpdate(int Perid,string Username,string ClientIp)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			
			SqlCommand myCommand = new SqlCommand("bsp_Person_Account_LoginUpdate",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int,4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar,30));
			myCommand.Parameters.Add(new SqlParameter("@Clientip", SqlDbType.VarChar,20));
			
			// The int id is turned into text and bound to an Int parameter, which converts it back
			// when the command runs, so the procedure still receives a number.
			myCommand.Parameters["@Perid"].Value	= Perid.ToString();
			myCommand.Parameters["@Username"].Value	= Username;
			myCommand.Parameters["@Clientip"].Value	= ClientIp;

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Returns the account row or rows for one member id as a DataView. The id arrives as a
		/// string and is converted to int when the command executes, so non-numeric text raises an
		/// exception from Fill rather than giving an empty view.
		/// </summary>
		public DataView Person_Account_Read(string Perid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Person_Account_Read",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int,4));
			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
			DataSet myDataSet= new DataSet();
			// Fill opens the closed connection itself and closes it again when done. The named
			// table is the one returned below through Tables[0].
			myCommand.Fill(myDataSet,"Person_Account");
			myCommand.Dispose();
			myConnection.Close();
			// Only the first result set is exposed. If the procedure returns more than one, the
			// extra tables stay in the DataSet and are dropped with it.
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Same DataView pattern as Person_Account_Read, but the procedure receives both the id and
		/// the username, so the caller must supply the pair that belongs together.
		/// </summary>
		public DataView Person_Account_UserCenter(string Perid,string Username)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Person_Account_UserCenter",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int,4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar,30));
			myCommand.SelectCommand.Parameters["@Perid"].Value	 = Perid;
			myCommand.SelectCommand.Parameters["@Username"].Value = Username;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"Person");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Reader version of a basic-profile read for one member id. As with the login reader, the
		/// caller must call Read and then Close so that the connection is released.
		/// </summary>
		public SqlDataReader Person_Basic_Read(string Perid)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			
			SqlCommand myCommand = new SqlCommand("bsp_Person_Basic_Read",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int,4));
			myCommand.Parameters["@Perid"].Value = Perid;
			
			myConnection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myReader;
		}

		/// <summary>
		/// Saves the full basic profile in one procedure call and returns "1" when ExecuteNonQuery
		/// completes or "0" when any exception occurs. Every field is a string from the caller, and
		/// each is converted to the SQL type declared below only at execution time, so a bad date,
		/// a non-numeric code or an over-range tiny int surfaces as "0" rather than as an
		/// exception.
		/// </summary>
		public string Person_Basic_Update(string Perid,
											string Realname,
											string Sex,
											string Marriage,
											string BirthDate,
											string Stature,
											string Nation,
											string Polity,
											string WorkPlaceArea,
											string WorkPlaceCity,
											string HomePlaceArea,
											string HomePlaceCity,
											string Degree,
											string Graduate,
											string IdType,
											string IdCode,
											string Country,
											string Contact1,
											string Contact2,
											string Contact3,
											string Contactway1,
											string Contactway2,
											string Contactway3,
											string PostCode,
											string Address,
											string HomePage)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			
			SqlCommand myCommand = new SqlCommand("bsp_Person_Basic_Update",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// The sizes cap what is sent for the variable-length types. For example, a Realname of
			// 60 characters is sent as its first 50, and Address is sent as at most 200
			// characters. The TinyInt fields take values from 0 to 255.
			myCommand.Parameters.Add(new SqlParameter("@Perid", 			SqlDbType.Int,			4));
			myCommand.Parameters.Add(new SqlParameter("@Realname",			SqlDbType.VarChar, 		50));
			myCommand.Parameters.Add(new SqlParameter("@Sex", 				SqlDbType.Bit,	 		 1));
			myCommand.Parameters.Add(new SqlParameter("@Marriage", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@BirthDate", 		SqlDbType.DateTime, 	8));
			myCommand.Parameters.Add(new SqlParameter("@Stature", 			SqlDbType.VarChar, 		 3));
			myCommand.Parameters.Add(new SqlParameter("@Nation", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@Polity", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlaceArea", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlaceCity", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@HomePlaceArea", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@HomePlaceCity", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@Degree", 			SqlDbType.TinyInt,		 1));
			myCommand.Parameters.Add(new SqlParameter("@Graduate", 			SqlDbType.VarChar,		10));
			myCommand.Parameters.Add(new SqlParameter("@IdType", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@IdCode", 			SqlDbType.VarChar,		64));
			myCommand.Parameters.Add(new SqlParameter("@Country", 			SqlDbType.VarChar,		100));
			myCommand.Parameters.Add(new SqlParameter("@Contact1", 			SqlDbType.TinyInt, 		1));
			myCommand.Parameters.Add(new SqlParameter("@Contact2", 			SqlDbType.TinyInt, 		1));
			myCommand.Parameters.Add(new SqlParameter("@Contact3", 			SqlDbType.TinyInt, 		1));
			myCommand.Parameters.Add(new SqlParameter("@Contactway1", 		SqlDbType.VarChar, 		100));
			myCommand.Parameters.Add(new SqlParameter("@Contactway2", 		SqlDbType.VarChar, 		100));
			myCommand.Parameters.Add(new SqlParameter("@Contactway3", 		SqlDbType.VarChar, 		100));
			myCommand.Parameters.Add(new SqlParameter("@PostCode", 			SqlDbType.Char, 		6));
			myCommand.Parameters.Add(new SqlParameter("@Address", 			SqlDbType.VarChar, 		200));
			myCommand.Parameters.Add(new SqlParameter("@HomePage", 			SqlDbType.VarChar, 		100));

			// Values are bound in the same order the parameters were declared. The parameters are
			// looked up by name, so the order of these assignments does not affect the call.
			myCommand.Parameters["@Perid"].Value 			= Perid;
			myCommand.Parameters["@Realname"].Value 		= Realname;
			myCommand.Parameters["@Sex"].Value 				= Sex;
			myCommand.Parameters["@Marriage"].Value 		= Marriage;
			myCommand.Parameters["@BirthDate"].Value 		= BirthDate;
			myCommand.Parameters["@Stature"].Value 			= Stature;
			myCommand.Parameters["@Nation"].Value 			= Nation;
			myCommand.Parameters["@Polity"].Value 			= Polity;
			myCommand.Parameters["@WorkPlaceArea"].Value 	= WorkPlaceArea;
			myCommand.Parameters["@WorkPlaceCity"].Value 	= WorkPlaceCity;
			myCommand.Parameters["@HomePlaceArea"].Value 	= HomePlaceArea;
			myCommand.Parameters["@HomePlaceCity"].Value 	= HomePlaceCity;
			myCommand.Parameters["@Degree"].Value 			= Degree;
			myCommand.Parameters["@Graduate"].Value 		= Graduate;
			myCommand.Parameters["@IdType"].Value 			= IdType;
			myCommand.Parameters["@IdCode"].Value 			= IdCode;
			myCommand.Parameters["@Country"].Value 			= Country;
			myCommand.Parameters["@Contact1"].Value 		= Contact1;
			myCommand.Parameters["@Contact2"].Value 		= Contact2;
			myCommand.Parameters["@Contact3"].Value 		= Contact3;
			myCommand.Parameters["@Contactway1"].Value   	= Contactway1;
			myCommand.Parameters["@Contactway2"].Value    	= Contactway2;
			myCommand.Parameters["@Contactway3"].Value		= Contactway3;
			myCommand.Parameters["@PostCode"].Value  		= PostCode;
			myCommand.Parameters["@Address"].Value   		= Address;
			myCommand.Parameters["@HomePage"].Value  		= HomePage;
			
			// Open, execute and close sit inside one try. The first failure skips the rest and the
			// method returns "0", so callers cannot tell a connection error from a conversion
			// error or a procedure error.
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return "1";
			}
			catch
			{
				return "0";
			}

		}

		/// <summary>
		/// Binds exactly the same 26 parameters with the same types and sizes as
		/// Person_Basic_Update but runs a different procedure. A change to the parameter list of
		/// one procedure needs the same change here, or the calls drift apart.
		/// </summary>
		public string Person_Basic_EnUpdate(string Perid,
											string Realname,
											string Sex,
											string Marriage,
											string BirthDate,
											string Stature,
											string Nation,
											string Polity,
											string WorkPlaceArea,
											string WorkPlaceCity,
											string HomePlaceArea,
											string HomePlaceCity,
											string Degree,
											string Graduate,
											string IdType,
											string IdCode,
											string Country,
											string Contact1,
											string Contact2,
											string Contact3,
											string Contactway1,
											string Contactway2,
											string Contactway3,
											string PostCode,
											string Address,
											string HomePage)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			
			SqlCommand myCommand = new SqlCommand("bsp_Person_Basic_EnUpdate",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", 			SqlDbType.Int,			4));
			myCommand.Parameters.Add(new SqlParameter("@Realname",			SqlDbType.VarChar, 		50));
			myCommand.Parameters.Add(new SqlParameter("@Sex", 				SqlDbType.Bit,	 		 1));
			myCommand.Parameters.Add(new SqlParameter("@Marriage", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@BirthDate", 		SqlDbType.DateTime, 	8));
			myCommand.Parameters.Add(new SqlParameter("@Stature", 			SqlDbType.VarChar, 		 3));
			myCommand.Parameters.Add(new SqlParameter("@Nation", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@Polity", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlaceArea", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlaceCity", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@HomePlaceArea", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@HomePlaceCity", 	SqlDbType.Int, 			 4));
			myCommand.Parameters.Add(new SqlParameter("@Degree", 			SqlDbType.TinyInt,		 1));
			myCommand.Parameters.Add(new SqlParameter("@Graduate", 			SqlDbType.VarChar,		10));
			myCommand.Parameters.Add(new SqlParameter("@IdType", 			SqlDbType.TinyInt, 		 1));
			myCommand.Parameters.Add(new SqlParameter("@IdCode", 			SqlDbType.VarChar,		64));
			myCommand.Parameters.Add(new SqlParameter("@Country", 			SqlDbType.VarChar,		100));
			myCommand.Parameters.Add(new SqlParameter("@Contact1", 			SqlDbType.TinyInt, 		1));
			myCommand.Parameters.Add(new SqlParameter("@Contact2", 			SqlDbType.TinyInt, 		1));
			myCommand.Parameters.Add(new SqlParameter("@Contact3", 			SqlDbType.TinyInt, 		1));
			myCommand.Parameters.Add(new SqlParameter("@Contactway1", 		SqlDbType.VarChar, 		100));
			myCommand.Parameters.Add(new SqlParameter("@Contactway2", 		SqlDbType.VarChar, 		100));
			myCommand.Parameters.Add(new SqlParameter("@Contactway3", 		SqlDbType.VarChar, 		100));
			myCommand.Parameters.Add(new SqlParameter("@PostCode", 			SqlDbType.Char, 		6));
			myCommand.Parameters.Add(new SqlParameter("@Address", 			SqlDbType.VarChar, 		200));
			myCommand.Parameters.Add(new SqlParameter("@HomePage", 			SqlDbType.VarChar, 		100));

			myCommand.Parameters["@Perid"].Value 			= Perid;
			myCommand.Parameters["@Realname"].Value 		= Realname;
			myCommand.Parameters["@Sex"].Value 				= Sex;
			myCommand.Parameters["@Marriage"].Value 		= Marriage;
			myCommand.Parameters["@BirthDate"].Value 		= BirthDate;
			myCommand.Parameters["@Stature"].Value 			= Stature;
			myCommand.Parameters["@Nation"].Value 			= Nation;
			myCommand.Parameters["@Polity"].Value 			= Polity;
			myCommand.Parameters["@WorkPlaceArea"].Value 	= WorkPlaceArea;
			myCommand.Parameters["@WorkPlaceCity"].Value 	= WorkPlaceCity;
			myCommand.Parameters["@HomePlaceArea"].Value 	= HomePlaceArea;
			myCommand.Parameters["@HomePlaceCity"].Value 	= HomePlaceCity;
			myCommand.Parameters["@Degree"].Value 			= Degree;
			myCommand.Parameters["@Graduate"].Value 		= Graduate;
			myCommand.Parameters["@IdType"].Value 			= IdType;
			myCommand.Parameters["@IdCode"].Value 			= IdCode;
			myCommand.Parameters["@Country"].Value 			= Country;
			myCommand.Parameters["@Contact1"].Value 		= Contact1;
			myCommand.Parameters["@Contact2"].Value 		= Contact2;
			myCommand.Parameters["@Contact3"].Value 		= Contact3;
			myCommand.Parameters["@Contactway1"].Value   	= Contactway1;
			myCommand.Parameters["@Contactway2"].Value    	= Contactway2;
			myCommand.Parameters["@Contactway3"].Value		= Contactway3;
			myCommand.Parameters["@PostCode"].Value  		= PostCode;
			myCommand.Parameters["@Address"].Value   		= Address;
			myCommand.Parameters["@HomePage"].Value  		= HomePage;
			
			// Same status contract as Person_Basic_Update: "1" after a completed ExecuteNonQuery,
			// "0" on any exception, with no detail kept.
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return "1";
			}
			catch
			{
				return "0";
			}

		}

		/// <summary>
		/// Quick job search: passes seven filters and a channel id to the procedure and returns the
		/// first result set as a DataView. How empty or zero filters are treated is decided inside
		/// the procedure, not here.
		/// </summary>
		public  DataView Search_Job_Quick(string JobType,
											  string WorkPlace,
											  string Trade,
											  string PublishDate,
											  string KeyClass,
											  string Key,
											  string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_Quick",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			// JobType and WorkPlace go as text of up to 60 characters, while Trade, PublishDate
			// and Subid must be numeric strings, because they are converted to Int at execution.
			// KeyClass must fit a TinyInt, from 0 to 255.
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", 	SqlDbType.VarChar, 	60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", 	SqlDbType.VarChar, 	60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", 		SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@KeyClass", 	SqlDbType.TinyInt, 	 1));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", 		SqlDbType.VarChar, 	200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 		SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters["@JobType"].Value	  = JobType;
			myCommand.SelectCommand.Parameters["@WorkPlace"].Value	  = WorkPlace;
			myCommand.SelectCommand.Parameters["@Trade"].Value		  = Trade;
			myCommand.SelectCommand.Parameters["@PublishDate"].Value  = PublishDate;
			myCommand.SelectCommand.Parameters["@KeyClass"].Value	  = KeyClass;
			myCommand.SelectCommand.Parameters["@Key"].Value		  = Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value		  = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Advanced job search with thirteen inputs. Apart from JobType, WorkPlace and Key, every
		/// filter is an Int parameter, so callers must pass numeric text such as "0" instead of an
		/// empty string, or Fill throws while converting.
		/// </summary>
		public  DataView Search_Job_Advance(string JobType,
											  string WorkPlace,
											  string Trade,
											  string JobProperty,
											  string Degree,
											  string WorkYears,
											  string Sex,
											  string MinAge,
											  string MaxAge,
											  string MonthPay,
											  string PublishDate,
											  string Key,
											  string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_Advance",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", 	 SqlDbType.VarChar, 	60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", 	 SqlDbType.VarChar, 	60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", 		 SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobProperty",	 SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Degree", 		 SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkYears", 	 SqlDbType.Int, 	 	 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Sex", 		 SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@MinAge",	 	 SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@MaxAge", 		 SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@MonthPay", 	 SqlDbType.Int, 	 	 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",  SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", 		 SqlDbType.VarChar,		200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 		 SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters["@JobType"].Value	   = JobType;
			myCommand.SelectCommand.Parameters["@WorkPlace"].Value	   = WorkPlace;
			myCommand.SelectCommand.Parameters["@Trade"].Value		   = Trade;
			myCommand.SelectCommand.Parameters["@JobProperty"].Value   = JobProperty;
			myCommand.SelectCommand.Parameters["@Degree"].Value		   = Degree;
			myCommand.SelectCommand.Parameters["@WorkYears"].Value	   = WorkYears;
			myCommand.SelectCommand.Parameters["@Sex"].Value		   = Sex;
			myCommand.SelectCommand.Parameters["@MinAge"].Value		   = MinAge;
			myCommand.SelectCommand.Parameters["@MaxAge"].Value		   = MaxAge;
			myCommand.SelectCommand.Parameters["@MonthPay"].Value	   = MonthPay;
			myCommand.SelectCommand.Parameters["@PublishDate"].Value   = PublishDate;
			myCommand.SelectCommand.Parameters["@Key"].Value		   = Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value		   = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Single-filter search by job type text plus channel id, filled into a table named JobList
		/// like the other job searches.
		/// </summary>
		public  DataView Search_Job_JobType(string JobType,string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_JobType",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 	60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters["@JobType"].Value = JobType;
			myCommand.SelectCommand.Parameters["@Subid"].Value	 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Search by trade code. Both inputs must be numeric strings because both parameters are
		/// Int.
		/// </summary>
		public  DataView Search_Job_Trade(string Trade,string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_Trade",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", 	SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Trade"].Value 	  = Trade;
			myCommand.SelectCommand.Parameters["@Subid"].Value	  = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Search by work-place text. Here WorkPlace is VarChar, the same as in the two general job
		/// searches above.
		/// </summary>
		public  DataView Search_Job_Place(string WorkPlace,string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_Place",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", 	SqlDbType.VarChar, 	60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 		SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
			myCommand.SelectCommand.Parameters["@Subid"].Value	   = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Keyword search. The key is sent as text of up to 200 characters, with anything longer
		/// cut to that length.
		/// </summary>
		public  DataView Search_Job_Key(string Key,string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_Key",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", 	SqlDbType.VarChar, 	200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters["@Key"].Value 	 = Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value	 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Combined search on job type text and numeric trade code within one channel.
		/// </summary>
		public  DataView Search_Job_JobTypeTrade(string JobType,string Trade,string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_JobTypeTrade",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.VarChar, 	60));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", 	SqlDbType.Int, 		4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 		4));
			myCommand.SelectCommand.Parameters["@JobType"].Value = JobType;
			myCommand.SelectCommand.Parameters["@Trade"].Value	 = Trade;
			myCommand.SelectCommand.Parameters["@Subid"].Value	 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Search by publish-date filter, sent as an Int. What the number selects is defined by the
		/// procedure.
		/// </summary>
		public  DataView Search_Job_PublishDate(string PublishDate,string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_PublishDate",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 		SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
			myCommand.SelectCommand.Parameters["@Subid"].Value		 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Takes a Key parameter like Search_Job_Key but runs a different procedure, so the same
		/// text is matched by a different query.
		/// </summary>
		public  DataView Search_Job_CompanyName(string Key,string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_CompanyName",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", 	SqlDbType.VarChar, 	200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 		 4));
			myCommand.SelectCommand.Parameters["@Key"].Value 	 = Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value	 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// Takes only the channel id; the selection of rows is entirely inside the procedure. The
		/// same holds for the two methods below.
		/// </summary>
		public  DataView Search_Job_HotNew(string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_HotNew",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Subid"].Value	 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Channel-only listing, filled and returned the same way as Search_Job_HotNew.
		/// </summary>
		public  DataView Search_Job_BestNew(string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_BestNew",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Subid"].Value	 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Channel-only listing, filled and returned the same way as Search_Job_HotNew.
		/// </summary>
		public  DataView Search_Job_Urgent(string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Search_Job_Urgent",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Subid"].Value	 = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"JobList");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		public string Person_Searcher_Add(	
											string Perid,
											string Username,
											string SearchName,
											string JobType,
											string WorkPlace,
											string Trade,
											string JobProperty,
											string Degree,
											string WorkYears,
											string Sex,
											string MinAge,
											string MaxAge,
											string MonthPay,
											string PublishDate,
											string TxtKey,
											string AgentFlag,
											string AcceptMail,
											string MaxNum)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Searcher_Add",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// This parameter set matches Person_Searcher_Update except that @Mid is an output
			// parameter here. Note that JobProperty, Degree, Sex and the age bounds are TinyInt
			// here, although the advanced job search sends them as Int.
			myCommand.Parameters.Add(new SqlParameter("@Mid", 			SqlDbType.Int,			4));          
			myCommand.Parameters.Add(new SqlParameter("@Perid",			SqlDbType.Int,			4));           
			myCommand.Parameters.Add(new SqlParameter("@Username",		SqlDbType.VarChar,		30));           
			myCommand.Parameters.Add(new SqlParameter("@SearchName", 	SqlDbType.VarChar,		200));         
			myCommand.Parameters.Add(new SqlParameter("@JobType", 		SqlDbType.VarChar,		60));       
			myCommand.Parameters.Add(new SqlParameter("@WorkPlace", 	SqlDbType.VarChar,		60));         
			myCommand.Parameters.Add(new SqlParameter("@Trade", 		SqlDbType.Int, 			4));    
			myCommand.Parameters.Add(new SqlParameter("@JobProperty",	SqlDbType.TinyInt,		1));         
			myCommand.Parameters.Add(new SqlParameter("@Degree", 		SqlDbType.TinyInt, 		1));    
			myCommand.Parameters.Add(new SqlParameter("@WorkYears", 	SqlDbType.SmallInt, 	2));       
			myCommand.Parameters.Add(new SqlParameter("@Sex", 			SqlDbType.TinyInt,		1));    
			myCommand.Parameters.Add(new SqlParameter("@MinAge", 		SqlDbType.TinyInt, 		1));     
			myCommand.Parameters.Add(new SqlParameter("@MaxAge", 		SqlDbType.TinyInt, 		1));      
			myCommand.Parameters.Add(new SqlParameter("@MonthPay", 		SqlDbType.Int, 			4));    
			myCommand.Parameters.Add(new SqlParameter("@PublishDate",	SqlDbType.Int, 			4));       
			myCommand.Parameters.Add(new SqlParameter("@TxtKey", 		SqlDbType.VarChar, 		200));       
			myCommand.Parameters.Add(new SqlParameter("@AgentFlag", 	SqlDbType.TinyInt, 		1));      
			myCommand.Parameters.Add(new SqlParameter("@AcceptMail",	SqlDbType.VarChar, 		100));       
			myCommand.Parameters.Add(new SqlParameter("@MaxNum", 		SqlDbType.Int, 			4));

			// Marking @Mid as Output makes ADO.NET read the procedure's value back into this
			// parameter after execution. No input value is set for it.
			myCommand.Parameters["@Mid"].Direction			 = ParameterDirection.Output;
			myCommand.Parameters["@Perid"].Value 			 = Perid;
			myCommand.Parameters["@Username"].Value 		 = Username;
			myCommand.Parameters["@SearchName"].Value 	 	 = SearchName;
			myCommand.Parameters["@JobType"].Value 	 		 = JobType;
			myCommand.Parameters["@WorkPlace"].Value 		 = WorkPlace;
			myCommand.Parameters["@Trade"].Value 			 = Trade;
			myCommand.Parameters["@JobProperty"].Value 		 = JobProperty;
			myCommand.Parameters["@Degree"].Value 			 = Degree;
			myCommand.Parameters["@WorkYears"].Value	 	 = WorkYears;
			myCommand.Parameters["@Sex"].Value 				 = Sex;
			myCommand.Parameters["@MinAge"].Value 			 = MinAge;
			myCommand.Parameters["@MaxAge"].Value 			 = MaxAge;
			myCommand.Parameters["@MonthPay"].Value 	  	 = MonthPay;
			myCommand.Parameters["@PublishDate"].Value 	 	 = PublishDate;
			myCommand.Parameters["@TxtKey"].Value 			 = TxtKey;
			myCommand.Parameters["@AgentFlag"].Value	  	 = AgentFlag;
			myCommand.Parameters["@AcceptMail"].Value 		 = AcceptMail;
			myCommand.Parameters["@MaxNum"].Value 			 = MaxNum;

			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// The output value is only filled in after ExecuteNonQuery returns, so it must be
				// read after that call. For example, if the procedure assigns 42, the method
				// returns "42".
				return myCommand.Parameters["@Mid"].Value.ToString();
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Lists the saved searches for one member, passing both id and username, and returns them
		/// as a DataView over the table named Searcher.
		/// </summary>
		public DataView Person_Searcher_List(string Perid,string Username)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Person_Searcher_List",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", 		SqlDbType.Int, 		4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", 	SqlDbType.VarChar, 	30));
			myCommand.SelectCommand.Parameters["@Perid"].Value		= Perid;
			myCommand.SelectCommand.Parameters["@Username"].Value	= Username;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"Searcher");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Reads one saved search by its id together with the member id and name, and returns an
		/// unread reader. The caller calls Read and then Close, which also closes the connection.
		/// </summary>
		public SqlDataReader Person_Searcher_Read(string Mid,string Perid,string Username)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			
			SqlCommand myCommand = new SqlCommand("bsp_Person_Searcher_Read",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", 		SqlDbType.Int,		 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", 	SqlDbType.Int,		 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", 	SqlDbType.VarChar, 	30));
			myCommand.Parameters["@Mid"].Value 		= Mid;
			myCommand.Parameters["@Perid"].Value 	= Perid;
			myCommand.Parameters["@Username"].Value	= Username;
			
			myConnection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myReader;
		}

		public string Person_Searcher_Update(	
											string Mid,
											string Perid,
											string Username,
											string SearchName,
											string JobType,
											string WorkPlace,
											string Trade,
											string JobProperty,
											string Degree,
											string WorkYears,
											string Sex,
											string MinAge,
											string MaxAge,
											string MonthPay,
											string PublishDate,
											string TxtKey,
											string AgentFlag,
											string AcceptMail,
											string MaxNum)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Searcher_Update",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Mid", 			SqlDbType.Int,			4));          
			myCommand.Parameters.Add(new SqlParameter("@Perid",			SqlDbType.Int,			4));           
			myCommand.Parameters.Add(new SqlParameter("@Username",		SqlDbType.VarChar,		30));           
			myCommand.Parameters.Add(new SqlParameter("@SearchName", 	SqlDbType.VarChar,		200));         
			myCommand.Parameters.Add(new SqlParameter("@JobType", 		SqlDbType.VarChar,		60));       
			myCommand.Parameters.Add(new SqlParameter("@WorkPlace", 	SqlDbType.VarChar,		60));         
			myCommand.Parameters.Add(new SqlParameter("@Trade", 		SqlDbType.Int, 			4));    
			myCommand.Parameters.Add(new SqlParameter("@JobProperty",	SqlDbType.TinyInt,		1));         
			myCommand.Parameters.Add(new SqlParameter("@Degree", 		SqlDbType.TinyInt, 		1));    
			myCommand.Parameters.Add(new SqlParameter("@WorkYears", 	SqlDbType.SmallInt, 	2));       
			myCommand.Parameters.Add(new SqlParameter("@Sex", 			SqlDbType.TinyInt,		1));    
			myCommand.Parameters.Add(new SqlParameter("@MinAge", 		SqlDbType.TinyInt, 		1));     
			myCommand.Parameters.Add(new SqlParameter("@MaxAge", 		SqlDbType.TinyInt, 		1));      
			myCommand.Parameters.Add(new SqlParameter("@MonthPay", 		SqlDbType.Int, 			4));    
			myCommand.Parameters.Add(new SqlParameter("@PublishDate",	SqlDbType.Int, 			4));       
			myCommand.Parameters.Add(new SqlParameter("@TxtKey", 		SqlDbType.VarChar, 		200));       
			myCommand.Parameters.Add(new SqlParameter("@AgentFlag", 	SqlDbType.TinyInt, 		1));      
			myCommand.Parameters.Add(new SqlParameter("@AcceptMail",	SqlDbType.VarChar, 		100));       
			myCommand.Parameters.Add(new SqlParameter("@MaxNum", 		SqlDbType.Int, 			4));

			myCommand.Parameters["@Mid"].Value				 = Mid;
			myCommand.Parameters["@Perid"].Value 			 = Perid;
			myCommand.Parameters["@Username"].Value 		 = Username;
			myCommand.Parameters["@SearchName"].Value 	 	 = SearchName;
			myCommand.Parameters["@JobType"].Value 	 		 = JobType;
			myCommand.Parameters["@WorkPlace"].Value 		 = WorkPlace;
			myCommand.Parameters["@Trade"].Value 			 = Trade;
			myCommand.Parameters["@JobProperty"].Value 		 = JobProperty;
			myCommand.Parameters["@Degree"].Value 			 = Degree;
			myCommand.Parameters["@WorkYears"].Value	 	 = WorkYears;
			myCommand.Parameters["@Sex"].Value 				 = Sex;
			myCommand.Parameters["@MinAge"].Value 			 = MinAge;
			myCommand.Parameters["@MaxAge"].Value 			 = MaxAge;
			myCommand.Parameters["@MonthPay"].Value 	  	 = MonthPay;
			myCommand.Parameters["@PublishDate"].Value 	 	 = PublishDate;
			myCommand.Parameters["@TxtKey"].Value 			 = TxtKey;
			myCommand.Parameters["@AgentFlag"].Value	  	 = AgentFlag;
			myCommand.Parameters["@AcceptMail"].Value 		 = AcceptMail;
			myCommand.Parameters["@MaxNum"].Value 			 = MaxNum;
			
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return "1";
			}
			catch
			{
				return "0";
			}
		}


		public string Person_Advance_Add(	
											string Perid,
											string Username,
											string WorkYears,
											string WishTrade,
											string WishJob,
											string WishWorkPlace,
											string WishPayType,
											string WishPayCurrency,
											string WishPay,
											string WishConsult,
											string EduDesc,
											string WorkDesc,
											string Achievement,
											string Appraise)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Advance_Add",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Advid", 			SqlDbType.Int,			4));          
			myCommand.Parameters.Add(new SqlParameter("@Perid",				SqlDbType.Int,			4));           
			myCommand.Parameters.Add(new SqlParameter("@Username",			SqlDbType.VarChar,		30));           
			myCommand.Parameters.Add(new SqlParameter("@WorkYears", 		SqlDbType.SmallInt, 	2));       
			myCommand.Parameters.Add(new SqlParameter("@WishTrade", 		SqlDbType.VarChar,		60));         
			myCommand.Parameters.Add(new SqlParameter("@WishJob", 			SqlDbType.VarChar,		60));         
			myCommand.Parameters.Add(new SqlParameter("@WishWorkPlace", 	SqlDbType.VarChar,		60));    
			myCommand.Parameters.Add(new SqlParameter("@WishPayType",		SqlDbType.TinyInt,		1));         
			myCommand.Parameters.Add(new SqlParameter("@WishPayCurrency",	SqlDbType.TinyInt,		1));         
			myCommand.Parameters.Add(new SqlParameter("@WishPay", 			SqlDbType.VarChar,		16));    
			myCommand.Parameters.Add(new SqlParameter("@WishConsult", 		SqlDbType.TinyInt, 		1));       
			// The three description fields accept up to 4000 characters each and Appraise up to
			// 2000. Longer text is cut to these sizes before it is sent.
			myCommand.Parameters.Add(new SqlParameter("@EduDesc", 			SqlDbType.VarChar,		4000));
			myCommand.Parameters.Add(new SqlParameter("@WorkDesc", 			SqlDbType.VarChar,		4000));
			myCommand.Parameters.Add(new SqlParameter("@Achievement", 		SqlDbType.VarChar,		4000));
			myCommand.Parameters.Add(new SqlParameter("@Appraise", 			SqlDbType.VarChar,		2000));

			// @Advid gets no input value. The procedure fills it, and it is read after
			// ExecuteNonQuery below.
			myCommand.Parameters["@Advid"].Direction			 = ParameterDirection.Output;
			myCommand.Parameters["@Perid"].Value 				 = Perid;
			myCommand.Parameters["@Username"].Value 			 = Username;
			myCommand.Parameters["@WorkYears"].Value 	 		 = WorkYears;
			myCommand.Parameters["@WishTrade"].Value 			 = WishTrade;
			myCommand.Parameters["@WishJob"].Value 				 = WishJob;
			myCommand.Parameters["@WishWorkPlace"].Value 		 = WishWorkPlace;
			myCommand.Parameters["@WishPayType"].Value 		 	 = WishPayType;
			myCommand.Parameters["@WishPayCurrency"].Value 		 = WishPayCurrency;
			myCommand.Parameters["@WishPay"].Value	 	 		 = WishPay;
			myCommand.Parameters["@WishConsult"].Value 			 = WishConsult;
			myCommand.Parameters["@EduDesc"].Value 				 = EduDesc;
			myCommand.Parameters["@WorkDesc"].Value 		  	 = WorkDesc;
			myCommand.Parameters["@Achievement"].Value 	 		 = Achievement;
			myCommand.Parameters["@Appraise"].Value 	 		 = Appraise;

			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return myCommand.Parameters["@Advid"].Value.ToString();
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Updates a résumé by id. It binds the same fields as Person_Advance_Add plus a Flag that
		/// must fit a TinyInt. Like the other updates it returns "1" or "0".
		/// </summary>
		public string Person_Advance_Update(	
											string Advid,
											string Perid,
											string Username,
											string WorkYears,
											string WishTrade,
											string WishJob,
											string WishWorkPlace,
											string WishPayType,
											string WishPayCurrency,
											string WishPay,
											string WishConsult,
											string EduDesc,
											string WorkDesc,
											string Achievement,
											string Appraise,
											string Flag)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Advance_Update",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Advid", 			SqlDbType.Int,			4));          
			myCommand.Parameters.Add(new SqlParameter("@Perid",				SqlDbType.Int,			4));           
			myCommand.Parameters.Add(new SqlParameter("@Username",			SqlDbType.VarChar,		30));           
			myCommand.Parameters.Add(new SqlParameter("@WorkYears", 		SqlDbType.SmallInt, 	2));       
			myCommand.Parameters.Add(new SqlParameter("@WishTrade", 		SqlDbType.VarChar,		60));         
			myCommand.Parameters.Add(new SqlParameter("@WishJob", 			SqlDbType.VarChar,		60));         
			myCommand.Parameters.Add(new SqlParameter("@WishWorkPlace", 	SqlDbType.VarChar,		60));    
			myCommand.Parameters.Add(new SqlParameter("@WishPayType",		SqlDbType.TinyInt,		1));         
			myCommand.Parameters.Add(new SqlParameter("@WishPayCurrency",	SqlDbType.TinyInt,		1));         
			myCommand.Parameters.Add(new SqlParameter("@WishPay", 			SqlDbType.VarChar,		16));    
			myCommand.Parameters.Add(new SqlParameter("@WishConsult", 		SqlDbType.TinyInt, 		1));       
			myCommand.Parameters.Add(new SqlParameter("@EduDesc", 			SqlDbType.VarChar,		4000));
			myCommand.Parameters.Add(new SqlParameter("@WorkDesc", 			SqlDbType.VarChar,		4000));
			myCommand.Parameters.Add(new SqlParameter("@Achievement", 		SqlDbType.VarChar,		4000));
			myCommand.Parameters.Add(new SqlParameter("@Appraise", 			SqlDbType.VarChar,		2000));
			// Flag exists only on the update. Person_Advance_Add has no matching input.
			myCommand.Parameters.Add(new SqlParameter("@Flag", 				SqlDbType.TinyInt,		1));

			myCommand.Parameters["@Advid"].Value 				 = Advid;
			myCommand.Parameters["@Perid"].Value 				 = Perid;
			myCommand.Parameters["@Username"].Value 			 = Username;
			myCommand.Parameters["@WorkYears"].Value 	 		 = WorkYears;
			myCommand.Parameters["@WishTrade"].Value 			 = WishTrade;
			myCommand.Parameters["@WishJob"].Value 				 = WishJob;
			myCommand.Parameters["@WishWorkPlace"].Value 		 = WishWorkPlace;
			myCommand.Parameters["@WishPayType"].Value 		 	 = WishPayType;
			myCommand.Parameters["@WishPayCurrency"].Value 		 = WishPayCurrency;
			myCommand.Parameters["@WishPay"].Value	 	 		 = WishPay;
			myCommand.Parameters["@WishConsult"].Value 			 = WishConsult;
			myCommand.Parameters["@EduDesc"].Value 				 = EduDesc;
			myCommand.Parameters["@WorkDesc"].Value 		  	 = WorkDesc;
			myCommand.Parameters["@Achievement"].Value 	 		 = Achievement;
			myCommand.Parameters["@Appraise"].Value 	 		 = Appraise;
			myCommand.Parameters["@Flag"].Value 	 		 	 = Flag;

			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return "1";
			}
			catch
			{
				return "0";
			}
		}

		/// <summary>
		/// Lists résumés for one channel through the procedure and returns them as a DataView over
		/// the table named Advance.
		/// </summary>
		public DataView Person_Advance_New(string Subid)
		{
			SqlConnection myConnection 			= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand			= new SqlDataAdapter("bsp_Person_Advance_New",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 		SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"Advance");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Searches résumés by trade, place, date filter and keyword. Unlike the job searches,
		/// WorkPlace is an Int parameter here, so it must be a numeric code rather than place text.
		/// </summary>
		public DataView Person_Advance_Search(	string Trade,
													string WorkPlace,
													string PublishDate,
													string Key,
													string Subid)
		{
			SqlConnection myConnection 			= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Person_Advance_Search",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", 			SqlDbType.Int, 			4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", 	 	SqlDbType.Int, 			4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", 	SqlDbType.Int, 			4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", 			SqlDbType.VarChar, 		200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 			SqlDbType.Int, 			4));
			myCommand.SelectCommand.Parameters["@Trade"].Value 			= Trade;
			myCommand.SelectCommand.Parameters["@WorkPlace"].Value 		= WorkPlace;
			myCommand.SelectCommand.Parameters["@PublishDate"].Value 	= PublishDate;
			myCommand.SelectCommand.Parameters["@Key"].Value 			= Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value	 		= Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"Advance");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		/// <summary>
		/// Returns a résumé as a DataView. Person_Advance_DetailRead runs the same procedure with
		/// the same single parameter but returns a reader instead.
		/// </summary>
		public DataView Person_Advance_Detail(string Advid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Person_Advance_Detail",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Advid", 	SqlDbType.Int, 	4));
			myCommand.SelectCommand.Parameters["@Advid"].Value = Advid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"Advance");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}

		
		/// <summary>
		/// Reader form of the résumé detail. Build_HtmlAdvacnePerson uses it, calls Read once and
		/// closes the reader, which also closes the connection through CloseConnection. The string
		/// id is converted to Int when the command executes, so non-numeric text throws from
		/// ExecuteReader.
		/// </summary>
		public SqlDataReader Person_Advance_DetailRead(string Advid)
		{
			SqlConnection myConnection = new SqlConnection(Pub.ConnectionString.ToString());
			
			SqlCommand myCommand = new SqlCommand("bsp_Person_Advance_Detail",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Advid", 	SqlDbType.Int,	4));
			myCommand.Parameters["@Advid"].Value 	= Advid;
			
			myConnection.Open();
			SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return myReader;
		}


		/// <summary>
		/// Looks up the ServiceName for one Sid through a text query built by concatenation. Input
		/// that does not parse as an int is replaced with "0" first, so the query becomes "...
		/// Where Sid=0".
		/// </summary>
		public string Person_Showme_Name(string Param)
		{
			string returns="";
			int sid;
			// Only the success of the parse matters. The query below appends the original Param
			// text, not sid, so input such as "+7" passes the parse and is appended as written.
			if(!int.TryParse(Param,out sid)) 
			{ 
				Param="0";
			}
			// The column is read right after the null check with no Read call, so this code relies
			// on ReaderRow returning either null or a reader that is already on a row.
			SqlDataReader myReader=data.ReaderRow("Select ServiceName From [bst_Person_Showme] Where Sid="+Param);
			// When no reader comes back, returns keeps its initial value and is returned as it is.
			if ( myReader != null ) 
			{
				returns=myReader["ServiceName"].ToString();
				myReader.Close();
			}
			return returns;
		}


		public DataView Person_Showme_New(string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Person_Showme_New",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 	SqlDbType.Int, 	4));
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"Showme");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}


		public DataView Person_Showme_Search(	string Trade,
													string PublishDate,
													string Key,
													string Subid)
		{
			SqlConnection myConnection 		= new SqlConnection(Pub.ConnectionString.ToString());
			SqlDataAdapter  myCommand 		= new SqlDataAdapter("bsp_Person_Showme_Search",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Trade", 			SqlDbType.Int, 			4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", 	SqlDbType.Int, 			4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", 			SqlDbType.VarChar, 		200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", 			SqlDbType.Int, 			4));
			myCommand.SelectCommand.Parameters["@Trade"].Value 			= Trade;
			myCommand.SelectCommand.Parameters["@PublishDate"].Value 	= PublishDate;
			myCommand.SelectCommand.Parameters["@Key"].Value 			= Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value	 		= Subid;
			DataSet myDataSet= new DataSet();
			myCommand.Fill(myDataSet,"Showme");
			myCommand.Dispose();
			myConnection.Close();
			return myDataSet.Tables[0].DefaultView;
		}


		/// <summary>
		/// Renders one résumé to a static HTML page and returns "1", or "0" when the detail read
		/// finds no row. It reads the row, loads the channel header, picks the template for the
		/// channel, turns stored codes into display text, HTML-encodes free text, substitutes
		/// {html_...} placeholders and writes Html/AdvancePerson/&lt;Advid&gt;.html. Server.MapPath
		/// is resolved against the current request, so the method has to run inside an ASP.NET
		/// request.
		/// </summary>
		public string Build_HtmlAdvacnePerson(string Advid)
		{
			// Stays "0" unless a row is found and the page is written. Exceptions from file or
			// conversion work escape instead of changing it.
			string returns		="0";		//返回值

			//网站信息
			string WebName			="";
			// The three site values keep their initial values when the header reader comes back
			// null, and they are substituted as they are.
			string WebDomain		="";
			string WebUrl			="";

			// The reader owns its connection, so the single Close after the if block below
			// releases it on both paths, row found or not.
			SqlDataReader myReader1=Person_Advance_DetailRead(Advid);
			if ( myReader1.Read() ) 
			{
				//==========
				//基本信息
				//==========
				string _Realname		= myReader1["Realname"].ToString();						//姓名
				string _Sex				= myReader1["Sex"].ToString();							//性别
				string _Marriage		= myReader1["Marriage"].ToString();						//婚姻状态
				string _BirthDate		= myReader1["BirthDate"].ToString();					//生日
				string _Stature			= myReader1["Stature"].ToString();						//身高
				string _Nation			= myReader1["Nation"].ToString();						//民族
				string _Polity			= myReader1["Polity"].ToString();						//政治面貌
				string _Country			= myReader1["Country"].ToString();						//国籍
				string _WorkPlaceArea	= myReader1["WorkPlaceArea"].ToString();				//工作地(省)
				string _WorkPlaceCity	= myReader1["WorkPlaceCity"].ToString();				//工作地(城市)
				string _HomePlaceArea	= myReader1["HomePlaceArea"].ToString();				//户口所在地(省)
				string _HomePlaceCity	= myReader1["HomePlaceCity"].ToString();				//户口所在地(城市)
				string _Degree			= myReader1["Degree"].ToString();						//学位
				string _Graduate		= myReader1["Graduate"].ToString();						//毕业院校
				//照片
				string _PhotoUrl		= myReader1["PhotoUrl"].ToString();						//相片
				string _PhotoKeep		= myReader1["PhotoKeep"].ToString();					//相片保密
				//意向信息
				string _WorkYears		= myReader1["WorkYears"].ToString();					//工作年限
				// WishTrade, WishJob and WishWorkPlace hold '|'-separated lists, which are parsed
				// further down.
				string _WishTrade		= myReader1["WishTrade"].ToString();					//期望从事行业
				string _WishJob			= myReader1["WishJob"].ToString();						//期望从事职位
				string _WishWorkPlace	= myReader1["WishWorkPlace"].ToString();				//期望工作地
				string _WishPayType		= myReader1["WishPayType"].ToString();					//期望月薪 1、月薪;2、年薪
				string _WishPayCurrency	= myReader1["WishPayCurrency"].ToString();				//货币
				string _WishPay			= myReader1["WishPay"].ToString();						//金额
				string _WishConsult		= myReader1["WishConsult"].ToString();					//面议
				//学历经历
				string _EduDesc			= myReader1["EduDesc"].ToString();						//简历-教育经历

				//==========
				//工作经历
				//==========
				string _WorkDesc		= myReader1["WorkDesc"].ToString();						//工作经历
				string _Achievement		= myReader1["Achievement"].ToString();					//工作业绩
				//评价
				string _Appraise		= myReader1["Appraise"].ToString();						//评价
				// The résumé's channel id drives both the header lookup and the choice of template
				// directory.
				string _Subid			= myReader1["Subid"].ToString();						//频道号
				//频道显示
				SqlDataReader myReader2=Sys.System_Paramter_Header(_Subid);
				// The header columns are read without a Read call, so System_Paramter_Header is
				// expected to return a reader already on a row, or null.
				if ( myReader2 != null ) 
				{
					WebName			= myReader2["WebName"].ToString();
					WebDomain		= myReader2["WebDomain"].ToString();
					WebUrl			= myReader2["WebUrl"].ToString();
				}
				myReader2.Close();


				//读取模板
				string _path;
				// Channel "0" uses the Public template directory and every other channel uses
				// c_Public. Both paths are relative to the current page, so the page's folder
				// depth decides which physical files are found.
				if(_Subid=="0")
				{
					_path="../Public/Template/AdvancePerson.html";
				}
				else
				{
					_path="../c_Public/Template/AdvancePerson.html";
				}
				// The template is read with Encoding.Default, the system ANSI code page, and the
				// output below is written with the same encoding, so characters pass through
				// unchanged only if the template was saved in that code page.
				System.IO.StreamReader objStreamReader = new System.IO.StreamReader(Server.MapPath(_path),System.Text.Encoding.Default);
				string StrHtml=objStreamReader.ReadToEnd();
				objStreamReader.Close();
				
				//要替换的内容
				string _WorkPlace="";
				// A NULL column read through ToString gives the same text as
				// DBNull.Value.ToString(), so this skips the place lookup when either part is
				// NULL. Both area and city are needed.
				if(_WorkPlaceArea!=System.DBNull.Value.ToString() && _WorkPlaceCity!=System.DBNull.Value.ToString())
				{
					_WorkPlace		= Sys.System_Place_Read(_WorkPlaceArea,_WorkPlaceCity,"1") ;
				}
				string _HomePlace="";
				if(_HomePlaceArea!=System.DBNull.Value.ToString() && _HomePlaceCity!=System.DBNull.Value.ToString())
				{
					_HomePlace		= Sys.System_Place_Read(_HomePlaceArea,_HomePlaceCity,"1") ;
				}
				string _Photo="";
				// The stored photo is shown only when PhotoKeep is "1" and a file name is present.
				// Otherwise the default image is used. The file name is appended to the upload
				// folder path without encoding.
				if(_PhotoKeep=="1" && _PhotoUrl.Length>0)
				{
					_Photo="<img src=../../UpLoadfiles/Person/PhotoFile/"+_PhotoUrl.ToString()+" width=100 height=120>";
				}
				else{
					_Photo="<img src=../../UpLoadfiles/Default/PersonPhoto.gif width=100 height=120>";
				}
				//期望行业
				string wishTrade="";
				if(_WishTrade!=System.DBNull.Value.ToString())
				{
					string[] WishTradeArr	= _WishTrade.Split('|');	
					// The stored list ends with '|', so Split leaves an empty last element, and
					// the loop stops one short of Length to skip it. For example, "3|7|" splits
					// into "3", "7" and an empty string, and only 3 and 7 are looked up.
					for(int j=0;j<WishTradeArr.Length-1;j++)
					{
						string tempTrade="";
						tempTrade		= Sys.System_Trade_Read(WishTradeArr[j].ToString(),"1") ;
						// Lookups that return empty text are dropped. Each hit is followed by
						// <br>, so the result ends with a trailing <br>, such as "A<br>B<br>".
						if(tempTrade!="") wishTrade=wishTrade+tempTrade+"<br>";
					}
				}
				//期望职位
				string wishJob="";
				if(_WishJob!=System.DBNull.Value.ToString())
				{
					string[] WishJobArr	= _WishJob.Split('|');	
					for(int j=0;j<WishJobArr.Length-1;j++)
					{
						// Each item must have the form code-subcode, because _temp[1] is indexed
						// directly. For example, "12-5|13-2|" yields the pairs (12,5) and (13,2),
						// and an item without '-' throws.
						string[] _temp=WishJobArr[j].Split('-');
						string tempJob="";
						tempJob		= Sys.System_JobType_Read(_temp[0].ToString(),_temp[1].ToString(),"1") ;
						if(tempJob!="") wishJob=wishJob+tempJob+"<br>";
					}
				}
				//期望工作地
				string wishWorkPlace="";
				if(_WishWorkPlace!=System.DBNull.Value.ToString())
				{
					string[] WishWorkPlaceArr	= _WishWorkPlace.Split('|');	
					for(int j=0;j<WishWorkPlaceArr.Length-1;j++)
					{
						string[] _temp=WishWorkPlaceArr[j].Split('-');
						string tempWorkPlace="";
						tempWorkPlace		= Sys.System_Place_Read(_temp[0].ToString(),_temp[1].ToString(),"1") ;
						// Each hit is added with a leading "、" separator, so two hits A and B
						// build "、A、B".
						if(tempWorkPlace!="") wishWorkPlace=wishWorkPlace+"、"+tempWorkPlace;
					}
					// Drops the single leading separator character, which turns "、A、B" into "A、B".
					// The guard keeps Substring from running on an empty result.
					if(wishWorkPlace.Length>0) wishWorkPlace=wishWorkPlace.Substring(1).ToString();

				}
				//期望月薪
				string wishPay="";
				// The pay text is built as type prefix, HTML-encoded amount and currency suffix.
				// Nothing is built when WishPay is empty, and in that case the flag below can
				// still add its suffix alone.
				if(_WishPay.Length>0) wishPay=Pub.Public_PayType(_WishPayType)+System.Web.HttpUtility.HtmlEncode(_WishPay)+Pub.Public_PayCurrency(_WishPayCurrency);
				// A WishConsult value of "1" appends a fixed suffix after a space, whether or not
				// an amount was given.
				if(_WishConsult=="1") wishPay=wishPay+" 面议";
				
				//教育经历
				if(_EduDesc!=System.DBNull.Value.ToString() && _EduDesc!="")
				{
					// Encoding comes first so that the <br> and &nbsp; inserted next are not
					// escaped. For example, "a b\nc" becomes "a&nbsp;b<br>c". Carriage returns are
					// left in the text.
					_EduDesc		= System.Web.HttpUtility.HtmlEncode(_EduDesc);
					_EduDesc		= _EduDesc.Replace("\n","<br>");
					_EduDesc		= _EduDesc.Replace(" ","&nbsp;");
				}
				//工作经历
				if(_WorkDesc!=System.DBNull.Value.ToString() && _WorkDesc!="")
				{
					// Same encode-then-format sequence as the education text, so line breaks and
					// runs of spaces survive in the HTML.
					_WorkDesc		= System.Web.HttpUtility.HtmlEncode(_WorkDesc);
					_WorkDesc		= _WorkDesc.Replace("\n","<br>");
					_WorkDesc		= _WorkDesc.Replace(" ","&nbsp;");
				}
				//工作业绩
				if(_Achievement!=System.DBNull.Value.ToString() && _Achievement!="")
				{
					// Same encode-then-format sequence as the education text.
					_Achievement		= System.Web.HttpUtility.HtmlEncode(_Achievement);
					_Achievement		= _Achievement.Replace("\n","<br>");
					_Achievement		= _Achievement.Replace(" ","&nbsp;");
				}
				//评价
				if(_Appraise!=System.DBNull.Value.ToString() && _Appraise!="")
				{
					// Same encode-then-format sequence as the education text.
					_Appraise		= System.Web.HttpUtility.HtmlEncode(_Appraise);
					_Appraise		= _Appraise.Replace("\n","<br>");
					_Appraise		= _Appraise.Replace(" ","&nbsp;");
				}
				//替换
				StrHtml	= StrHtml.Replace("{html_Advid}",Advid);				//简历编号
				// Each Replace changes every occurrence of its placeholder across the whole page,
				// and the calls run in sequence, so text inserted by an earlier step is scanned
				// again by later ones. Placeholders missing from the template are simply not
				// found. Realname and the free-text fields are HTML-encoded. WebName, the ids and
				// the lookup results are inserted as they come.
				StrHtml	= StrHtml.Replace("{html_WebName}",WebName);			//网站标题
				StrHtml	= StrHtml.Replace("{html_Subid}",_Subid);				//频道编号
				StrHtml	= StrHtml.Replace("{html_Realname}",System.Web.HttpUtility.HtmlEncode(_Realname));			//姓名
				StrHtml	= StrHtml.Replace("{html_Sex}",Pub.Person_Sex(_Sex));	//性别
				StrHtml	= StrHtml.Replace("{html_Marriage}",Pub.Person_Marriage(_Marriage)) ;					//婚姻状态
				// The birth date is read as text, parsed back with Convert.ToDateTime and printed
				// in short form. Both steps use the current culture, so the printed format follows
				// the server's culture settings.
				StrHtml	= StrHtml.Replace("{html_BirthDate}",Convert.ToDateTime(_BirthDate).ToShortDateString()) ;	//生日
				StrHtml	= StrHtml.Replace("{html_Degree}",Sys.System_Degree_Read(_Degree,"1")) ;						//学位
				StrHtml	= StrHtml.Replace("{html_WorkYears}",Pub.Public_WorkYears(_WorkYears)) ;						//工作年限
				StrHtml	= StrHtml.Replace("{html_HomePlace}",_HomePlace);											//户口所在地
				StrHtml	= StrHtml.Replace("{html_WorkPlace}",_WorkPlace);											//工作地
				StrHtml = StrHtml.Replace("{html_WishTrade}",wishTrade);											//期望从事行业
				StrHtml = StrHtml.Replace("{html_WishJob}",wishJob);												//期望职位
				StrHtml = StrHtml.Replace("{html_WishPay}",wishPay);												//期望月薪	
				StrHtml = StrHtml.Replace("{html_WishWorkPlace}",wishWorkPlace);									//期望工作地
				StrHtml = StrHtml.Replace("{html_Photo}",_Photo);													//照片
				StrHtml = StrHtml.Replace("{html_EduDesc}",_EduDesc);												//教育经历
				StrHtml = StrHtml.Replace("{html_WorkDesc}",_WorkDesc);												//工作经历
				StrHtml = StrHtml.Replace("{html_Achievement}",_Achievement);										//工作业绩
				StrHtml = StrHtml.Replace("{html_Appraise}",_Appraise);												//评语


				//写HTML
				string StrPath;
				// The output file is named after the résumé id in the Html/AdvancePerson folder,
				// resolved relative to the current page, so each résumé has one page that later
				// builds replace.
				StrPath=Server.MapPath("../Html/AdvancePerson/"+Advid+".html");
				// Any existing page is removed first. The writer below also opens with append set
				// to false, so the new content fully replaces the old.
				if (File.Exists(StrPath)) File.Delete(StrPath);
				// Uses the same Encoding.Default as the template read, with a 1024-byte buffer.
				// WriteLine adds one line terminator after the page.
				StreamWriter objStreamWriter = new StreamWriter(StrPath,false,System.Text.Encoding.Default,1024);
				objStreamWriter.WriteLine(StrHtml);
				objStreamWriter.Close();	
				// Set only after the writer has closed, so "1" means the page was fully written.
				returns="1";
			}
			// Runs on both paths, so the detail connection is released whether or not a row was
			// found.
			myReader1.Close();
			return returns;
		}

	}

}

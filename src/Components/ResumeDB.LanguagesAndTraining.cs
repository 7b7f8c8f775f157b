/*
 * Runs stored procedures for one person's resume entries: a work-history update, plus add, read,
 * list, update and delete calls for language, training and IT-skill records. Every method opens
 * its own SqlConnection from V_comfun.ConnectionString, builds a stored-procedure command with
 * typed parameters, fills them from string arguments, and runs it, so no state is shared between
 * calls. Write calls return "1" or "0", and add calls return the procedure's @Mid output as text.
 * List calls return a DataView over a filled DataSet, and read calls return the SqlDataReader that
 * Database.CommandReader produces over an opened connection. The @Mid that an add outputs is the
 * same parameter that update, delete and read pass back in.
 */
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace DranoVio.Components
{
	/// <summary>
	/// Summary description for Resume.
	/// </summary>
	public partial class ResumeDB:System.Web.UI.Page
	{
		#region 工作经历相关

		/// <summary>
		/// Sends every work-history field to bsp_Person_Work_Update, keyed by Mid, Perid and Resid.
		/// It returns "1" when no exception occurred and "0" otherwise. The row count from
		/// ExecuteNonQuery is not looked at, so a Mid that matches nothing still yields "1" if the
		/// procedure raises no error.
		/// </summary>
		public string Person_Work_Update(string Perid,string Username,string Resid,string Mid,string BeginYear,
			string BeginMonth,string EndYear,string EndMonth,string CompanyName,string CompanyTrade,string CompanyProperty,
			string CompanyEmployee,string WorkPlace,string Department,string JobName,string JobDesc,string LeaveReason)
		{
			// The connection lives only in this local, so calls never share a connection or any
			// other state.
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Work_Update",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			// The SqlDbType given here decides how each string argument is converted. That
			// conversion happens inside ExecuteNonQuery, within the try below, so a bad value ends
			// as "0" instead of an exception.
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			// Year is SmallInt (-32,768 to 32,767) and month is TinyInt (0 to 255). These bound
			// only the conversion: a month of "13" passes here, and any calendar rule is left to
			// the procedure.
			myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
			// For VarChar parameters the size caps what is transmitted, and a longer string is cut
			// to that many characters. For example, a 1,200-character JobDesc reaches the
			// procedure as its first 1,000 characters.
			myCommand.Parameters.Add(new SqlParameter("@CompanyName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@CompanyTrade", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@CompanyProperty", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@CompanyEmployee", SqlDbType.SmallInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@Department", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@JobDesc", SqlDbType.VarChar, 1000));
			myCommand.Parameters.Add(new SqlParameter("@LeaveReason", SqlDbType.VarChar, 100));

			// Values are assigned as strings and converted at execution. "2005" becomes 2005 for
			// @BeginYear, while "abc" or "70000" fails the SmallInt conversion and the method
			// returns "0".
			myCommand.Parameters["@Mid"].Value = Mid;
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

			// Open, execute and close all sit inside the try, so a failure at any of those steps,
			// including a conversion failure, lands in the catch.
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				return "1";
			}
			catch
			{
				// Calling Close on a connection that never opened does not throw, so the catch can
				// close unconditionally whichever step failed.
				myConnection.Close();
				return "0";
			}
		}
		#endregion

		#region 语言能力相关

		public string Person_Language_Add(string Perid,string Username,string Resid,string LanguageName,string Mastery,string Lang)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Language_Add",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@LanguageName", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Mastery", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));

			// @Mid is output-only and is given no input value; the returned string is whatever the
			// procedure writes into it.
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@LanguageName"].Value = LanguageName;
			myCommand.Parameters["@Mastery"].Value = Mastery;
			myCommand.Parameters["@Lang"].Value = Lang;

			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// ADO.NET fills output parameters once ExecuteNonQuery completes, and the value
				// stays on the parameter object after Close, so reading it here works. A caller
				// cannot distinguish the failure "0" from a procedure that outputs 0.
				string data = myCommand.Parameters["@Mid"].Value.ToString();
				return data;
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}

		/// <summary>
		/// Deletes the language record matched by Perid, Resid and Mid. As with the update methods,
		/// "1" only means that no exception occurred, not that a row was removed.
		/// </summary>
		public string Person_Language_Delete(string Perid,string Resid,string Mid)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Language_Delete",myConnection);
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
		/// Runs bsp_Person_Language_Read for the record picked by Perid, Resid and Mid, and returns
		/// the reader that Database.CommandReader builds from the command.
		/// </summary>
		public SqlDataReader Person_Language_Read(string Perid,string Resid,string Mid)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Language_Read",myConnection);

			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@Mid"].Value = Mid;

			// This method does not catch errors. A failed open, or a value that does not convert to
			// Int, throws to the caller instead of giving "0".
			myConnection.Open();
			// This method never closes myConnection after opening it and handing the command on,
			// so ending the connection is left to whoever holds the returned reader.
			SqlDataReader dr;
			dr = Database.CommandReader(myCommand);
			return dr;
		}

		public string Person_Language_Update(string Perid,string Username,string Resid,string Mid,
			string LanguageName,string Mastery)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Language_Update",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@LanguageName", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Mastery", SqlDbType.TinyInt, 1));

			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@LanguageName"].Value = LanguageName;
			myCommand.Parameters["@Mastery"].Value = Mastery;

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
		/// Fills a DataSet from bsp_Person_Language_List and returns a DataView over its first
		/// table. The rows are buffered in memory, so the caller can sort or filter them without
		/// another query.
		/// </summary>
		public DataView Person_Language_List(string Perid,string Resid,string Lang)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Language_List",myConnection);
			// There is no try in this method, so a failed fill or an argument that does not
			// convert throws to the caller.
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;


			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));

			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
			myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
			myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;

            DataSet ds = new DataSet();
			// Fill opens the closed connection itself and closes it when done. The table is named
			// "Language" but is returned by index 0. If the procedure yields several result sets,
			// Fill names the extras "Language1" and so on, and they are dropped.
			myCommand.Fill(ds,"Language"); 
            // The connection is already closed by Fill at this point, so this Close changes
            // nothing whether or not Fill succeeded.
            myCommand.Dispose(); myConnection.Close();
			return ds.Tables[0].DefaultView;
		}
	

		/// <summary>
		/// Calls the same procedure as Person_Language_List but returns a reader instead of a
		/// buffered view. Like Person_Language_Read, it has no try and does not close the
		/// connection it opens.
		/// </summary>
		public SqlDataReader Person_Language_List_Read(string Perid,string Resid,string Lang)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Language_List",myConnection);

			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));

			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@Lang"].Value = Lang;

			myConnection.Open();
			SqlDataReader dr = Database.CommandReader(myCommand);
			return dr;
		}
		#endregion

		#region 培训情况相关

		public string Person_Train_Add(string Perid,string Username,string Resid,string BeginYear,
			string BeginMonth,string EndYear,string EndMonth,string TrainName,string TrainPlace,
			string LessonName,string CertName,string TrainDesc,string Lang,string State)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Train_Add",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@TrainName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@TrainPlace", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@LessonName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@CertName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@TrainDesc", SqlDbType.VarChar, 600));
			myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.TinyInt, 1));

			// Only @Mid is an output; the other fourteen parameters are inputs filled from the
			// arguments.
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@BeginYear"].Value = BeginYear;
			myCommand.Parameters["@BeginMonth"].Value = BeginMonth;
			myCommand.Parameters["@EndYear"].Value = EndYear;
			myCommand.Parameters["@EndMonth"].Value = EndMonth;
			myCommand.Parameters["@TrainName"].Value = TrainName;
			myCommand.Parameters["@TrainPlace"].Value = TrainPlace;
			myCommand.Parameters["@LessonName"].Value = LessonName;
			myCommand.Parameters["@CertName"].Value = CertName;
			myCommand.Parameters["@TrainDesc"].Value = TrainDesc;
			myCommand.Parameters["@Lang"].Value = Lang;
			myCommand.Parameters["@State"].Value = State;

			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// Read after execution completes, as in Person_Language_Add; a procedure that
				// outputs 0 looks the same as a failure.
				string data = myCommand.Parameters["@Mid"].Value.ToString();
				return data;
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}

		/// <summary>
		/// Same pattern as Person_Language_List, with the table named "Train". Errors are not
		/// caught here, and only the first result set is returned.
		/// </summary>
		public DataView Person_Train_List(string Perid,string Resid,string Lang)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_Train_List",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;


			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));

			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
			myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
			myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;

            DataSet ds = new DataSet();
			myCommand.Fill(ds,"Train"); 
            myCommand.Dispose(); myConnection.Close();
			return ds.Tables[0].DefaultView;
		}

		/// <summary>
		/// Deletes the training record matched by Perid, Resid and Mid, returning "1" when no
		/// exception occurred and "0" otherwise.
		/// </summary>
		public string Person_Train_Delete(string Perid,string Resid,string Mid)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Train_Delete",myConnection);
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
		/// Returns a reader for one training record from bsp_Person_Train_Read. Like
		/// Person_Language_Read, it has no try, so a failed open or a non-numeric id throws, and
		/// the opened connection is not closed here.
		/// </summary>
		public SqlDataReader Person_Train_Read(string Perid,string Resid,string Mid)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Train_Read",myConnection);

			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@Mid"].Value = Mid;

			myConnection.Open();
			SqlDataReader dr = Database.CommandReader(myCommand);
			return dr;
		}

		public string Person_Train_Update(string Perid,string Username,string Resid,string Mid,string BeginYear,
			string BeginMonth,string EndYear,string EndMonth,string TrainName,string TrainPlace,
			string LessonName,string CertName,string TrainDesc,string State)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_Train_Update",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@BeginYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@BeginMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@EndYear", SqlDbType.SmallInt, 2));
			myCommand.Parameters.Add(new SqlParameter("@EndMonth", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@TrainName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@TrainPlace", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@LessonName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@CertName", SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@TrainDesc", SqlDbType.VarChar, 600));
			myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.TinyInt, 1));

			myCommand.Parameters["@Mid"].Value = Mid;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@BeginYear"].Value = BeginYear;
			myCommand.Parameters["@BeginMonth"].Value = BeginMonth;
			myCommand.Parameters["@EndYear"].Value = EndYear;
			myCommand.Parameters["@EndMonth"].Value = EndMonth;
			myCommand.Parameters["@TrainName"].Value = TrainName;
			myCommand.Parameters["@TrainPlace"].Value = TrainPlace;
			myCommand.Parameters["@LessonName"].Value = LessonName;
			myCommand.Parameters["@CertName"].Value = CertName;
			myCommand.Parameters["@TrainDesc"].Value = TrainDesc;
			myCommand.Parameters["@State"].Value = State;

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
		#endregion	

		#region IT技能相关

		public string Person_ItSkill_Add(string Perid,string Username,string Resid,string SkillType,
			string SkillName,string UseMonth,string Mastery,string Lang,string State)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand myCommand = new SqlCommand("bsp_Person_ItSkill_Add",myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			myCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
			myCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@SkillType", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@SkillName", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@UseMonth", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Mastery", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@State", SqlDbType.TinyInt, 1));

			// @Mid is the only output parameter; the procedure's value is read back after
			// execution, exactly as in the other add methods.
			myCommand.Parameters["@Mid"].Direction = ParameterDirection.Output;
			myCommand.Parameters["@Perid"].Value = Perid;
			myCommand.Parameters["@Username"].Value = Username;
			myCommand.Parameters["@Resid"].Value = Resid;
			myCommand.Parameters["@SkillType"].Value = SkillType;
			myCommand.Parameters["@SkillName"].Value = SkillName;
			myCommand.Parameters["@UseMonth"].Value = UseMonth;
			myCommand.Parameters["@Mastery"].Value = Mastery;
			myCommand.Parameters["@Lang"].Value = Lang;
			myCommand.Parameters["@State"].Value = State;

			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				string data = myCommand.Parameters["@Mid"].Value.ToString();
				return data;
			}
			catch
			{
				myConnection.Close();
				return "0";
			}
		}

		/// <summary>
		/// Fills a DataSet from bsp_Person_ItSkill_List and returns a DataView over the first
		/// table, named "ItSkill". As with the other list methods, errors go to the caller and Fill
		/// manages opening and closing the connection.
		/// </summary>
		public DataView Person_ItSkill_List(string Perid,string Resid,string Lang)
		{
			SqlConnection myConnection = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Person_ItSkill_List",myConnection);
			myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;


			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Resid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Lang", SqlDbType.TinyInt, 1));

			myCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
			myCommand.SelectCommand.Parameters["@Resid"].Value = Resid;
			myCommand.SelectCommand.Parameters["@Lang"].Value = Lang;

            DataSet ds = new DataSet();
			myCommand.Fill(ds,"ItSkill"); 
            myCommand.Dispose(); myConnection.Close();
			return ds.Tables[0].DefaultView;
		}
	#endregion
	}
}

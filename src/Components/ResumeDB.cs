/*
 * Wraps SQL Server stored procedures for person accounts and resumes behind one method per
 * procedure. Each call builds its own connection from V_comfun's connection string, binds its
 * arguments by name to the procedure's parameters, and releases or hands off the connection before
 * returning. Write methods return a new id, or "1", when the procedure runs without an exception,
 * and 0 or "0" when an exception occurs inside their try block. Read methods return either a
 * DataView buffered by a SqlDataAdapter or a live SqlDataReader whose closing also closes its
 * connection. The @Perid that Person_Account_Add reads back is the same-named parameter the other
 * procedures take as input, and the @Resid from Person_Resume_Add is the one the later resume
 * calls take.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using FreeTextBoxControls;

namespace DranoVio.Components
{
	public partial class ResumeDB : System.Web.UI.Page
	{
		/// <summary>
		/// Every method reads ConnectionString from this field to build a fresh SqlConnection per
		/// call, so no connection is shared between calls or kept open on the page.
		/// </summary>
		Publics V_comfun = new Publics () ;
		Systems V_sysfun = new Systems();
		Database V_DB = new Database () ;

		#region 个人账户
		//Person_Account_Add
		public int Person_Account_Add(string Username,string Password,string Email,string ClientIp,int Subid)
		{
			// Registers an account through bsp_Person_Account_Add and returns the @Perid the
			// procedure writes back. Any exception from opening the connection through converting
			// the output is turned into 0, so a caller cannot tell a failure from a real id of 0.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Account_Add",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Password",SqlDbType.VarChar,64));
			cmd.Parameters.Add(new SqlParameter("@Email",SqlDbType.VarChar,100)); 
			cmd.Parameters.Add(new SqlParameter("@Clientip",SqlDbType.VarChar,20)); 
			cmd.Parameters.Add(new SqlParameter("@Subid",SqlDbType.Int,4));
			// @Perid is output-only, so it gets no Value here; ADO.NET fills it once the procedure
			// has run.
			cmd.Parameters["@Perid"].Direction = ParameterDirection.Output  ;
			cmd.Parameters["@Username"].Value = Username ;
			cmd.Parameters["@Password"].Value = Password ;
			cmd.Parameters["@Email"].Value = Email ;
			cmd.Parameters["@Clientip"].Value = ClientIp ;
			cmd.Parameters["@Subid"].Value = Subid ;

			try
			{
				conn.Open() ;
				cmd.ExecuteNonQuery();
				// Closing before reading @Perid works because output parameter values are already
				// populated when ExecuteNonQuery returns.
				conn.Close() ; 
				// If the procedure leaves @Perid null, DBNull's ToString gives empty text,
				// Convert.ToInt32 throws, and the catch returns 0; an output of 57 comes back as
				// 57.
				int getPerid = Convert.ToInt32(cmd.Parameters["@Perid"].Value.ToString()); 
				return  getPerid;   
			}
			catch
			{ return 0 ; }
		}
		//Person_Basic_Add
		public void Person_Basic_Add(int Perid,string Username)
		{
			// Unlike Person_Account_Add, this has no try/catch, so a failed open or a procedure
			// error propagates to the caller, and a normal return is the only sign of success.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Basic_Add",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Username"].Value = Username ;

			conn.Open() ;
			cmd.ExecuteNonQuery();
			conn.Close() ; 
		}
		#endregion

		#region 个人简历
		//Person_Resume_Add 
		public string Person_Resume_Add(string Perid,string Username,string ResumeName,string LanguageSign,string VisitState,string DefaultSign,string cnResume, string enResume)
		{
			// Creates a resume row via bsp_Person_Resume_Add and returns the new @Resid as text,
			// or "0" on any exception inside the try. All arguments arrive as strings, but Perid
			// and the five flags bind to Int and TinyInt parameters, so ADO.NET converts them at
			// execution. For example, "1" is sent as 1, while text that is not a number from 0 to
			// 255 makes ExecuteNonQuery throw, and the method then returns "0".
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString );
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_Add",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			// SqlClient cuts a string longer than the parameter Size when sending it, so a
			// ResumeName over 100 characters is stored shortened rather than rejected.
			cmd.Parameters.Add(new SqlParameter("@ResumeName",SqlDbType.VarChar,100));
			cmd.Parameters.Add(new SqlParameter("@LanguageSign",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@VisitState",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@DefaultSign",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@cnResume",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@enResume",SqlDbType.TinyInt,1));
			cmd.Parameters["@Resid"].Direction = ParameterDirection.Output  ;
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Username"].Value = Username ;
			cmd.Parameters["@ResumeName"].Value = ResumeName ;
			cmd.Parameters["@LanguageSign"].Value = LanguageSign ;
			cmd.Parameters["@VisitState"].Value = VisitState ;
			cmd.Parameters["@DefaultSign"].Value = DefaultSign ;
			cmd.Parameters["@cnResume"].Value = cnResume ;
			cmd.Parameters["@enResume"].Value = enResume ;

			try
			{
				conn.Open() ;
				cmd.ExecuteNonQuery();
				conn.Close() ; 
				// Passing the output through Convert.ToInt32 and back normalises it to plain
				// digits, so 1024 becomes "1024". A null @Resid throws at this point and yields
				// "0".
				string retval = Convert.ToInt32(cmd.Parameters["@Resid"].Value.ToString()).ToString();
				return retval ;
			}
			catch
			{ return "0" ; }
		}
		//Person_Resume_Update （中文简历处理Sql语句）
		public string Person_Resume_Update(string Perid,string Resid,string CurrentTrade,string CurrentJobType,string CurrentJob,string CurrentJobLevel,string WorkYears,string Abroad,string CurrentPayType,string CurrentPayCurrency,string CurrentPay,string WishJobProperty,string WishTrade,string WishJob,string WishWorkPlace,string WishPayType,string WishPayCurrency,string WishPay,string WishConsult,string OnJobType,string OnJobDate,string Require, string Flag)
		{
			// Saves current job and wish details through bsp_Person_Resume_Update. It returns "1"
			// when the procedure runs without an exception and "0" otherwise. The affected-row
			// count from ExecuteNonQuery is discarded, so "1" does not show that any row changed.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_Update",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			// The current trade, job type and job are bound as Int, so they must parse as a single
			// integer, whereas WishTrade, WishJob and WishWorkPlace are VarChar(60) and accept any
			// text up to 60 characters.
			cmd.Parameters.Add(new SqlParameter("@CurrentTrade",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@CurrentJobType",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@CurrentJob",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@CurrentJobLevel",SqlDbType.TinyInt,1));
			// WorkYears is SmallInt, so its text must parse to a value from -32768 to 32767, or
			// execution throws and the method returns "0".
			cmd.Parameters.Add(new SqlParameter("@WorkYears",SqlDbType.SmallInt,2)); 
			cmd.Parameters.Add(new SqlParameter("@Abroad",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@CurrentPayType",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@CurrentPayCurrency",SqlDbType.TinyInt,1));
			// Pay amounts travel as VarChar(16) text, so nothing here checks that they are
			// numeric.
			cmd.Parameters.Add(new SqlParameter("@CurrentPay",SqlDbType.VarChar,16));
			cmd.Parameters.Add(new SqlParameter("@WishJobProperty",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@WishTrade",SqlDbType.VarChar,60)); 
			cmd.Parameters.Add(new SqlParameter("@WishJob",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@WishWorkPlace",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@WishPayType",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@WishPayCurrency",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@WishPay",SqlDbType.VarChar,16));
			cmd.Parameters.Add(new SqlParameter("@WishConsult",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@OnJobType",SqlDbType.TinyInt,1)); 
			// OnJobDate is sent as text of at most 10 characters rather than as a date type, so
			// its format is whatever the caller supplies.
			cmd.Parameters.Add(new SqlParameter("@OnJobDate",SqlDbType.VarChar,10));
			// Require is capped at 400 characters when sent; anything longer is cut, not reported.
			cmd.Parameters.Add(new SqlParameter("@Require",SqlDbType.VarChar,400)); 
			cmd.Parameters.Add(new SqlParameter("@Flag",SqlDbType.TinyInt,1)); 
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Resid"].Value = Resid;
			cmd.Parameters["@CurrentTrade"].Value = CurrentTrade ;
			cmd.Parameters["@CurrentJobType"].Value = CurrentJobType ;
			cmd.Parameters["@CurrentJob"].Value = CurrentJob ;
			cmd.Parameters["@CurrentJobLevel"].Value = CurrentJobLevel ;
			cmd.Parameters["@WorkYears"].Value = WorkYears ;
			cmd.Parameters["@Abroad"].Value = Abroad ;
			cmd.Parameters["@CurrentPayType"].Value = CurrentPayType ;
			cmd.Parameters["@CurrentPayCurrency"].Value = CurrentPayCurrency ;
			cmd.Parameters["@CurrentPay"].Value = CurrentPay ; 
			cmd.Parameters["@WishJobProperty"].Value = WishJobProperty ;
			cmd.Parameters["@WishTrade"].Value = WishTrade ;
			cmd.Parameters["@WishJob"].Value = WishJob ;
			cmd.Parameters["@WishWorkPlace"].Value = WishWorkPlace ;
			cmd.Parameters["@WishPayType"].Value = WishPayType ;
			cmd.Parameters["@WishPayCurrency"].Value = WishPayCurrency ;
			cmd.Parameters["@WishPay"].Value = WishPay ;
			cmd.Parameters["@WishConsult"].Value = WishConsult ;
			cmd.Parameters["@OnJobType"].Value = OnJobType ;
			cmd.Parameters["@OnJobDate"].Value = OnJobDate ;
			cmd.Parameters["@Require"].Value = Require ; 
			cmd.Parameters["@Flag"].Value = Flag ;
			try
			{
				conn.Open() ;
				cmd.ExecuteNonQuery();
				conn.Close() ; 
				return "1" ;
			}
			catch
			{ return "0" ; }
		}
		//Person_Resume_EnUpdate
		public string Person_Resume_EnUpdate(string Perid,string Resid,string CurrentTrade,string CurrentJobType,string CurrentJob,string CurrentJobLevel,string WorkYears,string Abroad,string CurrentPayType,string CurrentPayCurrency,string CurrentPay,string WishJobProperty,string WishTrade,string WishJob,string WishWorkPlace,string WishPayType,string WishPayCurrency,string WishPay,string WishConsult,string OnJobType,string OnJobDate,string Require, string Flag)
		{
			// Same shape as Person_Resume_Update, but calls bsp_Person_Resume_EnUpdate and binds
			// each argument to the en-prefixed parameter of the same name. Only @Perid, @Resid and
			// @Flag keep their plain names. Types and sizes mirror the other method exactly, so a
			// change to one usually needs the same change in the other.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_EnUpdate",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@enCurrentTrade",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@enCurrentJobType",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@enCurrentJob",SqlDbType.Int,4));
			cmd.Parameters.Add(new SqlParameter("@enCurrentJobLevel",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@enWorkYears",SqlDbType.SmallInt,2)); 
			cmd.Parameters.Add(new SqlParameter("@enAbroad",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@enCurrentPayType",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@enCurrentPayCurrency",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@enCurrentPay",SqlDbType.VarChar,16));
			cmd.Parameters.Add(new SqlParameter("@enWishJobProperty",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@enWishTrade",SqlDbType.VarChar,60)); 
			cmd.Parameters.Add(new SqlParameter("@enWishJob",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@enWishWorkPlace",SqlDbType.VarChar,60));
			cmd.Parameters.Add(new SqlParameter("@enWishPayType",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@enWishPayCurrency",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@enWishPay",SqlDbType.VarChar,16));
			cmd.Parameters.Add(new SqlParameter("@enWishConsult",SqlDbType.TinyInt,1));
			cmd.Parameters.Add(new SqlParameter("@enOnJobType",SqlDbType.TinyInt,1)); 
			cmd.Parameters.Add(new SqlParameter("@enOnJobDate",SqlDbType.VarChar,10));
			cmd.Parameters.Add(new SqlParameter("@enRequire",SqlDbType.VarChar,400)); 
			cmd.Parameters.Add(new SqlParameter("@Flag",SqlDbType.TinyInt,1)); 
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Resid"].Value = Resid;
			cmd.Parameters["@enCurrentTrade"].Value = CurrentTrade ;
			cmd.Parameters["@enCurrentJobType"].Value = CurrentJobType ;
			cmd.Parameters["@enCurrentJob"].Value = CurrentJob ;
			cmd.Parameters["@enCurrentJobLevel"].Value = CurrentJobLevel ;
			cmd.Parameters["@enWorkYears"].Value = WorkYears ;
			cmd.Parameters["@enAbroad"].Value = Abroad ;
			cmd.Parameters["@enCurrentPayType"].Value = CurrentPayType ;
			cmd.Parameters["@enCurrentPayCurrency"].Value = CurrentPayCurrency ;
			cmd.Parameters["@enCurrentPay"].Value = CurrentPay ; 
			cmd.Parameters["@enWishJobProperty"].Value = WishJobProperty ;
			cmd.Parameters["@enWishTrade"].Value = WishTrade ;
			cmd.Parameters["@enWishJob"].Value = WishJob ;
			cmd.Parameters["@enWishWorkPlace"].Value = WishWorkPlace ;
			cmd.Parameters["@enWishPayType"].Value = WishPayType ;
			cmd.Parameters["@enWishPayCurrency"].Value = WishPayCurrency ;
			cmd.Parameters["@enWishPay"].Value = WishPay ;
			cmd.Parameters["@enWishConsult"].Value = WishConsult ;
			cmd.Parameters["@enOnJobType"].Value = OnJobType ;
			cmd.Parameters["@enOnJobDate"].Value = OnJobDate ;
			cmd.Parameters["@enRequire"].Value = Require ; 
			cmd.Parameters["@Flag"].Value = Flag ;
			try
			{
				conn.Open() ;
				cmd.ExecuteNonQuery();
				conn.Close() ; 
				return "1" ;
			}
			catch
			{ return "0" ; }
		}
		//Person_Resume_MyList
		public DataView Person_Resume_MyList(string Perid,string Username)
		{
			// Returns the person's resumes as a DataView. Fill opens the closed connection,
			// buffers all rows and closes it again, so the view stays usable after the connection
			// is gone. Exceptions from binding or from the procedure are not caught here and reach
			// the caller.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter cmd = new SqlDataAdapter("bsp_Person_Resume_MyList",conn);
			cmd.SelectCommand.CommandType = CommandType.StoredProcedure ;		
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));

			cmd.SelectCommand.Parameters["@Perid"].Value = Perid ;
			cmd.SelectCommand.Parameters["@Username"].Value = Username ;

			DataSet ds = new DataSet();
			cmd.Fill(ds,"MyList");	
			cmd.Dispose();
			conn.Close();
			// Tables[0] is the "MyList" table because the DataSet starts empty; any further result
			// sets land in later tables and are not returned.
			return ds.Tables[0].DefaultView;	
		}  
		#endregion

		#region 个人简历
		//Person_Resume_State
		public DataView Person_Resume_State(string Perid,string Username,string Resid)
		{
			// Runs the same procedure as Person_Resume_ReadState but buffers the rows into a
			// DataView, so the caller holds no open connection.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter cmd = new SqlDataAdapter("bsp_Person_Resume_State",conn);
			cmd.SelectCommand.CommandType = CommandType.StoredProcedure ;		
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));
			cmd.SelectCommand.Parameters["@Perid"].Value = Perid ;
			cmd.SelectCommand.Parameters["@Username"].Value = Username ;
			cmd.SelectCommand.Parameters["@Resid"].Value = Resid ;

			DataSet ds = new DataSet();
			cmd.Fill(ds,"State");	
			cmd.Dispose();
			conn.Close();
			return ds.Tables[0].DefaultView;	
		}
		/// <summary>
		/// Streams bsp_Person_Resume_State results instead of buffering them. The connection is
		/// still open on return, and CommandBehavior.CloseConnection ties it to the reader, so the
		/// caller must close or dispose the reader to release it. If Open or ExecuteReader throws,
		/// the exception reaches the caller.
		/// </summary>
		public SqlDataReader Person_Resume_ReadState(string Perid,string Username,string Resid)
		{
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_State",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));			 
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Username"].Value = Username ;
			cmd.Parameters["@Resid"].Value = Resid ;

			conn.Open() ;
			SqlDataReader myreader = cmd.ExecuteReader(CommandBehavior.CloseConnection) ; 
			return myreader;
		}
		public DataView Person_Resume_ReadBasicWish(string Perid,string Username,string Resid)
		{
			// Loads one resume's basic and wish details through bsp_Person_Resume_ReadBasicWish
			// into a DataView. Perid and Resid must be numeric text, or the Int parameters fail
			// during Fill, which is not caught.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter cmd = new SqlDataAdapter("bsp_Person_Resume_ReadBasicWish",conn);
			cmd.SelectCommand.CommandType = CommandType.StoredProcedure ;		
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));			 
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.SelectCommand.Parameters["@Perid"].Value = Perid ;
			cmd.SelectCommand.Parameters["@Username"].Value = Username ;
			cmd.SelectCommand.Parameters["@Resid"].Value = Resid ;
			DataSet ds = new DataSet();
			cmd.Fill(ds,"BasicWish");	
			cmd.Dispose();
			conn.Close();
			return ds.Tables[0].DefaultView;
		}
		//Person_Resume_ReadEnBasicWish
		public DataView Person_Resume_ReadEnBasicWish(string Perid,string Username,string Resid)
		{
			// English counterpart of Person_Resume_ReadBasicWish, with identical binding and a
			// different procedure. Reusing the table name "BasicWish" causes no clash because each
			// call fills its own new DataSet.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlDataAdapter cmd = new SqlDataAdapter("bsp_Person_Resume_ReadEnBasicWish",conn);
			cmd.SelectCommand.CommandType = CommandType.StoredProcedure ;		
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));			 
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.SelectCommand.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.SelectCommand.Parameters["@Perid"].Value = Perid ;
			cmd.SelectCommand.Parameters["@Username"].Value = Username ;
			cmd.SelectCommand.Parameters["@Resid"].Value = Resid ;
			DataSet ds = new DataSet();
			cmd.Fill(ds,"BasicWish");	
			cmd.Dispose();
			conn.Close();
			return ds.Tables[0].DefaultView;
		}
		//Person_Resume_ReadWish
		public SqlDataReader Person_Resume_ReadWish(string Perid,string Username,string Resid)
		{
			// Reader variant for wish details. It follows the same ownership rule as
			// Person_Resume_ReadState: the returned reader keeps the connection open until it is
			// closed.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_ReadWish",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));			 
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Username"].Value = Username ;
			cmd.Parameters["@Resid"].Value = Resid ;

			conn.Open() ;
			SqlDataReader myreader = cmd.ExecuteReader(CommandBehavior.CloseConnection) ; 
			return myreader;
		}
		//Person_Resume_ReadEnWish
		public SqlDataReader Person_Resume_ReadEnWish(string Perid,string Username,string Resid)
		{
			// English wish details, returned as a live reader; the caller must close it to free
			// the connection.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_ReadEnWish",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));			 
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Username"].Value = Username ;
			cmd.Parameters["@Resid"].Value = Resid ;

			conn.Open() ;
			SqlDataReader myreader = cmd.ExecuteReader(CommandBehavior.CloseConnection) ; 
			return myreader;
		}
		//Person_Resume_ReadAppraise
		public SqlDataReader Person_Resume_ReadAppraise(string Perid,string Username,string Resid)
		{
			// Returns the appraisal data as an open reader bound to its connection. Nothing here
			// catches failures, unlike Person_Resume_UpdateAppraise, which writes the same data.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_ReadAppraise",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));			 
			cmd.Parameters.Add(new SqlParameter("@Username",SqlDbType.VarChar,30));
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));	
			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Username"].Value = Username ;
			cmd.Parameters["@Resid"].Value = Resid ;

			conn.Open() ;
			SqlDataReader myreader = cmd.ExecuteReader(CommandBehavior.CloseConnection) ; 
			return myreader;
		}
		//Person_Resume_UpdateAppraise
		public string Person_Resume_UpdateAppraise(string Perid,string Resid,string Appraise,string WorkObject)
		{
			// Writes the appraisal and work-objective text via bsp_Person_Resume_UpdateAppraise
			// and returns "1" or "0" as Person_Resume_Update does. Both texts are VarChar(1000),
			// so input longer than 1000 characters is cut when sent.
			SqlConnection conn = new SqlConnection(V_comfun.ConnectionString.ToString());
			SqlCommand cmd = new SqlCommand("bsp_Person_Resume_UpdateAppraise",conn) ;	
			cmd.CommandType = CommandType.StoredProcedure ;		
			cmd.Parameters.Add(new SqlParameter("@Perid",SqlDbType.Int,4));	
			cmd.Parameters.Add(new SqlParameter("@Resid",SqlDbType.Int,4));		
			cmd.Parameters.Add(new SqlParameter("@Appraise",SqlDbType.VarChar,1000));	
			cmd.Parameters.Add(new SqlParameter("@WorkObject",SqlDbType.VarChar,1000));						

			cmd.Parameters["@Perid"].Value = Perid ;
			cmd.Parameters["@Resid"].Value = Resid;
			cmd.Parameters["@Appraise"].Value = Appraise ;
			cmd.Parameters["@WorkObject"].Value = WorkObject ;

			try
			{
				conn.Open() ;
				cmd.ExecuteNonQuery();
				conn.Close() ; 
				return "1" ;
			}
			catch
			{ return "0" ; }
		}
		#endregion
	}
}

/*
 * Handles data access for article records and turns each record into a static HTML page. Each
 * method opens its own SqlConnection from PB.ConnectionString and calls one named stored
 * procedure, passing every argument as a string that the parameter's SqlDbType must be able to
 * convert. The write methods run ExecuteNonQuery inside a try, while the listing methods fill a
 * DataSet and return the default view of its first table. Build_Info reads one article through
 * Information_Base_Read and reads display names from three queries sent through DB.ReaderRows. It
 * then fills an HTML template and saves it as ../Html/Info/{Nid}.html, the same file
 * Information_Base_Delete removes.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace DranoVio.Components
{
	/// <summary>
	/// Derives from Page so Server.MapPath is available. The relative paths given to it resolve
	/// against the directory of the current request, so the Html, Public and c_Public folders are
	/// expected in that directory's parent.
	/// </summary>
	public class InfoDB : System.Web.UI.Page
	{
		/// <summary>
		/// Both fields are created per InfoDB instance. Every method reads PB.ConnectionString when
		/// building its connection, and DB is used only by Build_Info.
		/// </summary>
		Publics 	PB = new Publics();
		Database 	DB = new Database();

		public InfoDB()
		{
		}
		//添加文章
		public string Information_Base_Add(string Title,string Typeid,string TypeSubid,string TypeName,string Flag,string Best,string Hot,string Author,string NewFrom,string TitleColor,string SourceWeb,string SourceNewid,string Subid)
		{
			// Inserts one article through bsp_Information_Base_Add and returns the id that the
			// procedure writes into the output parameter @Nid. Returns "0" when opening,
			// conversion or execution throws. If the procedure leaves @Nid unset, the DBNull value
			// turns into an empty string instead of an id.
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlCommand myCommand         = new SqlCommand("bsp_Information_Base_Add",myConnection);
			myCommand.CommandType        = CommandType.StoredProcedure;
			// @Nid is added like the other int parameters but is switched to output below, so no
			// value is sent for it.
			myCommand.Parameters.Add(new SqlParameter("@Nid",			SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Title",			SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@Typeid",		SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@TypeSubid",		SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@TypeName",		SqlDbType.VarChar, 100));
			// Flag, Best and Hot are sent as TinyInt, so their strings must convert to a whole
			// number from 0 to 255, such as "1". Anything else makes execution fail and the method
			// return "0".
			myCommand.Parameters.Add(new SqlParameter("@Flag",			SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Best",			SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Hot",			SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Author",		SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@NewFrom",		SqlDbType.VarChar, 200));
			// Fixed-width Char of 7, which a value such as "#FF0000" fills exactly.
			myCommand.Parameters.Add(new SqlParameter("@TitleColor",	SqlDbType.Char, 7));
			myCommand.Parameters.Add(new SqlParameter("@SourceWeb",		SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@SourceNewid",	SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Subid",			SqlDbType.Int, 4));

			myCommand.Parameters["@Nid"].Direction			= ParameterDirection.Output;
			myCommand.Parameters["@Title"].Value			= Title;
			myCommand.Parameters["@Typeid"].Value			= Typeid;
			myCommand.Parameters["@TypeSubid"].Value		= TypeSubid;
			myCommand.Parameters["@TypeName"].Value			= TypeName;
			myCommand.Parameters["@Flag"].Value				= Flag;
			myCommand.Parameters["@Best"].Value				= Best;
			myCommand.Parameters["@Hot"].Value				= Hot;
			myCommand.Parameters["@Author"].Value			= Author;
			myCommand.Parameters["@NewFrom"].Value			= NewFrom;
			myCommand.Parameters["@TitleColor"].Value		= TitleColor;
			myCommand.Parameters["@SourceWeb"].Value		= SourceWeb;
			myCommand.Parameters["@SourceNewid"].Value		= SourceNewid;
			myCommand.Parameters["@Subid"].Value			= Subid;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
				// Output parameter values are available once ExecuteNonQuery has returned, so
				// reading @Nid after Close still gives the new id.
				return myCommand.Parameters["@Nid"].Value.ToString();
			}
			catch
			{
				// Any exception ends here, including a string that does not convert to its
				// parameter type, and the caller sees only "0".
				return "0";
			}
		}
		/// <summary>
		/// Returns the rows of bsp_Information_Base_All for one Subid. Fill opens and closes the
		/// connection itself. Unlike the write methods, nothing catches its exceptions, so a
		/// database error or a non-numeric Subid reaches the caller.
		/// </summary>
		public DataView Information_Base_All(string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Base_All",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			// The table is named "Info", and Tables[0] below is that same table because the
			// DataSet starts empty.
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}

		/// <summary>
		/// Typeid, PublishDate and Subid must convert to int, while Key is sent as VarChar 200. How
		/// PublishDate and Key filter rows is decided inside bsp_Information_Base_Search.
		/// </summary>
		public DataView Information_Base_Search(string Typeid,string PublishDate,string Key,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Base_Search",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Typeid",		SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate",	SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key",			SqlDbType.VarChar, 200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid",		SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Typeid"].Value			= Typeid;
			myCommand.SelectCommand.Parameters["@PublishDate"].Value	= PublishDate;
			myCommand.SelectCommand.Parameters["@Key"].Value			= Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value			= Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}
		/// <summary>
		/// Same shape as Information_Base_All, but calls bsp_Information_Base_Commend for one
		/// Subid.
		/// </summary>
		public DataView Information_Base_Commend(string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Base_Commend",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}
		/// <summary>
		/// Same pattern again with bsp_Information_Base_Hot, and Fill exceptions are not caught
		/// here either.
		/// </summary>
		public DataView Information_Base_Hot(string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Base_Hot",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}

		/// <summary>
		/// Returns an open reader rather than a filled view, so the connection stays open until the
		/// caller closes the reader. CommandBehavior.CloseConnection makes closing the reader close
		/// the connection too, and Build_Info relies on this. Exceptions from Open or ExecuteReader
		/// reach the caller.
		/// </summary>
		public SqlDataReader Information_Base_Read(string Nid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlCommand myCommand         = new SqlCommand("bsp_Information_Base_Read",myConnection);
			myCommand.CommandType        = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Nid", SqlDbType.Int, 4));
			myCommand.Parameters["@Nid"].Value = Nid;
			myConnection.Open();
			SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return dr;
		}

		/// <summary>
		/// Rewrites the editable columns of article Nid. Returns "1" when the procedure ran without
		/// an exception and "0" otherwise. "1" does not show that a row matched, because the row
		/// count from ExecuteNonQuery is not read. SourceWeb, SourceNewid and Subid, which Add
		/// sends, are not passed here.
		/// </summary>
		public string Information_Base_Update(string Nid,string Title,string Typeid,string TypeSubid,string TypeName,string Flag,string Best,string Hot,string Author,string NewFrom,string TitleColor)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlCommand myCommand         = new SqlCommand("bsp_Information_Base_Update",myConnection);
			myCommand.CommandType        = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Nid",			SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Title",			SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@Typeid",		SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@TypeSubid",		SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@TypeName",		SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@Flag",			SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Best",			SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Hot",			SqlDbType.TinyInt, 1));
			myCommand.Parameters.Add(new SqlParameter("@Author",		SqlDbType.VarChar, 100));
			myCommand.Parameters.Add(new SqlParameter("@NewFrom",		SqlDbType.VarChar, 200));
			myCommand.Parameters.Add(new SqlParameter("@TitleColor",	SqlDbType.Char, 7));

			// Unlike Add, @Nid is an input here and selects the row to change.
			myCommand.Parameters["@Nid"].Value				= Nid;
			myCommand.Parameters["@Title"].Value			= Title;
			myCommand.Parameters["@Typeid"].Value			= Typeid;
			myCommand.Parameters["@TypeSubid"].Value		= TypeSubid;
			myCommand.Parameters["@TypeName"].Value			= TypeName;
			myCommand.Parameters["@Flag"].Value				= Flag;
			myCommand.Parameters["@Best"].Value				= Best;
			myCommand.Parameters["@Hot"].Value				= Hot;
			myCommand.Parameters["@Author"].Value			= Author;
			myCommand.Parameters["@NewFrom"].Value			= NewFrom;
			myCommand.Parameters["@TitleColor"].Value		= TitleColor;
			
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
		/// Removes the generated page first, then the database row. When the later database call
		/// fails, the exception is ignored, so the page stays deleted while the row remains.
		/// </summary>
		public void Information_Base_Delete(string Nid)
		{
			int NidNum;
			// The file is touched only when Nid parses as an int. For example, Nid "42" maps to
			// ../Html/Info/42.html, while a non-numeric Nid never becomes part of a path.
			if(int.TryParse(Nid, out NidNum) && File.Exists(Server.MapPath("../Html/Info/" + Nid + ".html")))
				File.Delete(Server.MapPath("../Html/Info/" + Nid + ".html"));

			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlCommand myCommand         = new SqlCommand("bsp_Information_Base_Delete",myConnection);
			myCommand.CommandType        = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Nid", SqlDbType.Int, 4));
			// The raw string is sent even when TryParse failed above. Its conversion to Int then
			// fails inside the try, and the call does nothing.
			myCommand.Parameters["@Nid"].Value = Nid;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch{}
		}
		/// <summary>
		/// Sets the TinyInt Flag of one article. Any failure, including a value outside 0–255, is
		/// ignored, and no result tells the caller whether it worked.
		/// </summary>
		public void Information_Base_Flag(string Nid,string Flag)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlCommand myCommand         = new SqlCommand("bsp_Information_Base_Flag",myConnection);
			myCommand.CommandType        = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Nid", SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Flag", SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Nid"].Value		= Nid;
			myCommand.Parameters["@Flag"].Value		= Flag;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch{}
		}
		/// <summary>
		/// Same pattern for Best, sent through bsp_Information_Base_CommendUpdate, and it also
		/// returns nothing.
		/// </summary>
		public void Information_Base_CommendUpdate(string Nid,string Best)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlCommand myCommand         = new SqlCommand("bsp_Information_Base_CommendUpdate",myConnection);
			myCommand.CommandType        = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Nid",	SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Best",	SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Nid"].Value		= Nid;
			myCommand.Parameters["@Best"].Value		= Best;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch{}
		}
		/// <summary>
		/// Same pattern for Hot, sent through bsp_Information_Base_HotUpdate.
		/// </summary>
		public void Information_Base_HotUpdate(string Nid,string Hot)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlCommand myCommand         = new SqlCommand("bsp_Information_Base_HotUpdate",myConnection);
			myCommand.CommandType        = CommandType.StoredProcedure;
			myCommand.Parameters.Add(new SqlParameter("@Nid",	SqlDbType.Int, 4));
			myCommand.Parameters.Add(new SqlParameter("@Hot",	SqlDbType.TinyInt, 1));
			myCommand.Parameters["@Nid"].Value		= Nid;
			myCommand.Parameters["@Hot"].Value		= Hot;
			try
			{
				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch{}
		}


		/// <summary>
		/// This method and the next five share one shape: two int filters, Subid plus either Typeid
		/// or TypeSubid, sent to one procedure each. All return the first table's DefaultView and
		/// let Fill exceptions propagate.
		/// </summary>
		public DataView Information_BigTypeNew(string Typeid,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_BigTypeNew",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Typeid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Typeid"].Value = Typeid;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}
		public DataView Information_HotTop(string Typeid,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_HotTop",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Typeid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Typeid"].Value = Typeid;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}
		/// <summary>
		/// Takes TypeSubid instead of Typeid as its first filter.
		/// </summary>
		public DataView Information_ListNew(string TypeSubid,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_ListNew",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@TypeSubid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@TypeSubid"].Value = TypeSubid;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}

		public DataView Information_Hot(string Typeid,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Hot",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Typeid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Typeid"].Value = Typeid;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}
		public DataView Information_Best(string Typeid,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Best",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Typeid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Typeid"].Value = Typeid;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}

		/// <summary>
		/// Like Information_ListNew, but calls bsp_Information_List.
		/// </summary>
		public DataView Information_List(string TypeSubid,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_List",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@TypeSubid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@TypeSubid"].Value = TypeSubid;
			myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}
		/// <summary>
		/// Takes both Typeid and TypeSubid plus a text Key. Unlike Information_Base_Search, it has
		/// no PublishDate argument.
		/// </summary>
		public DataView Information_Search(string Typeid,string TypeSubid,string Key,string Subid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Search",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Typeid",		SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@TypeSubid",	SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key",			SqlDbType.VarChar, 200));
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid",		SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Typeid"].Value			= Typeid;
			myCommand.SelectCommand.Parameters["@TypeSubid"].Value		= TypeSubid;
			myCommand.SelectCommand.Parameters["@Key"].Value			= Key;
			myCommand.SelectCommand.Parameters["@Subid"].Value			= Subid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}
		/// <summary>
		/// Returns article Nid as a filled, disconnected DataView, whereas Information_Base_Read
		/// hands back an open reader.
		/// </summary>
		public DataView Information_Detail(string Nid)
		{
			SqlConnection myConnection   = new SqlConnection(PB.ConnectionString.ToString());
			SqlDataAdapter myCommand     = new SqlDataAdapter("bsp_Information_Detail",myConnection);
			myCommand.SelectCommand.CommandType	= CommandType.StoredProcedure;
			myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Nid", SqlDbType.Int, 4));
			myCommand.SelectCommand.Parameters["@Nid"].Value = Nid;
			DataSet mydata               = new DataSet();
			myCommand.Fill(mydata,"Info");
			myCommand.Dispose();
			return mydata.Tables[0].DefaultView;
		}


		/// <summary>
		/// Renders article Nid to a static file. Returns "1" once the file is written and "0" when
		/// the read finds no row. Exceptions from the database reads, the template read or the file
		/// write are not caught, so the caller sees them instead of "0".
		/// </summary>
		public string Build_Info(string Nid)
		{
			// Stays "0" unless the whole render and write finish.
			string	Flag_Int	= "0";
			string	Web_Title	= "";
			string	Class_Title	= "";
			string	Class_Title_Sub	= "";

			string	Title;
			string	Typeid;
			string	TypeSubid;
			string	Content;
			string	TypeName;
			string	Flag;
			string	Best;
			string	Hot;
			string	Author;
			string	NewFrom;
			string	TitleColor;
			string	Subid = "0";

			SqlDataReader Reader	= Information_Base_Read(Nid);
			if(Reader.Read())
			{
				Title			= Reader["Title"].ToString();
				Typeid			= Reader["Typeid"].ToString();
				TypeSubid		= Reader["TypeSubid"].ToString();
				Content			= Reader["Content"].ToString();
				TypeName		= Reader["TypeName"].ToString();
				Flag			= Reader["Flag"].ToString();
				Best			= Reader["Best"].ToString();
				Hot				= Reader["Hot"].ToString();
				Author			= Reader["Author"].ToString();
				NewFrom			= Reader["NewFrom"].ToString();
				TitleColor		= Reader["TitleColor"].ToString();
				Subid			= Reader["Subid"].ToString();

				// The parsed copies are what go into the SQL text below, so a non-numeric value
				// becomes 0 rather than reaching the query. For example, Typeid "1003" gives
				// TypeidNum 1003, while an empty Typeid gives 0. The raw strings are still used
				// for the template choice and the placeholders.
				int SubidNum, TypeidNum, TypeSubidNum;
				int.TryParse(Subid, out SubidNum);
				int.TryParse(Typeid, out TypeidNum);
				int.TryParse(TypeSubid, out TypeSubidNum);

                // The site name comes from the row whose Subid matches. When none matches,
                // Web_Title stays empty and the {html_WebName} placeholder becomes blank.
                SqlDataReader Reader2	= DB.ReaderRows("Select WebName From [bst_System_Parameter] Where Subid=" + SubidNum);
				if(Reader2.Read())
					Web_Title		= Reader2["WebName"].ToString();
				Reader2.Close();

				// Class_Title and Class_Title_Sub both come from bst_Information_Type, looked up
				// by Mid using Typeid and then TypeSubid.
				Reader2	= DB.ReaderRows("Select TypeName From [bst_Information_Type] Where Mid=" + TypeidNum);
				if(Reader2.Read())
					Class_Title		= Reader2["TypeName"].ToString();
				Reader2.Close();

				Reader2	= DB.ReaderRows("Select TypeName From [bst_Information_Type] Where Mid=" + TypeSubidNum);
				if(Reader2.Read())
					Class_Title_Sub	= Reader2["TypeName"].ToString();
				Reader2.Close();

				string FileContent;
				// The default template, used when Typeid matches none of the cases below.
				string file_url	= "../Public/Template/Info_Public.html";
				//开始查找各个频道模版
				switch(Typeid)
				{
					case "1001":	//招聘
						file_url	= "../Public/Template/Info_Employment.html";
						break;
					case "1002":	//人资
						file_url	= "../Public/Template/Info_Hr.html";
						break;
					case "1003":	//培训
						file_url	= "../Public/Template/Info_Train.html";
						break;
					case "1004":	//校园
						file_url	= "../Public/Template/Info_Campus.html";
						break;
					case "1005":	//猎头
						file_url	= "../Public/Template/Info_Headhunt.html";
						break;
					default:
						break;
				}
				//当条用模版
				if(Subid != "0")
				{
					// For any Subid other than the string "0", the same template names are taken
					// from ../c_Public instead of ../Public. For example, Typeid "1003" with Subid
					// "0" uses ../Public/Template/Info_Train.html, and with Subid "7" it uses
					// ../c_Public/Template/Info_Train.html. Typeid "2000" with Subid "7" uses
					// ../c_Public/Template/Info_Public.html. The test is on the string, so a Subid
					// of "" or "00" also selects c_Public.
					file_url	= "../c_Public/Template/Info_Public.html";
					//查找模版
					switch(Typeid)
					{
						case "1001":	//招聘
							file_url	= "../c_Public/Template/Info_Employment.html";
							break;
						case "1002":	//人资
							file_url	= "../c_Public/Template/Info_Hr.html";
							break;
						case "1003":	//培训
							file_url	= "../c_Public/Template/Info_Train.html";
							break;
						case "1004":	//校园
							file_url	= "../c_Public/Template/Info_Campus.html";
							break;
						case "1005":	//猎头
							file_url	= "../c_Public/Template/Info_Headhunt.html";
							break;
						default:
							break;
					}
				}
				// The template is read with Encoding.Default, the system ANSI code page, so
				// templates must be saved in that encoding. A missing template throws out of the
				// method.
				StreamReader objReader = new StreamReader(Server.MapPath(file_url),Encoding.Default);
				FileContent = objReader.ReadToEnd();
				objReader.Close();

				// Each Replace swaps every occurrence of its placeholder, and values are inserted
				// as stored, without HTML encoding, so Content can carry markup.
				FileContent=FileContent.Replace("{html_Title}",Title);
				FileContent=FileContent.Replace("{html_WebName}",Web_Title);
				FileContent=FileContent.Replace("{html_Subid}",Subid);
				FileContent=FileContent.Replace("{html_ClassName}",Class_Title);
				FileContent=FileContent.Replace("{html_ClassSubName}",Class_Title_Sub);
				FileContent=FileContent.Replace("{html_Author}",Author);
				// This is the render time in the server culture's short date format, not a date
				// stored with the article.
				FileContent=FileContent.Replace("{html_UpdateDate}",DateTime.Now.ToShortDateString());
				FileContent=FileContent.Replace("{html_Nid}",Nid);
				FileContent=FileContent.Replace("{html_Content}",Content);
				FileContent=FileContent.Replace("{html_NewFrom}",NewFrom);

				// The same path Information_Base_Delete checks, so deleting an article removes the
				// page made here.
				string	FileSave	= Server.MapPath("../Html/Info/" + Nid + ".html");
				// The writer below opens with append set to false and would overwrite anyway, so
				// this delete only matters if the writer cannot be created.
				if(File.Exists(FileSave))
					File.Delete(FileSave);

				// 1024 is the writer's buffer size, and WriteLine adds a trailing newline after
				// the page.
				StreamWriter objWriter=new StreamWriter(FileSave,false,Encoding.Default,1024);
				objWriter.WriteLine(FileContent);
				objWriter.Close();
				Flag_Int = "1";

			}
			// Reached whether or not a row was found, releasing the connection that
			// Information_Base_Read left open.
			Reader.Close();
			return Flag_Int;
		}

	}
}

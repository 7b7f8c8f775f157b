/*
 * Wraps the SQL Server stored procedures of a training site. They cover member accounts, lessons,
 * teachers, downloadable files, the public browse pages, course sign-ups, in-house training
 * requests and service levels. Each method opens its own SqlConnection from the connection string
 * on ps, names one procedure, and binds typed parameters from the caller's strings. Writes return
 * the new id or "1", and return "0" or 0 when anything throws. Lists come back as a DataView over
 * the first result set, and single records as an open SqlDataReader. The three delete methods
 * first look up the stored file name and remove that file from its upload folder, using a path
 * check that keeps deletions inside that folder.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.IO;


namespace DranoVio.Components
{
	/// <summary>
	/// TrainDB 的摘要说明。
	/// </summary>
	public class TrainDB : System.Web.UI.Page
	{
   /// <summary>
   /// Supplies the connection string that every method reads afresh to build its own SqlConnection.
   /// No connection is shared between calls, so methods can be called in any order.
   /// </summary>
   private Publics ps = new Publics();
		
   /// <summary>
   /// Used only by the delete methods: ReaderRow looks up the file name of a row, and UpdateData
   /// runs the DELETE text for teachers and downloads.
   /// </summary>
   private Database dtbase = new Database();

   public TrainDB()
		{
   }

   //取得上传目录内的文件路径,不在该目录内时返回null
   private string UploadFilePath(string folder, string fileName)
   {
    // Server.MapPath resolves the virtual folder, and GetFullPath collapses any ".." segments.
    // Trailing separators are trimmed and exactly one is put back, so the prefix test below
    // matches a whole directory name. For example, a base of "...\LessonFile\" does not match a
    // sibling folder named "LessonFileOld".
    string basePath = Path.GetFullPath(Server.MapPath(folder)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
    // Path.Combine returns fileName unchanged when it is rooted, and GetFullPath resolves relative
    // segments. For example, "a.jpg" becomes "...\LessonFile\a.jpg", while "..\..\web.config"
    // resolves to a path above the upload folder.
    string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
    // Paths that resolve outside the base folder give null, so callers skip the delete. The
    // comparison ignores case, to match Windows file-system paths whose letter case may differ
    // from MapPath's output.
    return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
   }

   //会员管理部分[BEGIN]
   //--------------------------------------------------------------
   //添加会员
   public int Train_Account_Add(string Username,string Password,string Email,string ClientIp,string UserSetting,string BeginDate,string EndDate,string LessonNum,int Subid) 
   {   
    // Each call builds its own connection and closes it in both the success and catch branches, so
    // no connection outlives the call.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    // Setting CommandType to StoredProcedure makes the text a procedure name, and every value
    // travels as a typed parameter rather than as SQL text.
    SqlCommand cmd = new SqlCommand("bsp_Train_Account_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    // With an explicit Size on a VarChar input, SqlClient sends at most that many characters. For
    // example, a 35-character Username is cut to its first 30 characters before the procedure sees
    // it.
    cmd.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 64));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
    cmd.Parameters.Add(new SqlParameter("@ClientIp", SqlDbType.VarChar, 20));
    cmd.Parameters.Add(new SqlParameter("@UserSetting", SqlDbType.VarChar, 300));
    // BeginDate and EndDate arrive as strings and are converted to DateTime only when the command
    // executes. A string that does not parse throws there, and the catch turns that into a return
    // of 0.
    cmd.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.DateTime,8));
    cmd.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.DateTime,8));
    cmd.Parameters.Add(new SqlParameter("@LessonNum", SqlDbType.Int,4));
    cmd.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int,4));


    // @Traid is output only, so it gets no input value. The procedure fills it with the new
    // account's id, which is read back after ExecuteNonQuery.
    cmd.Parameters["@Traid"].Direction = ParameterDirection.Output;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Password"].Value = Password;
    cmd.Parameters["@Email"].Value = Email;
    cmd.Parameters["@ClientIp"].Value = ClientIp;
    cmd.Parameters["@UserSetting"].Value = UserSetting;
    cmd.Parameters["@BeginDate"].Value = BeginDate;
    cmd.Parameters["@EndDate"].Value = EndDate;
    // LessonNum is a string bound to an Int parameter, while Subid is already an int. Both are
    // checked only when the command runs, so a non-numeric LessonNum takes the catch path.
    cmd.Parameters["@LessonNum"].Value = LessonNum;
    cmd.Parameters["@Subid"].Value = Subid;

    // Open, execute and read-back all sit inside the try. A connection failure, a bad conversion
    // or a procedure error all end in the catch, so the caller sees only 0 and gets no message.
    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();

     // The output value is converted through its text. A DBNull output has empty text, which makes
     // Convert.ToInt32 throw inside the try, so that case also returns 0 rather than an id.
     return Convert.ToInt32(cmd.Parameters["@Traid"].Value.ToString());
    }
    catch
    {
     conn.Close();
     return 0;
    }
   }

   //会员登录
   public SqlDataReader Train_Account_Login(string Username,string Password)
   {
    // The connection is opened and handed, together with the command, to Database.CommandReader.
    // The reader is returned still open, so the caller must close it when finished.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Account_Login",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 64));

    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Password"].Value = Password;

    // The connection has to be open before CommandReader executes the command. Nothing here closes
    // it, and there is no try, so any open or procedure error reaches the caller as an exception.
    conn.Open();
    SqlDataReader reader = Database.CommandReader(cmd);
    
    return reader;
   }

   //会员中心页面
   public DataView Train_Account_UserCenter(string Traid,string Username) 
   {
    // SqlDataAdapter.Fill opens a closed connection itself and closes it again when done, so this
    // method never calls Open.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Account_UserCenter", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    // Traid is passed as a string into an Int parameter and converted when Fill executes. "12"
    // becomes 12, while a non-numeric value makes Fill throw, and this method has no catch.
    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Username"].Value = Username;


    DataSet ds = new DataSet(); 
    // The "Account" table name only labels the DataTable. The caller gets the first table whatever
    // its name, so the procedure must return at least one result set.
    myCommand.Fill(ds, "Account");
    myCommand.Dispose();


    // DefaultView has no filter or sort, so rows appear in the order the procedure returned them.
    return ds.Tables[0].DefaultView;
   }

   //会员基本信息
   public SqlDataReader Train_Account_Basic(string Traid,string Username)
   {
    // Same open-then-CommandReader pattern as the login method. The caller owns the returned
    // reader and must close it.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Account_Basic",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int,4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;

    conn.Open();
    SqlDataReader reader = Database.CommandReader(cmd);
    
    return reader;
   }

   //会员更新会员基本信息
   public string Train_Account_BasicUpdate(string Traid,string Username,string TrainName,string Email,string Property,string LocusArea,string LocusCity,string ExistDate,string TrainDesc,string Linkman,string Phone,string Fax,string Postcode,string Website,string Address) 
   {   
    // Reports success as the string "1" and any exception as "0". The number of rows the procedure
    // changed is not checked, so an update that matches no row still returns "1".
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Account_BasicUpdate",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@TrainName", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
    // Property, LocusArea and LocusCity are string arguments bound to Int parameters. Each must
    // hold an integer, or execution throws and the method returns "0".
    cmd.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@LocusArea", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@LocusCity", SqlDbType.Int, 4));
    // ExistDate is sent as text of up to 10 characters, not as a DateTime, so no date conversion
    // happens in this method.
    cmd.Parameters.Add(new SqlParameter("@ExistDate", SqlDbType.VarChar,10));
    cmd.Parameters.Add(new SqlParameter("@TrainDesc", SqlDbType.VarChar, 6000));
    cmd.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 60));
    cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar, 50));
    // Postcode is a fixed-length Char of size 6, so at most six characters are sent.
    cmd.Parameters.Add(new SqlParameter("@Postcode", SqlDbType.Char, 6));
    cmd.Parameters.Add(new SqlParameter("@Website", SqlDbType.VarChar, 150));
    cmd.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));


    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@TrainName"].Value = TrainName;
    cmd.Parameters["@Email"].Value = Email;
    cmd.Parameters["@Property"].Value = Property;
    cmd.Parameters["@LocusArea"].Value = LocusArea;
    cmd.Parameters["@LocusCity"].Value = LocusCity;
    cmd.Parameters["@ExistDate"].Value = ExistDate;
    cmd.Parameters["@TrainDesc"].Value = TrainDesc;
    cmd.Parameters["@Linkman"].Value = Linkman;
    cmd.Parameters["@Phone"].Value = Phone;
    cmd.Parameters["@Fax"].Value = Fax;
    cmd.Parameters["@Postcode"].Value = Postcode;
    cmd.Parameters["@Website"].Value = Website;
    cmd.Parameters["@Address"].Value = Address;

    // The close is repeated in the catch so that the connection is released when Open succeeded
    // but ExecuteNonQuery failed.
    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();


     return "1";
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }


   //会员详细
   public DataView Train_Account_Detail(string Traid) 
   {
    // Looks the record up by Traid alone, without the Username that the member-centre methods also
    // pass. The first result set is returned as a view.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Account_Detail", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Train");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //最新会员列表
   public DataView Train_Account_New(string Subid) 
   {
    // Only Subid filters the list, and it is converted to an int when Fill runs.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Account_New", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Account");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //搜索会员
   public DataView Train_Account_Search(string Property,string Key,string Subid) 
   {
    // Property and Key are forwarded unchanged. The Int parameter needs Property to hold an
    // integer, and Key is cut to 200 characters.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Account_Search", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar, 200));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
    myCommand.SelectCommand.Parameters["@Property"].Value = Property;
    myCommand.SelectCommand.Parameters["@Key"].Value = Key;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Train");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //读取会员资料
   public DataView Train_Account_Read(string Traid,string Username) 
   {
    // Takes the same Traid and Username pair as the member-centre view, but calls its own
    // procedure and returns the first result set.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Account_Read", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Username"].Value = Username;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Account");
    myCommand.Dispose();

    conn.Close();

    return ds.Tables[0].DefaultView;
   }

   //取得会员级别
   public SqlDataReader Train_Account_Level(string Traid)
   {
    // Returns an open reader over the procedure's result for one Traid. The caller must close it.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Account_Level",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int,4));

    cmd.Parameters["@Traid"].Value = Traid;

    conn.Open();
    SqlDataReader reader = Database.CommandReader(cmd);
    
    return reader;
   }

   //会员管理部分[END]
   //--------------------------------------------------------------

   //课程管理部分[BEGIN]
   //--------------------------------------------------------------
   //添加课程
   public string Train_Lesson_Add(string Traid,string Username,string LessonName,string Property,string BeginDate,string EndDate,string PictureUrl,string LocusPlace,string Address,string Price,string Objects,string Cause,string Content,string Memo,string Numbers,string Languages,string Teacher,string Linkman,string Phone,string Email) 
   {   
    // Adds a lesson and returns the new id from @Mid as text, or "0" when anything throws. Every
    // numeric and date argument arrives as a string and is converted at execution.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Lesson_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@LessonName", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int, 4));
    // SmallDateTime holds a narrower range than DateTime, so a date string that parses can still
    // fail at execution if it falls outside that range, giving "0".
    cmd.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.SmallDateTime,4));
    cmd.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.SmallDateTime,4));
    cmd.Parameters.Add(new SqlParameter("@PictureUrl", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@LocusPlace", SqlDbType.VarChar, 20));
    cmd.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));
    // Price is converted from a string to Decimal when the command executes. "199.50" is accepted,
    // and non-numeric text throws into the catch.
    cmd.Parameters.Add(new SqlParameter("@Price", SqlDbType.Decimal,9));
    cmd.Parameters.Add(new SqlParameter("@Objects", SqlDbType.VarChar, 6000));
    cmd.Parameters.Add(new SqlParameter("@Cause", SqlDbType.VarChar, 6000));
    cmd.Parameters.Add(new SqlParameter("@Content", SqlDbType.VarChar, 6000));
    cmd.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 2000));
    cmd.Parameters.Add(new SqlParameter("@Numbers", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Languages", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Teacher", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 60));
    cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));


    // @Mid is the only output parameter. It is left without a value and read back after execution.
    cmd.Parameters["@Mid"].Direction = ParameterDirection.Output;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@LessonName"].Value = LessonName;
    cmd.Parameters["@Property"].Value = Property;
    cmd.Parameters["@BeginDate"].Value = BeginDate;
    cmd.Parameters["@EndDate"].Value = EndDate;
    cmd.Parameters["@PictureUrl"].Value = PictureUrl;
    cmd.Parameters["@LocusPlace"].Value = LocusPlace;
    cmd.Parameters["@Address"].Value = Address;
    cmd.Parameters["@Price"].Value = Price;
    cmd.Parameters["@Objects"].Value = Objects;
    cmd.Parameters["@Cause"].Value = Cause;
    cmd.Parameters["@Content"].Value = Content;
    cmd.Parameters["@Memo"].Value = Memo;
    cmd.Parameters["@Numbers"].Value = Numbers;
    cmd.Parameters["@Languages"].Value = Languages;
    cmd.Parameters["@Teacher"].Value = Teacher;
    cmd.Parameters["@Linkman"].Value = Linkman;
    cmd.Parameters["@Phone"].Value = Phone;
    cmd.Parameters["@Email"].Value = Email;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();


     // The id is returned as a string, unlike Train_Account_Add, which converts its id to an int.
     return cmd.Parameters["@Mid"].Value.ToString();
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //课程列表
   public DataView Train_Lesson_List(string Traid,string Username) 
   {
    // Lists the lessons of one account. Both the account id and the username are passed, so the
    // procedure can match on the pair.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Lesson_List", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Username"].Value = Username;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Lesson");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //课程详细
   public SqlDataReader Train_Lesson_Read(string Mid,string Traid,string Username)
   {
    // Reads one lesson by its id plus the owning Traid and Username. The returned reader stays
    // open until the caller closes it.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Lesson_Read",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    cmd.Parameters["@Mid"].Value = Mid;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;

    conn.Open();
    SqlDataReader reader = Database.CommandReader(cmd);
    
    return reader;
   }

   //修改课程
   public string Train_Lesson_Update(string Mid,string Traid,string Username,string LessonName,string Property,string BeginDate,string EndDate,string PictureUrl,string LocusPlace,string Address,string Price,string Objects,string Cause,string Content,string Memo,string Numbers,string Languages,string Teacher,string Linkman,string Phone,string Email) 
   {   
    // Takes the same fields as Train_Lesson_Add plus Mid. Here @Mid is an input that picks the
    // lesson to overwrite, and the result is "1" or "0" instead of an id.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Lesson_Update",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@LessonName", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.SmallDateTime, 4));
    cmd.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.SmallDateTime, 4));
    cmd.Parameters.Add(new SqlParameter("@PictureUrl", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@LocusPlace", SqlDbType.VarChar, 20));
    cmd.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Price", SqlDbType.Decimal, 9));
    cmd.Parameters.Add(new SqlParameter("@Objects", SqlDbType.VarChar, 6000));
    cmd.Parameters.Add(new SqlParameter("@Cause", SqlDbType.VarChar, 6000));
    cmd.Parameters.Add(new SqlParameter("@Content", SqlDbType.VarChar, 6000));
    cmd.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 2000));
    cmd.Parameters.Add(new SqlParameter("@Numbers", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Languages", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Teacher", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 60));
    cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));


    // @Mid is bound as an input here, with no Direction change, unlike the add method where it is
    // an output.
    cmd.Parameters["@Mid"].Value = Mid;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@LessonName"].Value = LessonName;
    cmd.Parameters["@Property"].Value = Property;
    cmd.Parameters["@BeginDate"].Value = BeginDate;
    cmd.Parameters["@EndDate"].Value = EndDate;
    cmd.Parameters["@PictureUrl"].Value = PictureUrl;
    cmd.Parameters["@LocusPlace"].Value = LocusPlace;
    cmd.Parameters["@Address"].Value = Address;
    cmd.Parameters["@Price"].Value = Price;
    cmd.Parameters["@Objects"].Value = Objects;
    cmd.Parameters["@Cause"].Value = Cause;
    cmd.Parameters["@Content"].Value = Content;
    cmd.Parameters["@Memo"].Value = Memo;
    cmd.Parameters["@Numbers"].Value = Numbers;
    cmd.Parameters["@Languages"].Value = Languages;
    cmd.Parameters["@Teacher"].Value = Teacher;
    cmd.Parameters["@Linkman"].Value = Linkman;
    cmd.Parameters["@Phone"].Value = Phone;
    cmd.Parameters["@Email"].Value = Email;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();


     return "1";
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //删除课程
   public void Train_Lesson_Delete(string Traid,string Username,string Mid) 
   {
    // Both ids must parse as integers before the file lookup runs. Otherwise the lookup and the
    // file removal are skipped, but the stored-procedure delete below still runs.
    int traidValue, midValue;
    if (int.TryParse(Traid, out traidValue) && int.TryParse(Mid, out midValue))
    {
     // The SQL text is built from the parsed integers, so only their numeric text reaches the
     // statement, not the raw Traid and Mid strings.
     string sqlExc1 = "Select PictureUrl From [bst_Train_Lesson] Where Traid=" + traidValue.ToString() + " And Mid=" + midValue.ToString();
     string PictureUrl;

     // The column is read straight away, so a non-null reader from ReaderRow must already be on
     // the row. Null means there is nothing to look up and no file to remove.
     SqlDataReader reader1 = dtbase.ReaderRow(sqlExc1);
     if (reader1 != null)
     {
      PictureUrl = reader1["PictureUrl"].ToString();
      // The stored file name is resolved inside the lesson upload folder. A name that escapes the
      // folder gives null and no file is touched.
      string filePath = UploadFilePath("../UploadFiles/Train/LessonFile/", PictureUrl);
      // The file is removed only when the path was accepted and the file exists, so a missing file
      // does not stop the row delete.
      if (filePath != null && System.IO.File.Exists(filePath)) System.IO.File.Delete(filePath);

      reader1.Close();
     }
    }


    // This delete runs whether or not the file step ran. It uses the caller's original strings, so
    // the procedure may still match a lesson whose file lookup was skipped.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Lesson_Delete",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Mid"].Value = Mid;

    // Errors are swallowed and the method is void, so callers cannot tell whether the lesson row
    // was removed.
    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();
    }
    catch
    {
     conn.Close();
    }
   }

   //课程分类列表
   public DataView Train_Lesson_Class(string Property,string Subid) 
   {
    // Filters lessons by Subid and Property. Both are strings converted to ints when Fill runs.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Lesson_Class", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
    myCommand.SelectCommand.Parameters["@Property"].Value = Property;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Lesson");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //最新课程列表
   public DataView Train_Lesson_New(string Subid) 
   {
    // Same pattern as the other "New" lists: one Subid filter, and the first result set returned
    // as a view.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Lesson_New", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Lesson");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //查询课程
   public DataView Train_Lesson_Search(string Property,string Key,string Subid) 
   {
    // Mirrors the account search. Subid and Property must be integers, and Key is cut to 200
    // characters.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Lesson_Search", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar, 200));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
    myCommand.SelectCommand.Parameters["@Property"].Value = Property;
    myCommand.SelectCommand.Parameters["@Key"].Value = Key;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Lesson");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //课程管理部分[END]
   //--------------------------------------------------------------

   //讲师管理部分[BEGIN]
   //--------------------------------------------------------------
   //添加讲师
   public string Train_Teacher_Add(string Traid,string Username,string Realname,string Lessons,string ResumeDesc,string PhotoUrl,string Phone,string Email) 
   {   
    // Adds a teacher and returns the new id from @Mid as text, or "0" when anything throws.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Teacher_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@Realname", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Lessons", SqlDbType.VarChar, 200));
    // ResumeDesc has the largest size in this file, 8000 characters, so longer text is cut to
    // 8000.
    cmd.Parameters.Add(new SqlParameter("@ResumeDesc", SqlDbType.VarChar, 8000));
    cmd.Parameters.Add(new SqlParameter("@PhotoUrl", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));


    cmd.Parameters["@Mid"].Direction = ParameterDirection.Output;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Realname"].Value = Realname;
    cmd.Parameters["@Lessons"].Value = Lessons;
    cmd.Parameters["@ResumeDesc"].Value = ResumeDesc;
    cmd.Parameters["@PhotoUrl"].Value = PhotoUrl;
    cmd.Parameters["@Phone"].Value = Phone;
    cmd.Parameters["@Email"].Value = Email;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();

     // Read only after a successful ExecuteNonQuery, so the id belongs to the teacher just
     // inserted.
     return cmd.Parameters["@Mid"].Value.ToString();
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //讲师列表
   public DataView Train_Teacher_List(string Traid,string Username) 
   {
    // Lists one account's teachers, matched by Traid and Username.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Teacher_List", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Username"].Value = Username;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Teacher");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //讲师详细
   public SqlDataReader Train_Teacher_Read(string Mid,string Traid,string Username)
   {
    // Returns an open reader for one teacher. The caller must close it.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Teacher_Read",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    cmd.Parameters["@Mid"].Value = Mid;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;

    conn.Open();
    SqlDataReader reader = Database.CommandReader(cmd);
    
    return reader;
   }

   //修改讲师
   public string Train_Teacher_Update(string Mid,string Traid,string Username,string Realname,string Lessons,string ResumeDesc,string PhotoUrl,string Phone,string Email) 
   {   
    // Overwrites the teacher chosen by Mid, and returns "1" or "0".
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Teacher_Update",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int,4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@Realname", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Lessons", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@ResumeDesc", SqlDbType.VarChar, 8000));
    cmd.Parameters.Add(new SqlParameter("@PhotoUrl", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));

    cmd.Parameters["@Mid"].Value = Mid;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Realname"].Value = Realname;
    cmd.Parameters["@Lessons"].Value = Lessons;
    cmd.Parameters["@ResumeDesc"].Value = ResumeDesc;
    cmd.Parameters["@PhotoUrl"].Value = PhotoUrl;
    cmd.Parameters["@Phone"].Value = Phone;
    cmd.Parameters["@Email"].Value = Email;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();


     return "1";
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //删除讲师
   public void Train_Teacher_Delete(string Traid,string Mid) 
   {
    // Unlike the lesson delete, this method returns at once when either id fails to parse, so
    // neither the file nor the row is touched.
    int traidValue, midValue;
    if (!int.TryParse(Traid, out traidValue) || !int.TryParse(Mid, out midValue)) return;

    // Built only from the two parsed integers, so the statement text holds numeric values only.
    string sqlExc1 = "Select PhotoUrl From [bst_Train_Teacher] Where Traid=" + traidValue.ToString() + " And Mid=" + midValue.ToString();
    string PhotoUrl;

    // A null reader means no matching teacher, and then the row delete below is skipped as well.
    SqlDataReader reader1 = dtbase.ReaderRow(sqlExc1);
    if (reader1 != null)
    {
     PhotoUrl = reader1["PhotoUrl"].ToString();
     // The photo is resolved inside the teacher upload folder. Names that resolve outside it give
     // null and are left alone.
     string filePath = UploadFilePath("../UploadFiles/Train/TeacherFile/", PhotoUrl);
     if (filePath != null && System.IO.File.Exists(filePath)) System.IO.File.Delete(filePath);

     // The row is deleted with a plain SQL statement through UpdateData rather than a stored
     // procedure. It runs only after a matching row was found, and after the file step.
     dtbase.UpdateData("Delete [bst_Train_Teacher] Where Traid=" + traidValue.ToString() + " And Mid=" + midValue.ToString());


     // The lookup reader stays open through the file and row deletes and is closed last.
     reader1.Close();
    }
   }

   //最新讲师列表
   public DataView Train_Teacher_New(string Subid) 
   {
    // Fills a table named "Download", but that name only labels the DataTable, and the first table
    // is returned either way.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Teacher_New", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Download");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //查询讲师
   public DataView Train_Teacher_Search(string PublishDate,string Key,string Subid) 
   {
    // The search value named PublishDate is bound to an Int parameter, so it must be a whole
    // number such as "30", not a date string.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Teacher_Search", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar, 200));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
    myCommand.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
    myCommand.SelectCommand.Parameters["@Key"].Value = Key;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Teacher");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //讲师管理部分[END]
   //--------------------------------------------------------------

   //资料中心[BEGIN]
   //--------------------------------------------------------------
   //添加资料
   public string Train_Download_Add(string Traid,string Username,string Title,string Content,string Filename) 
   {   
    // Adds a download entry and returns the new id from @Mid as text, or "0" when anything throws.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Download_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@Title", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Content", SqlDbType.VarChar, 4000));
    // The stored file name is limited to 50 characters. This is the name Train_Download_Delete
    // later resolves inside the download folder.
    cmd.Parameters.Add(new SqlParameter("@Filename", SqlDbType.VarChar, 50));


    cmd.Parameters["@Mid"].Direction = ParameterDirection.Output;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Title"].Value = Title;
    cmd.Parameters["@Content"].Value = Content;
    cmd.Parameters["@Filename"].Value = Filename;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();


     // Read after execution, so "0" only ever comes from the catch path and never from this line.
     return cmd.Parameters["@Mid"].Value.ToString();
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //资料列表
   public DataView Train_Download_List(string Traid,string Username) 
   {
    // Lists one account's download entries, matched by Traid and Username.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Download_List", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Username"].Value = Username;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Download");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //资料详细
   public SqlDataReader Train_Download_Read(string Mid,string Traid,string Username)
   {
    // Returns an open reader for one download entry. The caller must close it.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Download_Read",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));

    cmd.Parameters["@Mid"].Value = Mid;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;

    conn.Open();
    SqlDataReader reader = Database.CommandReader(cmd);
    
    return reader;
   }

   //修改资料
   public string Train_Download_Update(string Mid,string Traid,string Username,string Title,string Content,string Filename) 
   {   
    // Overwrites the entry chosen by Mid, including its Filename. Any file the entry named before
    // is not removed here.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Download_Update",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@Title", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Content", SqlDbType.VarChar, 4000));
    cmd.Parameters.Add(new SqlParameter("@Filename", SqlDbType.VarChar, 50));


    cmd.Parameters["@Mid"].Value = Mid;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Title"].Value = Title;
    cmd.Parameters["@Content"].Value = Content;
    cmd.Parameters["@Filename"].Value = Filename;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();


     return "1";
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //删除资料
   public void Train_Download_Delete(string Traid,string Mid) 
   {
    // Returns at once unless both ids parse, so bad input leaves both the file and the row
    // untouched.
    int traidValue, midValue;
    if (!int.TryParse(Traid, out traidValue) || !int.TryParse(Mid, out midValue)) return;

    string sqlExc1 = "Select Filename From [bst_Train_Download] Where Traid=" + traidValue.ToString() + " And Mid=" + midValue.ToString();
    string Filename;

    // A non-null reader must already be on the matching row, because Filename is read without a
    // Read call.
    SqlDataReader reader1 = dtbase.ReaderRow(sqlExc1);
    if (reader1 != null)
    {
     Filename = reader1["Filename"].ToString();
     // Resolved inside the download folder. If the stored name would escape it, the path is null
     // and only the row delete runs.
     string filePath = UploadFilePath("../UploadFiles/Train/Download/", Filename);
     if (filePath != null && System.IO.File.Exists(filePath)) System.IO.File.Delete(filePath);

     // Runs only when the lookup found a row. The DELETE text is built from the same parsed
     // integers as the lookup.
     dtbase.UpdateData("Delete [bst_Train_Download] Where Traid=" + traidValue.ToString() + " And Mid=" + midValue.ToString());


     reader1.Close();
    }
   }

   //最新资料列表
   public DataView Train_Download_New(string Subid) 
   {
    // Newest download entries for one Subid, returned as the first result set.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Download_New", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Download");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //查询资料
   public DataView Train_Download_Search(string PublishDate,string Key,string Subid) 
   {
    // Same shape as the teacher search. PublishDate must be an integer, and Key is cut to 200
    // characters.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Download_Search", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.VarChar, 200));

    myCommand.SelectCommand.Parameters["@Subid"].Value = Subid;
    myCommand.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
    myCommand.SelectCommand.Parameters["@Key"].Value = Key;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Download");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //资料中心[END]
   //--------------------------------------------------------------

   //培训前台[BEGIN]
   //--------------------------------------------------------------
   //培训课程分类列表
   public DataView Train_Browse_LessonList(string Traid) 
   {
    // Public browse list of lessons for one account, keyed only by Traid, with no username.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Browse_LessonList", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Lesson");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //培训讲师分类列表
   public DataView Train_Browse_TeacherList(string Traid) 
   {
    // Public browse list of teachers for one account, keyed only by Traid.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Browse_TeacherList", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Teacher");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //培训资料分类列表
   public DataView Train_Browse_DownloadList(string Traid) 
   {
    // Public browse list of downloads for one account, keyed only by Traid.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Browse_DownloadList", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Download");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }


   //培训课程进入
   public DataView Train_Browse_LessonDetail(string Traid,string Mid) 
   {
    // Public detail for one lesson. Traid and Mid are both passed, so a Mid is looked up within
    // the given account.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Browse_LessonDetail", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Mid"].Value = Mid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Lesson");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //培训讲师进入
   public DataView Train_Browse_TeacherDetail(string Traid,string Mid) 
   {
    // Public detail for one teacher, matched by the Traid and Mid pair.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Browse_TeacherDetail", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Mid"].Value = Mid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Teacher");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }

   //培训资料进入
   public DataView Train_Browse_DownloadDetail(string Traid,string Mid) 
   {
    // Public detail for one download entry, matched by the Traid and Mid pair.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Browse_DownloadDetail", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;
    myCommand.SelectCommand.Parameters["@Mid"].Value = Mid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Download");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }
   //培训前台[END]
   //--------------------------------------------------------------

   //培训报名管理[BEGIN]
   //--------------------------------------------------------------
   //添加报名
   public string Train_Action_Add(string Traid,string Lessonid,string Realname,string Phone,string Email,string Fax,string Mt,string CompanyName,string JobName,string Mans,string Address,string Memo) 
   {   
    // Records a sign-up for a lesson and returns the new id from @Aid as text, or "0" when
    // anything throws. No username is passed, so it needs only the account and lesson ids.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Action_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Aid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Lessonid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Realname", SqlDbType.VarChar, 100));
    cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
    cmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Mt", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@CompanyName", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@JobName", SqlDbType.VarChar, 100));
    // Mans is a string bound to Int, so text such as "3" is accepted and anything non-numeric
    // fails the insert.
    cmd.Parameters.Add(new SqlParameter("@Mans", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 4000));


    // @Aid is the output id here, in place of the @Mid used by the lesson, teacher and download
    // adds.
    cmd.Parameters["@Aid"].Direction = ParameterDirection.Output;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Lessonid"].Value = Lessonid;
    cmd.Parameters["@Realname"].Value = Realname;
    cmd.Parameters["@Phone"].Value = Phone;
    cmd.Parameters["@Email"].Value = Email;
    cmd.Parameters["@Fax"].Value = Fax;
    cmd.Parameters["@Mt"].Value = Mt;
    cmd.Parameters["@CompanyName"].Value = CompanyName;
    cmd.Parameters["@JobName"].Value = JobName;
    cmd.Parameters["@Mans"].Value = Mans;
    cmd.Parameters["@Address"].Value = Address;
    cmd.Parameters["@Memo"].Value = Memo;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();

     return cmd.Parameters["@Aid"].Value.ToString();
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //报名列表
   public DataView Train_Action_List(string Traid) 
   {
    // Lists the sign-ups recorded for one account.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Action_List", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Action");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }
   //培训报名管理[END]
   //--------------------------------------------------------------

   //内部培训预约[BEGIN]
   //--------------------------------------------------------------
   //添加预约
   public string Train_Apply_Add(string Traid,string Title,string Property,string Type,string UserType,string Mans,string BeginDate,string EndDate,string TrainDesc,string Linkman,string Phone,string Fax,string Email,string Mt,string Address) 
   {   
    // Records an in-house training request and returns the new id from @Mid as text, or "0" when
    // anything throws.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Apply_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Mid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Title", SqlDbType.VarChar, 200));
    cmd.Parameters.Add(new SqlParameter("@Property", SqlDbType.Int, 4));
    // Type is bound to TinyInt, which holds 0 to 255. A value such as "300" passes in C# but fails
    // conversion at execution, giving "0".
    cmd.Parameters.Add(new SqlParameter("@Type", SqlDbType.TinyInt, 1));
    cmd.Parameters.Add(new SqlParameter("@UserType", SqlDbType.VarChar, 20));
    cmd.Parameters.Add(new SqlParameter("@Mans", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@BeginDate", SqlDbType.SmallDateTime, 4));
    cmd.Parameters.Add(new SqlParameter("@EndDate", SqlDbType.SmallDateTime, 4));
    cmd.Parameters.Add(new SqlParameter("@TrainDesc", SqlDbType.VarChar, 4000));
    cmd.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.VarChar, 60));
    cmd.Parameters.Add(new SqlParameter("@Phone", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 100));
    cmd.Parameters.Add(new SqlParameter("@Mt", SqlDbType.VarChar, 50));
    cmd.Parameters.Add(new SqlParameter("@Address", SqlDbType.VarChar, 200));


    // Only @Mid is an output. All fifteen other parameters are inputs taken from the arguments.
    cmd.Parameters["@Mid"].Direction = ParameterDirection.Output;
    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Title"].Value = Title;
    cmd.Parameters["@Property"].Value = Property;
    cmd.Parameters["@Type"].Value = Type;
    cmd.Parameters["@UserType"].Value = UserType;
    cmd.Parameters["@Mans"].Value = Mans;
    cmd.Parameters["@BeginDate"].Value = BeginDate;
    cmd.Parameters["@EndDate"].Value = EndDate;
    cmd.Parameters["@TrainDesc"].Value = TrainDesc;
    cmd.Parameters["@Linkman"].Value = Linkman;
    cmd.Parameters["@Phone"].Value = Phone;
    cmd.Parameters["@Fax"].Value = Fax;
    cmd.Parameters["@Email"].Value = Email;
    cmd.Parameters["@Mt"].Value = Mt;
    cmd.Parameters["@Address"].Value = Address;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();

     return cmd.Parameters["@Mid"].Value.ToString();
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //预约列表
   public DataView Train_Apply_List(string Traid) 
   {
    // Lists the training requests for one account.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlDataAdapter myCommand = new SqlDataAdapter("bsp_Train_Apply_List", conn);
    myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;

    myCommand.SelectCommand.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));

    myCommand.SelectCommand.Parameters["@Traid"].Value = Traid;


    DataSet ds = new DataSet(); 
    myCommand.Fill(ds, "Apply");
    myCommand.Dispose();


    return ds.Tables[0].DefaultView;
   }
   //内部培训预约[END]
   //--------------------------------------------------------------

   //培训系统管理[BEGIN]
   //--------------------------------------------------------------
   //添加服务
   public string Train_Service_Add(string ServiceName,string Setting,string Terms,string TermUnit,string Currencys,string LessonNum,string Memo) 
   {   
    // Creates a service level and returns its new id from @Levelid as text, or "0" when anything
    // throws. Terms and LessonNum must be integers, and Currencys must be numeric.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Service_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@ServiceName", SqlDbType.VarChar, 100));
    cmd.Parameters.Add(new SqlParameter("@Setting", SqlDbType.VarChar, 300));
    cmd.Parameters.Add(new SqlParameter("@Terms", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@TermUnit", SqlDbType.VarChar, 20));
    cmd.Parameters.Add(new SqlParameter("@Currencys", SqlDbType.Decimal, 9));
    cmd.Parameters.Add(new SqlParameter("@LessonNum", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 400));


    // @Levelid is filled by the procedure and read back as the new level's id.
    cmd.Parameters["@Levelid"].Direction = ParameterDirection.Output;
    cmd.Parameters["@ServiceName"].Value = ServiceName;
    cmd.Parameters["@Setting"].Value = Setting;
    cmd.Parameters["@Terms"].Value = Terms;
    cmd.Parameters["@TermUnit"].Value = TermUnit;
    cmd.Parameters["@Currencys"].Value = Currencys;
    cmd.Parameters["@LessonNum"].Value = LessonNum;
    cmd.Parameters["@Memo"].Value = Memo;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();


     return cmd.Parameters["@Levelid"].Value.ToString();
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //服务详细
   public SqlDataReader Train_Service_Read(string Levelid)
   {
    // Returns an open reader for one service level, chosen by Levelid. The caller must close it.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Service_Read",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));

    cmd.Parameters["@Levelid"].Value = Levelid;

    conn.Open();
    SqlDataReader reader = Database.CommandReader(cmd);
    
    return reader;
   }

   //修改服务
   public string Train_Service_Update(string Levelid,string ServiceName,string Setting,string Terms,string TermUnit,string Currencys,string LessonNum,string Memo) 
   {   
    // Overwrites the level chosen by Levelid with the given fields, and returns "1" or "0".
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_Service_Update",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int,4));
    cmd.Parameters.Add(new SqlParameter("@ServiceName", SqlDbType.VarChar, 100));
    cmd.Parameters.Add(new SqlParameter("@Setting", SqlDbType.VarChar, 300));
    cmd.Parameters.Add(new SqlParameter("@Terms", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@TermUnit", SqlDbType.VarChar, 20));
    cmd.Parameters.Add(new SqlParameter("@Currencys", SqlDbType.Decimal, 9));
    cmd.Parameters.Add(new SqlParameter("@LessonNum", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Memo", SqlDbType.VarChar, 400));


    cmd.Parameters["@Levelid"].Value = Levelid;
    cmd.Parameters["@ServiceName"].Value = ServiceName;
    cmd.Parameters["@Setting"].Value = Setting;
    cmd.Parameters["@Terms"].Value = Terms;
    cmd.Parameters["@TermUnit"].Value = TermUnit;
    cmd.Parameters["@Currencys"].Value = Currencys;
    cmd.Parameters["@LessonNum"].Value = LessonNum;
    cmd.Parameters["@Memo"].Value = Memo;

    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();

     return "1";
    }
    catch
    {
     conn.Close();
     return "0";
    }
   }

   //添加帐户服务记录
   public void Train_ServiceApply_Add(string Traid,string Username,string Levelid) 
   {   
    // Links an account to a service level through the procedure. The method is void and swallows
    // errors, so the caller gets no sign of success or failure.
    SqlConnection conn = new SqlConnection(ps.ConnectionString.ToString());
    
    SqlCommand cmd = new SqlCommand("bsp_Train_ServiceApply_Add",conn);
    cmd.CommandType = CommandType.StoredProcedure;

    cmd.Parameters.Add(new SqlParameter("@Traid", SqlDbType.Int, 4));
    cmd.Parameters.Add(new SqlParameter("@Username", SqlDbType.VarChar, 30));
    cmd.Parameters.Add(new SqlParameter("@Levelid", SqlDbType.Int, 4));

    cmd.Parameters["@Traid"].Value = Traid;
    cmd.Parameters["@Username"].Value = Username;
    cmd.Parameters["@Levelid"].Value = Levelid;

    
    try
    {
     conn.Open();
     cmd.ExecuteNonQuery();
     conn.Close();
    }
    catch
    {
     conn.Close();
    }
   }
   //培训系统管理[END]
   //--------------------------------------------------------------


	}
}

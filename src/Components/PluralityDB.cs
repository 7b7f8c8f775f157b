/*
 * Calls SQL Server stored procedures that add, list, read, delete, refresh and update job postings
 * tied either to a company id or to a person id, and runs public listing, search and detail
 * queries over them. Every method builds its own SqlConnection from P.ConnectionString, binds
 * string arguments to typed parameters and lets ADO.NET convert them when the command runs. Writes
 * return a string status or swallow errors. Lists come back as a buffered DataView. The two Read
 * methods hand back a live SqlDataReader that the caller must close. Apart from P, no state is
 * shared and calls may come in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Discuz.Config;
using Discuz.Forum;
using Discuz.Common;

namespace DranoVio.Components
{
    /// <summary>
    /// 数据库操作层――多职位管理
    /// </summary>
    public class PluralityDB
    {
        /// <summary>
        /// Created with each instance; the methods use only its ConnectionString, read again on
        /// every call to open a fresh connection.
        /// </summary>
        Publics P = new Publics();
        public PluralityDB()
        { }

        #region 企业多职位管理
        /// <summary>
        /// 企业多职位添加
        /// </summary>
        /// <param name="Comid"></param>
        /// <param name="Username"></param>
        /// <param name="JobName"></param>
        /// <param name="WorkPlace"></param>
        /// <param name="JobDesc"></param>
        /// <param name="Treatment"></param>
        /// <param name="JobType"></param>
        /// <param name="ValidityDays"></param>
        /// <param name="JobProperty"></param>
        /// <param name="Linkman"></param>
        /// <param name="Phone"></param>
        /// <param name="Email"></param>
        /// <param name="JobFlag"></param>
        /// <returns></returns>
        public string Company_Plurality_Add(string Comid, string Username, string JobName, string WorkPlace, string JobDesc, string Treatment, string JobType, string ValidityDays, string JobProperty, string Linkman, string Phone, string Email, string JobFlag)
        {
            // A new connection is made per call and none is kept on the instance, so nothing stays
            // open between calls once a call finishes normally.
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

			 // The procedure is run by name, so each parameter name added below must match a
			 // parameter the procedure declares, or execution fails and the catch returns "0".
			 SqlCommand objCommand = new SqlCommand("bsp_Company_Plurality_Add", objConnection);

			 objCommand.CommandType = CommandType.StoredProcedure;

            // @Pluid is added first but only made an Output parameter further down; the procedure
            // fills it and the method hands it back as the new record's id.
            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            // Comid arrives as a string but is bound as Int; ADO.NET converts it when the command
            // executes, so "15" works while "abc" or "" throws inside the try and the method
            // returns "0".
            objCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.NVarChar, 200));
            // Here WorkPlace is free text of up to 20 characters, while both search methods bind
            // @WorkPlace as Int and so expect a number there.
            objCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.NVarChar, 20));
            objCommand.Parameters.Add(new SqlParameter("@JobDesc", SqlDbType.NVarChar, 2000));
            objCommand.Parameters.Add(new SqlParameter("@Treatment", SqlDbType.NVarChar, 100));
            objCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.Int, 4));
            // ValidityDays is a string bound as Decimal; a value such as "30" is converted at
            // execution, and text that is not a number makes the call fail and return "0".
            objCommand.Parameters.Add(new SqlParameter("@ValidityDays", SqlDbType.Decimal, 2));
            // NChar of size 1, so only a single character is meant to be sent for JobProperty; the
            // same holds for @JobFlag below.
            objCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@Phone", SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.NVarChar, 100));
            objCommand.Parameters.Add(new SqlParameter("@JobFlag", SqlDbType.NChar, 1));

            // Switching the direction to Output means no input value is needed; the value becomes
            // readable only after the command has run.
            objCommand.Parameters["@Pluid"].Direction=ParameterDirection.Output;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            objCommand.Parameters["@JobName"].Value = JobName;
            objCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            objCommand.Parameters["@JobDesc"].Value = JobDesc;
            objCommand.Parameters["@Treatment"].Value = Treatment;
            objCommand.Parameters["@JobType"].Value = JobType;
            objCommand.Parameters["@ValidityDays"].Value = ValidityDays;
            objCommand.Parameters["@JobProperty"].Value = JobProperty;
            objCommand.Parameters["@Linkman"].Value = Linkman;
            objCommand.Parameters["@Phone"].Value = Phone;
            objCommand.Parameters["@Email"].Value = Email;
            objCommand.Parameters["@JobFlag"].Value = JobFlag;

            // The try wraps opening, executing and reading the output, so a connection failure, a
            // type conversion error and a procedure error all end in the same "0" result.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                // Closing before reading @Pluid is fine because the output value was already
                // copied onto the parameter object when ExecuteNonQuery returned.
                objConnection.Close();
                // Returns the new id as text, for example 57 becomes "57"; if the procedure leaves
                // @Pluid unset its value is DBNull and ToString gives an empty string rather than
                // "0".
                return objCommand.Parameters["@Pluid"].Value.ToString();
            }
            catch
            {
                // "0" is the failure marker callers must test for, since a successful call returns
                // the id as text.
                return "0";
            }
        }

        /// <summary>
        /// 企业多职位列表
        /// </summary>
        /// <param name="Comid">公司id</param>
        /// <param name="Username">企业用户名</param>
        /// <returns></returns>
        public DataView Company_Plurality_List(string Comid, string Username)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // The adapter wraps a select command built from the procedure name; only SelectCommand
            // is configured because this path only reads.
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Company_Plurality_List", objConnection);

			 objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            // The string Comid is converted to Int only when Fill runs, and Fill is outside any
            // try, so a non-numeric id or a database error is thrown to the caller instead of
            // being mapped to a status.
            objCommand.SelectCommand.Parameters["@Comid"].Value = Comid;
            objCommand.SelectCommand.Parameters["@Username"].Value = Username;

            DataSet ds = new DataSet();
            // Fill opens the still-closed connection itself and closes it again when done, which
            // is why no explicit Open appears; the first table it creates is named "JobList".
            objCommand.Fill(ds, "JobList");
            objCommand.Dispose();
            objConnection.Close();
            // The whole result is already buffered in the DataSet, so the returned view needs no
            // open connection; with no matching rows it is simply a view with zero rows.
            return ds.Tables[0].DefaultView;
        }
        /// <summary>
        /// 读取企业多职位
        /// </summary>
        /// <param name="Comid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        /// <returns></returns>
        public SqlDataReader Company_Plurality_Read(string Comid,string Username,int Pluid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // Unlike the list methods, this one returns a live reader, so the connection stays
            // open until the caller is done with it.
            SqlCommand objCommand = new SqlCommand("bsp_Company_Plurality_Read", objConnection);

            objCommand.CommandType = CommandType.StoredProcedure;
            // All three parameters are input here; unlike the add call, @Pluid identifies an
            // existing record rather than receiving a new id.
            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;

            // Opening and executing sit outside any try, so failures, including a non-numeric
            // Comid, propagate to the caller.
            objConnection.Open();
            // CloseConnection ties the connection's lifetime to the reader, so closing or
            // disposing the reader also closes the connection; SequentialAccess means columns must
            // be read in ascending column order, and going back to an earlier column fails.
            SqlDataReader objReader = objCommand.ExecuteReader(CommandBehavior.SequentialAccess | CommandBehavior.CloseConnection);
            // The caller owns the returned reader and must close it; otherwise the connection
            // opened above stays open.
            return objReader;
        }

        /// <summary>
        /// 企业删除多职位
        /// </summary>
        /// <param name="Comid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        public void Company_Plurality_Delete(string Comid, string Username, int Pluid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

			 // Comid and Username are sent together with Pluid, so the procedure receives the
			 // owner details alongside the record id.
			 SqlCommand objCommand = new SqlCommand("bsp_Company_Plurality_Delete", objConnection);

			 objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            // Every exception is swallowed and the method returns nothing, so callers cannot tell
            // a successful delete from a failed connection, a bad Comid or a record that did not
            // match.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
               
            }
            catch
            { }
        }
        
        /// <summary>
        /// 企业多职位刷新
        /// </summary>
        /// <param name="Comid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        public void Company_Plurality_Refresh(string Comid, string Username, int Pluid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

			 // Same shape and parameters as the delete call, but it runs the refresh procedure;
			 // what refreshing changes is decided inside that procedure.
			 SqlCommand objCommand = new SqlCommand("bsp_Company_Plurality_Refresh", objConnection);

			 objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            // As with delete, errors are swallowed, so a refresh that fails looks the same to the
            // caller as one that succeeds.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();

            }
            catch
            { }
        }
        /// <summary>
        /// 企业多职位更新
        /// </summary>
        /// <param name="Comid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        /// <param name="JobName"></param>
        /// <param name="WorkPlace"></param>
        /// <param name="JobDesc"></param>
        /// <param name="Treatment"></param>
        /// <param name="JobType"></param>
        /// <param name="ValidityDays"></param>
        /// <param name="JobProperty"></param>
        /// <param name="Linkman"></param>
        /// <param name="Phone"></param>
        /// <param name="Email"></param>
        /// <returns></returns>
        public string Company_Plurality_Update(string Comid, string Username, string Pluid, string JobName, string WorkPlace, string JobDesc, string Treatment, string JobType, string ValidityDays, string JobProperty, string Linkman, string Phone, string Email)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

			 // Update runs one procedure call that receives every editable field, so callers must
			 // pass all values, not only the changed ones.
			 SqlCommand objCommand = new SqlCommand("bsp_Company_Plurality_Update", objConnection);

			 objCommand.CommandType = CommandType.StoredProcedure;

            // Here @Pluid stays an input parameter, and Pluid arrives as a string, so "12" is
            // converted to Int at execution and a non-numeric value ends in "0".
            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Comid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.NVarChar, 200));
            objCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.NVarChar, 20));
            objCommand.Parameters.Add(new SqlParameter("@JobDesc", SqlDbType.NVarChar, 2000));
            objCommand.Parameters.Add(new SqlParameter("@Treatment", SqlDbType.NVarChar, 100));
            objCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@ValidityDays", SqlDbType.Decimal, 2));
            objCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@Phone", SqlDbType.NVarChar, 30));
            // No flag parameter is added on update, unlike the add call, so the flag value set at
            // creation is not sent again here.
            objCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.NVarChar, 100));

            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Comid"].Value = Comid;
            objCommand.Parameters["@Username"].Value = Username;
            objCommand.Parameters["@JobName"].Value = JobName;
            objCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            objCommand.Parameters["@JobDesc"].Value = JobDesc;
            objCommand.Parameters["@Treatment"].Value = Treatment;
            objCommand.Parameters["@JobType"].Value = JobType;
            objCommand.Parameters["@ValidityDays"].Value = ValidityDays;
            objCommand.Parameters["@JobProperty"].Value = JobProperty;
            objCommand.Parameters["@Linkman"].Value = Linkman;
            objCommand.Parameters["@Phone"].Value = Phone;
            objCommand.Parameters["@Email"].Value = Email;
            // "1" only means no exception was thrown; the row count from ExecuteNonQuery is
            // ignored, so an update that matched no row still returns "1".
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
                return "1";
            }
            catch
            {
                // Any failure, including conversion of Pluid, Comid, JobType or ValidityDays,
                // gives "0".
                return "0";
            }
        }
        #endregion
        #region 个人多职位管理
        /// <summary>
        /// 个人职缘添加
        /// </summary>
        /// <param name="Perid"></param>
        /// <param name="Username"></param>
        /// <param name="JobName"></param>
        /// <param name="WorkPlace"></param>
        /// <param name="MyDesc"></param>
        /// <param name="Treatment"></param>
        /// <param name="JobType"></param>
        /// <param name="ValidityDays"></param>
        /// <param name="JobProperty"></param>
        /// <param name="Linkman"></param>
        /// <param name="Phone"></param>
        /// <param name="Email"></param>
        /// <param name="Flag"></param>
        /// <returns></returns>
        public string Person_Plurality_Add(string Perid, string Username, string JobName, string WorkPlace, string MyDesc, string Treatment, string JobType, string ValidityDays, string JobProperty, string Linkman, string Phone, string Email, string Flag)
        {
            // Mirrors the company add but keys the record by Perid, and it sends MyDesc in place
            // of JobDesc and @Flag in place of @JobFlag.
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

            SqlCommand objCommand = new SqlCommand("bsp_Person_Plurality_Add", objConnection);

            objCommand.CommandType = CommandType.StoredProcedure;

            // Output parameter that receives the new record's id, returned as text on success.
            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            // Perid is a string converted to Int at execution; bad input is caught and turns into
            // "0".
            objCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.NVarChar, 200));
            objCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.NVarChar, 20));
            objCommand.Parameters.Add(new SqlParameter("@MyDesc", SqlDbType.NVarChar, 2000));
            objCommand.Parameters.Add(new SqlParameter("@Treatment", SqlDbType.NVarChar, 100));
            objCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@ValidityDays", SqlDbType.Decimal, 2));
            objCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@Phone", SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.NVarChar, 100));
            // Named @Flag rather than @JobFlag, so the two add methods are not interchangeable at
            // the parameter level.
            objCommand.Parameters.Add(new SqlParameter("@Flag", SqlDbType.NChar, 1));

            objCommand.Parameters["@Pluid"].Direction = ParameterDirection.Output;
            objCommand.Parameters["@Perid"].Value = Perid;
            objCommand.Parameters["@Username"].Value = Username;
            objCommand.Parameters["@JobName"].Value = JobName;
            objCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            objCommand.Parameters["@MyDesc"].Value = MyDesc;
            objCommand.Parameters["@Treatment"].Value = Treatment;
            objCommand.Parameters["@JobType"].Value = JobType;
            objCommand.Parameters["@ValidityDays"].Value = ValidityDays;
            objCommand.Parameters["@JobProperty"].Value = JobProperty;
            objCommand.Parameters["@Linkman"].Value = Linkman;
            objCommand.Parameters["@Phone"].Value = Phone;
            objCommand.Parameters["@Email"].Value = Email;
            objCommand.Parameters["@Flag"].Value = Flag;

            // As in the company add, one catch maps every failure to "0".
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
                // An id of 8 comes back as "8"; an unset output is DBNull and yields an empty
                // string.
                return objCommand.Parameters["@Pluid"].Value.ToString();
            }
            catch
            {
                return "0";
            }
        }
        /// <summary>
        /// 个人多职位列表
        /// </summary>
        /// <param name="Perid"></param>
        /// <param name="Username"></param>
        /// <returns></returns>
        public DataView Person_Plurality_List(string Perid, string Username)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // The adapter fills a buffered table, so no connection stays open after return.
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Person_Plurality_List", objConnection);

            objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            objCommand.SelectCommand.Parameters["@Perid"].Value = Perid;
            objCommand.SelectCommand.Parameters["@Username"].Value = Username;

            DataSet ds = new DataSet();
            // Fill opens and closes the connection itself and is outside any try, so errors reach
            // the caller.
            objCommand.Fill(ds, "JobList");
            objCommand.Dispose();
            objConnection.Close();
            // Returns the default view of the first table, named "JobList", with every row the
            // procedure returned.
            return ds.Tables[0].DefaultView;
        }
        /// <summary>
        /// 个人删除多职位
        /// </summary>
        /// <param name="Perid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        public void Person_Plurality_Delete(string Perid, string Username, int Pluid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

            // Sends Pluid with Perid and Username, matching the person read and refresh calls.
            SqlCommand objCommand = new SqlCommand("bsp_Person_Plurality_Delete", objConnection);

            objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Perid"].Value = Perid;
            objCommand.Parameters["@Username"].Value = Username;
            // Exceptions are discarded, so the caller gets no signal of failure.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();

            }
            catch
            { }
        }

        /// <summary>
        /// 个人多职位刷新
        /// </summary>
        /// <param name="Perid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        public void Person_Plurality_Refresh(string Perid, string Username, int Pluid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

            // Same parameters as the person delete; only the procedure name differs.
            SqlCommand objCommand = new SqlCommand("bsp_Person_Plurality_Refresh", objConnection);

            objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Perid"].Value = Perid;
            objCommand.Parameters["@Username"].Value = Username;
            // Failures are swallowed here as well.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();

            }
            catch
            { }
        }
        /// <summary>
        /// 个人读取多职位信息
        /// </summary>
        /// <param name="Perid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        /// <returns></returns>
        public SqlDataReader Person_Plurality_Read(string Perid, string Username, int Pluid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // Returns a live reader, unlike Person_Plurality_List, which returns buffered rows.
            SqlCommand objCommand = new SqlCommand("bsp_Person_Plurality_Read", objConnection);

            objCommand.CommandType = CommandType.StoredProcedure;
            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));

            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Perid"].Value = Perid;
            objCommand.Parameters["@Username"].Value = Username;

            // Opened outside any try, so connection or conversion errors propagate.
            objConnection.Open();
            // Closing the reader closes the connection because of CloseConnection; under
            // SequentialAccess the caller must read columns in ascending order.
            SqlDataReader objReader = objCommand.ExecuteReader(CommandBehavior.SequentialAccess | CommandBehavior.CloseConnection);
            return objReader;
        }
        /// <summary>
        /// 个人多职位信息更新
        /// </summary>
        /// <param name="Perid"></param>
        /// <param name="Username"></param>
        /// <param name="Pluid"></param>
        /// <param name="JobName"></param>
        /// <param name="WorkPlace"></param>
        /// <param name="MyDesc"></param>
        /// <param name="Treatment"></param>
        /// <param name="JobType"></param>
        /// <param name="ValidityDays"></param>
        /// <param name="JobProperty"></param>
        /// <param name="Linkman"></param>
        /// <param name="Phone"></param>
        /// <param name="Email"></param>
        /// <returns></returns>
        public string Person_Plurality_Update(string Perid, string Username, string Pluid, string JobName, string WorkPlace, string MyDesc, string Treatment, string JobType, string ValidityDays, string JobProperty, string Linkman, string Phone, string Email)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());

            // Person update takes the same fields as the company update, with Perid and MyDesc in
            // place of Comid and JobDesc.
            SqlCommand objCommand = new SqlCommand("bsp_Person_Plurality_Update", objConnection);

            objCommand.CommandType = CommandType.StoredProcedure;

            objCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Perid", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.NVarChar, 200));
            objCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.NVarChar, 20));
            objCommand.Parameters.Add(new SqlParameter("@MyDesc", SqlDbType.NVarChar, 2000));
            objCommand.Parameters.Add(new SqlParameter("@Treatment", SqlDbType.NVarChar, 100));
            objCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.Int, 4));
            objCommand.Parameters.Add(new SqlParameter("@ValidityDays", SqlDbType.Decimal, 2));
            objCommand.Parameters.Add(new SqlParameter("@JobProperty", SqlDbType.NChar, 1));
            objCommand.Parameters.Add(new SqlParameter("@Linkman", SqlDbType.NVarChar, 60));
            objCommand.Parameters.Add(new SqlParameter("@Phone", SqlDbType.NVarChar, 30));
            objCommand.Parameters.Add(new SqlParameter("@Email", SqlDbType.NVarChar, 100));
            // Pluid is a string here but an int in the person read, delete and refresh methods; it
            // is converted to Int when the command runs.
            objCommand.Parameters["@Pluid"].Value = Pluid;
            objCommand.Parameters["@Perid"].Value = Perid;
            objCommand.Parameters["@Username"].Value = Username;
            objCommand.Parameters["@JobName"].Value = JobName;
            objCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            objCommand.Parameters["@MyDesc"].Value = MyDesc;
            objCommand.Parameters["@Treatment"].Value = Treatment;
            objCommand.Parameters["@JobType"].Value = JobType;
            objCommand.Parameters["@ValidityDays"].Value = ValidityDays;
            objCommand.Parameters["@JobProperty"].Value = JobProperty;
            objCommand.Parameters["@Linkman"].Value = Linkman;
            objCommand.Parameters["@Phone"].Value = Phone;
            objCommand.Parameters["@Email"].Value = Email;
            // Only an exception produces "0"; success is assumed whenever the call completes.
            try
            {
                objConnection.Open();
                objCommand.ExecuteNonQuery();
                objConnection.Close();
                // "1" is returned without checking how many rows changed.
                return "1";
            }
            catch
            {
                return "0";
            }
        }
        #endregion
        #region 职位查询

             #region 搜索企业多职位

        /// <summary>
        /// 搜索企业全部多职位
        /// </summary>
        /// <param name="Subid"></param>
        /// <returns></returns>
        public DataView Plurality_Company_All(string Subid)
        {
            // A public listing with no owner filter; it is keyed only by Subid.
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Plurality_Company_All", objConnection);

            objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            // Subid is bound as Int, so a non-numeric string fails inside Fill and the exception
            // reaches the caller.
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

            objCommand.SelectCommand.Parameters["@Subid"].Value = Subid;

            DataSet ds = new DataSet();
            // The table is named "Plurality" here, though callers only see it through the returned
            // view.
            objCommand.Fill(ds, "Plurality");
            objCommand.Dispose();
            objConnection.Close();
            return ds.Tables[0].DefaultView;
        }
        /// <summary>
        /// 多条件查询企业多职位
        /// </summary>
        /// <param name="JobType"></param>
        /// <param name="WorkPlace"></param>
        /// <param name="PublishDate"></param>
        /// <param name="Key"></param>
        /// <param name="Subid"></param>
        /// <returns></returns>
        public DataView Plurality_Company_Search(string JobType, string WorkPlace, string PublishDate, string Key, string Subid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // Multi-condition search; every filter value is sent as a parameter, and how empty or
            // zero values are treated is decided by the procedure.
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Plurality_Company_Search", objConnection);

            objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.Int, 4));
            // In search, WorkPlace is an Int, unlike the NVarChar WorkPlace used on add and
            // update, so callers must pass a numeric string such as "3".
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.Int, 4));
            // PublishDate is bound as Int, not as a date, so a value such as "7" is sent as the
            // number 7.
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
            // Key is the only free-text filter, up to 200 characters.
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.NVarChar, 200));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

            objCommand.SelectCommand.Parameters["@JobType"].Value = JobType;
            objCommand.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            objCommand.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
            objCommand.SelectCommand.Parameters["@Key"].Value = Key;
            objCommand.SelectCommand.Parameters["@Subid"].Value = Subid;

            DataSet ds = new DataSet();
            // No try here; a bad numeric filter or a database error is thrown from Fill.
            objCommand.Fill(ds, "Plurality");
            objCommand.Dispose();
            objConnection.Close();
            // Returns all matching rows buffered in memory; zero matches give an empty view.
            return ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// 企业多职位详细介绍
        /// </summary>
        /// <param name="Pluid"></param>
        /// <returns></returns>
        public DataView Plurality_Company_Detail(string Pluid)
        {
            // Returns the detail as a buffered DataView, not a reader, so the caller has nothing
            // to close.
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Plurality_Company_Detail", objConnection);

            objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));

            // Pluid is a string converted to Int on Fill; "42" works, and a non-numeric value
            // throws to the caller.
            objCommand.SelectCommand.Parameters["@Pluid"].Value = Pluid;

            DataSet ds = new DataSet();
            objCommand.Fill(ds, "Plurality");
            objConnection.Close();
            // Callers normally expect one row for an existing id; with none, the view is empty and
            // indexing row 0 would throw.
            return ds.Tables[0].DefaultView;
        }
        #endregion
            #region 搜索个人多职位
        /// <summary>
        /// 搜索全部个人多职位
        /// </summary>
        /// <param name="Subid"></param>
        /// <returns></returns>
        public DataView Plurality_Person_All(string Subid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // Person-side counterpart of Plurality_Company_All, with the same single Subid filter.
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Plurality_Person_All", objConnection);

            objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

            // Converted to Int on Fill; errors are not caught.
            objCommand.SelectCommand.Parameters["@Subid"].Value = Subid;

            DataSet ds = new DataSet();
            objCommand.Fill(ds, "Plurality");
            objCommand.Dispose();
            objConnection.Close();
            return ds.Tables[0].DefaultView;
        }
        /// <summary>
        /// 多条件查询个人多职位
        /// </summary>
        /// <param name="JobType"></param>
        /// <param name="WorkPlace"></param>
        /// <param name="PublishDate"></param>
        /// <param name="Key"></param>
        /// <param name="Subid"></param>
        /// <returns></returns>
        public DataView Plurality_Person_Search(string JobType, string WorkPlace, string PublishDate, string Key, string Subid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // Person-side search with the same parameter types as the company search, including
            // the Int WorkPlace and Int PublishDate.
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Plurality_Person_Search", objConnection);

            objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@JobType", SqlDbType.Int, 4));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@WorkPlace", SqlDbType.Int, 4));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@PublishDate", SqlDbType.Int, 4));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Key", SqlDbType.NVarChar, 200));
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Subid", SqlDbType.Int, 4));

            // All five values are strings converted at execution; any non-numeric value for the
            // four Int filters throws out of Fill.
            objCommand.SelectCommand.Parameters["@JobType"].Value = JobType;
            objCommand.SelectCommand.Parameters["@WorkPlace"].Value = WorkPlace;
            objCommand.SelectCommand.Parameters["@PublishDate"].Value = PublishDate;
            objCommand.SelectCommand.Parameters["@Key"].Value = Key;
            objCommand.SelectCommand.Parameters["@Subid"].Value = Subid;

            DataSet ds = new DataSet();
            objCommand.Fill(ds, "Plurality");
            objCommand.Dispose();
            objConnection.Close();
            // The first table's default view holds every row returned.
            return ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// 个人多职位详细介绍
        /// </summary>
        /// <param name="Pluid"></param>
        /// <returns></returns>
        public DataView Plurality_Person_Detail(string Pluid)
        {
            SqlConnection objConnection = new SqlConnection(P.ConnectionString.ToString());
            // Person detail lookup by record id, buffered like the company detail.
            SqlDataAdapter objCommand = new SqlDataAdapter("bsp_Plurality_Person_Detail", objConnection);

            objCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            objCommand.SelectCommand.Parameters.Add(new SqlParameter("@Pluid", SqlDbType.Int, 4));

            // Pluid is converted to Int when Fill runs.
            objCommand.SelectCommand.Parameters["@Pluid"].Value = Pluid;

            DataSet ds = new DataSet();
            objCommand.Fill(ds, "Plurality");
            objConnection.Close();
            // An unknown id gives an empty view, so callers should check the row count before
            // reading a row.
            return ds.Tables[0].DefaultView;
        }
        #endregion

        #endregion
    }
}

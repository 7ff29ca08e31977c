/*
 * Wraps one SQL Server connection held in the public SQL_cn field. ConnDb creates and opens it
 * from ConnStr, the query methods build commands on it, and CloseDb, Dispose or the finalizer
 * close it. ConnDb must run first, because every query method calls SQL_cn.CreateCommand. None of
 * the methods shown rethrows: each catches the exception, raises OnError with the message and an
 * id, and returns a sentinel (-1, null, false or a caller-given default).
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace talveVik
{
    public class MSSQLDb : IDisposable
    {
        /// <summary>
        /// 错误日志处理事件
        /// </summary>
        /// <param name="sender">传出对象</param>
        /// <param name="errorStr">错误时文本</param>
        /// <param name="errorId">错误名称</param>
        public delegate void ErrorHandler(object sender, string errorStr, string errorId);
        /// <summary>
        /// With no handler attached, errors are dropped and only the sentinel return value shows
        /// that something failed.
        /// </summary>
        [Description("发生错误时发生")]
        public event ErrorHandler OnError = null;
        /// <summary>
        /// 数据连接字符串
        /// </summary>
        public string ConnStr = "";
        /// <summary>
        /// 构造函数
        /// </summary>
        public MSSQLDb()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ConnStr"></param>
        public MSSQLDb(string ConnStr)
        {
            this.ConnStr = ConnStr;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="DataSource">服务器</param>
        /// <param name="DbName">数据库</param>
        /// <param name="uId">用户名</param>
        /// <param name="pwd">密码</param>
        public MSSQLDb(string DataSource, string DbName, string uId, string pwd)
        {
            // An empty user id selects Windows authentication with pooling off. Example: ("srv",
            // "db", "", "") gives "Data Source=srv;database=db;Integrated
            // Security=True;Pooling=False", and ("srv", "db", "u", "p") gives "Data
            // Source=srv;database=db;uid=u;pwd=p".
            if (uId == "")
                ConnStr = "Data Source=" + DataSource + ";database=" + DbName + ";Integrated Security=True;Pooling=False";
            else
            ConnStr = "Data Source=" + DataSource + ";database=" + DbName + ";uid=" + uId + ";pwd=" + pwd;
        }
        /// <summary>
        /// Runs CloseDb when the object is collected without Dispose, because Dispose suppresses
        /// this call.
        /// </summary>
        ~MSSQLDb()
        {
            CloseDb();
        }
        /// <summary>
        /// 连接数据库
        /// </summary>
        public int ConnDb()
        {
            try
            {
                // Each call stores a new SqlConnection in SQL_cn, replacing any earlier one.
                SQL_cn = new SqlConnection();
                SQL_cn.ConnectionString = ConnStr;
                SQL_cn.Open();
                IsOpened = 1;
                return 1;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                // After a failed open, the unopened connection stays in SQL_cn, so later query
                // methods fail and return their error values.
                IsOpened = -1;
                return IsOpened;
            }
        }
        /// <summary>
        /// 是否连接
        /// </summary>
        public int IsOpened
        {
            // The value is 1 after a successful ConnDb, -1 after a failed one and 0 before ConnDb
            // or after a close. Only ConnDb and CloseDb set it, and the connection's real state is
            // not read.
            get;private set;
        }
        /// <summary>
        /// 关闭连接
        /// </summary>
        public void CloseDb()
        {
            try
            {
                // A connection that was never created or is already closed is skipped, and
                // IsOpened is then left as it was, such as -1 after a failed ConnDb.
                if (SQL_cn != null && SQL_cn.State != ConnectionState.Closed)
                {
                    SQL_cn.Close();
                    IsOpened = 0;
                }
            }
            catch
            {
                // The exception text is not passed on; a fixed message goes out with the id
                // "errorclose".
                if (OnError != null)
                    OnError(this, "关闭数据库出错", "errorclose");
            }
        }
        /// <summary>
        /// 执行SQL代码，并返回受影响的行数
        /// </summary>
        /// <param name="SQLText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string SQLText, SqlParameter[] commandParameters)
        {
            try
            {
                // A null SQL_cn or a null parameter array throws inside the try, so it is reported
                // through OnError and -1 is returned.
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                if (commandParameters.Length > 0)
                    foreach (SqlParameter p in commandParameters)
                    {
                        cmd.Parameters.Add(p);
                    }
                cmd.Connection = SQL_cn;
                int rs = cmd.ExecuteNonQuery();
                // A SqlParameter can belong to only one parameter collection, so clearing frees
                // the caller's objects for use on another command. This step runs only on success.
                cmd.Parameters.Clear();
                cmd.Dispose();
                // SqlCommand.ExecuteNonQuery itself returns -1 for statements other than INSERT,
                // UPDATE and DELETE, so -1 does not by itself mean an error.
                return rs;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                return -1;
            }
        }

        public int ExecuteNonQuery(string SQLText)
        {
            try
            {
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                cmd.Connection = SQL_cn;
                int rs = cmd.ExecuteNonQuery();
                cmd.Dispose();
                return rs;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                return -1;
            }
        }
        /// <summary>
        /// 执行SQL代码，并返回第一个结果
        /// </summary>
        /// <param name="SQLText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText, SqlParameter[] commandParameters)
        {

            try
            {
                using SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                if (commandParameters.Length > 0)
                    cmd.Parameters.AddRange(commandParameters);
                using SqlDataReader dr = cmd.ExecuteReader();
                // rs stays null when the query returns no row, and null is also the error result,
                // so the value alone cannot tell the two apart.
                string[] rs = null;
                while (dr.Read())
                {
                    // Only the first row is read, since the loop breaks after it. Each cell
                    // becomes its ToString text, so a DBNull cell gives an empty string and
                    // numbers and dates follow the current culture.
                    rs = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        rs[i] = dr[i].ToString();
                    }
                    break;
                }
                cmd.Parameters.Clear();
                dr.Close();
                cmd.Dispose();
                return rs;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                return null;
            }
        }
        /// <summary>
        /// 执行SQL代码，并返回第一个结果
        /// </summary>
        /// <param name="SQLText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText, SqlParameter[] commandParameters, string DefFristValue)
        {

            try
            {
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                if (commandParameters.Length > 0)
                    cmd.Parameters.AddRange(commandParameters);
                using SqlDataReader dr = cmd.ExecuteReader();
                string[] rs = null;
                while (dr.Read())
                {
                    rs = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        rs[i] = dr[i].ToString();
                    }
                    break;
                }
                // Example: with DefFristValue "0", a query with no rows returns {"0"}, while a
                // first row (5, 'a') returns {"5", "a"}. The error path also returns
                // {DefFristValue}, so the result is never null.
                if (rs == null)
                {
                    rs = new string[1];
                    rs[0] = DefFristValue;
                }
                cmd.Parameters.Clear();
                dr.Close();
                cmd.Dispose();
                return rs;
            }
            catch (Exception e)
            {
                string[] rs = { DefFristValue };
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                return rs;
            }
        }
        /// <summary>
        /// 执行SQL代码，并返回第一个结果
        /// </summary>
        /// <param name="SQLText"></param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText)
        {

            // Same first-row read as the overload with parameters, giving null both when there is
            // no row and on error.
            try
            {
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                using SqlDataReader dr = cmd.ExecuteReader();
                string[] rs = null;
                while (dr.Read())
                {
                    rs = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        rs[i] = dr[i].ToString();
                    }
                    break;
                }
                dr.Close();
                cmd.Dispose();
                return rs;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                return null;
            }
        }
        /// <summary>
        /// 执行SQL代码，并返回第一个结果
        /// </summary>
        /// <param name="SQLText"></param>
        /// <param name="DefFristValue">出错时默认值，非没有结果</param>
        /// <returns></returns>
        public string[] ExecuteSQL(string SQLText, string DefFristValue)
        {

            try
            {
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                cmd.CommandText = SQLText;
                using SqlDataReader dr = cmd.ExecuteReader();
                string[] rs = null;
                while (dr.Read())
                {
                    rs = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        rs[i] = dr[i].ToString();
                    }
                    break;
                }
                dr.Close();
                cmd.Dispose();
                // DefFristValue is returned both when no row is found and when the query fails.
                if (rs == null)
                {
                    rs = new string[1];
                    rs[0] = DefFristValue;
                }
                return rs;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                return new string[] { DefFristValue };
            }
        }
        /// <summary>
        /// 清空数据表
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public int ClearTableData(string TableName)
        {
            try
            {
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                // Deletes every row of the named table and returns the number deleted, or -1 on
                // error; the table name is put into the command text as given.
                cmd.CommandText = "delete from " + TableName;
                cmd.Connection = SQL_cn;
                int n = cmd.ExecuteNonQuery();
                cmd.Dispose();
                return n;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                return -1;
            }
        }
        /// <summary>
        /// 测试是否存在对应值
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="valueField"></param>
        /// <param name="value"></param>
        /// <param name="curId">名称id编号</param>
        /// <returns></returns>
        public bool IsExistValue(string TableName, string valueField, string value, int curId)
        {
            try
            {
                SqlCommand cmd = SQL_cn.CreateCommand();
                cmd.Parameters.Clear();
                // Only the compared value is sent as a parameter; the table and field names are
                // joined into the text.
                cmd.CommandText = "select * from " + TableName + " where " + valueField + "=@tvalue";
                cmd.Parameters.AddWithValue("@tvalue", DbType.String);
                cmd.Parameters["@tvalue"].Value = value;
                using SqlDataReader dr = cmd.ExecuteReader();
                // No matching rows leave the result false.
                bool rs = false;
                // The loop stops at the first match that counts; the current record is passed over.
                while (dr.Read())
                {
                    // A negative curId excludes no record, so any matching row means the value
                    // exists.
                    if (curId < 0)
                    {
                        rs = true;
                        break;
                    }
                    // With curId set, the value counts as existing when any match has a different
                    // id. The table must have an id column.
                    if (dr["id"].ToString() == curId.ToString())
                    {
                        // Example: with curId 5, matches whose ids are all 5 give false, while ids
                        // 5 and 7 give true at the row with id 7.
                        rs = false;
                        continue;
                    }
                    else
                    {
                        rs = true;
                        break;
                    }
                }
                dr.Close();
                cmd.Dispose();
                return rs;
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(this, e.Message, "errorconn");
                // A failure also returns false, which reads the same as "not found".
                return false;
            }
        }
        /// <summary>
        /// 执行一条只返回一个0，1的有读取结果的SQL语句
        /// </summary>
        /// <param name="SQLText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public int ExecuteReadResult(string SQLText, SqlParameter[] commandParameters)
        {
            {
                try
                {
                    SqlCommand cmd = SQL_cn.CreateCommand();
                    cmd.Parameters.Clear();
                    cmd.CommandText = SQLText;
                    if (commandParameters.Length > 0)
                        cmd.Parameters.AddRange(commandParameters);
                    using SqlDataReader dr = cmd.ExecuteReader();
                    // The result counts rows, not values. Example: "select 0" gives 1 because it
                    // returns one row, a query with no rows gives 0, and a failure gives -1.
                    int rs = 0;
                    while (dr.Read())
                    {
                        rs = 1;
                        break;
                    }
                    dr.Close();
                    // As in ExecuteNonQuery, this frees the caller's parameters for use on another
                    // command.
                    cmd.Parameters.Clear();
                    cmd.Dispose();
                    return rs;
                }
                catch (Exception e)
                {
                    if (OnError != null)
                        OnError(this, e.Message, "errorconn");
                    return -1;
                }
            }
        }
        /// <summary>
        /// 执行一条只返回一个0，1的有读取结果的SQL语句
        /// </summary>
        /// <param name="SQLText"></param>
        /// <returns></returns>
        public int ExecuteReadResult(string SQLText)
        {
            {
                // Gives the same 1, 0 or -1 result as the overload above, for text without
                // parameters.
                try
                {
                    SqlCommand cmd = SQL_cn.CreateCommand();
                    cmd.Parameters.Clear();
                    cmd.CommandText = SQLText;
                    using SqlDataReader dr = cmd.ExecuteReader();
                    int rs = 0;
                    while (dr.Read())
                    {
                        rs = 1;
                        break;
                    }
                    dr.Close();
                    cmd.Dispose();
                    return rs;
                }
                catch (Exception e)
                {
                    if (OnError != null)
                        OnError(this, e.Message, "errorconn");
                    return -1;
                }
            }
        }
        /// <summary>
        /// Null until ConnDb runs; every query method builds its commands on this connection.
        /// </summary>
        public SqlConnection SQL_cn;
        /// <summary>
        /// Lets the body of Dispose run only once.
        /// </summary>
        private bool disposed = false;
        
        public virtual void Dispose()
        {
            if (!this.disposed)
            {
                try
                {
                    // The finally block marks the object disposed and stops the finalizer even if
                    // an OnError handler throws during CloseDb.
                    CloseDb();
                }
                finally
                {
                    this.disposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }
    }
}

/*
 * Implements IDbInterface once over the ADO.NET base classes. Each subclass supplies only its
 * connection, adapter and parameter types, plus dialect SQL for the id column, the table check,
 * column types and paging. ConnDb must succeed before any other call, because GetCommand builds
 * every command from the shared conn and attaches the current transaction, if any. Parameters come
 * either from the pending list filled by AddParameter or from a RyQuickSQL, and GetParameter turns
 * them into provider parameters through ToDbValue. ReadData and ExecuteNonQuery return null or -1
 * instead of throwing, keep the message for GetLastError and record elapsed milliseconds in
 * UseTime.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace talveVik
{
    /// <summary>
    /// IDbInterface的公共实现,各数据提供者只提供连接和SQL方言
    /// </summary>
    public abstract class DbProviderBase : IDbInterface
    {
        /// <summary>
        /// Every command shares this connection. It is protected so a subclass can cast it to its
        /// own type. It is null until ConnDb and again after Free.
        /// </summary>
        protected DbConnection conn = null;
        /// <summary>
        /// BeginTransaction sets it and Commit clears it. While it is set, GetCommand enlists each
        /// new command in it.
        /// </summary>
        private DbTransaction trans = null;
        /// <summary>
        /// Pending name/value pairs, stored raw and turned into provider parameters on each call.
        /// They stay until ClearParameter, so they reach every later ReadData(sql),
        /// ExecuteNonQuery(sql) and GetCount.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// Message of the last caught exception. A success does not reset it, so it can describe an
        /// older failure.
        /// </summary>
        private string lastError = "";
        /// <summary>
        /// Milliseconds taken by the latest ReadData or ExecuteNonQuery, set in their finally
        /// blocks whether or not they succeeded.
        /// </summary>
        private long useTime = 0;
        /// <summary>
        /// 0 before connecting or after CloseDb, 1 after a successful ConnDb, and -1 after a failed
        /// one.
        /// </summary>
        private int isOpened = 0;

        /// <summary>
        /// Receives the string given to ConnDb unchanged.
        /// </summary>
        protected abstract DbConnection CreateConnection(string connStr);
        /// <summary>
        /// Receives the command built by GetCommand; each provider casts it to its own command
        /// type.
        /// </summary>
        protected abstract DbDataAdapter CreateDataAdapter(DbCommand cmd);
        protected abstract DbParameter CreateParameter(string name, object value);
        /// <summary>
        /// 自增id列的定义
        /// </summary>
        protected abstract string IdColumnSQL { get; }
        /// <summary>
        /// 判断表是否存在的语句,表名参数为@name
        /// </summary>
        protected abstract string TableExistsSQL { get; }
        /// <summary>
        /// 按值的类型取得列类型
        /// </summary>
        protected abstract string GetColumnType(object value);
        public abstract string GetPageSQL(string field, string tableName, string wheresql, string orderSQL);

        /// <summary>
        /// The argument is the connection string. On failure the exception text goes to lastError
        /// and conn keeps the unopened connection object.
        /// </summary>
        public virtual int ConnDb(string sql)
        {
            try
            {
                conn = CreateConnection(sql);
                conn.Open();
                isOpened = 1;
                return 1;
            }
            catch (Exception e)
            {
                lastError = e.Message;
                isOpened = -1;
                return -1;
            }
        }
        public int IsOpened
        {
            get { return isOpened; }
        }
        /// <summary>
        /// Returns 1 whether or not a connection existed. It only closes the connection and does
        /// not dispose it.
        /// </summary>
        public int CloseDb()
        {
            if (conn != null)
            {
                conn.Close();
                isOpened = 0;
            }
            return 1;
        }
        public virtual int ChangePwd(string newPwd)
        {
            lastError = "不支持修改密码";
            return -1;
        }
        /// <summary>
        /// An empty string means no filter. Any other text is appended after " where " exactly as
        /// given.
        /// </summary>
        private static string Where(string wheresql)
        {
            return wheresql == "" ? "" : " where " + wheresql;
        }
        public int GetCount(string tableName, string wheresql)
        {
            // Binds the pending parameters, so a wheresql such as "Name=@n" needs
            // AddParameter("@n", ...) first. A failed read gives null, which GetValue turns into
            // 0.
            return new DataProvider().GetValue(ReadData("select count(*) from " + tableName + Where(wheresql), GetParameter()));
        }
        public string GetPageSQL(string tableName, string wheresql, string orderSQL)
        {
            return GetPageSQL("*", tableName, wheresql, orderSQL);
        }
        public string GetPageSQL2(string tableName, string wheresql, string orderSQL)
        {
            return GetPageSQL2("*", tableName, wheresql, orderSQL);
        }
        /// <summary>
        /// 以行号分页,参数为@StartIndex(从0开始)和@PageSize
        /// </summary>
        public string GetPageSQL2(string field, string tableName, string wheresql, string orderSQL)
        {
            // orderSQL must not be empty, since over(order by) needs a column. Example:
            // @StartIndex=20 and @PageSize=10 keep RowNum 21 through 30.
            return "select * from (select " + field + ",row_number() over(order by " + orderSQL + ") as RowNum from " + tableName + Where(wheresql)
                + ") t where RowNum between @StartIndex+1 and @StartIndex+@PageSize";
        }
        public void AddParameter(string name, object value)
        {
            // The name is stored as given, so it must carry the "@" that the SQL uses. Duplicates
            // are kept.
            parameters.Add(new KeyValuePair<string, object>(name, value));
        }
        public void ClearParameter()
        {
            parameters.Clear();
        }
        public object[] GetParameter()
        {
            // Builds fresh provider parameters on every call, so the same pending list can feed
            // several commands.
            List<object> list = new List<object>();
            foreach (var item in parameters)
            {
                list.Add(CreateParameter(item.Key, ToDbValue(item.Value)));
            }
            return list.ToArray();
        }
        public object[] GetParameter(RyQuickSQL mySQL)
        {
            List<object> list = new List<object>();
            foreach (var item in mySQL.List)
            {
                // Prepends "@" to field names, matching the placeholders made by GetInsertSQL and
                // GetUpdateSQL.
                list.Add(CreateParameter("@" + item.Key, ToDbValue(item.Value)));
            }
            foreach (var item in mySQL.List_Parameter)
            {
                // Extra parameters keep their own names, so those names must already include the
                // "@".
                list.Add(CreateParameter(item.Key, ToDbValue(item.Value)));
            }
            return list.ToArray();
        }
        /// <summary>
        /// 绑定前转换值,日期统一格式
        /// </summary>
        protected virtual object ToDbValue(object value)
        {
            // Maps null to DBNull.Value, which ADO.NET needs to send SQL NULL. Overrides convert
            // other values before falling back here.
            return value ?? DBNull.Value;
        }
        public void BeginTransaction()
        {
            // Needs an open connection. Commands created afterwards run inside the transaction
            // until Commit.
            trans = conn.BeginTransaction();
        }
        public void Commit()
        {
            // Clearing trans lets later commands run outside any transaction.
            trans.Commit();
            trans = null;
        }
        public bool ContainsData(string sql, object[] Parameter)
        {
            // A failed read makes ReadData return null, and HaveData(null) is false, so an error
            // reads as no data.
            return new DataProvider().HaveData(ReadData(sql, Parameter));
        }
        private DbCommand GetCommand(string sql, object[] Parameter)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            // trans is null when no transaction is open, and the command then runs outside one.
            cmd.Transaction = trans;
            if (Parameter != null)
            {
                // Each element must be a parameter of this provider's type, as CreateParameter
                // builds it.
                foreach (object p in Parameter)
                {
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
        public DataSet ReadData(string sql)
        {
            return ReadData(sql, GetParameter());
        }
        public DataSet ReadData(string sql, object[] Parameter)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                using (DbCommand cmd = GetCommand(sql, Parameter))
                {
                    DataSet ds = new DataSet();
                    // 以语句中的表名命名数据表,DataProvider.GetInsert用它生成插入语句
                    Match m = Regex.Match(sql, @"\sfrom\s+(\w+)", RegexOptions.IgnoreCase);
                    // Example: "select count(*) from Holidays where 1=0" names the table Holidays.
                    // For GetPageSQL2 output, " from (" fails \w+, so the match moves on to the
                    // inner table name.
                    CreateDataAdapter(cmd).Fill(ds, m.Success ? m.Groups[1].Value : "Table");
                    return ds;
                }
            }
            catch (Exception e)
            {
                lastError = e.Message;
                // Callers must check for null; GetLastError holds the reason.
                return null;
            }
            finally
            {
                useTime = sw.ElapsedMilliseconds;
            }
        }
        public DataSet ReadData(string sql, RyQuickSQL mySQL)
        {
            return ReadData(sql, GetParameter(mySQL));
        }
        /// <summary>
        /// Two string arguments pick this overload, so ReadData(sql, "x") reads table sql by id
        /// instead of running a query. The id is bound as a string.
        /// </summary>
        public DataSet ReadData(string tableName, string id)
        {
            return ReadData("select * from " + tableName + " where id=@id", new object[] { CreateParameter("@id", id) });
        }
        public DataSet ReadData(string tableName, int id)
        {
            return ReadData(tableName, id.ToString());
        }
        public int ExecuteNonQuery(string sql, object[] Parameter)
        {
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                using (DbCommand cmd = GetCommand(sql, Parameter))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                lastError = e.Message;
                // -1 marks a failure, which keeps it distinct from 0 rows affected.
                return -1;
            }
            finally
            {
                useTime = sw.ElapsedMilliseconds;
            }
        }
        public int ExecuteNonQuery(string sql, RyQuickSQL mySQL)
        {
            return ExecuteNonQuery(sql, GetParameter(mySQL));
        }
        public int ExecuteNonQuery(RyQuickSQL mySQL, string wheresql, bool IsAdd)
        {
            // When IsAdd is true it inserts and ignores wheresql; otherwise it updates using
            // wheresql.
            return IsAdd ? Insert(mySQL) : Update(mySQL, wheresql);
        }
        public int Insert(RyQuickSQL mySQL)
        {
            return ExecuteNonQuery(mySQL.GetInsertSQL(), mySQL);
        }
        public int Update(RyQuickSQL mySQL, string wheresql)
        {
            // With an empty wheresql no where clause is added, so every row of the table is
            // updated.
            return ExecuteNonQuery(mySQL.GetUpdateSQL() + Where(wheresql), mySQL);
        }
        public int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, GetParameter());
        }
        public int DelById(string tableName, string id)
        {
            // Returns the number of deleted rows: 0 if no row has that id, -1 on error.
            return ExecuteNonQuery("delete from " + tableName + " where id=@id", new object[] { CreateParameter("@id", id) });
        }
        public int DelById(string tableName, int id)
        {
            return DelById(tableName, id.ToString());
        }
        /// <summary>
        /// 表不存在时创建:自增id列加上每个字段一列,列类型取自字段值。已存在返回0
        /// </summary>
        public int CreateDb(RyQuickSQL mySQL)
        {
            // The table name is bound as @name. If this read fails, the table counts as absent and
            // creation is attempted.
            if (ContainsData(TableExistsSQL, new object[] { CreateParameter("@name", mySQL.TableName) }))
            {
                return 0;
            }
            // Example on SQLite with fields Name="a" and Num=2: "create table Items (id integer
            // primary key autoincrement,Name text,Num integer)".
            string sql = "create table " + mySQL.TableName + " (" + IdColumnSQL;
            foreach (var item in mySQL.List)
            {
                // The column type comes from the sample value's runtime type. A null value falls
                // to the provider's default text type.
                sql += "," + item.Key + " " + GetColumnType(item.Value);
            }
            // Only a negative result counts as failure, because a create statement reports no
            // affected rows. Success maps to 1.
            return ExecuteNonQuery(sql + ")", new object[0]) < 0 ? -1 : 1;
        }
        public void Free()
        {
            // Closes first and then disposes. Setting conn to null makes a second Free or CloseDb
            // do nothing.
            CloseDb();
            if (conn != null)
            {
                conn.Dispose();
                conn = null;
            }
        }
        public string GetLastError()
        {
            return lastError;
        }
        public long UseTime
        {
            get { return useTime; }
        }
    }
}

/*
 * Maps a "path|password" string to a Mono.Data.Sqlite connection, creating the file's folder
 * first, and stores DateTime values as fixed-format text. The rest of the dialect is autoincrement
 * ids, table lookup in sqlite_master, type-based column types and limit/offset paging.
 */
using Mono.Data.Sqlite;
using quadaDex;
using System;
using System.Data.Common;
using System.IO;

namespace talveVik
{
    /// <summary>
    /// SQLite数据提供者,连接串为"路径|密码",路径可含&lt;app&gt;
    /// </summary>
    public class SQLiteDataProvider : DbProviderBase
    {
        protected override DbConnection CreateConnection(string connStr)
        {
            // A string without "|" leaves one item, which means no password.
            string[] item = connStr.Split('|');
            // Backslashes become the platform separator, so "dir\\a.dat" also works where "/"
            // separates folders.
            string path = RyFiles.GetRealPath(item[0]).Replace('\\', Path.DirectorySeparatorChar);
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            // Creates a missing folder here before the database file is opened in it.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string str = "Data Source=" + path + ";Version=3;";
            // "x.dat|" has an empty second part, so no password is set.
            if (item.Length > 1 && item[1] != "")
            {
                str += "Password=" + item[1] + ";";
            }
            return new SqliteConnection(str);
        }
        protected override DbDataAdapter CreateDataAdapter(DbCommand cmd)
        {
            return new SqliteDataAdapter((SqliteCommand)cmd);
        }
        protected override DbParameter CreateParameter(string name, object value)
        {
            return new SqliteParameter(name, value);
        }
        protected override object ToDbValue(object value)
        {
            if (value is DateTime dt)
            {
                // Stored values and bound parameters both pass through this, so date equality
                // compares identical text. Example: 2020-01-02 03:04:05 becomes "2020-01-02
                // 03:04:05.000".
                return dt.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
            return base.ToDbValue(value);
        }
        protected override string IdColumnSQL
        {
            get { return "id integer primary key autoincrement"; }
        }
        protected override string TableExistsSQL
        {
            get { return "select name from sqlite_master where type='table' and name=@name"; }
        }
        protected override string GetColumnType(object value)
        {
            switch (value)
            {
                // All three map to integer, so bool is stored as 0 or 1.
                case int _:
                case long _:
                case bool _:
                    return "integer";
                case DateTime _:
                    return "datetime";
                case double _:
                case float _:
                    return "double";
                case decimal _:
                    return "decimal";
                case byte[] _:
                    return "blob";
                default:
                    return "text";
            }
        }
        public override string GetPageSQL(string field, string tableName, string wheresql, string orderSQL)
        {
            // @StartIndex=20 with @PageSize=10 skips 20 rows and returns the next 10.
            return "select " + field + " from " + tableName + (wheresql == "" ? "" : " where " + wheresql)
                + (orderSQL == "" ? "" : " order by " + orderSQL) + " limit @PageSize offset @StartIndex";
        }
        public override int ChangePwd(string newPwd)
        {
            try
            {
                ((SqliteConnection)conn).ChangePassword(newPwd);
                return 1;
            }
            catch (Exception e)
            {
                // On any exception it returns the base result: -1, with lastError set to the fixed
                // message.
                return base.ChangePwd(newPwd);
            }
        }
    }
}

/*
 * Supplies MySqlConnector types and MySQL/MariaDB SQL to DbProviderBase, which does the rest of
 * the work.
 */
using MySqlConnector;
using System;
using System.Data.Common;

namespace talveVik
{
    /// <summary>
    /// MySQL/MariaDB数据提供者,ConnDb传入连接字符串
    /// </summary>
    public class MySqlDataProvider : DbProviderBase
    {
        protected override DbConnection CreateConnection(string connStr)
        {
            return new MySqlConnection(connStr);
        }
        protected override DbDataAdapter CreateDataAdapter(DbCommand cmd)
        {
            // The cast holds because the command comes from the MySqlConnection created above.
            return new MySqlDataAdapter((MySqlCommand)cmd);
        }
        protected override DbParameter CreateParameter(string name, object value)
        {
            return new MySqlParameter(name, value);
        }
        protected override string IdColumnSQL
        {
            get { return "id int auto_increment primary key"; }
        }
        protected override string TableExistsSQL
        {
            get { return "select table_name from information_schema.tables where table_schema=database() and table_name=@name"; }
        }
        /// <summary>
        /// datetime(3) keeps milliseconds and tinyint(1) stores bool as 0 or 1. Null, strings and
        /// any unlisted type fall to longtext.
        /// </summary>
        protected override string GetColumnType(object value)
        {
            switch (value)
            {
                case int _:
                    return "int";
                case long _:
                    return "bigint";
                case bool _:
                    return "tinyint(1)";
                case DateTime _:
                    return "datetime(3)";
                case double _:
                case float _:
                    return "double";
                case decimal _:
                    return "decimal(18,4)";
                case byte[] _:
                    return "longblob";
                default:
                    return "longtext";
            }
        }
        public override string GetPageSQL(string field, string tableName, string wheresql, string orderSQL)
        {
            return "select " + field + " from " + tableName + (wheresql == "" ? "" : " where " + wheresql)
                + (orderSQL == "" ? "" : " order by " + orderSQL) + " limit @StartIndex,@PageSize";
        }
    }
}

/*
 * Supplies System.Data.SqlClient types and SQL Server SQL to DbProviderBase: an identity id
 * column, a table check in sysobjects, type-based column types and offset/fetch paging.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace talveVik
{
    /// <summary>
    /// SQL Server数据提供者,ConnDb传入连接字符串
    /// </summary>
    public class SqlDataProvider : DbProviderBase
    {
        protected override DbConnection CreateConnection(string connStr)
        {
            return new SqlConnection(connStr);
        }
        protected override DbDataAdapter CreateDataAdapter(DbCommand cmd)
        {
            return new SqlDataAdapter((SqlCommand)cmd);
        }
        protected override DbParameter CreateParameter(string name, object value)
        {
            return new SqlParameter(name, value);
        }
        protected override string IdColumnSQL
        {
            get { return "id int identity(1,1) primary key"; }
        }
        protected override string TableExistsSQL
        {
            // xtype 'U' limits the match to user tables.
            get { return "select name from sysobjects where xtype='U' and name=@name"; }
        }
        protected override string GetColumnType(object value)
        {
            switch (value)
            {
                case int _:
                    return "int";
                case long _:
                    return "bigint";
                case bool _:
                    return "bit";
                case DateTime _:
                    return "datetime";
                case double _:
                case float _:
                    // Both double and float map to float.
                    return "float";
                case decimal _:
                    return "decimal(18,4)";
                case byte[] _:
                    return "varbinary(max)";
                default:
                    return "nvarchar(max)";
            }
        }
        public override string GetPageSQL(string field, string tableName, string wheresql, string orderSQL)
        {
            return "select " + field + " from " + tableName + (wheresql == "" ? "" : " where " + wheresql)
                + " order by " + (orderSQL == "" ? "id" : orderSQL) + " offset @StartIndex rows fetch next @PageSize rows only";
        }
    }
}

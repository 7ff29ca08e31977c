/*
 * Reads the first table of a DataSet and turns its rows into insert builders. HaveData, GetData
 * and GetValue each check for a non-null set with at least one table and one row before touching
 * Tables[0], and otherwise return false, null or 0. GetInsert builds one RyQuickSQL per row of
 * that first table, named after the table. It adds every column that is not auto-increment and not
 * in a semicolon-separated skip list, converting the cell by the column's CLR type.
 * CreateDataProvider maps a DataProviderType to a new provider object typed as IDbInterface.
 */
using quadaDex;
using System;
using System.Collections.Generic;
using System.Data;

namespace talveVik
{
    /// <summary>
    /// 数据提供者
    /// </summary>
    public class DataProvider
    {
        /// <summary>
        /// 判断数据集是否有值
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public bool HaveData(DataSet ds)
        {
            // Only the first table is checked, so a set whose first table is empty gives false
            // even when a later table has rows.
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取存在的第一个数据行（用于DataSet）
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataRow GetData(DataSet ds)
        {
            // Only the first row of the first table is returned, and null comes back for a null
            // set, a set with no tables or an empty first table, so callers must check for null.
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        return ds.Tables[0].Rows[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取存在的第一个数据行第一个列的值（用于DataSet）
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public int GetValue(DataSet ds)
        {
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        return ds.Tables[0].Rows[0][0].ToInt();
                    }
                }
            }
            // A first cell that converts to 0 gives the same result as having no row at all.
            return 0;
        }


        /// <summary>
        /// 获取DataSet中的Sql代码语句列表（默认不插入id列）
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public List<RyQuickSQL> GetInsert(DataSet ds)
        {
            // The default skip list leaves out a column named id in any letter case;
            // auto-increment columns are skipped either way.
            return GetInsert(ds, ";id;");
        }

        /// <summary>
        /// 获取DataSet中的Sql代码语句列表（带不插入列）
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="no_insert_list">不插入列的列名，如果不需要单引号，则需将单引号去掉，在原始字段列表的左右两侧加上；号。如：;字段名;，如果要有其它列，以同样格式增加</param>
        /// <returns></returns>
        public List<RyQuickSQL> GetInsert(DataSet ds, string no_insert_list)
        {
            // The list stays empty when HaveData is false, so a null or empty DataSet gives an
            // empty list rather than null.
            List<RyQuickSQL> list = new List<RyQuickSQL>();
            if (HaveData(ds))
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Each row gets its own RyQuickSQL, so the list holds one entry per row in row
                    // order.
                    RyQuickSQL RSQL = new RyQuickSQL(ds.Tables[0].TableName);
                    for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                    {
                        DataColumn column = ds.Tables[0].Columns[j];
                        // Auto-increment columns are left out whatever the skip list contains.
                        if (!column.AutoIncrement)
                        {
                            // Both sides are lowered and the list is wrapped in semicolons, so
                            // only a whole column name between separators matches. Example:
                            // no_insert_list "ID;Name" becomes ";id;name;", which contains
                            // ";name;" for a column Name but not ";nam;" for a column Nam.
                            string tColumnName = ";" + no_insert_list.ToLower() + ";";
                            if (tColumnName.IndexOf(";" + column.ColumnName.ToLower() + ";") < 0)
                            {
                                // The case is chosen by the column's CLR type name, and a column
                                // of an unlisted type, such as System.Single or System.Guid, adds
                                // no field.
                                switch (column.DataType.ToString())
                                {
                                    case "System.String":
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column].ToString());
                                        break;
                                    case "System.Int32":
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column].ToInt());
                                        break;
                                    case "System.Int64":
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column].ToInt64());
                                        break;
                                    case "System.Decimal":
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column].ToDecimal());
                                        break;
                                    case "System.DateTime":
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column].ToDateTime(Convert.ToDateTime("2000-1-1")));
                                        break;
                                    case "System.Double":
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column].ToDouble());
                                        break;
                                    case "System.Boolean":
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column].ToBool());
                                        break;
                                    case "System.Byte[]":
                                        // A DBNull value in a byte array column is copied as null.
                                        RSQL.AddField(column.ColumnName, ds.Tables[0].Rows[i][column] as Byte[]);
                                        break;
                                }
                            }
                        }
                    }
                    list.Add(RSQL);
                }
            }
            return list;
        }
        #region --CreateDataProvider---
        /// <summary>
        /// 创建数据提供者
        /// </summary>
        /// <param name="dataProviderType"></param>
        /// <returns></returns>
        public static IDbInterface CreateDataProvider(DataProvider.DataProviderType dataProviderType)
        {
            // Only the SQL Server, SQLite and MySQL members create an object. OdbcDataProvider,
            // OleDbDataProvider, OracleDataProvider and any other value reach default and give
            // null, so callers must check the result.
            switch (dataProviderType)
            {
                case DataProvider.DataProviderType.SqlDataProvider:
                    return new SqlDataProvider();
                case DataProvider.DataProviderType.SQLiteDataProvider:
                    return new SQLiteDataProvider();
                case DataProvider.DataProviderType.MySqlDataProvider:
                    return new MySqlDataProvider();
                default:
                    return null;
            }
        }
        #endregion
        /// <summary>
        /// 数据提供者类型定义
        /// </summary>
        public enum DataProviderType
        {
            /// <summary>
            /// The members take the implicit values 0 to 5 in this order, so reordering or
            /// inserting members changes the number behind any stored or cast value.
            /// </summary>
            OdbcDataProvider,
            OleDbDataProvider,
            OracleDataProvider,
            SqlDataProvider,
            SQLiteDataProvider,
            MySqlDataProvider
        }
    }
}

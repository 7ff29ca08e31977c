/*
 * Holds a table name and ordered field name/value pairs, and turns them into parameterized insert
 * and update text. Each field name serves as the column name and, with "@" added, as the parameter
 * name. DbProviderBase.GetParameter binds the values. Extra parameters, for example for a where
 * clause, go in List_Parameter under their full names.
 */
using System.Collections.Generic;

namespace talveVik
{
    /// <summary>
    /// 快速生成SQL语句:字段以@字段名作为参数,值保留原类型
    /// </summary>
    public class RyQuickSQL
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; } = "";
        /// <summary>
        /// 字段列表(字段名,值)
        /// </summary>
        public List<KeyValuePair<string, object>> List { get; } = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// 附加参数列表(参数名,值)
        /// </summary>
        public List<KeyValuePair<string, object>> List_Parameter { get; } = new List<KeyValuePair<string, object>>();
        public RyQuickSQL(string tableName)
        {
            TableName = tableName;
        }
        /// <summary>
        /// 添加字段
        /// </summary>
        public void AddField(string name, object value)
        {
            List.Add(new KeyValuePair<string, object>(name, value));
        }
        /// <summary>
        /// 添加参数(参数名需带@)
        /// </summary>
        public void AddParameter(string name, object value)
        {
            List_Parameter.Add(new KeyValuePair<string, object>(name, value));
        }
        /// <summary>
        /// 清空字段和参数
        /// </summary>
        public void Clear()
        {
            // TableName is kept, so the same object can be refilled for that table.
            List.Clear();
            List_Parameter.Clear();
        }
        /// <summary>
        /// 获取插入语句
        /// </summary>
        public string GetInsertSQL()
        {
            string fields = "", values = "";
            foreach (var item in List)
            {
                // An empty List yields "insert into T () values()".
                fields += (fields == "" ? "" : ",") + item.Key;
                values += (values == "" ? "" : ",") + "@" + item.Key;
            }
            // Example: fields Name and Num on Items give "insert into Items (Name,Num)
            // values(@Name,@Num)".
            return "insert into " + TableName + " (" + fields + ") values(" + values + ")";
        }
        /// <summary>
        /// 获取更新语句(不含where,由调用者追加)
        /// </summary>
        public string GetUpdateSQL()
        {
            string sets = "";
            foreach (var item in List)
            {
                // The same fields give "update Items set Name=@Name,Num=@Num". A where clause can
                // reuse a field's parameter, as in "where Name=@Name".
                sets += (sets == "" ? "" : ",") + item.Key + "=@" + item.Key;
            }
            return "update " + TableName + " set " + sets;
        }
    }
}

/*
 * Contract for a database access layer that opens and closes a connection, reads data into DataSet
 * objects, runs non-query commands, counts rows and builds paging SQL. Many operations come in
 * overloads that take raw SQL, a parameter object array, or a RyQuickSQL instance. Parameters can
 * be added one by one with AddParameter, read back as an array with GetParameter, and cleared with
 * ClearParameter.
 */
using System.Data;

namespace talveVik
{
    public interface IDbInterface
    {
        int ConnDb(string sql);
        int IsOpened { get; }
        int CloseDb();
        int GetCount(string tableName, string wheresql);
        /// <summary>
        /// GetPageSQL and GetPageSQL2 each have an overload that also takes a field list as its
        /// first argument.
        /// </summary>
        string GetPageSQL(string tableName, string wheresql, string orderSQL);
        string GetPageSQL2(string tableName, string wheresql, string orderSQL);
        string GetPageSQL(string field, string tableName, string wheresql, string orderSQL);
        string GetPageSQL2(string field, string tableName, string wheresql, string orderSQL);
        void AddParameter(string name, object value);
        void ClearParameter();
        object[] GetParameter();
        object[] GetParameter(RyQuickSQL mySQL);

        void BeginTransaction();
        void Commit();
        bool ContainsData(string sql, object[] Parameter);
        int ChangePwd(string newPwd);

        DataSet ReadData(string sql);
        DataSet ReadData(string sql, object[] Parameter);
        DataSet ReadData(string sql, RyQuickSQL mySQL);
        DataSet ReadData(string tableName, string id);
        DataSet ReadData(string tableName, int id);

        int ExecuteNonQuery(string sql, object[] Parameter);
        int ExecuteNonQuery(string sql, RyQuickSQL mySQL);
        int ExecuteNonQuery(RyQuickSQL mySQL, string wheresql, bool IsAdd);
        int Insert(RyQuickSQL mySQL);
        int Update(RyQuickSQL mySQL, string wheresql);
        int ExecuteNonQuery(string sql);
        int DelById(string tableName, string id);
        int DelById(string tableName, int id);
        int CreateDb(RyQuickSQL mySQL);

        void Free();
        string GetLastError();
        long UseTime { get; }
    }
}

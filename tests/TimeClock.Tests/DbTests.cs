/*
 * Exercises the database layer on real SQLite files: the Obvitec_Db helpers that create tables and
 * rows, DbProviderBase and DataProvider copying rows between two temporary databases, provider
 * creation per type, MSSQLDb error reporting, and the MySQL provider when a server is configured.
 * Parallel runs are turned off because the tests share the same database files under the app
 * folder.
 */
using System;
using System.Data;
using System.IO;
using quadaDex;
using talveVik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TimeClock.Tests
{
    public class DbTests
    {
        /// <summary>
        /// Opens a provider of the app's configured type, reads once and frees it. The DataSet
        /// stays usable after Free because Fill has already copied the rows.
        /// </summary>
        internal static DataSet Read(string connStr, string sql, RyQuickSQL quick = null)
        {
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            // A failed connect stops the test here instead of surfacing later as a null result.
            Assert.Equal(1, db.ConnDb(connStr));
            // With a RyQuickSQL, both its fields (as "@name") and its extra parameters are bound.
            DataSet ds = quick == null ? db.ReadData(sql) : db.ReadData(sql, quick);
            db.Free();
            return ds;
        }

        [Fact]
        public void CreateTable_makes_the_four_databases_under_the_app_folder()
        {
            Obvitec_Db.CreateTable();
            foreach (string file in new[] { "UserDb/TimeTip.dat", "UserDb/logs.dat", "UserDb/WorkInfo.dat", "SysDb/Holidays.dat" })
            {
                Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)), file);
            }
            // "where 1=0" returns a count of 0 only if the table exists. A missing table makes
            // ReadData return null, and Tables then throws.
            Assert.Equal(0, Read(Obvitec_Db.Holidays_ConnStr, "select count(*) from Holidays where 1=0").Tables[0].Rows[0][0].ToInt());
        }

        [Fact]
        public void SetSetting_updates_rather_than_duplicates()
        {
            Obvitec_Db.CreateTable();
            Obvitec_Db.SetSetting("TestKey", "a");
            // The second call with the same key must update the row, and the count below checks
            // that only one row exists.
            Obvitec_Db.SetSetting("TestKey", "b");
            Assert.Equal("b", Obvitec_Db.GetSetting("TestKey", "x"));
            // An unknown key returns the given default.
            Assert.Equal("x", Obvitec_Db.GetSetting("NoSuchKey", "x"));
            Assert.Equal(1, Read(Obvitec_Db.SQLConnStr, "select count(*) from Setting where sName='TestKey'").Tables[0].Rows[0][0].ToInt());
        }

        [Fact]
        public void AddTip_stores_a_one_time_row_found_by_its_minute()
        {
            Obvitec_Db.CreateTable();
            string title = "AddTip " + Guid.NewGuid();
            // With 59 seconds here, the lookup at 07:08:00 below only matches if the stored time
            // is cut to the minute.
            DateTime dt = new DateTime(2030, 5, 6, 7, 8, 59);
            Obvitec_Db.AddTip(title, "text", dt);
            RyQuickSQL quick = new RyQuickSQL("Dingshi");
            // Added as a parameter, so its name carries the "@".
            quick.AddParameter("@NextTipTime", new DateTime(2030, 5, 6, 7, 8, 0));
            quick.AddParameter("@title", title);
            DataRow row = new DataProvider().GetData(Read(Obvitec_Db.SQLConnStr, "select * from Dingshi where NextTipTime=@NextTipTime and MsgTitle=@title", quick));
            Assert.NotNull(row);
            Assert.Equal(3, row["modtype"].ToInt());
            Assert.Equal(0, row["TempTip"].ToInt());
            // RunTimeStr is stored as preformatted Chinese date text, to the minute.
            Assert.Equal("2030年05月06日 07:08", row["RunTimeStr"].ToString());
            // GetNextTipTime reads the same minute back from the row.
            Assert.Equal(new DateTime(2030, 5, 6, 7, 8, 0), Obvitec_Db.GetNextTipTime(row));
        }

        [Fact]
        public void AddTodo_Log_writes_a_row()
        {
            Obvitec_Db.CreateTable();
            string text = "log " + Guid.NewGuid();
            Obvitec_Db.AddTodo_Log(7, "edit", text);
            RyQuickSQL quick = new RyQuickSQL("ToDo_logs");
            // Added as a field, so it is bound as "@log_text" for the where clause.
            quick.AddField("log_text", text);
            DataRow row = new DataProvider().GetData(Read(Obvitec_Db.SQLConnStr, "select * from ToDo_logs where log_text=@log_text", quick));
            Assert.Equal(7, row["todo_id"].ToInt());
            Assert.Equal("edit", row["log_type"].ToString());
        }

        [Fact]
        public void CreateDataProvider_gives_a_provider_for_each_served_type()
        {
            Assert.IsType<SQLiteDataProvider>(DataProvider.CreateDataProvider(DataProvider.DataProviderType.SQLiteDataProvider));
            Assert.IsType<MySqlDataProvider>(DataProvider.CreateDataProvider(DataProvider.DataProviderType.MySqlDataProvider));
            Assert.IsType<SqlDataProvider>(DataProvider.CreateDataProvider(DataProvider.DataProviderType.SqlDataProvider));
            // The ODBC type returns null, so it has no provider here.
            Assert.Null(DataProvider.CreateDataProvider(DataProvider.DataProviderType.OdbcDataProvider));
        }

        [Fact]
        public void DataProvider_helpers_copy_rows_between_databases()
        {
            // Uses a fresh temp folder each run; ConnDb creates it, because CreateConnection makes
            // missing folders.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            DataProvider provider = new DataProvider();
            // Null and empty inputs give false, null and 0 instead of throwing.
            Assert.False(provider.HaveData(null));
            Assert.Null(provider.GetData(new DataSet()));
            Assert.Equal(0, provider.GetValue(null));

            RyQuickSQL quick = new RyQuickSQL("Items");
            quick.AddField("Name", "a");
            quick.AddField("Num", 2);
            quick.AddField("Big", 5L);
            quick.AddField("Added", new DateTime(2020, 1, 2, 3, 4, 5));
            quick.AddField("Price", 1234.56789);
            IDbInterface from = new SQLiteDataProvider();
            // A trailing "|" with nothing after it means no password.
            Assert.Equal(1, from.ConnDb(dir + "\\a.dat|"));
            Assert.Equal(1, from.CreateDb(quick));
            // The second CreateDb finds the table and returns 0.
            Assert.Equal(0, from.CreateDb(quick));
            // Each insert of the same fields adds one row, so ids 1 and 2 are assigned.
            Assert.Equal(1, from.Insert(quick));
            Assert.Equal(1, from.Insert(quick));
            DataSet ds = from.ReadData("select * from Items");
            Assert.Equal(2, provider.GetValue(from.ReadData("select count(*) from Items")));
            Assert.Equal(1, provider.GetData(ds)["id"].ToInt());
            // A double survives the round trip exactly.
            Assert.Equal(1234.56789, provider.GetData(ds)["Price"]);

            // Gives one RyQuickSQL per row, named after the DataSet table that ReadData took from
            // the "from Items" text.
            var list = provider.GetInsert(ds);
            Assert.Equal(2, list.Count);
            Assert.Equal("Items", list[0].TableName);
            // id is left out so the target table assigns its own.
            Assert.DoesNotContain(list[0].List, f => f.Key == "id");

            IDbInterface to = new SQLiteDataProvider();
            Assert.Equal(1, to.ConnDb(dir + "\\b.dat|"));
            // Builds the same schema in the second file from the same sample values.
            to.CreateDb(quick);
            foreach (RyQuickSQL item in list)
            {
                Assert.Equal(1, to.Insert(item));
            }
            Assert.Equal(2, to.GetCount("Items", ""));
            // Reads id 2 through the table/id overload.
            DataRow row = provider.GetData(to.ReadData("Items", 2));
            // The date, stored as text, comes back equal through ToDateTime.
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), row["Added"].ToDateTime());
            Assert.Equal(1234.56789, row["Price"]);
            Assert.Equal(1, to.DelById("Items", 2));
            // A missing table gives -1 and leaves a message in GetLastError.
            Assert.Equal(-1, to.ExecuteNonQuery("select * from NoTable"));
            Assert.NotEqual("", to.GetLastError());
            from.Free();
            to.Free();
        }

        [Fact]
        public void DataProvider_GetInsert_copies_a_null_blob_as_null()
        {
            RyQuickSQL quick = new RyQuickSQL("Files");
            quick.AddField("Name", "a");
            // A byte[] sample makes Data a blob column.
            quick.AddField("Data", new byte[] { 1, 2 });
            IDbInterface db = new SQLiteDataProvider();
            Assert.Equal(1, db.ConnDb(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "\\a.dat|"));
            db.CreateDb(quick);
            // Clear keeps TableName, so the next insert still targets Files but omits Data,
            // leaving it null.
            quick.Clear();
            quick.AddField("Name", "no data");
            Assert.Equal(1, db.Insert(quick));
            var list = new DataProvider().GetInsert(db.ReadData("select * from Files"));
            // The null column is copied as null, which ToDbValue turns back into DBNull on insert.
            Assert.Null(list[0].List.Find(f => f.Key == "Data").Value);
            db.Free();
        }

        [Fact]
        public void MSSQLDb_reports_failures_with_one_id()
        {
            // Port 1 with a 2-second timeout makes the connect fail quickly.
            MSSQLDb db = new MSSQLDb("Data Source=127.0.0.1,1;Connect Timeout=2");
            System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
            db.OnError += (sender, text, id) => ids.Add(id);
            Assert.Equal(-1, db.ConnDb());
            Assert.Equal(-1, db.ExecuteNonQuery("select 1"));
            // The connect and the later command each report the same "errorconn" id once.
            Assert.Equal(new[] { "errorconn", "errorconn" }, ids);
        }

        [Fact]
        public void MySqlDataProvider_works_against_MariaDB()
        {
            // .ci/run starts MariaDB on 127.0.0.1 and sets TIMECLOCK_MYSQL; SQL Server can't be had here.
            string connStr = Environment.GetEnvironmentVariable("TIMECLOCK_MYSQL");
            if (string.IsNullOrEmpty(connStr))
            {
                // Without the variable, the test returns without checking anything.
                return;
            }
            IDbInterface db = DataProvider.CreateDataProvider(DataProvider.DataProviderType.MySqlDataProvider);
            Assert.Equal(1, db.ConnDb(connStr));
            // Dropping the table first lets CreateDb return 1 instead of 0.
            db.ExecuteNonQuery("drop table if exists Setting");
            RyQuickSQL quick = new RyQuickSQL("Setting");
            quick.AddField("sName", "k");
            quick.AddField("sValue", "v");
            quick.AddField("addTime", new DateTime(2021, 3, 4, 5, 6, 0));
            Assert.Equal(1, db.CreateDb(quick));
            // An update before the insert matches no row and returns 0, not -1.
            Assert.Equal(0, db.ExecuteNonQuery(quick.GetUpdateSQL() + " where sName=@sName", quick));
            Assert.Equal(1, db.ExecuteNonQuery(quick.GetInsertSQL(), quick));
            // After the insert, the same update matches the one row.
            Assert.Equal(1, db.ExecuteNonQuery(quick.GetUpdateSQL() + " where sName=@sName", quick));
            // Every field is bound, so @addTime is available for the where clause and must match
            // the stored datetime(3) value.
            DataRow row = new DataProvider().GetData(db.ReadData("select * from Setting where addTime=@addTime", quick));
            Assert.Equal("v", row["sValue"]);
            Assert.Equal(1, db.GetCount("Setting", ""));
            // Still 1, because no call has closed the connection.
            Assert.Equal(1, db.IsOpened);
            db.Free();
        }
    }
}

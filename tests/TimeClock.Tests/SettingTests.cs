/*
 * Checks the settings dialog end to end. Values entered in FrmSetting are stored only on OK and
 * pushed into Obvitec_Info at once. ReadSetting then reads them back after the in-memory copies
 * are overwritten, which mimics a restart.
 */
using System;
using System.Data;
using System.Windows.Forms;
using quadaDex;
using talveVik;
using TimeClock.DbOp;
using Xunit;
using static TimeClock.Tests.RestFormsTests;

namespace TimeClock.Tests
{
    public class SettingTests
    {
        [Fact]
        public void Settings_are_stored_act_at_once_and_survive_a_restart()
        {
            Obvitec_Db.CreateTable();
            Obvitec_Info.ReadSetting();
            // Picks an interval unlike the current one, and the opposite SaveSchedule, so each
            // assertion passes only if the value really changed.
            int interval = Obvitec_Info.RestInteval == 30 ? 31 : 30;
            bool saveSchedule = !Obvitec_Info.SaveSchedule;
            // The sound path is unique per run, so the HourlyChime row found later is this test's
            // own; the hour is the current one in HH:00 form.
            string hour = DateTime.Now.ToString("HH:00"), sound = "<app>\\chime" + Guid.NewGuid() + ".wav";

            FrmSetting cancelled = new FrmSetting();
            cancelled.Show();
            Find<NumericUpDown>(cancelled, "NumRestInteval").Value = interval;
            Find<Button>(cancelled, "BtnCancel").PerformClick();
            Assert.NotEqual(DialogResult.OK, cancelled.dr);
            // Cancel stores nothing, so the stored RestInteval, or the default 45, still differs.
            Assert.NotEqual(interval.ToString(), Obvitec_Db.GetSetting("RestInteval", "45"));

            FrmSetting frm = new FrmSetting();
            frm.Show();
            Find<NumericUpDown>(frm, "NumRestInteval").Value = interval;
            Find<CheckBox>(frm, "ChkSaveSchedule").Checked = saveSchedule;
            // The speech rate takes -10..10 and refuses what is beyond.
            Find<NumericUpDown>(frm, "NumSpeakerRate").Value = -10;
            Assert.Throws<ArgumentOutOfRangeException>(() => Find<NumericUpDown>(frm, "NumSpeakerRate").Value = 11);
            Find<TabControl>(frm, "chromeTabControl1").SelectedIndex = 2;
            Find<ComboBox>(frm, "CbChimeTime").Text = hour;
            Find<galreNo.TextBoxEx2>(frm, "TxtChimePath").Text = sound;
            Find<Button>(frm, "BtnAddChime").PerformClick();
            // Set just before OK so the check below shows that saving restarts the countdown at
            // interval × 60.
            Obvitec_Info.Timer_index = 5;
            Find<Button>(frm, "BtnOK").PerformClick();

            Assert.Equal(DialogResult.OK, frm.dr);
            Assert.Equal(interval, Obvitec_Info.RestInteval);
            Assert.Equal(interval * 60, Obvitec_Info.Timer_index);
            // Clearing the in-memory values first means the matches below can only come from the
            // database.
            Obvitec_Info.RestInteval = 0;
            Obvitec_Info.SaveSchedule = !saveSchedule;
            Obvitec_Info.ReadSetting();
            Assert.Equal(interval, Obvitec_Info.RestInteval);
            Assert.Equal(saveSchedule, Obvitec_Info.SaveSchedule);
            Assert.Equal(-10, Obvitec_Info.SpeakerRate);
            // The row PlayHours reads for this hour.
            RyQuickSQL quick = new RyQuickSQL("HourlyChime");
            quick.AddField("TimeStr", hour);
            Assert.Equal(sound, new DataProvider().GetData(DbTests.Read(Obvitec_Db.SQLConnStr, "select * from HourlyChime where TimeStr=@TimeStr", quick))["Path"].ToString());

            // Empties both tables and reloads, so later tests see no settings or chimes from this
            // one.
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            db.ConnDb(Obvitec_Db.SQLConnStr);
            db.ExecuteNonQuery("delete from Setting");
            db.ExecuteNonQuery("delete from HourlyChime");
            db.Free();
            Obvitec_Info.ReadSetting();
        }
    }
}

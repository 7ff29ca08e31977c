/*
 * Holds the program's settings and runtime state as static fields that forms such as Form1 read
 * directly. ReadSetting overwrites the settings from the Setting table through
 * Obvitec_Db.GetSetting, using the same defaults as the field initializers. InitRest restarts the
 * rest countdown from RestInteval. PlaySound and PlayHours play audio scaled by MusicVolume, and
 * the background-thread paths avoid blocking the UI.
 */
using quadaDex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using talveVik;

namespace TimeClock
{
    /// <summary>
    /// 程序的设置与运行状态
    /// </summary>
    public static class Obvitec_Info
    {
        #region 设置(Setting表)
        /// <summary>
        /// 开启休息提醒
        /// </summary>
        public static bool RestTip_On = true;
        /// <summary>
        /// 休息间隔(分钟)
        /// </summary>
        public static int RestInteval = 45;
        /// <summary>
        /// 休息时长(分钟)
        /// </summary>
        public static int Rest = 5;
        /// <summary>
        /// 休息前一分钟弹出提示
        /// </summary>
        public static bool TipBeforeRest = true;
        /// <summary>
        /// 休息前一分钟播放声音
        /// </summary>
        public static bool SoundBeforeRest = true;
        /// <summary>
        /// 全屏时暂停休息计时
        /// </summary>
        public static bool StopRestByFullScreen = true;
        /// <summary>
        /// 空闲时暂停休息计时
        /// </summary>
        public static bool StopRestByIdle = true;
        /// <summary>
        /// 空闲多少分钟算作空闲
        /// </summary>
        public static int IdleMinute = 5;
        /// <summary>
        /// 空闲超过IdleOverMinute分钟视为已休息,重新计时
        /// </summary>
        public static bool IdleOver_On = true;
        /// <summary>
        /// In minutes, and only used together with IdleOver_On.
        /// </summary>
        public static int IdleOverMinute = 10;
        /// <summary>
        /// 退出时保存休息计时进度(计时本身存于"SaveSchedule")
        /// </summary>
        public static bool SaveSchedule = true;
        /// <summary>
        /// 全屏显示提醒
        /// </summary>
        public static bool FullScreenTip = false;
        /// <summary>
        /// 提醒窗口自动关闭分钟数,0为不关闭
        /// </summary>
        public static int AutoCloseMinute = 0;
        /// <summary>
        /// 提醒音量(0-100)
        /// </summary>
        public static int MusicVolume = 100;
        /// <summary>
        /// 整点报时
        /// </summary>
        public static bool HourlyChime_On = false;
        /// <summary>
        /// 统计使用时长
        /// </summary>
        public static bool CalcWorkInfo = false;
        /// <summary>
        /// 朗读的语音名称,空为默认
        /// </summary>
        public static string Speaker = "";
        /// <summary>
        /// 朗读语速(-10-10)
        /// </summary>
        public static int SpeakerRate = 0;
        /// <summary>
        /// 朗读音量(0-100)
        /// </summary>
        public static int SpeakerVolume = 100;
        #endregion
        #region 运行状态
        /// <summary>
        /// 距下次休息的秒数
        /// </summary>
        public static long Timer_index = 0;
        /// <summary>
        /// 正在休息
        /// </summary>
        public static bool IsRestNowing = false;
        /// <summary>
        /// 休息计时暂停中
        /// </summary>
        public static bool IsStopCalcRestNowing = false;
        /// <summary>
        /// 暂停的原因(全屏/空闲)
        /// </summary>
        public static string IsStopCalcRestReason = "";
        /// <summary>
        /// 打开着的浮动窗口(便签、休息前提示)
        /// </summary>
        public static List<Form> StickyList = new List<Form>();
        /// <summary>
        /// 提醒视图窗口句柄,0为没有
        /// </summary>
        public static IntPtr TipViewHandle = IntPtr.Zero;
        /// <summary>
        /// 程序启动时间
        /// </summary>
        public static DateTime soft_startTime = DateTime.Now;
        #endregion
        /// <summary>
        /// 系统数据文件夹
        /// </summary>
        public static string SysDbFolder
        {
            // The path is resolved through RyFiles.GetRealPath on every read and is not cached.
            get { return RyFiles.GetRealPath("<app>\\SysDb"); }
        }
        public static string GetRealPath(string path)
        {
            return RyFiles.GetRealPath(path);
        }
        /// <summary>
        /// 从Setting表读取设置
        /// </summary>
        public static void ReadSetting()
        {
            // Each value is read as a string with a default string. The defaults match the field
            // initializers, so a missing row gives the same value as before the first read. The
            // SaveSchedule field is read from the key "SaveSchedule_On".
            RestTip_On = Obvitec_Db.GetSetting("RestTip_On", "1").ToBool();
            RestInteval = Obvitec_Db.GetSetting("RestInteval", "45").ToInt();
            Rest = Obvitec_Db.GetSetting("Rest", "5").ToInt();
            TipBeforeRest = Obvitec_Db.GetSetting("TipBeforeRest", "1").ToBool();
            SoundBeforeRest = Obvitec_Db.GetSetting("SoundBeforeRest", "1").ToBool();
            StopRestByFullScreen = Obvitec_Db.GetSetting("StopRestByFullScreen", "1").ToBool();
            StopRestByIdle = Obvitec_Db.GetSetting("StopRestByIdle", "1").ToBool();
            IdleMinute = Obvitec_Db.GetSetting("IdleMinute", "5").ToInt();
            IdleOver_On = Obvitec_Db.GetSetting("IdleOver_On", "1").ToBool();
            IdleOverMinute = Obvitec_Db.GetSetting("IdleOverMinute", "10").ToInt();
            SaveSchedule = Obvitec_Db.GetSetting("SaveSchedule_On", "1").ToBool();
            FullScreenTip = Obvitec_Db.GetSetting("FullScreenTip", "0").ToBool();
            AutoCloseMinute = Obvitec_Db.GetSetting("AutoCloseMinute", "0").ToInt();
            MusicVolume = Obvitec_Db.GetSetting("MusicVolume", "100").ToInt();
            HourlyChime_On = Obvitec_Db.GetSetting("HourlyChime_On", "0").ToBool();
            CalcWorkInfo = Obvitec_Db.GetSetting("CalcWorkInfo", "0").ToBool();
            Speaker = Obvitec_Db.GetSetting("Speaker", "");
            SpeakerRate = Obvitec_Db.GetSetting("SpeakerRate", "0").ToInt();
            SpeakerVolume = Obvitec_Db.GetSetting("SpeakerVolume", "100").ToInt();
        }
        /// <summary>
        /// 开始新的休息倒计时
        /// </summary>
        public static void InitRest()
        {
            // Converts minutes to seconds, so the default 45 gives 2700.
            Timer_index = RestInteval * 60;
        }
        /// <summary>
        /// 在后台线程播放声音,不阻塞界面
        /// </summary>
        public static void PlaySound(string path)
        {
            // Dividing by 100f maps 0–100 onto 0–1 as a float, so 50 gives 0.5f; integer division
            // would give 0.
            API.SoundPlay sound = new API.SoundPlay() { Volume = MusicVolume / 100f };
            // A background thread does not keep the process alive after the last foreground thread
            // ends, and the path is resolved on that thread.
            new Thread(() => sound.Play(GetRealPath(path))) { IsBackground = true }.Start();
        }
        /// <summary>
        /// 播放当前整点的报时声音(HourlyChime表中TimeStr为"HH:00"的行)
        /// </summary>
        /// <param name="sync">true在调用线程上播放(调用者已在后台线程),false另开线程</param>
        public static void PlayHours(bool sync)
        {
            // With sync false the method starts itself again with sync true on a background thread
            // and returns at once.
            if (!sync)
            {
                new Thread(() => PlayHours(true)) { IsBackground = true }.Start();
                return;
            }
            // Each call makes its own provider and connection. The query runs only when ConnDb
            // returns 1, but Free is called either way.
            IDbInterface db = Obvitec_Db.CreateDataProvider(Obvitec_Db.dataType);
            DataRow dr = null;
            if (db.ConnDb(Obvitec_Db.SQLConnStr) == 1)
            {
                RyQuickSQL quick_sql = new RyQuickSQL("HourlyChime");
                // Rounds the current time down to the hour for the parameter, so 14:37 queries
                // "14:00".
                quick_sql.AddField("TimeStr", DateTime.Now.ToString("HH:00"));
                dr = new DataProvider().GetData(db.ReadData("select * from HourlyChime where TimeStr=@TimeStr", quick_sql));
            }
            db.Free();
            // dr stays null when the connection fails, and then nothing is played.
            if (dr != null)
            {
                // Plays on the current thread, which is the background thread started above when
                // sync was false.
                new API.SoundPlay() { Volume = MusicVolume / 100f }.Play(GetRealPath(dr["Path"].ToString()));
            }
        }
    }
}

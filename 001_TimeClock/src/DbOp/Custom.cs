using System.Collections.Generic;

namespace TimeClock.DbOp
{
    public class Custom
    {
        /// <summary>
        /// 启动时快速提示
        /// </summary>
        public static bool WorkQuickTip { get; set; } = true;

        /// <summary>
        /// 自启动的值名
        /// </summary>
        public static string AutoRunName { get; set; } = nameof(TimeClock);

        /// <summary>
        /// 自启动的参数
        /// </summary>
        public static string AutoRunPram { get; set; } = "q";

        /// <summary>
        /// 动作列表
        /// </summary>
        public static List<ActionInfo> ActionList = new List<ActionInfo>();

        /// <summary>
        /// 窗体标题
        /// </summary>
        public static string AppTitle { get; set; } = "定时提醒助手";

        /// <summary>
        /// 官方链接
        /// </summary>
        public static string Soft_Url { get; set; } = "http://www.softhome.example";

        /// <summary>
        /// 显示捐助窗口
        /// </summary>
        public static bool DonateVisabled { get; set; } = true;

        /// <summary>
        /// 软件介绍
        /// </summary>
        public static string AboutText { get; set; } = "#softname# #ver#\r\n强大的定时提醒工具,丰富的提醒类别,满足各种需求。";
    }
}

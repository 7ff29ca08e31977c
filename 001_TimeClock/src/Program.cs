/*
 * Records the launch time in Obvitec_Info.soft_startTime before any window exists, then sets up
 * visual styles and runs Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace TimeClock
{
    internal static class Program
    {
        /// <summary>
        /// 程序入口
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Obvitec_Info.soft_startTime = DateTime.Now;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}

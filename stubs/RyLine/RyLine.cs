// Stand-in for RyLine.exe, the maker's helper that the program's system actions run
// (Shutdown, Reboot, Logoff, Mute_On, Mute_Off, TimeSync). It never acts on the machine:
// it only reports the action it was given, on standard output and in RyLine.log beside it.
using System;
using System.IO;
using System.Reflection;

namespace RyLine
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string action = string.Join(" ", args);
            Console.WriteLine(action);
            // The program starts it as "<folder>\RyLine.exe", so the folder is found from the
            // assembly's own path with either separator.
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location.Replace('\\', '/'));
            File.AppendAllText(Path.Combine(dir, "RyLine.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + action + Environment.NewLine);
        }
    }
}

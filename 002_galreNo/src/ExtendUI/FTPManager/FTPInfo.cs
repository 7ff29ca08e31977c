/*
 * Plain data record for one server entry: address, port, login, remote directory, text encoding,
 * notes and the RemoteFileInfo entries listed from it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ExtendUI.FTPManager
{
    public class FTPInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Pwd { get; set; }
        public string RemoteDir { get; set; }
        public int Encrypt { get; set; }
        public string Encoding { get; set; } = "UTF8";

        public DateTime AddTime { get; set; }
        /// <summary>
        /// Computed on each read from AddTime; dddd puts the current culture's full weekday name
        /// between the date and the time.
        /// </summary>
        public string AddTimeStr { get { return AddTime.ToString("yyyy-MM-dd dddd HH:mm:ss"); } }
        /// <summary>
        /// Desc, Setting and DidList start as empty strings, not null.
        /// </summary>
        public string Desc { get; set; } = "";
        public string Setting { get; set; } = "";
        public string DidList { get; set; } = "";
        public List<RemoteFileInfo> RemoteFiles { get; set; } = new List<RemoteFileInfo>();
    }
}

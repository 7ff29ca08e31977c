/*
 * Describes one remote listing entry, a file or a directory, with its size and last write time.
 */
using System;

namespace ExtendUI.FTPManager
{
    public class RemoteFileInfo
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public long Length { get; set; }
        public DateTime LastWriteTime { get; set; }
        public bool IsDirectory { get; set; }

        /// <summary>
        /// Shows FullName instead of the type name wherever the entry is turned into text.
        /// </summary>
        public override string ToString()
        {
            return FullName;
        }
    }
}

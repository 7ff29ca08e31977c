/*
 * Holds the labels, file and parameter settings for one selectable action, and notifies listeners
 * through OnSelected when it is chosen.
 */
namespace TimeClock.DbOp
{
    public class ActionInfo
    {
        public delegate void FileEventHandler(object sender);
        public event FileEventHandler OnSelected;

        public string Id = "";

        public string Title = "";
        public string File = "";
        public string Pram = "";
        public string File_Title = "文件:";
        public string File_Filter = "";
        public string File_ToolTip = "";
        public bool ShowFileUI = false;
        public bool ShowPramUI = false;
        public bool Cancel = false;

        public override string ToString()
        {
            return this.Title;
        }

        /// <summary>
        /// Raises OnSelected with this instance as the sender; does nothing when no handler is
        /// attached.
        /// </summary>
        public void Selected()
        {
            OnSelected?.Invoke(this);
        }
    }
}

/*
 * Plays an MP3 or WAV file through the Windows multimedia APIs: MP3 through MCI string commands
 * and WAV through PlaySound. Constructors either keep a given path or first write the given bytes
 * to temp.mp3 in a folder, defaulting to the temp path, and keep that path for the parameterless
 * Play. The stored window handle is passed to every native call. Exceptions are caught and
 * ignored, so failures end silently.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace quadaDex {
    //サウンドプレイヤークラス
    public class SoundPlay {
        #region "プロパティ"
        /// <summary>
        /// 音源ファイルパス
        /// </summary>
        private string m_musicPath = "";
        /// <summary>
        /// 使用ウインドウ
        /// </summary>
        private IntPtr m_Handle;
        #endregion
        #region "DLL"
        /// <summary>
        /// Values combine with bitwise OR and are cast to uint before being passed to PlaySound.
        /// </summary>
        [Flags]
        public enum SoundFlags : int
        {
            SND_SYNC = 0,
            SND_ASYNC = 0x1,
            SND_NODEFAULT = 0x2,
            SND_MEMORY = 0x4,
            SND_LOOP = 0x8,
            SND_NOSTOP = 0x10,
            SND_PURGE = 0x40,
            SND_NOWAIT = 0x2000,
            SND_ALIAS = 0x10000,
            SND_ALIAS_ID = 0x110000,
            SND_FILENAME = 0x20000,
            SND_RESOURCE = 0x40004
        };
        [DllImport("winmm.dll", SetLastError = true)]
        static extern bool PlaySound(string pszSound, IntPtr hmod, uint fdwSound);

        [DllImport("winmm.dll")]
        private static extern int mciSendString(string command,
          System.Text.StringBuilder buffer, int bufferSize, IntPtr hwndCallback);

        /// <summary>
        /// Gets the 8.3 short form of a path, which usually has no spaces, so it can sit unquoted
        /// in an MCI open command.
        /// </summary>
        [DllImport("Kernel32", CharSet = CharSet.Auto)]
        private static extern int GetShortPathName(
       String path,
       System.Text.StringBuilder shortPath,
       int shortPathLength
     );
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Music">バイナリデータ</param>
        /// <param name="Handle">表示ウインドウハンドル</param>
        public SoundPlay(byte[] Music, string folder_path, IntPtr Handle)
        {
            // A failed write is swallowed, so the instance still keeps the path, and Play acts
            // only if a file exists there.
            try
            {
                // FileMode.Create overwrites, so every instance writing to the same folder reuses
                // one temp.mp3.
                m_Handle = Handle;
                //ファイルパス
                m_musicPath = Path.Combine(folder_path, "temp.mp3");
                //ファイル出力
                using FileStream op = new FileStream(m_musicPath, FileMode.Create);
                op.Write(Music, 0, Music.Length);
                op.Close();
            }
            catch (Exception)
            {
                
            }
        }

        public SoundPlay(String musicPath, IntPtr Handle)
        {
            m_musicPath = musicPath;
            m_Handle = Handle;
        }

        /// <summary>
        /// The bytes are written to temp.mp3 in the user's temp folder.
        /// </summary>
        public SoundPlay(byte[] Music, IntPtr Handle) : this(Music, Path.GetTempPath(), Handle)
        {
        }

        /// <summary>
        /// マルチメディアファイルを再生する
        /// </summary>
        /// <param name="path"></param>
        public void Play(string path)
        {
            // Null also lands here harmlessly, since File.Exists(null) returns false; an empty or
            // missing path plays nothing.
            if (path != "" && File.Exists(path))
            {
                try
                {
                    //拡張子を取得
                    string ext = Path.GetExtension(path).ToLower();

                    //MP3再生
                    if (ext == ".mp3")
                    {
                        // 260 characters matches the classic Windows path limit.
                        System.Text.StringBuilder sb = new System.Text.StringBuilder(260);
                        GetShortPathName(path, sb, sb.Capacity);

                        // Closing every MCI device first frees the alias "song", so a second Play
                        // can open a new file under that alias.
                        mciSendString("close all", null, 0, m_Handle);
                        mciSendString("open " + sb.ToString() + " alias song", null, 0, m_Handle);
                        mciSendString("play song", null, 0, m_Handle);
                    }
                    //WAV再生
                    else if (ext == ".wav")
                    {
                        // SND_FILENAME treats path as a file name; without SND_ASYNC the call
                        // blocks until the sound ends, and SND_NOSTOP makes it give up if another
                        // sound is already playing.
                        PlaySound(path, m_Handle, (uint)(SoundFlags.SND_FILENAME | SoundFlags.SND_NOSTOP));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 再生
        /// </summary>
        public void Play()
        {
            //再生
            Play(m_musicPath);
        }

        /// <summary>
        /// 停止
        /// </summary>
        private void CloseMedia()
        {
            // Sends the same close-all command Play sends before opening a new MP3.
            try
            {
                // MCIデバイスにコマンド「Close ALL」を送信する
                mciSendString("Close ALL", null, 0, m_Handle);
            }
            catch (Exception)
            {
                //エラーは無視する
            }
        }
    }
}

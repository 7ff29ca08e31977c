/*
 * Plays a sound file with NAudio and blocks the calling thread until it ends, checking every 100
 * ms. Another thread can cut it short through Stop and the shared volatile flag. Any failure, such
 * as a missing file or no output device, is swallowed.
 */
using NAudio.Wave;
using System.Threading;

namespace TimeClock.API
{
    /// <summary>
    /// 声音播放(NAudio),没有声音设备时静默失败
    /// </summary>
    public class SoundPlay
    {
        /// <summary>
        /// 音量 0..1
        /// </summary>
        public float Volume { get; set; } = 1f;
        private volatile bool stopped = false;
        /// <summary>
        /// 播放声音文件,播放完毕或Stop后返回
        /// </summary>
        public void Play(string path)
        {
            // Reset first, so an earlier Stop does not end this play.
            stopped = false;
            try
            {
                using (AudioFileReader reader = new AudioFileReader(path) { Volume = Volume })
                using (WaveOutEvent wave = new WaveOutEvent())
                {
                    wave.Init(reader);
                    wave.Play();
                    while (!stopped && wave.PlaybackState == PlaybackState.Playing)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            catch
            {
            }
        }
        public void Stop()
        {
            stopped = true;
        }
    }
}

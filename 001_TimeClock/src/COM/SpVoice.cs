/*
 * Drives the SAPI speech object through late-bound COM. The constructor looks up the SAPI.SpVoice
 * ProgID and creates the object, and it throws NotSupportedException when that ProgID is not
 * registered. Each property and method is forwarded by name through Invoke. Nothing is cached, so
 * each Rate or Volume access is a fresh COM call.
 */
using System;
using System.Reflection;

namespace COM
{
    /// <summary>
    /// Windows语音朗读(SAPI.SpVoice,后期绑定COM)。没有SAPI时创建即抛出异常
    /// </summary>
    public class SpVoice
    {
        [Flags]
        public enum Flags
        {
            SVSFlagsAsync = 1
        }
        private readonly object voice;
        public SpVoice()
        {
            Type type = Type.GetTypeFromProgID("SAPI.SpVoice");
            if (type == null)
            {
                throw new NotSupportedException("没有SAPI语音");
            }
            voice = Activator.CreateInstance(type);
        }
        /// <summary>
        /// InvokeMember on a COM object dispatches by name at run time, so a misspelled member
        /// fails only when it is called.
        /// </summary>
        private static object Invoke(object target, string name, BindingFlags flags, params object[] args)
        {
            return target.GetType().InvokeMember(name, flags, null, target, args);
        }
        /// <summary>
        /// 语速(-10-10)
        /// </summary>
        public int Rate
        {
            get { return (int)Invoke(voice, "Rate", BindingFlags.GetProperty); }
            set { Invoke(voice, "Rate", BindingFlags.SetProperty, value); }
        }
        /// <summary>
        /// 音量(0-100)
        /// </summary>
        public int Volume
        {
            get { return (int)Invoke(voice, "Volume", BindingFlags.GetProperty); }
            set { Invoke(voice, "Volume", BindingFlags.SetProperty, value); }
        }
        /// <summary>
        /// 选用描述中含有name的语音
        /// </summary>
        public void SetVoices(string name)
        {
            object voices = Invoke(voice, "GetVoices", BindingFlags.InvokeMethod, "", "");
            int count = (int)Invoke(voices, "Count", BindingFlags.GetProperty);
            for (int i = 0; i < count; i++)
            {
                object token = Invoke(voices, "Item", BindingFlags.InvokeMethod, i);
                // The first voice whose description contains name wins. With no match the current
                // voice is kept, and an empty name matches the first voice.
                if (Invoke(token, "GetDescription", BindingFlags.InvokeMethod, 0).ToString().Contains(name))
                {
                    // Voice holds an object, so it is assigned by reference rather than by value.
                    Invoke(voice, "Voice", BindingFlags.PutRefDispProperty, token);
                    return;
                }
            }
        }
        public int Speak(string text, Flags flags)
        {
            return (int)Invoke(voice, "Speak", BindingFlags.InvokeMethod, text, (int)flags);
        }
    }
}

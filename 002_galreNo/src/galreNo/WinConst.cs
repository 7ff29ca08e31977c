namespace galreNo
{
    /// <summary>
    /// Win32 message codes and WM_MOUSEACTIVATE return values used by the controls.
    /// </summary>
    public class WinConst
    {
        public const uint WM_MOUSEMOVE = 0x0200;

        public const uint WM_MOUSEACTIVATE = 0x0021;

        public const uint WM_PAINT = 0x000F;

        public const uint WM_CTLCOLOREDIT = 0x0133;

        public const uint MA_ACTIVATE = 0x0001;

        public const uint MA_ACTIVATEANDEAT = 0x0002;

        public const uint MA_NOACTIVATE = 0x0003;

        public const uint MA_NOACTIVATEANDEAT = 0x0004;
    }
}

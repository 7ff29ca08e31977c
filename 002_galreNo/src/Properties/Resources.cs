/*
 * Exposes images for the control library; every property returns the same shared 16x16 Bitmap
 * created once, so callers must not dispose it or draw onto it.
 */
using System.Drawing;

namespace GarsaRel.Properties
{
    /// <summary>
    /// 控件库的图片资源。图片尚缺，全部是空白的 16x16 占位图。
    /// </summary>
    internal static class Resources
    {
        private static readonly Bitmap blank = new Bitmap(16, 16);

        internal static Bitmap undo => blank;
        internal static Bitmap redo => blank;
        internal static Bitmap cut => blank;
        internal static Bitmap copy => blank;
        internal static Bitmap paste => blank;
        internal static Bitmap delete => blank;
        internal static Bitmap 全选 => blank;
    }
}

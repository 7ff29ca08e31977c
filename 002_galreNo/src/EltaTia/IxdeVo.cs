/*
 * Converts millimeters to inches by dividing by 25.4, in double and float forms, so 50.8 mm gives
 * 2 inches, and resolves template paths through RyFiles.GetRealPath.
 */
namespace eltaTia.Mod
{
    /// <summary>
    /// 打印模板的换算与路径
    /// </summary>
    public static class IxdeVo
    {
        /// <summary>
        /// 毫米换算为英寸
        /// </summary>
        public static double MMToInches(double mm)
        {
            return mm / 25.4;
        }
        public static float MMToInches(float mm)
        {
            return mm / 25.4f;
        }
        /// <summary>
        /// 把路径中的&lt;app&gt;换成程序所在文件夹
        /// </summary>
        public static string GetTruePath(string path)
        {
            return quadaDex.RyFiles.GetRealPath(path);
        }
    }
}

/*
 * Enums for placing a window on the desktop or over its parent, choosing whether width or height
 * leads a resize, and positioning a watermark, including a tiled mode.
 */
using System.Drawing;//使用Metafile类需要引用此名字空间

namespace quadaDex
{
	public enum FormLocation//窗体位置
	{
		TopLeft,TopMiddle,TopRight,
		DesktopMiddle,
		BottomLeft,BottomMiddle,BottomRight,
		ParentMiddle
	}
	
	public enum ResizeMode    //窗体改变尺寸模式
	{
		WidthFirst,HeightFirst
	};
	
	public enum WatermarkPosition//水印位置
    {
        TopLeftCorner, TopCenter, TopRightCorner,
        CenterLeft, Center, CenterRight,
        BottomLeftCorner, BottomCenter, BottomRightCorner,
        FullScreenTile
    }
}

/*
 * Enums for UI appearance choices: background stripe themes, which part of a split button the
 * mouse is over, control interaction state, corner rounding and skin color schemes. Where Default
 * or None is listed first, it is that enum's zero value.
 */
namespace galreNo
{
    //========== 标枝 ==========
    public enum BackgroundStripe
    {
        Default,//默认
        淡淡墨绿,
        芙蓉轻粉,
        荷叶嫩绿,
        橘黄雪花,
        清雅幽兰,
        空灵淡蓝,
        柔和雅灰,
        腊梅飘香
    }

    //========== SliptButton ==========
    public enum ButtonMousePosition
    {
        None,//没有
        Button,//按钮
        Splitebutton//下拉框按钮
    }
    
    public enum ControlState
    {
        Normal,        
        Hover,
        Pressed         
    }

    //========== 圆角 ==========
    public enum RoundStyle
    {
        None//无圆角
    }

    public enum SkinColor
    {
        Default,
        草莓,
        橘子,
        青草,
        灰蓝,
        紫罗兰,
        巧克力,
        OFFICE,
        Undefault
    }
}
